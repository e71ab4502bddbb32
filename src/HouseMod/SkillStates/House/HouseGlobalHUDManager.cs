/*
 * Runs one shared controller for the wheel display. Static fields hold the UI references, and
 * Awake claims the single instance and then fills every wheel slot with a random filler caption.
 * SpinTheWheel stores the result text, plays the wheel animation on layer 3 and plays its sound.
 * WheelTextResult copies the stored result into the third slot, and WheelTextRandom refreshes one
 * slot at a time. DetonateStage only sets a flag on the StageDetonate instance. The static UI
 * fields must be assigned before Awake runs, because Awake reads WildWheel.Length.
 */
using HouseMod.Modules;
using System;
using UnityEngine;
using UnityEngine.UI;
using RoR2;
using OrographicGambitBaseMod.Modules;

namespace HouseMod.SkillStates.House
{
    class HouseGlobalHUDManager : MonoBehaviour
    {
        public static HouseGlobalHUDManager instance;
        /// <summary>
        /// Last text passed to SpinTheWheel; it keeps its initial value until the first spin.
        /// </summary>
        private static String result = "Ooops";
        private static System.Random random;
        public static Animator animator;
        public static Text StageDetonationTimer;
        public static Text[] WildWheel;
        public static Text WildMadnessLevel;

        /// <summary>
        /// Filler captions for slots that do not show the result. One entry is chosen when the
        /// class is initialised, from HousePlugin.GOTCEInstalled, so later changes to that flag are
        /// not picked up.
        /// </summary>
        private static string[] DummyResponses =
        {
            "Die IRL",
            "C.U.M 3",
            "Automatic Loss",
            "Manual Win",
            "Go to Jail",
            "Shadow Realm",
            HousePlugin.GOTCEInstalled ? "Uninstall GOTCE" : "Install GOTCE",
            "Get Green",
            "Get !Yellow",
            "Gravity Displeases Me!",
            "Go To Ambry",
            "Go To AI Test",
            "Big Wins",
            "The Game",
            "Gamble, Idiots",
            "End the Run",
            "Instant Death",
            "These aren't real",
            "Spin Again",
            "The Wheel Spins!",
            "Spin, wheel! Spin!",
            "Big Heads",
            "Teeny, tiny Heads",
            "Plague of Dancing",
            "Jarate",
            "Ubercharge",
            "Two Crows",
            "Garbage Goober",
            "Jerry (Spin Again)",
            "Kyle 2.0",
            "Bag of Meat",
            "Trivia",
            "Nothing",
            "Learn Canon Heights",
            "Spontanious Combustion",
            "Pineapple Pizza",
            "Horde of Many: Gip",
            "All become House",
            "Slab War",
            "Blind Pest Boss",
            "Voidtouched Polyp",
            "House Crisis",
            "Gain 100 free items",
            "Balls will stay",
            "Truth or Dare",
            "ALL IN!",
            "Oops, all Random!",
            "Crowdfunder Buff",
            "Artificer Nerf",
            "Read me!",
            "Desync Cards",
            "Gold Rush",
            "Tiny Xi Construct",
            "Tonic Affliction",
            "Start Teleporter",
            "Loooooong House",
            "Shambles",
            "Countershock",
            "K-ROOM",
            "Green Missile"
        };

        /// <summary>
        /// The first instance wins. A later one destroys only this component, not its GameObject,
        /// and leaves instance pointing at the first, which Awake then checks.
        /// </summary>
        void Singleton()
        {
            if (instance != null)
            {
                Debug.LogWarning("[HouseError] Attempted to create a duplicate of HouseGlobalHUDManager, there can only be one.");
                Destroy(this);
                return;
            }

            instance = this;
        }
        
        private void Awake()
        {
            Singleton();
            // A duplicate stops here so it does not replace the shared random source or rewrite
            // the wheel.
            if (instance != this) { return; }

            random = new System.Random();

            // Slots are passed 1-based because WheelTextRandom rejects 0 and subtracts one. With 5
            // slots it calls 5, 4, 3, 2, 1 and fills indices 4 down to 0.
            for (int iterator = WildWheel.Length - 1; iterator >= 0; iterator--)
            {
                WheelTextRandom(iterator + 1);
            }
        }

        public void DetonateStage()
        {
            StageDetonate.instance.isDetonated = true;
        }

        public static void SpinTheWheel(string ResultText)
        {
            result = ResultText;
            // Plays the "WildWheel" state on animator layer 3, and attaches the sound to the
            // animator's object so it plays from there.
            animator.Play("WildWheel", 3);
            Util.PlaySound("House_WildRoomRoll", animator.gameObject);
        }

        public void WheelTextRandom(int wheelSlot)
        {
            // wheelSlot is 1-based; slot 0 is logged and ignored, leaving the text unchanged.
            if (wheelSlot == 0) { Debug.LogWarning("[HouseError] WildWheel tried to index slot 0"); return; }
            wheelSlot--;

            // In the April Fools season about one refresh in three shows the fixed caption instead
            // of a random one.
            if (Seasons.isAprilFools && random.Next(3) == 0)
            {
                WildWheel[wheelSlot].text = "APRIL FOOLS!";
                return;
            }

            WildWheel[wheelSlot].text = DummyResponses[random.Next(DummyResponses.Length)];
        }

        public void WheelTextResult()
        {
            // The result always goes to index 2, the third slot, so WildWheel needs at least three
            // entries.
            WildWheel[2].text = result;
        }
    }
}
