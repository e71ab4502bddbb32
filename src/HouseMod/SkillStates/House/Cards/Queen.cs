/*
 * Card skill that, on the server, shuffles five stat effects and gives the body two of them as
 * buffs and two others as debuffs, leaving the fifth stat untouched. Each chosen effect is applied
 * as buffStacks separate timed stacks of buffDuration seconds through a local helper. Entry only
 * assigns the card's effects and sound around base.OnEnter.
 */
using HouseMod.Modules;
using HouseMod.SkillStates.House.TheGame;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;

namespace HouseMod.SkillStates.House.Cards
{
    class Queen : BaseCardSkill
    {

        /// <summary>
        /// The same duration is used for all four effects applied by one activation.
        /// </summary>
        public static float buffDuration = 10f;         //duration of effect
        /// <summary>
        /// This count applies per effect, so one activation adds 120 timed stacks across four
        /// buffs.
        /// </summary>
        public static int buffStacks = 30;              //stacks of effect

        public override void OnEnter()
        {
            cardTypeActivationVFX = Modules.Assets.NeutralCardActivation;
            cardSweepVFX = Modules.Assets.CardSweepNeutral;
            base.OnEnter();
            cardActivationVFX = Modules.Assets.VFXcardQueen;
            cardActivationSFX = "HouseCard_Queen";

        }

        public override void OnActivate()
        {
            base.OnActivate();
            if (NetworkServer.active)            //must be server to do server things
            {
                // After shuffling, positions 0 and 1 choose the ups and positions 2 and 3 the
                // downs, so no stat can receive both an up and a down.
                int[] effectOrder = new int[] { 0, 1, 2, 3, 4 };   //0: Armor, 1: AS, 2: Damage, 3: MS, 4: Regen 
                //shuffle the effect order
                passiveManager.Shuffle(effectOrder);

                //loop through the first 2 terms in the shuffled list and apply an up.
                for (int i = 0; i < 4; i++)
                {
                    // Example: a shuffle of 3,0,4,1,2 grants MSUp and ArmorUp, then RegenDown and
                    // ASDown, and damage is left alone.
                    if(i < 2)
                    switch (effectOrder[i])
                    {
                        // This case is only reached if effectOrder holds a value outside 0 to 4,
                        // which the fixed table above does not.
                        default:
                            Debug.LogError("[HouseError] Queen indexed outside of expected range");
                            break;
                        case 0:
                            AddStackedTimedBuff(characterBody, Buffs.ArmorUp, buffDuration, buffStacks);
                            break;
                        case 1:
                            AddStackedTimedBuff(characterBody, Buffs.ASUp, buffDuration, buffStacks);
                            break;
                        case 2:
                            AddStackedTimedBuff(characterBody, Buffs.DamageUp, buffDuration, buffStacks);
                            break;
                        case 3:
                            AddStackedTimedBuff(characterBody, Buffs.MSUp, buffDuration, buffStacks);
                            break;
                        case 4:
                            AddStackedTimedBuff(characterBody, Buffs.RegenUp, buffDuration, buffStacks);
                            break;
                    }
                    //loop through the second 2 terms in the shuffled list and apply a down
                    else
                    switch (effectOrder[i])
                    {
                        default:
                            Debug.LogError("[HouseError] Queen indexed outside of expected range");
                            break;
                        case 0:
                            AddStackedTimedBuff(characterBody, Buffs.ArmorDown, buffDuration, buffStacks);
                            break;
                        case 1:
                            AddStackedTimedBuff(characterBody, Buffs.ASDown, buffDuration, buffStacks);
                            break;
                        case 2:
                            AddStackedTimedBuff(characterBody, Buffs.DamageDown, buffDuration, buffStacks);
                            break;
                        case 3:
                            AddStackedTimedBuff(characterBody, Buffs.MSDown, buffDuration, buffStacks);
                            break;
                        case 4:
                            AddStackedTimedBuff(characterBody, Buffs.RegenDown, buffDuration, buffStacks);
                            break;
                    }

                }
            }
        }

        //just a little loop to add buffs in bulk
        void AddStackedTimedBuff(CharacterBody characterBody, BuffDef buffDef, float duration, int stacks)
        {
            // Stacks are added one call at a time; with the defaults this makes 30 calls, each
            // adding a stack that lasts 10 seconds.
            for (int i = 0; i < stacks; i++)
            {
                // The third argument, 50, is the stack cap passed to AddTimedBuff, which is above
                // the 30 stacks one effect adds here.
                characterBody.AddTimedBuff(buffDef, duration, 50);
            }
        }
 
    }
}
