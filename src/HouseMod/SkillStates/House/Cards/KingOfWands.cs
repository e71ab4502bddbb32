/*
 * Implements a card that heals the user and their minions. The heal grows with the user's stacks
 * of the Ante buff, and those stacks are then consumed. Everything runs on the server: it reads
 * the Ante count, heals the owner, heals each minion in the owner's group by half as much, and
 * finally removes Ante stacks.
 */
using EntityStates;
using UnityEngine.Networking;
using UnityEngine;
using HouseMod.SkillStates.House.TheGame;
using RoR2;

namespace HouseMod.SkillStates.House.Cards
{
    class KingOfWands : BaseCardSkill
    {
        public static int AnteCostMax = 4;

        public static float healFraction = 0.3f;
        public static float healPerAnte = 0.1f;
        public override void OnEnter()
        {
            cardTypeActivationVFX = Modules.Assets.PositiveCardActivation;
            cardSweepVFX = Modules.Assets.CardSweepPositive;
            base.OnEnter();

            cardActivationVFX = HouseMod.Modules.Assets.VFXcardHearts;
            cardActivationSFX = "HouseCard_Heart";
        }
        public override void OnActivate()
        {
            base.OnActivate();
            if (NetworkServer.active)
            {
                int currentStackOfAnte = base.characterBody.GetBuffCount(Modules.Buffs.Ante);
                // At most AnteCostMax (4) stacks count toward the heal, however many the user
                // holds.
                int anteCost = Mathf.Min(currentStackOfAnte, AnteCostMax);

                // The heal is 0.3 plus 0.1 per counted stack, as a fraction of maximum health.
                // With 3 stacks the user heals 0.6 and each minion 0.3. With 6 stacks the count is
                // capped at 4, giving 0.7 and 0.35.
                float healAmount = healFraction + healPerAnte*anteCost;
                base.healthComponent.HealFraction(healAmount, default(ProcChainMask));

                // Minions receive half of the owner's heal fraction.
                healAmount = healAmount / 2;
                MinionOwnership.MinionGroup minionGroup = MinionOwnership.MinionGroup.FindGroup(base.characterBody.master.netId);
                // The group is looked up by the master's network id. A null group or a null member
                // list means there are no minions, so nothing more is healed.
                if (minionGroup != null && minionGroup.members != null)
                {
                    foreach (MinionOwnership minionOwnership in minionGroup.members)
                    {
                        // Each link from ownership to master to body to health component is
                        // checked in turn. Dead or despawned minions are skipped without stopping
                        // the loop.
                        if (!minionOwnership)
                        {
                            continue;
                        }
                        CharacterMaster cm = minionOwnership.GetComponent<CharacterMaster>();
                        if (!cm)
                        {
                            continue;
                        }
                        CharacterBody cb = cm.GetBody();
                        if (!cb)
                        {
                            continue;
                        }
                        if (!cb.healthComponent)
                        {
                            continue;
                        }
                        cb.healthComponent.HealFraction(healAmount, default(ProcChainMask));
                    }
                }
                // Ante is removed only after the heal fraction has been computed, so the count
                // read above is the count from before removal.
                Modules.Buffs.RemoveStacksOfAnte(base.characterBody, AnteCostMax);
            }
        }
    }
}
