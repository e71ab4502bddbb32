/*
 * Switches a loadout button's label between "Cards" and "Overview" through one registered
 * instance. SetCardOverview only starts a 0.1 second countdown. FixedUpdate counts it down and
 * writes "Cards" when it reaches zero, while UnsetCardOverview writes "Overview" straight away.
 * OverviewButton must be assigned before either label is written.
 */
using RoR2;
using RoR2.Stats;
using RoR2.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace HouseMod.SkillStates.House
{
    class HouseLoadoutOverview : MonoBehaviour
    {
        public static HouseLoadoutOverview instance;
        public static GameObject OverviewPanel;
        public static HGTextMeshProUGUI OverviewButton;
        public static bool isHouse;

        bool activating = false;
        /// <summary>
        /// Seconds left before "Cards" is written; it only counts down while activating is true.
        /// </summary>
        float cooldown = 0f;

        private void Awake()
        {
            if (instance)
            {
                Debug.LogError("[HouseError] tried to create multiple instances of HouseLoadoutOverview");
                Destroy(this);
                return;
            }
            instance = this;
        }

        private void FixedUpdate()
        {
            if (activating)
            {
                cooldown -= Time.fixedDeltaTime;
                // With a 0.02 s fixed step, 0.1 reaches zero after about five ticks.
                if (cooldown <= 0)
                {
                    activating = false;
                    SetCardOverviewDelayed();
                }
            }
        }

        void SetCardOverviewDelayed()
        {
            OverviewButton.text = "Cards";
        }

        public static void SetCardOverview()
        {
            // Static entry point, so it needs a live instance whose FixedUpdate can run the
            // countdown.
            if (!instance)
            {
                Debug.LogError("[HouseError] No instance of HouseLoadoutOverview found");
                return;
            }

            // A repeated call restarts the countdown instead of adding to it.
            instance.cooldown = 0.1f;
            instance.activating = true;
        }

        public static void UnsetCardOverview()
        {
            OverviewButton.text = "Overview";
        }
    }
}
