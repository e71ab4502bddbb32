/*
 * Implements a card that, on enter, makes Snake the priority roulette shot and loads Snake into
 * two roulette slots on the authority client. The server gives the user a timed Ante stack.
 * OnActivate adds nothing beyond the base behaviour.
 */
using EntityStates;
using UnityEngine.Networking;
using RoR2;
using UnityEngine;
using HouseMod.SkillStates.House.TheGame;

namespace HouseMod.SkillStates.House.Cards
{
    class Snake : BaseCardSkill
    {
        private static int numberOfBullets = 2;
        public override void OnEnter()
        {
            cardTypeActivationVFX = Modules.Assets.NegativeCardActivation;
            cardSweepVFX = Modules.Assets.CardSweepNegative;
            base.OnEnter();

            cardActivationVFX = HouseMod.Modules.Assets.VFXcardSnakeEyes;
            cardActivationSFX = "HouseCard_SnakeEyes";
            if (isAuthority)
            {
                passiveManager.roulletePriorityShot = (int)HouseShotDefs.ShotEnum.Snake; //snake tells you what bullet comes next

                // Writes Snake into the slots that order indices 1 and 0 point to. It then
                // shuffles roulleteOrder, so those shots move to new places in the firing
                // sequence.
                for (int i = numberOfBullets; i > 0; i--)
                {
                    passiveManager.roulleteAmmo[passiveManager.roulleteOrder[i - 1]] = (int)HouseShotDefs.ShotEnum.Snake;
                }
                passiveManager.Shuffle(passiveManager.roulleteOrder);
                if (base.characterBody.isPlayerControlled)
                {
                    HouseHUDManager.instance.UpdateAmmo(passiveManager.roulletePriorityShot, passiveManager.roulleteAmmo);
                }
            }
            if (NetworkServer.active)
            {
                // Adds an Ante stack lasting 60 seconds. The last argument, 20, caps how many
                // stacks the user can hold.
                base.characterBody.AddTimedBuff(Modules.Buffs.Ante, 60f, 20);
            }
        }
        public override void OnActivate()
        {
            base.OnActivate();
        }
    }
}
