/*
 * Card skill that resets and grows the Ante buff. When it activates on the server, it counts the
 * body's current Ante stacks, removes them, then adds Stacks plus that count back as fresh timed
 * stacks. The type and sweep effects are set before base.OnEnter, and the activation effect and
 * sound after it.
 */
using static HouseMod.Modules.Buffs;
using HouseMod.Modules;
using HouseMod.SkillStates.House.TheGame;
using UnityEngine.Networking;

namespace HouseMod.SkillStates.House.Cards
{
    class AnteUp : BaseCardSkill
    {
        public static int Stacks = 6;
        public override void OnEnter()
        {
            cardTypeActivationVFX = Modules.Assets.RandomCardActivation;
            cardSweepVFX = Modules.Assets.CardSweepRandom;
            base.OnEnter();
            cardActivationVFX = Modules.Assets.VFXcardAnteUp;
            cardActivationSFX = "House_Shuffle";
        }

        public override void OnActivate()
        {
            base.OnActivate();
            if (NetworkServer.active)
            {
                //check to see if we have any stacks currently
                int AnteCount = characterBody.GetBuffCount(Buffs.Ante);
                //reset to 0
                RemoveStacksOfAnte(characterBody, AnteCount);


                // Example: 4 existing stacks are removed, then 10 are added back, each timed for
                // 60 seconds.
                for (int i = 0; i < Stacks + AnteCount; i++)
                {
                    characterBody.AddTimedBuff(Buffs.Ante, 60, 20);
                }
            }
        }
    }
}
