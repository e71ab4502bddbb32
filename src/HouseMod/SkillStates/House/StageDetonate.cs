/*
 * Runs a single stage-wide countdown. Creation registers it as the static instance, starts a
 * 210-second timer shown on the shared HUD and turns on the HUD's detonation flag. Every fixed
 * step each instance counts down and plays the HUD detonation animation once at zero. The server
 * alone spawns a haunting master every 30 seconds and, while isDetonated is set, kills every
 * character master on the scanned teams. Destroying the registered instance clears the HUD flag.
 */
using HouseMod.Modules;
using HouseMod.Modules.Components;
using KingKombatArena;
using Rewired;
using RoR2;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace HouseMod.SkillStates.House
{
    class StageDetonate : MonoBehaviour
    {
        private static float BaseTimeUntilDetonation = 210; //3m30s
        private static float BaseEscalationInterval = 30;

        /// <summary>
        /// Set by the first instance to wake; later ones destroy their own game object, and
        /// StageDetonateNetworkComponent only spawns its effect while this is unset.
        /// </summary>
        public static StageDetonate instance;
        private float timeUntilDetonation;
        private float escalationInterval;
        private bool fired = false;

        public bool isDetonated = false;

        private Text timer;

        void Awake()
        {
            if (instance)
            {
                Debug.LogError("[HouseError] There can only be one StageDetonate!!!!!!!");
                Destroy(this.gameObject);
                return;
            }
            instance = this;
            timeUntilDetonation = BaseTimeUntilDetonation;
            escalationInterval = BaseEscalationInterval;
            // Escalates right away on creation, so the first haunt spawns at once and the next one
            // 30 seconds later.
            Escalate();

            timer = HouseGlobalHUDManager.StageDetonationTimer;

            HouseGlobalHUDManager.animator.SetBool("StageDetonate", true);
        }

        void OnDestroy()
        {
            // A duplicate destroyed in Awake must not clear the HUD flag set by the registered
            // instance.
            if (instance != this) { return; }
            HouseGlobalHUDManager.animator.SetBool("StageDetonate", false);
        }

        void FixedUpdate()
        {
            timeUntilDetonation -= Time.fixedDeltaTime;
            // Clamped at zero so the display stops at 00:00:00 instead of going negative; the
            // format is minutes, seconds and hundredths.
            timer.text = TimeSpan.FromSeconds(Mathf.Max(timeUntilDetonation, 0)).ToString(@"mm\:ss\:ff");
            if(timeUntilDetonation <= 0 && !fired)
            {
                fired = true;
                HouseGlobalHUDManager.animator.Play("SDDetonate", 1);
            }
            if (NetworkServer.active)
            {
                escalationInterval -= Time.fixedDeltaTime;
                // Checked on every server step, so masters appearing later while the flag stays
                // set are killed too.
                if (isDetonated)
                {
                    RIPStage();
                }
                if (escalationInterval <= 0)
                {
                    escalationInterval = BaseEscalationInterval;
                    Escalate();
                }
            }
        }

        void RIPStage()
        {
            if (NetworkServer.active)
            {
                for (TeamIndex i = (TeamIndex)(-10); i < (TeamIndex)20; i++)
                {
                    var members = TeamComponent.GetTeamMembers(i);
                    for (int j = members.Count - 1; j >= 0; --j)
                    {
                        TeamComponent teamComponent = members[j];
                        CharacterBody c = teamComponent.gameObject.GetComponent<CharacterBody>();
                        if (c && c.master)
                        {
                            c.master.TrueKill();
                        }
                    }
                }
            }
        }

        void Escalate()
        {
            if (NetworkServer.active)
            {
                GameObject masterMMH = RoR2.MasterCatalog.FindMasterPrefab("BrotherHauntMaster");
                GameObject hauntObject = UnityEngine.Object.Instantiate<GameObject>(masterMMH, base.transform.position, Quaternion.identity);
                CharacterMaster hauntMaster = hauntObject.GetComponent<CharacterMaster>();
                NetworkServer.Spawn(hauntObject);
                hauntMaster.SpawnBody(this.transform.position, Quaternion.identity);

                hauntMaster.inventory.GiveItemPermanent(RoR2Content.Items.InvadingDoppelganger.itemIndex, 1);
                hauntMaster.inventory.GiveItemPermanent(RoR2Content.Items.Ghost.itemIndex, 1);
            }
        }
    }
}
