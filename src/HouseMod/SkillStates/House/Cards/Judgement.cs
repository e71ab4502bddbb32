using HouseMod.Modules;
using HouseMod.SkillStates.House.TheGame;
using RoR2;
using UnityEngine.Networking;

namespace HouseMod.SkillStates.House.Cards
{
    internal class Judgement : ControlCard
    {
        protected override void ChangeDeck(HousePassiveManager manager)
        {
            manager.InitialiseDeck(); //the deck of the loadout, as on respawn
            manager.gameDeckDiscardPile.Clear();
            manager.handCards = new int[3]; //the hand, this card included, goes back into that deck
            manager.Shuffle(manager.gameDeck);
        }
    }
}
