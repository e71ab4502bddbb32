/*
 * Implements a card that gives the user a timed Cups buff on the server. Its duration grows with
 * the user's Ante stacks, which are then consumed.
 */
using EntityStates;
using UnityEngine.Networking;
using UnityEngine;
using HouseMod.SkillStates.House.TheGame;

namespace HouseMod.SkillStates.House.Cards
{
    class QueenOfCups : BaseCardSkill
    {
        public static int AnteCostMax = 4;

        public static float buffDuration = 3f;
        public override void OnEnter()
        {
            cardTypeActivationVFX = Modules.Assets.PositiveCardActivation;
            cardSweepVFX = Modules.Assets.VFXcardCups;
            base.OnEnter();

            cardActivationVFX = HouseMod.Modules.Assets.VFXcardHearts;
            cardActivationSFX = "HouseCard_Heart";
        }
        public override void OnActivate()
        {
            base.OnActivate();
            if (NetworkServer.active)
            {
                int currentStackOfAnte = base.characterBody.GetBuffCount(Modules.Buffs.Ante);
                // Duration is 3 seconds plus 3 per Ante stack, counting at most 4 stacks. With 2
                // stacks it lasts 9 seconds, and the maximum is 15. Ante is removed only after the
                // duration has been computed from it.
                base.characterBody.AddTimedBuff(Modules.Buffs.CupsBuff, buffDuration + (Mathf.Min(currentStackOfAnte, AnteCostMax) * buffDuration));
                Modules.Buffs.RemoveStacksOfAnte(base.characterBody, AnteCostMax);
            }
        }
    }
}
