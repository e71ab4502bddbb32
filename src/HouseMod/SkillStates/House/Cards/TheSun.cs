/*
 * When played from the hand, adds a copy of each other destructible hand card to the top of the
 * draw pile, leaving the hand itself unchanged.
 */
using HouseMod.Modules;
using HouseMod.SkillStates.House.TheGame;
using RoR2;
using UnityEngine.Networking;

namespace HouseMod.SkillStates.House.Cards
{
    internal class TheSun : ControlCard
    {
        protected override void ChangeDeck(HousePassiveManager manager)
        {
            for (int i = 0; i < 3; i++)
            {
                int card = manager.handCards[i];
                if (i != manager.lastCardUsed && !HouseCardDefs.cards[card].indestructible)
                {
                    manager.gameDeck.Add(card);
                }
            }
        }
    }
}
