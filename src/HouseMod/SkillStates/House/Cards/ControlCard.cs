using HouseMod.Modules;
using HouseMod.SkillStates.House.TheGame;
using RoR2;
using UnityEngine.Networking;

namespace HouseMod.SkillStates.House.Cards
{
    //control cards change the deck before the hand is replaced, and only when played from the hand: other cards cannot trigger them
    internal abstract class ControlCard : BaseCardSkill
    {
        protected bool playedFromHand;

        public override void OnEnter()
        {
            cardTypeActivationVFX = Assets.NeutralCardActivation;
            cardSweepVFX = Assets.CardSweepNeutral;
            cardActivationVFX = Assets.VFXcardWildCard;
            cardActivationSFX = "House_Shuffle";

            HousePassiveManager manager = GetComponent<HousePassiveManager>();
            playedFromHand = !isCombo && isAuthority && manager;
            if (playedFromHand)
            {
                ChangeDeck(manager);
            }

            base.OnEnter();
        }

        protected abstract void ChangeDeck(HousePassiveManager manager);
    }
}
