using HouseMod.Modules;
using HouseMod.SkillStates.House.TheGame;
using RoR2;
using UnityEngine.Networking;

namespace HouseMod.SkillStates.House.Cards
{
    internal class TheStar : BaseCardSkill
    {
        public override void OnEnter()
        {
            cardTypeActivationVFX = Assets.NeutralCardActivation;
            cardSweepVFX = Assets.CardSweepNeutral;
            cardActivationVFX = Assets.VFXcardWildCard;
            cardActivationSFX = "House_Shuffle";

            HousePassiveManager manager = GetComponent<HousePassiveManager>();
            bool createCards = !isCombo && isAuthority && manager;
            if (createCards)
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

            base.OnEnter();

            if (createCards && NetworkServer.active)
            {
                characterBody.AddBuff(Buffs.StarBuff); //the next card played keeps only itself
            }
        }
    }
}
