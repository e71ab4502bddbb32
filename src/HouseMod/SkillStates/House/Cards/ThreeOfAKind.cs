/*
 * A card that, on its authority-only activation, adds the current hand to the combo and draws a
 * fresh default hand. Setting the duration to zero then ends the state.
 */
using System.Runtime.CompilerServices;
using HouseMod;
using RoR2;
using UnityEngine;
using Icon = RoR2.UI.Icon;
using HouseMod.SkillStates.House.TheGame;
using HouseMod.Modules;
using UnityEngine.UI;
using EntityStates.Commando.CommandoWeapon;

namespace HouseMod.SkillStates.House.Cards
{
    internal class ThreeOfAKind : BaseCardSkill
    {
        public override void OnEnter()
        {
			cardTypeActivationVFX = HouseMod.Modules.Assets.RandomCardActivation;
			cardSweepVFX = HouseMod.Modules.Assets.CardSweepRandom;

			base.OnEnter();		

			cardActivationVFX = Assets.VFXcardThreeOfAKind;
			cardActivationSFX = "House_Shuffle";
        }

        public override void OnActivate()
        {
            base.OnActivate();
			if (base.isAuthority)
			{
				cardCombo = UseCard.AddToArray(cardCombo, passiveManager.handCards);
				passiveManager.NextHand("Default");
				this.duration = 0;
			}
        }
    }
}
