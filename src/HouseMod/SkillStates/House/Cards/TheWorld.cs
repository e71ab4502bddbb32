/*
 * When played from the hand, removes the card ids listed in controlCards from the draw and discard
 * piles. It also turns each such card in the hand, except the card just played, into the Null card
 * 0.
 */
using HouseMod.Modules;
using HouseMod.SkillStates.House.TheGame;
using RoR2;
using UnityEngine.Networking;

namespace HouseMod.SkillStates.House.Cards
{
    internal class TheWorld : ControlCard
    {
        private static readonly int[] controlCards = { 25, 26, 27, 28 };

        protected override void ChangeDeck(HousePassiveManager manager)
        {
            manager.gameDeck.RemoveAll(card => System.Array.IndexOf(controlCards, card) >= 0);
            manager.gameDeckDiscardPile.RemoveAll(card => System.Array.IndexOf(controlCards, card) >= 0);
            for (int i = 0; i < 3; i++)
            {
                if (i != manager.lastCardUsed && System.Array.IndexOf(controlCards, manager.handCards[i]) >= 0)
                {
                    manager.handCards[i] = 0;
                }
            }
        }
    }
}
