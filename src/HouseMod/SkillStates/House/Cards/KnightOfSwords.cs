/*
 * Implements a card that makes Double the priority roulette shot and reloads part of the roulette
 * with random positive shots. The number of slots reloaded depends on the user's Ante stacks. All
 * of this happens in OnEnter: the authority edits the roulette and the HUD, and the server then
 * consumes the Ante. OnActivate adds nothing beyond the base behaviour.
 */
using EntityStates;
using UnityEngine.Networking;
using UnityEngine;
using HouseMod.SkillStates.House.TheGame;

namespace HouseMod.SkillStates.House.Cards
{
    class KnightOfSwords : BaseCardSkill
    {
        public static int AnteCostMax = 4;
        public override void OnEnter()
        {
            cardTypeActivationVFX = Modules.Assets.PositiveCardActivation;
            cardSweepVFX = Modules.Assets.CardSweepPositive;
            base.OnEnter();

            cardActivationVFX = HouseMod.Modules.Assets.VFXcardKnight;
            cardActivationSFX = "HouseCard_Clubs";

            // The Ante count is read on every instance, before the server removes stacks further
            // down, so it is the count from before removal.
            int currentStackOfAnte = base.characterBody.GetBuffCount(Modules.Buffs.Ante);
            int anteCost = Mathf.Min(currentStackOfAnte, AnteCostMax);

            if (isAuthority)
            {
                passiveManager.roulletePriorityShot = (int)HouseShotDefs.ShotEnum.Double;

                // Overwrites ammo slots 0 up to anteCost−1 directly rather than through
                // roulleteOrder. With 3 stacks, slots 0, 1 and 2 each get a random entry from
                // positiveShots. Shuffling the order afterwards spreads them through the firing
                // sequence.
                for (int i = 0; i < anteCost; i++)
                {
                    passiveManager.roulleteAmmo[i] = HouseShotDefs.positiveShots[passiveManager.random.Next(HouseShotDefs.positiveShots.Length)];
                }
                passiveManager.Shuffle(passiveManager.roulleteOrder);
                if (base.characterBody.isPlayerControlled)
                {
                    HouseHUDManager.instance.UpdateAmmo(passiveManager.roulletePriorityShot, passiveManager.roulleteAmmo);
                }
            }

            if (NetworkServer.active)
            {
                // The server consumes the Ante that paid for the reload.
                Modules.Buffs.RemoveStacksOfAnte(base.characterBody, AnteCostMax);
            }
        }

        public override void OnActivate()
        {
            base.OnActivate();
        }
    }
}
