/*
 * Fires a faster, weaker shot. On the authority it either takes the next shot from the passive
 * manager's cylinder or builds a fresh standard shot, then overwrites its potency and shrinks its
 * timings before switching to it. It falls back to the main state if the manager is missing or no
 * shot results.
 */
using HouseMod.SkillStates.House.TheGame;
using RoR2;
using System;
using UnityEngine;

namespace HouseMod.SkillStates.House
{
    public class BulletArtsQuickdraw : EntityStates.BaseSkillState
    {
        /// <summary>
        /// Written over the shot's own potency; speedModifier multiplies its base duration and fire
        /// time, so a 1 s duration becomes 0.4 s.
        /// </summary>
        public static float potency = 0.45f;
        public static int chanceToFire = 4;
        public static float speedModifier = 0.4f;

        public override void OnEnter()
        {
            base.OnEnter();

            if (base.isAuthority)
            {
                HousePassiveManager localPassiveManager = base.GetComponent<HousePassiveManager>();

                if (!localPassiveManager)
                {
                    Debug.LogError("[HouseError] UseCard could not find passiveManager");
                    outer.SetNextStateToMain();
                    return;
                }

                BaseShotSkill newSkill = null;
                // A nonzero priority shot always comes from the cylinder; otherwise the cylinder
                // is used once the order position passes 5, or on a roll where Next(0, 4) gives 0,
                // one time in four.
                if (localPassiveManager.roulletePriorityShot != 0)
                {
                    newSkill = localPassiveManager.GetShotFromCylinder();
                }
                else if (localPassiveManager.roulleteOrderPosition > 5 || localPassiveManager.random.Next(0,chanceToFire) == 0)
                {
                    newSkill = localPassiveManager.GetShotFromCylinder();
                }
                else
                {
                    // Creates a new instance of the standard shot's state type, so the changes
                    // below touch only this copy and not the stored catalog state.
                    newSkill = (BaseShotSkill)Activator.CreateInstance(HouseShotDefs.shots[(int)HouseShotDefs.ShotEnum.Standard].skillstate.GetType());
                }
                if (newSkill != null)
                {
                    newSkill.potency = potency;
                    newSkill.baseDuration *= speedModifier;
                    newSkill.baseFireTime *= speedModifier;
                }

                if (newSkill != null)
                {
                    outer.SetNextState(newSkill);
                }
                else
                {
                    outer.SetNextStateToMain();
                }
            }
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
        }

        public override void OnExit()
        {
            base.OnExit();
        }

        public override EntityStates.InterruptPriority GetMinimumInterruptPriority()
        {
            return EntityStates.InterruptPriority.PrioritySkill;
        }

    }
}
