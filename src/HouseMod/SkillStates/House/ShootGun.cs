/*
 * Acts as a dispatcher that fires nothing itself: on the authority it takes the next shot state
 * from the passive manager's cylinder and switches to it, or returns to the main state when no
 * shot comes back or the manager component is missing.
 */
using EntityStates;
using HouseMod.SkillStates.House.TheGame;
using UnityEngine;

namespace HouseMod.SkillStates.House {
    public class ShootGun : BaseSkillState {

        public override void OnEnter() {
            base.OnEnter();

            // Only the authority chooses the next state here.
            if (isAuthority) {
                var passiveManager = GetComponent<HousePassiveManager>();
                if (!passiveManager) {
                    Debug.LogError("[HouseError] UseCard could not find passiveManager");
                    outer.SetNextStateToMain();
                    return;
                }

                // A null result means no shot is available.
                var nextShot = passiveManager.GetShotFromCylinder();
                if (nextShot != null) {
                    outer.SetNextState(nextShot);
                } else {
                    outer.SetNextStateToMain();
                }

            }
        }

        public override void FixedUpdate() {
            base.FixedUpdate();


        }

        public override void OnExit() {
            base.OnExit();
        }

        /// <summary>
        /// Only interrupts of PrioritySkill or higher can cut this state short.
        /// </summary>
        public override InterruptPriority GetMinimumInterruptPriority() {
            return InterruptPriority.PrioritySkill;
        }
    }
}
