using HouseMod.Modules;
using HouseMod.SkillStates.House.TheGame;
using RoR2;
using UnityEngine.Networking;

namespace HouseMod.SkillStates.House.Cards
{
    internal class TheMoon : ControlCard
    {
        protected override void ChangeDeck(HousePassiveManager manager)
        {
            for (int i = 0; i < 3; i++)
            {
                if (i != manager.lastCardUsed && !HouseCardDefs.cards[manager.handCards[i]].indestructible)
                {
                    manager.handCards[i] = 0; //a Null card is etherial, so it leaves the hand without reaching the discard pile
                }
            }
        }
    }
}
