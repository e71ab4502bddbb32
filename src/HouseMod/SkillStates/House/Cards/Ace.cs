/*
 * Sets up the Ace card with neutral activation and sweep effects. On the authority it clears all
 * six roulette slots and makes Ace the priority shot.
 */
using HouseMod.SkillStates.House.TheGame;

namespace HouseMod.SkillStates.House.Cards
{
    class Ace : BaseCardSkill
    {
        public override void OnEnter()
        {
            cardTypeActivationVFX = Modules.Assets.NeutralCardActivation;
            cardSweepVFX = Modules.Assets.CardSweepNeutral;
            base.OnEnter();
            cardActivationVFX = Modules.Assets.VFXcardAce;
            cardActivationSFX = "HouseCard_Ace";

            if (isAuthority)
            {
                // A new six-slot array of zeros replaces the old one. The HUD is redrawn from it
                // only for player-controlled bodies.
                passiveManager.roulleteAmmo = new int[] { 0, 0, 0, 0, 0, 0 };
                passiveManager.roulletePriorityShot = (int)HouseShotDefs.ShotEnum.Ace;

                if(characterBody.isPlayerControlled)
                    HouseHUDManager.instance.UpdateAmmo(passiveManager.roulletePriorityShot, passiveManager.roulleteAmmo);
            }
        }

        public override void OnActivate()
        {
            base.OnActivate();

        }
    }
}
