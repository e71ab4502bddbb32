using HouseMod.Modules;
using HouseMod.SkillStates.House.TheGame;
using RoR2;
using UnityEngine.Networking;

namespace HouseMod.SkillStates.House.Cards
{
    internal class TheStar : ControlCard
    {
        public override void OnEnter()
        {
            base.OnEnter();

            if (playedFromHand && NetworkServer.active)
            {
                characterBody.AddBuff(Buffs.StarBuff); //the next card played keeps only itself
            }
        }

        protected override void ChangeDeck(HousePassiveManager manager)
        {
            for (int created = 0; created < 3;)
            {
                int card = manager.random.Next(1, HouseCardDefs.cards.Length);
                if (!HouseCardDefs.cards[card].indestructible)
                {
                    manager.gameDeck.Add(card); //on top of the draw pile, so the new hand draws it
                    created++;
                }
            }
        }
    }
}
