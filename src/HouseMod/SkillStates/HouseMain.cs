/*
 * Main body state for this character. On entry it caches the model animator, the body's local user
 * and the state machine named Weapon. Each frame, the local authority's card-slot keys trigger the
 * secondary, utility or special skill. Each fixed step it feeds the animator its in-air and
 * in-combat parameters.
 */
using UnityEngine;
using EntityStates;
using RoR2;
using HouseMod.Modules.Components;
using UnityEngine.AddressableAssets;
using HouseMod.Modules;
using EntityStates.Huntress.Weapon;
using UnityEngine.Networking;
using KingKombatArena;
using static RoR2.CameraTargetParams;
using Rewired.Utils;

namespace HouseMod.SkillStates
{
    public class HouseMain : GenericCharacterMain
    {
        Animator animator;
        private HouseController houseController;
        protected EntityStateMachine weaponStateMachine;

        public LocalUser localUser;

        public override void OnEnter()
        {
            base.OnEnter();

            this.animator = base.GetModelAnimator();
            this.houseController = base.GetComponent<HouseController>();
            // Null when no network user is found for the body, which turns off the key handling in
            // Update.
            localUser = Util.LookUpBodyNetworkUser(characterBody)?.localUser;

            foreach (EntityStateMachine stateMachine in base.gameObject.GetComponents<EntityStateMachine>())
            {
                if (stateMachine)
                {
                    if (stateMachine.customName == "Weapon")
                    {
                        weaponStateMachine = stateMachine;
                    }
                }
            }
        }

        public override void Update()
        {
            // Keys are ignored while the UI has focus; a key that fires a skill returns early,
            // skipping base.Update for that frame, and only the first matching slot, checked from
            // 1 to 3, is used.
            if(base.isAuthority && localUser != null && !localUser.isUIFocused)
            {
                if (Input.GetKeyDown(Config.CardSlot1.Value.MainKey))
                {
                    base.skillLocator.secondary.ExecuteIfReady();
                    return;
                }
                if (Input.GetKeyDown(Config.CardSlot2.Value.MainKey))
                {
                    base.skillLocator.utility.ExecuteIfReady();
                    return;
                }
                if (Input.GetKeyDown(Config.CardSlot3.Value.MainKey))
                {
                    base.skillLocator.special.ExecuteIfReady();
                    return;
                }
            }
            base.Update();
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            if (animator)
            {
                float inAir = 1f;
                if (animator.GetBool("isGrounded"))
                    inAir = 0f;
                animator.SetFloat("inAir", inAir);
                // In combat if either the combat timer or the danger timer has not run out.
                animator.SetBool("inCombat", !characterBody.outOfCombat || !characterBody.outOfDanger);
            }
        }
    }
}
