/*
 * Plays the Spades card with the positive visuals and its own sound. On entering with authority,
 * it sets the Piercing shot as the roulette's priority shot and, for a player, refreshes the HUD
 * ammo. On activation the server gives a timed Spadesbuff lasting SevenOfSpades.buffDuration.
 */
using HouseMod.Modules;
using HouseMod.SkillStates.House.TheGame;
using RoR2;
using UnityEngine.Networking;

namespace HouseMod.SkillStates.House.Cards
{
    internal class Spades : BaseCardSkill
    {
        public override void OnEnter()
        {
            cardTypeActivationVFX = Assets.PositiveCardActivation;
            cardSweepVFX = Assets.CardSweepPositive;
            cardActivationVFX = Assets.VFXcardSpades;
            cardActivationSFX = "HouseCard_Spades";
            base.OnEnter();

            if (isAuthority)
            {
                passiveManager.roulletePriorityShot = (int)HouseShotDefs.ShotEnum.Piercing;
                if (characterBody.isPlayerControlled) { HouseHUDManager.instance.UpdateAmmo(passiveManager.roulletePriorityShot, passiveManager.roulleteAmmo); }
            }
        }

        public override void OnActivate()
        {
            base.OnActivate();
            if (NetworkServer.active)
            {
                characterBody.AddTimedBuff(Buffs.Spadesbuff, SevenOfSpades.buffDuration);
            }
        }
    }
}
