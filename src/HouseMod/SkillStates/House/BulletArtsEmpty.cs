/*
 * Picks the next shot when this skill fires: on the authority it asks the passive manager for a
 * shot from the cylinder and switches to it. It returns to the main state when there is no manager
 * or no shot.
 */
using HouseMod.SkillStates.House.TheGame;
using RoR2;
using UnityEngine;

namespace HouseMod.SkillStates.House
{
    public class BulletArtsEmpty : EntityStates.BaseSkillState
    {
        public override void OnEnter()
        {
            base.OnEnter();

            // Only the authority picks the next state; on other instances this state does nothing
            // on entry.
            if (base.isAuthority)
            {
                HousePassiveManager localPassiveManager = base.GetComponent<HousePassiveManager>();

                if (!localPassiveManager)
                {
                    Debug.LogError("[HouseError] UseCard could not find passiveManager");
                    outer.SetNextStateToMain();
                    return;
                }

                BaseShotSkill newSkill = localPassiveManager.GetShotFromCylinder();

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
