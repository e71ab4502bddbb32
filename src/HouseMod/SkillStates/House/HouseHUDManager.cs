/*
 * Drives the character's own crosshair and skill hotbar, using static UI references and one
 * registered instance. HousePassiveManager pushes state into it: Reload and UpdateAmmo redraw the
 * priority shot and six cylinder icons from HouseShotDefs, and NewHand stores three card ids and
 * plays a hand animation. UpdateCardDisplay later draws those stored ids from HouseCardDefs. Every
 * FixedUpdate polls the passive manager's skills and equipment for cooldowns, stock and dimming.
 * EnableHUD and DisableHUD switch between the custom and default HUD by scaling their root
 * transforms, so the objects stay active.
 */
using HouseMod.Modules.Components;
using HouseMod.SkillStates.House.TheGame;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using RoR2;
using RoR2.UI;

namespace HouseMod.SkillStates.House
{
    class HouseHUDManager : MonoBehaviour
    {
        public static HouseHUDManager instance;

        public static HousePassiveManager passiveManager;
        /// <summary>
        /// Loaded once, when the class is first used; shown in the priority slot when no priority
        /// shot is set.
        /// </summary>
        static Sprite crossDot = Modules.Assets.mainAssetBundle.LoadAsset<Sprite>("DiamondAmmoIMG");
        public static RectTransform HouseCrosshair;
        public static Animator CrosshairAnimator;
        public static Image[] ShotAmmo;
        public static Image PrioityShot;
        public static Image[] Cylinders;
        public static Transform defualtUI;

        public static RectTransform HouseHotbar;
        public static Animator HotbarAnimator;
        public static Image[] CardArts;
        public static Image[] CardColour;
        public static TooltipComponent[] CardTooltips;
        public static Image[] HotbarIcons;
        public static Text[] HotbarCooldown;
        public static Text[] HotbarStocks;
        public static Text[] HotbarKeys;
        public static TooltipComponent[] HotbarTooltips;
        public static Text DrawPile;

        /// <summary>
        /// Card ids from the latest NewHand, kept until UpdateCardDisplay draws them. They are
        /// copied into this array, so later changes to the caller's array do not alter what is
        /// drawn.
        /// </summary>
        int[] newHand = new int[3];

        /// <summary>
        /// Keeps the first instance; a duplicate destroys only its own component.
        /// </summary>
        void Singleton()
        {
            if (instance != null)
            {
                Debug.LogWarning("[HouseError] Attempted to create a duplicate of HouseHUDManager, there can only be one.");
                Destroy(this);
                return;
            }

            instance = this;
        }

        private void Awake()
        {
            Singleton();
        }

        private void FixedUpdate()
        {
            UpdateCooldowns();
        }

        public void Reload(int priority, int[] bullets)
        {
            CrosshairAnimator.Play("Reload", 0);
            UpdateAmmo(priority, bullets);
        }

        public void UpdateAmmo(int priority, int[] bullets)
        {
            // Priority 0 means no priority shot, so the plain dot is shown at normal size. Any
            // other index shows that shot's icon and tint at 1.25x size so it stands out.
            if (priority == 0)
            {
                PrioityShot.sprite = crossDot;
                PrioityShot.color = Color.white;
                PrioityShot.transform.localScale = Vector3.one;
            }
            else
            {
                PrioityShot.sprite = HouseShotDefs.shots[priority].icon;
                PrioityShot.color = HouseShotDefs.shots[priority].color;
                PrioityShot.transform.localScale = Vector3.one * 1.25f;
            }
            // The cylinder always has six slots, so bullets and ShotAmmo need at least six
            // entries. Each value must be a valid HouseShotDefs.shots index; HousePassiveManager
            // writes 0 into a spent slot.
            for (int iterator = 0; iterator < 6; iterator++)
            {
                ShotAmmo[iterator].sprite = HouseShotDefs.shots[bullets[iterator]].icon;
                ShotAmmo[iterator].color = HouseShotDefs.shots[bullets[iterator]].color;
            }
        }

        /// <summary>
        /// cardUsed selects the animation state: "1" plays "NewHand1" and the default plays
        /// "NewHandDefault", so HotbarAnimator needs a state for each value passed. The card art
        /// changes only when UpdateCardDisplay runs.
        /// </summary>
        public void NewHand(int[] newHandInt, String cardUsed = "Default")
        {
            newHandInt.CopyTo(newHand, 0);
            HotbarAnimator.Play("NewHand" + cardUsed, 0);
        }

        public void UpdateCardDisplay()
        {
            // Card i maps to hotbar slot i+1 because hotbar slot 0 holds the primary skill, set in
            // UpdatePrimaryIconAndHotkeys.
            for (int iterator = 0; iterator < 3; iterator++)
            {
                CardArts[iterator].sprite = HouseCardDefs.cards[newHand[iterator]].cardArt;
                CardTooltips[iterator].tooltipName = HouseCardDefs.cards[newHand[iterator]].name;
                CardTooltips[iterator].tooltipDescription = HouseCardDefs.cards[newHand[iterator]].description;
                CardTooltips[iterator].tooltipColor = HouseCardDefs.cards[newHand[iterator]].color;
                CardTooltips[iterator].UpdateCardTooltips();

                HotbarIcons[iterator+1].sprite = HouseCardDefs.cards[newHand[iterator]].cardIcon;
                HotbarTooltips[iterator+1].tooltipName = HouseCardDefs.cards[newHand[iterator]].name;
                HotbarTooltips[iterator+1].tooltipDescription = HouseCardDefs.cards[newHand[iterator]].description;
                HotbarTooltips[iterator+1].tooltipColor = HouseCardDefs.cards[newHand[iterator]].color;
                HotbarTooltips[iterator+1].UpdateCardTooltips();
                // Shows how many cards are left in the passive manager's draw pile.
                DrawPile.text = passiveManager.gameDeck.Count.ToString();

            }
        }

