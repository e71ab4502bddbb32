/*
 * Wildcard card: after the base entry it sets its own visual and sound cues, and on the owning
 * client it adds one randomly picked entry from HouseCardDefs.AbreviateStandard to cardCombo;
 * activation does nothing beyond the base behaviour.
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
    internal class Crazycard : BaseCardSkill
    {

        public override void OnEnter()//during base.onenter i can reference locals in here outside and theyll have correct values
        {
            base.OnEnter();
            cardActivationVFX = Assets.VFXcardWildCard;
            cardTypeActivationVFX = Assets.RandomCardActivation;
            cardActivationSFX = "HouseCard_Wildcard";

            if (isAuthority)
            {
                // Every entry of the array has the same chance, drawn from the passive manager's
                // shared random source.
                cardCombo = UseCard.AddToArray(cardCombo, HouseCardDefs.AbreviateStandard[passiveManager.random.Next(HouseCardDefs.AbreviateStandard.Length)]);
            }
        }

        public override void OnActivate()
        {
            base.OnActivate();
        }
    }
}
