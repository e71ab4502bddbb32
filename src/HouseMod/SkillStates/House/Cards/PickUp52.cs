using HouseMod.Modules;
using HouseMod.SkillStates.House.TheGame;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;

namespace HouseMod.SkillStates.House.Cards
{
    internal class PickUp52 : BaseCardSkill
    {
        public override void OnEnter()
        {
            cardTypeActivationVFX = Assets.PositiveCardActivation;
            cardSweepVFX = Assets.CardSweepPositive;

            // Fetched here because the authority block below runs before base.OnEnter and needs
            // it.
            passiveManager = GetComponent<HousePassiveManager>(); //PickUp52 doesn't need a charge to function

            if (isAuthority)
            {
                passiveManager.MissileInterval = 0;
                // Queues one missile per card left in the deck, plus 3, with no interval between
                // them. It then discards the hand and draws a fresh Default hand.
                passiveManager.MissileCount += passiveManager.gameDeck.Count + 3;
                passiveManager.DiscardHand();
                passiveManager.reshuffle();
                passiveManager.NextHand("Default");
            }

            base.OnEnter();

            cardActivationVFX = null;
            cardActivationSFX = "House_Shuffle";
        }

        public override void drawHand()
        {
            return; // This is the only card that doesn't draw a hand after using it, so I just overrided this
        }

        public override void OnActivate()
        {
            base.OnActivate();
        }
    }
}
