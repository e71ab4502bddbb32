/*
 * Hearts card: after the base entry it sets its cues, and on activation it heals the body by
 * healFraction of its health; the heal runs only on the server so it is applied once.
 */
using EntityStates;
using HouseMod.Modules;
using HouseMod.SkillStates.House.TheGame;
using RoR2;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Networking;

namespace HouseMod.SkillStates.House.Cards
{
    internal class Hearts : BaseCardSkill
    {
        /// <summary>
        /// This is static, so changing it affects every Hearts card; with 0.5, a body with 200 full
        /// health heals 100.
        /// </summary>
        public static float healFraction = 0.5f;

        public override void OnEnter()//during base.onenter i can reference locals in here outside and theyll have correct values
        {
            base.OnEnter();

            cardActivationVFX = Assets.VFXcardHearts;
            cardTypeActivationVFX = Assets.PositiveCardActivation;
            cardActivationSFX = "HouseCard_Heart";
        }


        public override void OnActivate()
        {
            base.OnActivate();
            if (NetworkServer.active)
            {
                healthComponent.HealFraction(healFraction, default(ProcChainMask));
            }
        }
    }
}