        void UpdateCooldowns()
        {
            // Does nothing until passiveManager is assigned, which happens when the authority
            // player's passive manager initialises.
            if (passiveManager)
            {
                // Hotbar slot i reads allSkills[i+1], so the skill list needs at least five
                // entries.
                for(int iterator = 0; iterator < 4; iterator++)
                {
                    // Rounded up, so 0.2 s left shows "1" and the text clears only when the
                    // cooldown reaches 0.
                    var cooldown = Mathf.CeilToInt(passiveManager.characterBody.skillLocator.allSkills[iterator+1].cooldownRemaining);
                    HotbarCooldown[iterator].text = cooldown > 0 ? cooldown.ToString() : "";

                    var stock = passiveManager.characterBody.skillLocator.allSkills[iterator + 1].stock;
                    // Stock is shown only above one: 2 charges show "2", and a single charge shows
                    // nothing.
                    HotbarStocks[iterator].text = stock > 1 ? stock.ToString() : "";

                    HotbarIcons[iterator].color = stock > 0 ? Color.white : Color.grey;

                    // Slot 0 has no card art. Slots 1 to 3 darken CardArts[0] to [2] to dark grey
                    // while that card skill has no stock.
                    if (iterator > 0)
                    {
                        CardArts[iterator-1].color = stock > 0 ? Color.white : new Color(0.2f, 0.2f, 0.2f);
                    }
                }

                // Slot 4 is the equipment, shown with the same cooldown and stock rules as the
                // skills.
                var equipmentCooldown = Mathf.CeilToInt(passiveManager.characterBody.equipmentSlot.cooldownTimer);
                HotbarCooldown[4].text = equipmentCooldown > 0 ? equipmentCooldown.ToString() : "";

                var equipmentStock = passiveManager.characterBody.equipmentSlot.stock;
                HotbarStocks[4].text = equipmentStock > 1 ? equipmentStock.ToString() : "";

                var equipmentDef = EquipmentCatalog.GetEquipmentDef(passiveManager.characterBody.equipmentSlot.equipmentIndex);
                // With no equipment the def is null, so the icon is cleared and greyed and the
                // tooltip text is blanked.
                HotbarIcons[4].sprite = equipmentDef ? equipmentDef.pickupIconSprite : null;
                HotbarIcons[4].color = equipmentStock > 0 && equipmentDef ? Color.white : Color.grey;
                HotbarTooltips[4].tooltipName = equipmentDef ? equipmentDef.nameToken : "";
                HotbarTooltips[4].tooltipDescription = equipmentDef ? equipmentDef.descriptionToken : "";
                HotbarTooltips[4].UpdateCardTooltips();
            }
        }

        public void UpdatePrimaryIconAndHotkeys()
        {
            HotbarIcons[0].sprite = passiveManager.characterBody.skillLocator.primary.icon;
            HotbarTooltips[0].tooltipName = passiveManager.characterBody.skillLocator.primary.skillNameToken;
            HotbarTooltips[0].tooltipDescription = passiveManager.characterBody.skillLocator.primary.skillDescriptionToken;
            HotbarTooltips[0].UpdateCardTooltips();

            // Needs a player-controlled master with a network user and a local user; it is called
            // only for the authority player.
            var eventSystem = passiveManager.characterBody.master.playerCharacterMasterController.networkUser.localUser.eventSystem;
            // The glyph strings come from the local user's event system, so each prompt matches
            // that player's current binding for the action.
            HotbarKeys[0].text = Glyphs.GetGlyphString(eventSystem, "PrimarySkill");
            HotbarKeys[1].text = Glyphs.GetGlyphString(eventSystem, "SecondarySkill");
            HotbarKeys[2].text = Glyphs.GetGlyphString(eventSystem, "UtilitySkill");
            HotbarKeys[3].text = Glyphs.GetGlyphString(eventSystem, "SpecialSkill");
        }

        /// <summary>
        /// Checks each root in turn and logs only the first one missing; nothing changes unless all
        /// three exist. The scales are read from config on every call, so config changes take
        /// effect the next time the HUD is enabled.
        /// </summary>
        public void EnableHUD()
        {
            if (!HouseCrosshair)
            {
                Debug.LogError("[HouseError] HouseHUDManager enabled without HouseCrosshair");
            }
            else if (!HouseHotbar)
            {
                Debug.LogError("[HouseError] HouseHUDManager enabled without HouseHotbar");
            }
            else if (!defualtUI)
            {
                Debug.LogError("[HouseError] HouseHUDManager enabled without DefaultUI");
            }
            else
            {
                HouseCrosshair.localScale = Vector2.one * Modules.Config.crosshairScale.Value;
                HouseHotbar.localScale = Vector2.one * Modules.Config.hudScale.Value;
                // A zero scale hides the default HUD while its objects stay active.
                defualtUI.localScale = Vector2.zero;
            }
        }

        /// <summary>
        /// Reverses EnableHUD, but without its null checks, so all three roots must be assigned.
        /// </summary>
        public void DisableHUD()
        {
            HouseCrosshair.localScale = Vector2.zero;
            HouseHotbar.localScale = Vector2.zero;
            defualtUI.localScale = Vector2.one;
        }
    }
}
