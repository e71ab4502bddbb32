/*
 * Pays gold on the server when the card activates; the enter step only picks the diamond visual
 * and sound.
 */
using HouseMod.Modules;
using HouseMod.SkillStates.House.TheGame;
using RoR2;
using RoR2.Projectile;
using UnityEngine;
using UnityEngine.Networking;

namespace HouseMod.SkillStates.House.Cards
{
    internal class SevenOfDiamonds : BaseCardSkill
    {
        private static float scaledGold = 15f;
        public override void OnEnter()
        {
            cardTypeActivationVFX = Assets.PositiveCardActivation;
            cardSweepVFX = Assets.CardSweepPositive;

            base.OnEnter();
            cardActivationVFX = Assets.VFXcardDiamonds;
            cardActivationSFX = "HouseCard_Diamond";
        }

        public override void OnActivate()
        {
            base.OnActivate();
            // 15 times the cost scaler, truncated by the uint cast: a scaler of 1.7 pays 25.
            if (NetworkServer.active) { characterBody.master.GiveMoney((uint)(scaledGold * passiveManager.costScaler)); }
        }
    }
}
