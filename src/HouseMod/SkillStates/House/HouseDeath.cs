/*
 * Handles this character's death. On entry it either ragdolls the body, pushing it with an upward
 * force plus its current velocity, or plays a dedicated full-body animation when the passive
 * manager reports a roulette death. The default death animation and auto-destroy are switched off,
 * and the server removes the body itself four seconds after death.
 */
using RoR2;
using UnityEngine;
using EntityStates;
using UnityEngine.Networking;
using HouseMod.Modules.Survivors;
using HouseMod.Modules;

namespace HouseMod.SkillStates.House
{
    public class HouseDeathState : GenericCharacterDeath
    {
        private Vector3 previousPosition;
        private float upSpeedVelocity;
        private float upSpeed;

        private Animator modelAnimator;
        public override void OnEnter()
        {
            base.OnEnter();

            // Base launch force of 3 units straight up; with a velocity of (5,0,0) the ragdoll
            // starts with (5,3,0).
            Vector3 force = Vector3.up * 3;

            HousePassiveManager localPassiveManager = base.GetComponent<HousePassiveManager>();

            if (localPassiveManager)
            {
                if (!localPassiveManager.RussianRouletteDeath)
                {

                    if (base.characterMotor)
                    {
                        force += base.characterMotor.velocity;
                        base.characterMotor.enabled = false;
                    }

                    if (base.cachedModelTransform)
                    {
                        RagdollController ragdollController = base.cachedModelTransform.GetComponent<RagdollController>();

                        if (ragdollController)
                        {
                            ragdollController.BeginRagdoll(force);
                        }
                    }
                }
                else
                {
                    PlayAnimation("FullBody, Override", "House2RRDeath");
                }
            }
            else
            {
                // Without a passive manager the death falls back to the same ragdoll path as a
                // non-roulette death.
                Debug.LogError("[HouseError] I have a game injury, my game is injured, ow");

                if (base.characterMotor)
                {
                    force += base.characterMotor.velocity;
                    base.characterMotor.enabled = false;
                }

                if (base.cachedModelTransform)
                {
                    RagdollController ragdollController = base.cachedModelTransform.GetComponent<RagdollController>();

                    if (ragdollController)
                    {
                        ragdollController.BeginRagdoll(force);
                    }
                }
            }
        }

        /// <summary>
        /// Left empty so the base death state plays no animation of its own over the ragdoll or the
        /// roulette animation.
        /// </summary>
        public override void PlayDeathAnimation(float crossfadeDuration = 0.1f)
        {
        }

        public override bool shouldAutoDestroy
        {
            get
            {
                return false;
            }
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            // Since auto-destroy is off, only the server destroys the body, once the state has run
            // for more than 4 seconds.
            if (NetworkServer.active && fixedAge > 4f)
            {
                Destroy(base.gameObject);
            }
        }

        public override EntityStates.InterruptPriority GetMinimumInterruptPriority()
        {
            return EntityStates.InterruptPriority.Death;
        }
    }
}
