/*
 * Card skill that, on entry and only on the authority, overwrites the passive manager's roulette
 * ammo with the fixed values 2 through 7. For player-controlled bodies it then refreshes the HUD.
 */
using HouseMod.SkillStates.House.TheGame;

namespace HouseMod.SkillStates.House.Cards
{
    class King : BaseCardSkill
    {
        private static int[] SetShots = new int[] { 2, 3, 4, 5, 6, 7 };
        public override void OnEnter()
        {
            cardTypeActivationVFX = Modules.Assets.NeutralCardActivation;
            cardSweepVFX = Modules.Assets.CardSweepNeutral;
            base.OnEnter();
            cardActivationVFX = Modules.Assets.VFXcardKing;
            cardActivationSFX = "HouseCard_King";

            if (isAuthority)
            {
                // CopyTo throws if roulleteAmmo has fewer than six slots.
                SetShots.CopyTo(passiveManager.roulleteAmmo, 0);

                if (characterBody.isPlayerControlled)
                    HouseHUDManager.instance.UpdateAmmo(passiveManager.roulletePriorityShot, passiveManager.roulleteAmmo);

            }

        }

        public override void OnActivate()
        {
            base.OnActivate();
        }
    }
}
