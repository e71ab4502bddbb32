/*
 * Loads three Mystery shots into the revolver as soon as the card is entered. On the authority it
 * makes Double the priority shot, overwrites the slots named by roulleteOrder[2] down to
 * roulleteOrder[0], and reshuffles that order. Player-controlled bodies then refresh the HUD ammo;
 * OnActivate adds nothing beyond the base card.
 */
using HouseMod.SkillStates.House.TheGame;
using HouseMod.Modules;
using RoR2;
using RoR2.Projectile;
using UnityEngine.Networking;
namespace HouseMod.SkillStates.House.Cards
{
    internal class SevenOfClubs : BaseCardSkill
    {
        private static int numberOfBullets = 3;
        public override void OnEnter()
        {
            cardTypeActivationVFX = Assets.PositiveCardActivation;
            cardSweepVFX = Assets.CardSweepPositive;

            base.OnEnter();
            cardActivationVFX = Assets.VFXcardClubs;
            cardActivationSFX = "HouseCard_Clubs";

            if (isAuthority)
            {
                passiveManager.roulletePriorityShot = (int)HouseShotDefs.ShotEnum.Double;
                for (int i = numberOfBullets; i > 0; i--) { passiveManager.roulleteAmmo[passiveManager.roulleteOrder[i - 1]] = (int)HouseShotDefs.ShotEnum.Mystery; }
                passiveManager.Shuffle(passiveManager.roulleteOrder);

                if (characterBody.isPlayerControlled)
                {
                    HouseHUDManager.instance.UpdateAmmo(passiveManager.roulletePriorityShot, passiveManager.roulleteAmmo);
                }
            }
        }

        public override void OnActivate()
        {
            base.OnActivate();
        }
    }
}
