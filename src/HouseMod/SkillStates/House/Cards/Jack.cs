/*
 * Sets up the Jack card with neutral effects, and on the authority sets every roulette slot to 1
 * while leaving the priority shot unchanged. A card started on the ground also becomes a
 * one-second slide. OnEnter plays the slide effect and animation, and each FixedUpdate pushes the
 * body along its steered forward direction with a speed coefficient that eases from 6 down to 0.
 */
using HouseMod.SkillStates.House.TheGame;
using RoR2;
using UnityEngine;

namespace HouseMod.SkillStates.House.Cards
{
    class Jack : BaseCardSkill
    {

        /// <summary>
        /// This static array is shared by every Jack state, and CopyTo only reads it.
        /// </summary>
        private static int[] SetShots = new int[] { 1, 1, 1, 1, 1, 1 };

        public static float slideDuration = 1f;

        /// <summary>
        /// Static initializers run in textual order, so slideDuration is already 1 here. The
        /// curve's keys run from time 0 to slideDuration, while FixedUpdate evaluates it at
        /// fixedAge/slideDuration, which goes from 0 to 1. The two line up while slideDuration is
        /// 1.
        /// </summary>
        public static AnimationCurve forwardSpeedCoefficientCurve = AnimationCurve.EaseInOut(0f, 6, slideDuration, 0);
        public override void OnEnter()
        {
            cardTypeActivationVFX = Modules.Assets.NeutralCardActivation;
            cardSweepVFX = Modules.Assets.CardSweepNeutral;
            base.OnEnter();
            cardActivationVFX = null;
            cardActivationSFX = "HouseCard_Jack";

            if (isAuthority)
            {
                // CopyTo writes into the existing array rather than replacing it, so that array
                // must hold at least six entries.
                SetShots.CopyTo(passiveManager.roulleteAmmo,0);

                if (characterBody.isPlayerControlled)
                    HouseHUDManager.instance.UpdateAmmo(passiveManager.roulletePriorityShot, passiveManager.roulleteAmmo);

            }

            if (isGroundedStart)
            {
                if (isAuthority)
                {
                    EffectManager.SpawnEffect(Modules.Assets.VFXcardJack, new EffectData
                    {
                        origin = characterBody.footPosition,
                        rootObject = this.characterBody.gameObject,
                        rotation = base.characterDirection.targetTransform.rotation,
                        scale = 1f,
                    }, true);
                }
                duration = slideDuration;

                PlayAnimation("FullBody, Override", "Slide", "ThrowBomb.playbackRate", duration);
            }
        }

        public override void FixedUpdate()
        {


            base.FixedUpdate();
            if (isAuthority && isGroundedStart)
            {
                
                

                if (base.inputBank && base.characterDirection)
                {
                    base.characterDirection.moveVector = base.inputBank.moveVector;
                    // The forward direction is refreshed every tick from movement input, so the
                    // player can steer during the slide.
                    this.forwardDirection = base.characterDirection.forward;
                }
                if (base.characterMotor)
                {
                    // Example: with moveSpeedStat 7 at the start of the slide, the coefficient is
                    // 6, giving 42 units per second, or 0.84 units in a 0.02-second tick. By
                    // fixedAge 1 the coefficient reaches 0.
                    base.characterMotor.rootMotion += forwardSpeedCoefficientCurve.Evaluate(fixedAge / slideDuration) * moveSpeedStat * this.forwardDirection * Time.fixedDeltaTime;
                }
                
            }
        }

        public override void OnActivate()
        {
            base.OnActivate();
        }
    }
}
