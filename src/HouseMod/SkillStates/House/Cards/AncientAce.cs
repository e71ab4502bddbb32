/*
 * An Ace card that, on the authority, loads all six cylinder chambers with Mystery shots and picks
 * one of three buffs at random. When the card activates it grants that buff for buffDuration
 * seconds, 10 by default.
 */
using HouseMod.Modules;
using HouseMod.SkillStates.House.TheGame;
using RoR2;

namespace HouseMod.SkillStates.House.Cards
{
    internal class AncientAce : BaseCardSkill
    {
        public static float buffDuration = 10f;
        private BuffDef grantedBuff;

        public override void OnEnter()
        {
            cardTypeActivationVFX = Assets.PositiveCardActivation;
            cardSweepVFX = Assets.CardSweepPositive;
            cardActivationVFX = Assets.VFXcardAce;
            cardActivationSFX = "HouseCard_Ace";
            base.OnEnter();

            // Only the authority changes the ammo and picks a buff. On other instances grantedBuff
            // stays null, so OnActivate grants nothing there.
            if (isAuthority)
            {
                for (int i = 0; i < 6; i++)
                {
                    passiveManager.roulleteAmmo[i] = (int)HouseShotDefs.ShotEnum.Mystery;
                }
                BuffDef[] effects = { Buffs.Deuces, Buffs.Flush, Buffs.CupsBuff };
                // Next(3) returns 0, 1 or 2, so each of the three buffs is equally likely.
                grantedBuff = effects[passiveManager.random.Next(effects.Length)];
                // Only a player-controlled House has a HUD to refresh, so the cylinder display
                // updates just for the player.
                if (characterBody.isPlayerControlled) { HouseHUDManager.instance.UpdateAmmo(passiveManager.roulletePriorityShot, passiveManager.roulleteAmmo); }
            }
        }

        public override void OnActivate()
        {
            base.OnActivate();
            if (isAuthority && grantedBuff)
            {
                characterBody.AddTimedBuffAuthority(grantedBuff.buffIndex, buffDuration);
            }
        }
    }
}
