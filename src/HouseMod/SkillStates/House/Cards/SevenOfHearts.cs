/*
 * Heals half of full combined health on activation and adds a barrier that grows with how healthy
 * the body already was.
 */
using HouseMod.Modules;
using HouseMod.SkillStates.House.TheGame;
using RoR2;
using RoR2.Projectile;
using UnityEngine;
using UnityEngine.Networking;
namespace HouseMod.SkillStates.House.Cards
{
    internal class SevenOfHearts : BaseCardSkill
    {
        public static float healFraction = 0.5f;
        public override void OnEnter()
        {
            cardTypeActivationVFX = Assets.PositiveCardActivation;
            cardSweepVFX = Assets.CardSweepPositive;
            base.OnEnter();
            cardActivationVFX = Assets.VFXcardHearts;
            cardActivationSFX = "HouseCard_Heart";
        }

        public override void OnActivate()
        {
            base.OnActivate();
            if (NetworkServer.active)
            {
                // The ratio is taken before healing, so at 40% health the barrier is 0.5 × 0.4 =
                // 20% of full combined health.
                float healthRatio = healthComponent.combinedHealth / healthComponent.fullCombinedHealth;
                healthComponent.HealFraction(healFraction, default(ProcChainMask));
                healthComponent.AddBarrier(healthComponent.fullCombinedHealth * healFraction * healthRatio);
            }
        }
    }
}
