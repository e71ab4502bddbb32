/*
 * Loads the mod's settings through the BepInEx config file and keeps the running game in step with
 * later edits. ReadConfig binds every entry: the tinnitus toggle, card-slot keybinds, host-side
 * gameplay toggles, HUD and crosshair placement, the two filter lists and five card colours. It
 * then copies both filter lists into SevenOfSpades and MysteryShot, subscribes change handlers,
 * and registers in-game menu options when RiskOfOptions is present. Once bound, the handlers react
 * to later edits: they re-split and reapply the spades filter, recolour the entries of
 * HouseCardDefs.cards by card type, or move and rescale the hotbar and crosshair.
 * HousePlugin.instance must exist before ReadConfig runs, and every field stays null until it has.
 */
using BepInEx;
using BepInEx.Configuration;
using HouseMod.SkillStates.House;
using HouseMod.SkillStates.House.Cards;
using HouseMod.SkillStates.House.Shots;
using HouseMod.SkillStates.House.TheGame;
using RiskOfOptions;
using RiskOfOptions.Options;
using RiskOfOptions.OptionConfigs;
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace HouseMod.Modules
{
    /// <summary>
    /// Holds its state in static fields, so each bound entry is shared by every caller in the
    /// process and reflects the saved value.
    /// </summary>
    public static class Config
    {
        public static ConfigEntry<bool> russianRouletteTinitusEffect;

        /// <summary>
        /// Alternate keys for the three card slots, defaulting to the top-row digit keys 1, 2 and
        /// 3.
        /// </summary>
        public static ConfigEntry<KeyboardShortcut> CardSlot1;
        public static ConfigEntry<KeyboardShortcut> CardSlot2;
        public static ConfigEntry<KeyboardShortcut> CardSlot3;
        public static ConfigEntry<bool> TowerInMultiplayer;
        public static ConfigEntry<bool> SpadesVanilla;

        /// <summary>
        /// Placement values are read by HUDPositionChange and applied as anchored position and
        /// uniform scale.
        /// </summary>
        public static ConfigEntry<float> hudScale;
        public static ConfigEntry<float> hudPositionX;
        public static ConfigEntry<float> hudPositionY;
        public static ConfigEntry<float> crosshairScale;
        public static ConfigEntry<float> crosshairPositionX;
        public static ConfigEntry<float> crosshairPositionY;

        /// <summary>
        /// Raw comma-separated text, which is split into arrays for the skill classes rather than
        /// used directly.
        /// </summary>
        public static ConfigEntry<string> spadesFilterConfig;
        public static ConfigEntry<string> mysteryShotFilterConfig;

        /// <summary>
        /// Tooltip colours that ColourChange writes onto each card according to its type.
        /// </summary>
        public static ConfigEntry<Color> CardColorPositive;
        public static ConfigEntry<Color> CardColorNegative;
        public static ConfigEntry<Color> CardColorNeutral;
        public static ConfigEntry<Color> CardColorRandom;
        public static ConfigEntry<Color> CardColorControl;

		/// <summary>
		/// Bind returns the entry stored under each section and key pair, so a value already saved
		/// in the config file takes precedence over the default given here.
		/// </summary>
		public static void ReadConfig()
		{
            russianRouletteTinitusEffect = HousePlugin.instance.Config.Bind(new ConfigDefinition("General", "Russian Roulette Tinitus"), true, new ConfigDescription("Enable the tinitus effect from Russian Roulette"));


            CardSlot1 = HousePlugin.instance.Config.Bind(new ConfigDefinition("General", "Card Slot 1"), new KeyboardShortcut(KeyCode.Alpha1), new ConfigDescription("Alternate keybind for the card in slot 1"));
            CardSlot2 = HousePlugin.instance.Config.Bind(new ConfigDefinition("General", "Card Slot 2"), new KeyboardShortcut(KeyCode.Alpha2), new ConfigDescription("Alternate keybind for the card in slot 2"));
            CardSlot3 = HousePlugin.instance.Config.Bind(new ConfigDefinition("General", "Card Slot 3"), new KeyboardShortcut(KeyCode.Alpha3), new ConfigDescription("Alternate keybind for the card in slot 3"));
            TowerInMultiplayer = HousePlugin.instance.Config.Bind(new ConfigDefinition("Gameplay", "Tower Multiplayer Effects"), true, new ConfigDescription("Makes Tower uses a different, more tame set of effects in multiplayer, disable to do a little trolling :) " + Environment.NewLine + " (This setting is chosen by the host only)"));
            SpadesVanilla = HousePlugin.instance.Config.Bind(new ConfigDefinition("Gameplay", "Spades Vanilla"), false, new ConfigDescription("Makes Spades only roll vanilla buffs. (Useful if you have a lot of mods and don't want to configure the filter)" + Environment.NewLine + " (This setting is chosen by the host only)"));



            hudScale = HousePlugin.instance.Config.Bind(new ConfigDefinition("UI", "HUD Scale"), 1f, new ConfigDescription("Set the position of the Card Table"));
            hudPositionX = HousePlugin.instance.Config.Bind(new ConfigDefinition("UI", "HUD Position X"), -260f, new ConfigDescription("Set the position of the Card Table"));
            hudPositionY = HousePlugin.instance.Config.Bind(new ConfigDefinition("UI", "HUD Position Y"), 5f, new ConfigDescription("Set the position of the Card Table"));
            crosshairScale = HousePlugin.instance.Config.Bind(new ConfigDefinition("UI", "Crosshair Scale"), 1f, new ConfigDescription("Set the X position of the Cylinder"));
            crosshairPositionX = HousePlugin.instance.Config.Bind(new ConfigDefinition("UI", "Crosshair Position X"), 0f, new ConfigDescription("Set the X position of the Cylinder"));
            crosshairPositionY = HousePlugin.instance.Config.Bind(new ConfigDefinition("UI", "Crosshair Position Y"), 0f, new ConfigDescription("Set the Y position of the Cylinder"));

            
            spadesFilterConfig = HousePlugin.instance.Config.Bind(new ConfigDefinition("Filters", "Spades Filers"), spadesDefaultFilter, new ConfigDescription("Things listed here cannot be rolled by Seven Of Spades"));
            // Split does not trim entries, so "A, B" yields "A" and " B", and an empty setting
            // yields a single empty string. The inner space in names such as "Perish Song" is kept
            // as written.
            SevenOfSpades.filteredBuffsStrings = spadesFilterConfig.Value.Split(',');

            mysteryShotFilterConfig = HousePlugin.instance.Config.Bind(new ConfigDefinition("Filters", "MysteryShot Filers"), mysteryShotDefaultFilter, new ConfigDescription("Things listed here cannot be rolled by MysteryShot"));
            // Hooks subscribes no handler for this entry, so the array set here is replaced only
            // when ReadConfig runs again.
            MysteryShot.filteredProjectiles = mysteryShotFilterConfig.Value.Split(',');

            CardColorPositive = HousePlugin.instance.Config.Bind(new ConfigDefinition("Cards", "PositiveColour"), new Color(0.92f, 0.11f, 0.14f), new ConfigDescription("Sets the Colour of Positive Cards (this only effects tooltips, sorry >.<)"));
            CardColorNegative = HousePlugin.instance.Config.Bind(new ConfigDefinition("Cards", "NegativeColour"), new Color(0.66f, 0f, 1f), new ConfigDescription("Sets the Colour of Negative Cards (this only effects tooltips, sorry >.<)"));
            CardColorNeutral = HousePlugin.instance.Config.Bind(new ConfigDefinition("Cards", "NeutralColour"), new Color(1f, 1f, 1f), new ConfigDescription("Sets the Colour of Neutral Cards (this only effects tooltips, sorry >.<)"));
            CardColorRandom = HousePlugin.instance.Config.Bind(new ConfigDefinition("Cards", "RandomColour"), new Color(0f, 0.75f, 0.39f), new ConfigDescription("Sets the Colour of Random Cards (this only effects tooltips, sorry >.<)"));
            CardColorControl = HousePlugin.instance.Config.Bind(new ConfigDefinition("Cards", "ControlColour"), new Color(1f, 0.52380955f, 0.01984127f), new ConfigDescription("Sets the Colour of Control Cards (this only effects tooltips, sorry >.<)"));

            // Must follow the binds above, because subscribing to a field that is still null would
            // throw a NullReferenceException.
            Hooks();

            // The guard keeps every RiskOfOptions type out of the call path when that mod is not
            // loaded.
            if (HousePlugin.RiskOfOptionsInstalled)
            {
                SetUpRiskOfOptions();
            }
        }

        /// <summary>
        /// NoInlining keeps the RiskOfOptions references inside this method, so the JIT resolves
        /// that assembly only when the method is actually called.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void SetUpRiskOfOptions()
        {
            // Relies on Assets.mainAssetBundle having been loaded before ReadConfig runs.
            ModSettingsManager.SetModIcon(Assets.mainAssetBundle.LoadAsset<Sprite>("HouseIcon"));

            ModSettingsManager.AddOption(new CheckBoxOption(russianRouletteTinitusEffect));
            ModSettingsManager.AddOption(new CheckBoxOption(TowerInMultiplayer));

            ModSettingsManager.AddOption(new StringInputFieldOption(spadesFilterConfig));
            ModSettingsManager.AddOption(new CheckBoxOption(SpadesVanilla));

            ModSettingsManager.AddOption(new KeyBindOption(CardSlot1));
            ModSettingsManager.AddOption(new KeyBindOption(CardSlot2));
            ModSettingsManager.AddOption(new KeyBindOption(CardSlot3));

            // Each SliderConfig bounds only the menu slider, and this code applies no clamp of its
            // own to the values. Every default lies inside its range, for example -260 within
            // -1000..0 and 5 within 0..1000.
            ModSettingsManager.AddOption(new SliderOption(hudScale, new SliderConfig { min = 0, max = 10 }));
            ModSettingsManager.AddOption(new SliderOption(hudPositionX, new SliderConfig { min = -1000, max = 0 }));
            ModSettingsManager.AddOption(new SliderOption(hudPositionY, new SliderConfig { min = 0, max = 1000 }));
            ModSettingsManager.AddOption(new SliderOption(crosshairScale, new SliderConfig { min = 0, max = 10 }));
            ModSettingsManager.AddOption(new SliderOption(crosshairPositionX, new SliderConfig { min = -800, max = 800 }));
            ModSettingsManager.AddOption(new SliderOption(crosshairPositionY, new SliderConfig { min = -500, max = 500 }));

            ModSettingsManager.AddOption(new ColorOption(CardColorPositive));
            ModSettingsManager.AddOption(new ColorOption(CardColorNegative));
            ModSettingsManager.AddOption(new ColorOption(CardColorNeutral));
            ModSettingsManager.AddOption(new ColorOption(CardColorRandom));
            ModSettingsManager.AddOption(new ColorOption(CardColorControl));
        }

        /// <summary>
        /// All six placement entries share one handler, because that handler reapplies every
        /// position and scale together rather than only the value that changed.
        /// </summary>
        private static void Hooks()
        {
            spadesFilterConfig.SettingChanged += FilterChange;

            CardColorPositive.SettingChanged += ColourChange;
            CardColorNegative.SettingChanged += ColourChange;
            CardColorNeutral.SettingChanged += ColourChange;
            CardColorRandom.SettingChanged += ColourChange;
            CardColorControl.SettingChanged += ColourChange;

            hudScale.SettingChanged += HUDPositionChange;
            hudPositionX.SettingChanged += HUDPositionChange;
            hudPositionY.SettingChanged += HUDPositionChange;

            crosshairScale.SettingChanged += HUDPositionChange;
            crosshairPositionX.SettingChanged += HUDPositionChange;
            crosshairPositionY.SettingChanged += HUDPositionChange;

        }

        /// <summary>
        /// Walks every card in HouseCardDefs.cards and reassigns its colour from the current
        /// entries. A card type not listed in the switch keeps its existing colour.
        /// </summary>
        private static void ColourChange(object sender, EventArgs e)
        {
            foreach (HouseCard i in HouseCardDefs.cards)
            {
                switch(i.type)
                {
                    case HouseCard.CardType.Positive:
                        i.color = CardColorPositive.Value;
                        break; 
                    case HouseCard.CardType.Negative:
                        i.color = CardColorNegative.Value;
                        break; 
                    case HouseCard.CardType.Neutral:
                        // Neutral cards are split by their skill state: one whose skillstate is a
                        // ControlCard takes the control colour, and any other takes the neutral
                        // colour.
                        i.color = i.skillstate is ControlCard ? CardColorControl.Value : CardColorNeutral.Value;
                        break; 
                    case HouseCard.CardType.Random:
                        i.color = CardColorRandom.Value;
                        break;
                }
            }
        }

        /// <summary>
        /// The array is replaced before ApplyFilter runs, so the filter is rebuilt from the edited
        /// list.
        /// </summary>
        private static void FilterChange(object sender, EventArgs e)
        {
            SevenOfSpades.filteredBuffsStrings = spadesFilterConfig.Value.Split(',');
            SevenOfSpades.ApplyFilter();
        }

        /// <summary>
        /// When no HouseHUDManager instance exists yet, the edit is not applied here and nothing is
        /// moved.
        /// </summary>
        private static void HUDPositionChange(object sender, EventArgs e)
        {
            if(HouseHUDManager.instance != null)
            {
                // With the defaults this gives an anchored position of (-260, 5) and a scale of 1.
                HouseHUDManager.HouseHotbar.anchoredPosition = new Vector2(hudPositionX.Value, hudPositionY.Value);
                HouseHUDManager.HouseHotbar.localScale = Vector2.one * hudScale.Value;

                HouseHUDManager.HouseCrosshair.anchoredPosition = new Vector2(crosshairPositionX.Value, crosshairPositionY.Value);
                HouseHUDManager.HouseCrosshair.localScale = Vector2.one * crosshairScale.Value;
            }
        }

        /// <summary>
        /// Default spades filter used when the config file has no saved value. Its entries are
        /// separated by commas only, with no spaces, because Split keeps any surrounding
        /// whitespace.
        /// </summary>
        public static string spadesDefaultFilter = "Polymorphed,AstralStar,bdVoidFogStrong,bdVoidFogMild,bdElementalRingsCooldown,bdBleeding,bdSuperBleed,bdEliteLunar,Perish Song,Heavyweight,bdMULENetMysticsItems_TimePieceSlowFalling,bdHakai,bdBlinded,bdStrongerBurn,bdBearVoidCooldown,bdElementalRingVoidCooldown,bdVoidRaidCrabWardWipeFog,bdImmuneToDebuffCooldown,bdFracture,bdBlight,Reflect";
        /// <summary>
        /// Default MysteryShot filter, which follows the same comma-only format as the spades list.
        /// </summary>
        static string mysteryShotDefaultFilter = "RedAffixMissileProjectile,CaptainScepterNukeIrradiate,LoaderHook,LunarSunProjectile,EngiMineDeployer";
    }
}
