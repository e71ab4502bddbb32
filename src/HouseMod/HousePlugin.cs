/*
 * Registers a BepInEx plugin for a Risk of Rain 2 survivor. At Awake it records which optional
 * mods are already loaded, runs the module setup calls in a fixed order, creates the character,
 * adds a content pack provider and installs hooks. The stat hook layers per-stack buff effects
 * onto the game's finished stat calculation. An IL patch lets self-damage on the ValrodorHouse
 * body jump past one branch of TakeDamage. Every HUD Awake builds three overlays and stores their
 * widgets in static fields of HouseHUDManager and HouseGlobalHUDManager, while character-select
 * hooks build and toggle a loadout overview panel.
 */
using BepInEx;
using UnityEngine;
using R2API.Utils;
using R2API;
using R2API.Networking;
using UnityEngine.UI;
using RoR2;
using RoR2.UI;
using RoR2.ContentManagement;
using BepInEx.Configuration;
using HouseMod.SkillStates.House;
using HouseMod.SkillStates;
using HouseMod.Modules;
using System.Security;
using System.Security.Permissions;
using System;
using RoR2.Skills;
using AncientScepter;
using EntityStates;
using TMPro;
using UnityEngine.EventSystems;
using MonoMod.Cil;
using Mono.Cecil.Cil;

[module: UnverifiableCode]
#pragma warning disable CS0618 // Type or member is obsolete
[assembly: SecurityPermission(SecurityAction.RequestMinimum, SkipVerification = true)]
#pragma warning restore CS0618 // Type or member is obsolete

namespace HouseMod
{
    /// <summary>
    /// Hard dependencies must be present or BepInEx will not load this plugin. Soft dependencies
    /// only move those mods ahead in load order, so their presence is checked again at runtime in
    /// Awake. NetworkCompatibility makes every player in a lobby need this mod at the same version.
    /// </summary>
    [BepInDependency("com.ValroDor.OrographicGambitBaseMod", BepInDependency.DependencyFlags.HardDependency)]
    [BepInDependency("com.DestroyedClone.AncientScepter", BepInDependency.DependencyFlags.SoftDependency)]
    [BepInDependency("com.weliveinasociety.CustomEmotesAPI", BepInDependency.DependencyFlags.SoftDependency)]
    [BepInDependency("com.rune580.riskofoptions", BepInDependency.DependencyFlags.SoftDependency)]
    [BepInDependency("com.KingEnderBrine.ScrollableLobbyUI", BepInDependency.DependencyFlags.SoftDependency)]
    [BepInDependency("com.Kingpinush.KingKombatArena", BepInDependency.DependencyFlags.SoftDependency)]
    [BepInDependency("com.bepis.r2api", BepInDependency.DependencyFlags.HardDependency)]
    [NetworkCompatibility(CompatibilityLevel.EveryoneMustHaveMod, VersionStrictness.EveryoneNeedSameModVersion)]
    [BepInPlugin(MODUID, MODNAME, MODVERSION)]
    [R2APISubmoduleDependency(nameof(PrefabAPI), nameof(LanguageAPI), nameof(SoundAPI), nameof(NetworkingAPI))]

    public class HousePlugin : BaseUnityPlugin
    {

        /// <summary>
        /// GUID passed to BepInPlugin, and the key under which BepInEx lists this plugin.
        /// </summary>
        public const string MODUID = "com.ValroDor.HouseMod";
        public const string MODNAME = "HouseMod";
        public const string MODVERSION = "2.3.3";
        public const int test = 5;
        /// <summary>
        /// Prefix for language tokens. The character-select and scepter code compare tokens against
        /// developerPrefix + "_HOUSE_BODY_NAME", so changing it changes which survivor those hooks
        /// recognise.
        /// </summary>
        public const string developerPrefix = "VALRODOR";

        /// <summary>
        /// Set once in Awake from Chainloader.PluginInfos. Hook reads scepterInstalled,
        /// EmotesAPIInstalled and KKArenaInstalled to decide which optional integrations to wire
        /// up. They are public static, so code outside this class can read them without a plugin
        /// reference.
        /// </summary>
        public static bool scepterInstalled = false;
        public static bool scrollableLobbyInstalled = false;
        public static bool RiskOfOptionsInstalled = false;
        public static bool EmotesAPIInstalled = false;
        public static bool KKArenaInstalled = false;
        public static bool GOTCEInstalled = false;
        /// <summary>
        /// Assigned as the first step of Awake, so it points at the running plugin from then on.
        /// </summary>
        public static HousePlugin instance;

        /// <summary>
        /// Guards the SurvivorCatalog.Init hook in SetUpEmotes, so the armature import runs at most
        /// once even if Init is invoked again.
        /// </summary>
        private bool emoteAPIsetup = false;

        /// <summary>
        /// BepInEx calls this once when the plugin loads. Chainloader.PluginInfos only holds
        /// plugins that have already been loaded, so each check relies on the load order that the
        /// dependency attributes create.
        /// </summary>
        private void Awake()
        {
            instance = this;

            if(BepInEx.Bootstrap.Chainloader.PluginInfos.ContainsKey("com.DestroyedClone.AncientScepter"))
                scepterInstalled = true;

            if(BepInEx.Bootstrap.Chainloader.PluginInfos.ContainsKey("com.KingEnderBrine.ScrollableLobbyUI"))
                scrollableLobbyInstalled = true;

            if(BepInEx.Bootstrap.Chainloader.PluginInfos.ContainsKey("com.rune580.riskofoptions"))
                RiskOfOptionsInstalled = true;

            if(BepInEx.Bootstrap.Chainloader.PluginInfos.ContainsKey("com.weliveinasociety.CustomEmotesAPI"))
                EmotesAPIInstalled = true;

            if(BepInEx.Bootstrap.Chainloader.PluginInfos.ContainsKey("com.Kingpinush.KingKombatArena"))
                KKArenaInstalled = true;

            if(BepInEx.Bootstrap.Chainloader.PluginInfos.ContainsKey("com.TheBestAssociatedLargelyLudicrousSillyheadGroup.GOTCE"))
                GOTCEInstalled = true;
                
            // These module calls run in a fixed sequence, and CreateCharacter comes after all of
            // them. Before reordering, check what each call reads from the ones before it.
            Modules.Assets.PopulateAssets();
            Modules.Config.ReadConfig();
            Modules.States.RegisterStates();
            Modules.Buffs.RegisterBuffs();
            Modules.Projectiles.RegisterProjectiles();
            Modules.Tokens.AddTokens();
            Modules.ItemDisplays.PopulateDisplays();
            Modules.ArtifactOfWildroom.Initialise();

            // Registers both network message types with R2API's NetworkingAPI at load time, before
            // any run starts, so messages of these types can be sent and received between clients.
            NetworkingAPI.RegisterMessageType<SkillStates.House.WildRoomNetworkComponent>();
            NetworkingAPI.RegisterMessageType<SkillStates.House.StageDetonateNetworkComponent>();

            //character initialization
            Modules.Survivors.House.CreateCharacter();

            // Subscribing during Awake puts the provider in place before ContentManager gathers
            // content pack providers.
            ContentManager.collectContentPackProviders += ContentManager_collectContentPackProviders;

            // Hook is the last step, so every module above is set up before any game hook can
            // fire.
            Hook();
        }

        /// <summary>
        /// Hands ContentManager this mod's ContentPacks instance when providers are collected.
        /// </summary>
        private void ContentManager_collectContentPackProviders(ContentManager.AddContentPackProviderDelegate addContentPackProvider)
        {
            addContentPackProvider(new Modules.ContentPacks());
        }

        /// <summary>
        /// Item display setup waits for onContentPacksAssigned, which fires only after all content
        /// packs, including those of other mods, have been assigned.
        /// </summary>
        private void Start()
        {
            ContentManager.onContentPacksAssigned += ContentManager_onContentPacksAssigned;
        }

        /// <summary>
        /// InitializeItemDisplays always runs before SetItemDisplays on each assignment.
        /// </summary>
        private void ContentManager_onContentPacksAssigned(HG.ReadOnlyArray<ReadOnlyContentPack> obj)
        {
            Modules.Survivors.House.InitializeItemDisplays();
            Modules.Survivors.House.SetItemDisplays();
        }

        /// <summary>
        /// Installs MonoMod On-hooks, which wrap a game method and must call orig, and one IL hook,
        /// which rewrites a method body. The three HUD.Awake handlers each build one overlay and
        /// run for every HUD, whichever survivor is being played.
        /// </summary>
        private void Hook()
        {
            On.RoR2.CharacterBody.RecalculateStats += CharacterBody_RecalculateStats;

            //run hud
            On.RoR2.UI.HUD.Awake += CardTableHUD;
            On.RoR2.UI.HUD.Awake += CylinderHUD;
            On.RoR2.UI.HUD.Awake += GlobalHUD;
            On.RoR2.UI.CharacterSelectController.UpdateSurvivorInfoPanel += CharacterSelectController_UpdateSurvivorInfoPanel;
            On.RoR2.UI.CharacterSelectController.RebuildLocal += CharacterSelectController_RebuildLocal;
            On.RoR2.UI.CharacterSelectController.OnEnable += CharacterSelectController_OnEnable;

            // IL hooks change the compiled body of TakeDamage itself instead of wrapping the call.
            IL.RoR2.HealthComponent.TakeDamage += HealthComponent_TakeDamage;

            // Each optional integration is set up only when Awake found its mod, because
            // SetUpScepterSupport and SetUpEmotes use types from those mods' assemblies.
            if (scepterInstalled)
            {
                SetUpScepterSupport();
            }

            if (EmotesAPIInstalled)
            {
                SetUpEmotes();
            }

            if (KKArenaInstalled)
            {
                // Copies the arena flag into a static field of HousePassiveManager.
                HousePassiveManager.isKKAInstalled = true;
            }
        }

        /// <summary>
        /// Calls the game's own calculation first, then adjusts the finished values, so these
        /// effects stack on top of items and other buffs. TabulaRasa runs last and overwrites
        /// damage, armor, attack speed, crit, jumps, health, shield, move speed and regen with base
        /// values. That discards everything computed earlier, including the buff changes above.
        /// </summary>
        private void CharacterBody_RecalculateStats(On.RoR2.CharacterBody.orig_RecalculateStats orig, CharacterBody self)
        {
            orig.Invoke(self);
            if (self)
            {
                if (self.HasBuff(Buffs.Spadesbuff))
                {
                    // Spadesbuff is a flat 40% move speed multiplier, however many stacks there
                    // are.
                    self.moveSpeed *= 1.4f;
                }
                if (self.HasBuff(Buffs.Ante))
                {
                    // Example with 3 Ante stacks: moveSpeed is multiplied by 1.15, attackSpeed
                    // gains 0.15, and armor loses Floor(3.75) = 3.
                    var count = self.GetBuffCount(Buffs.Ante);
                    self.moveSpeed *= 1 + 0.05f * count;
                    self.attackSpeed += 0.05f * count;
                    self.armor -= Mathf.Floor(1.25f * count);
                }
                // Each ArmorUp stack adds 1 armor and each ArmorDown stack removes 1, so equal
                // counts cancel.
                self.armor += self.GetBuffCount(Buffs.ArmorUp) - self.GetBuffCount(Buffs.ArmorDown);
                // Down stacks divide instead of subtract, so the multiplier stays positive however
                // many there are. Example: 20 ASUp and 10 ASDown give 1.20 / 1.10 ≈ 1.09, not
                // 1.10. Damage and move speed below use the same formula.
                self.attackSpeed *= (1 + 0.01f * self.GetBuffCount(Buffs.ASUp)) / (1 + 0.01f * self.GetBuffCount(Buffs.ASDown));
                self.damage *= (1 + 0.01f * self.GetBuffCount(Buffs.DamageUp)) / (1 + 0.01f * self.GetBuffCount(Buffs.DamageDown));
                self.moveSpeed *= (1 + 0.01f * self.GetBuffCount(Buffs.MSUp)) / (1 + 0.01f * self.GetBuffCount(Buffs.MSDown));
                // Regen moves by 0.1 per stack of difference. Example: 5 RegenUp and 2 RegenDown
                // add 0.3.
                self.regen += 0.1f * (self.GetBuffCount(Buffs.RegenUp) - self.GetBuffCount(Buffs.RegenDown));
                if (self.HasBuff(Buffs.TabulaRasa))
                {
                    self.damage = self.baseDamage;
                    self.armor = self.baseArmor;
                    self.attackSpeed = self.baseAttackSpeed;
                    self.crit = self.baseCrit;
                    self.maxJumpCount = self.baseJumpCount;
                    self.maxHealth = self.baseMaxHealth;
                    self.maxShield = self.baseMaxShield;
                    self.moveSpeed = self.baseMoveSpeed;
                    self.regen = self.baseRegen;
                }
            }
        }
        /// <summary>
        /// Searches TakeDamage for a local compared against 0.9 × fullCombinedHealth with blt.un,
        /// and keeps that branch's target label. TryGotoNext leaves the cursor before the matched
        /// ldloc, so the emitted check runs first. When it returns true, execution jumps straight
        /// to the same label and skips everything between the branch and the label. If the pattern
        /// is not found, for example because TakeDamage has changed, nothing is emitted and the
        /// method runs unchanged.
        /// </summary>
        private static void HealthComponent_TakeDamage(MonoMod.Cil.ILContext il)
        {
            var c = new MonoMod.Cil.ILCursor(il);
            MonoMod.Cil.ILLabel label = null;
            bool found = c.TryGotoNext(
                x => x.MatchLdloc(out _),
                x => x.MatchLdarg(0),
                x => x.MatchCall<HealthComponent>("get_fullCombinedHealth"),
                x => x.MatchLdcR4(0.9f),
                x => x.MatchMul(),
                x => x.MatchBltUn(out label)
                );
            if (found)
            {
                // ldarg.0 is the HealthComponent instance and ldarg.1 the DamageInfo argument. The
                // delegate consumes both and leaves a bool on the stack.
                c.Emit(OpCodes.Ldarg_0);
                c.Emit(OpCodes.Ldarg_1);
                c.EmitDelegate<Func<HealthComponent, DamageInfo, bool>>((healthComponent, damageInfo) =>
                {
                    // Damage with no attacker returns false. An attacker without a CharacterBody
                    // gives null, which does not equal a live body. The true case needs both the
                    // victim as its own attacker and a body index equal to
                    // FindBodyIndex("ValrodorHouse"), which is looked up by name on every hit.
                    if (damageInfo.attacker)
                    {
                        CharacterBody body = healthComponent.body;
                        CharacterBody attackerBody = damageInfo.attacker.GetComponent<CharacterBody>();
                        return attackerBody == body && body.bodyIndex == BodyCatalog.FindBodyIndex("ValrodorHouse");
                    }
                    return false;
                });
                // brtrue jumps to the captured label on true. On false, execution falls into the
                // untouched original comparison.
                c.Emit(OpCodes.Brtrue, label);
            }
        }
        /// <summary>
        /// After the HUD's own Awake, clones the hotbar prefab into the HUD's main container,
        /// stores its parts in HouseHUDManager statics and finally adds HouseHUDManager. Because
        /// the fields are static, each new HUD replaces the references from the previous one. The
        /// vanilla path MainUIArea/SpringCanvas/BottomRightCluster has to exist, or Find returns
        /// null and the next Find throws.
        /// </summary>
        private void CardTableHUD(On.RoR2.UI.HUD.orig_Awake orig, HUD self)
        {
            orig(self);
            var mainUI = self.mainContainer.transform.Find("MainUIArea");
            var springCanvas = mainUI.transform.Find("SpringCanvas");
            var rightCluster = springCanvas.transform.Find("BottomRightCluster");
            // The vanilla bottom-right skill cluster is handed to HouseHUDManager as defualtUI.
            HouseHUDManager.defualtUI = rightCluster;

            //creating a copy of the hotbar prefab
            var HouseHotbarCopy = GameObject.Instantiate(Assets.HouseHotbar);
            HouseHotbarCopy.transform.SetParent(self.mainContainer.transform);
            RectTransform rectTransform = HouseHotbarCopy.GetComponent<RectTransform>();
            rectTransform.anchorMin = new Vector2(1f, 0f); //all these center it bottom right
            rectTransform.anchorMax = new Vector2(1f, 0f);
            rectTransform.sizeDelta = Vector2.zero;
            // localScale starts at zero, so the hotbar stays invisible until something scales it
            // up. The anchored position comes from config and is offset from the bottom-right
            // anchor.
            rectTransform.localScale = Vector2.zero;
            rectTransform.anchoredPosition = new Vector2(Modules.Config.hudPositionX.Value, Modules.Config.hudPositionY.Value);
            var hotbarLocator = HouseHotbarCopy.GetComponent<ChildLocator>();

            HouseMod.SkillStates.House.HouseHUDManager.HouseHotbar = rectTransform;
            HouseMod.SkillStates.House.HouseHUDManager.HotbarAnimator = HouseHotbarCopy.GetComponent<Animator>();
            // Card arrays hold slots 1 to 3 in order. The five-element arrays below share one
            // index order: primary, three cards, then equipment.
            HouseMod.SkillStates.House.HouseHUDManager.CardArts = new Image[]
            {
                            hotbarLocator.FindChild("CardArt1").GetComponent<Image>(),
                            hotbarLocator.FindChild("CardArt2").GetComponent<Image>(),
                            hotbarLocator.FindChild("CardArt3").GetComponent<Image>()
            };
            HouseMod.SkillStates.House.HouseHUDManager.CardTooltips = new Modules.Components.TooltipComponent[HouseMod.SkillStates.House.HouseHUDManager.CardArts.Length];
            // Adds one TooltipComponent per card art, at the same index as its CardArts entry. The
            // loop runs backwards but still fills every index from Length-1 down to 0.
            for (int i = HouseMod.SkillStates.House.HouseHUDManager.CardArts.Length - 1; i >= 0; i--)
            {
                HouseMod.SkillStates.House.HouseHUDManager.CardTooltips[i] = HouseMod.SkillStates.House.HouseHUDManager.CardArts[i].gameObject.AddComponent<HouseMod.Modules.Components.TooltipComponent>();
            }

            HouseMod.SkillStates.House.HouseHUDManager.CardColour = new Image[]
            {
                            hotbarLocator.FindChild("CardColour1").GetComponent<Image>(),
                            hotbarLocator.FindChild("CardColour2").GetComponent<Image>(),
                            hotbarLocator.FindChild("CardColour3").GetComponent<Image>()
            };
            HouseMod.SkillStates.House.HouseHUDManager.HotbarIcons = new Image[]
            {
                            hotbarLocator.FindChild("PrimaryIcon").GetComponent<Image>(),
                            hotbarLocator.FindChild("CardIcon1").GetComponent<Image>(),
                            hotbarLocator.FindChild("CardIcon2").GetComponent<Image>(),
                            hotbarLocator.FindChild("CardIcon3").GetComponent<Image>(),
                            hotbarLocator.FindChild("EquipmentIcon").GetComponent<Image>()
            };
            HouseMod.SkillStates.House.HouseHUDManager.HotbarTooltips = new Modules.Components.TooltipComponent[HouseMod.SkillStates.House.HouseHUDManager.HotbarIcons.Length];
            for (int i = HouseMod.SkillStates.House.HouseHUDManager.HotbarIcons.Length - 1; i >= 0; i--)
            {
                HouseMod.SkillStates.House.HouseHUDManager.HotbarTooltips[i] = HouseMod.SkillStates.House.HouseHUDManager.HotbarIcons[i].gameObject.AddComponent<HouseMod.Modules.Components.TooltipComponent>();
            }

            HouseMod.SkillStates.House.HouseHUDManager.HotbarCooldown = new Text[] 
            {
                            hotbarLocator.FindChild("PrimaryCooldown").GetComponent<Text>(),
                            hotbarLocator.FindChild("CardCooldown1").GetComponent<Text>(),
                            hotbarLocator.FindChild("CardCooldown2").GetComponent<Text>(),
                            hotbarLocator.FindChild("CardCooldown3").GetComponent<Text>(),
                            hotbarLocator.FindChild("EquipmentCooldown").GetComponent<Text>()
            };
            HouseMod.SkillStates.House.HouseHUDManager.HotbarStocks = new Text[]
            {
                            hotbarLocator.FindChild("PrimaryStocks").GetComponent<Text>(),
                            hotbarLocator.FindChild("CardStocks1").GetComponent<Text>(),
                            hotbarLocator.FindChild("CardStocks2").GetComponent<Text>(),
                            hotbarLocator.FindChild("CardStocks3").GetComponent<Text>(),
                            hotbarLocator.FindChild("EquipmentStock").GetComponent<Text>()
            };
            HouseMod.SkillStates.House.HouseHUDManager.HotbarKeys = new Text[]
            {
                            hotbarLocator.FindChild("PrimaryHotkey").GetComponent<Text>(),
                            hotbarLocator.FindChild("CardHotkey1").GetComponent<Text>(),
                            hotbarLocator.FindChild("CardHotkey2").GetComponent<Text>(),
                            hotbarLocator.FindChild("CardHotkey3").GetComponent<Text>(),
                            hotbarLocator.FindChild("EquipmentHotkey").GetComponent<Text>()
            };
            // Text that shows the deck count, found as the child named DeckCount.
            HouseMod.SkillStates.House.HouseHUDManager.DrawPile = hotbarLocator.FindChild("DeckCount").GetComponent<Text>();

            // Added only after every static field above is assigned. Unity runs a component's
            // Awake inside AddComponent, so the new references are already in place when that
            // Awake runs.
            HouseHotbarCopy.AddComponent<HouseHUDManager>();
        }

        /// <summary>
        /// Builds the centre crosshair the same way: clone it, anchor it at screen centre, offset
        /// it by config and start it at zero scale. It then stores the priority shot image, six
        /// shot images and three cylinder images in HouseHUDManager statics, each new HUD
        /// overwriting the last.
        /// </summary>
        private void CylinderHUD(On.RoR2.UI.HUD.orig_Awake orig, HUD self)
        {
            orig(self);

            var CylinderUICopy = GameObject.Instantiate(Assets.HouseCrosshair);
            CylinderUICopy.transform.SetParent(self.mainContainer.transform);
            RectTransform rectTransform = CylinderUICopy.GetComponent<RectTransform>();
            rectTransform.anchorMin = new Vector2(0.5f, 0.5f); //in the center of the hud
            rectTransform.anchorMax = new Vector2(0.5f, 0.5f);
            rectTransform.sizeDelta = Vector2.zero;
            rectTransform.localScale = Vector2.zero;
            rectTransform.anchoredPosition = new Vector2(Modules.Config.crosshairPositionX.Value, Modules.Config.crosshairPositionY.Value);
            var locator = CylinderUICopy.GetComponent<ChildLocator>();

            HouseHUDManager.HouseCrosshair = rectTransform;
            HouseHUDManager.CrosshairAnimator = CylinderUICopy.GetComponent<Animator>();
            HouseHUDManager.PrioityShot = locator.FindChild("PriorityShot").GetComponent<Image>();
            HouseHUDManager.ShotAmmo = new Image[] {
                            locator.FindChild("Shot1").GetComponent<Image>(),
                            locator.FindChild("Shot2").GetComponent<Image>(),
                            locator.FindChild("Shot3").GetComponent<Image>(),
                            locator.FindChild("Shot4").GetComponent<Image>(),
                            locator.FindChild("Shot5").GetComponent<Image>(),
                            locator.FindChild("Shot6").GetComponent<Image>()
            };
            HouseHUDManager.Cylinders = new Image[]
            {
                            locator.FindChild("Cylinder1").GetComponent<Image>(),
                            locator.FindChild("Cylinder2").GetComponent<Image>(),
                            locator.FindChild("Cylinder3").GetComponent<Image>()
            };
        }
        /// <summary>
        /// Clones the global overlay at full scale, anchored to the top centre. It fills the
        /// HouseGlobalHUDManager statics, calls Auspicious.Init and then adds
        /// HouseGlobalHUDManager, so the statics are set before that component's Awake. When the
        /// Wildroom artifact is enabled, SummonArtifactWildroom runs on every HUD Awake.
        /// </summary>
        private void GlobalHUD(On.RoR2.UI.HUD.orig_Awake orig, HUD self)
        {
            orig(self);

            var GlobalHUDCopy = GameObject.Instantiate(Assets.HouseGlobalHUD);
            GlobalHUDCopy.transform.SetParent(self.mainContainer.transform);
            RectTransform rectTransform = GlobalHUDCopy.GetComponent<RectTransform>();
            rectTransform.anchorMin = new Vector2(0.5f, 1f); //top centered
            rectTransform.anchorMax = new Vector2(0.5f, 1f);
            rectTransform.sizeDelta = Vector2.zero;
            rectTransform.localScale = Vector2.one;
            // A Vector3 is assigned here, and the implicit conversion to Vector2 drops z, leaving
            // the panel 200 units below its top anchor.
            rectTransform.anchoredPosition = new Vector3(0, -200, 0);
            var locator = GlobalHUDCopy.GetComponent<ChildLocator>();

            // Each HUD Awake replaces these static references with the new clone's widgets.
            HouseGlobalHUDManager.animator = GlobalHUDCopy.GetComponent<Animator>();
            HouseGlobalHUDManager.StageDetonationTimer = locator.FindChild("StageDetonationTimer").GetComponent<Text>();
            HouseGlobalHUDManager.WildWheel = new Text[]
            {
                            locator.FindChild("WildWheel1").GetComponent<Text>(),
                            locator.FindChild("WildWheel2").GetComponent<Text>(),
                            locator.FindChild("WildWheel3").GetComponent<Text>(),
                            locator.FindChild("WildWheel4").GetComponent<Text>(),
                            locator.FindChild("WildWheel5").GetComponent<Text>(),
                            locator.FindChild("WildWheel6").GetComponent<Text>()
            };
            HouseGlobalHUDManager.WildMadnessLevel = locator.FindChild("WildRoomMadnessLevel").GetComponent<Text>();

            // Called after the wheel and timer fields are assigned and before the manager
            // component is added.
            Auspicious.Init();

            GlobalHUDCopy.AddComponent<HouseGlobalHUDManager>();


            if (ArtifactOfWildroom.isEnabled)
            {
                ArtifactOfWildroom.SummonArtifactWildroom();
            }
        }

        /// <summary>
        /// Shows the custom overview panel only when this survivor is selected and the vanilla
        /// description is active, so it follows the vanilla Overview tab. Every other case,
        /// including no selected survivor, hides it. It relies on OverviewPanel having been created
        /// by the OnEnable hook; otherwise the static is null.
        /// </summary>
        private void CharacterSelectController_UpdateSurvivorInfoPanel(On.RoR2.UI.CharacterSelectController.orig_UpdateSurvivorInfoPanel orig, CharacterSelectController self)
        {
            orig(self);

            if (self.currentSurvivorDef)
            {
                if (self.currentSurvivorDef.displayNameToken == HousePlugin.developerPrefix + "_HOUSE_BODY_NAME")
                {
                    if (self.survivorDescription.IsActive())
                    {
                        HouseLoadoutOverview.OverviewPanel.SetActive(true);
                    }
                    else
                    {
                        HouseLoadoutOverview.OverviewPanel.SetActive(false);
                    }
                }
                else
                {
                    HouseLoadoutOverview.OverviewPanel.SetActive(false);
                }
            }
            else
            {
                HouseLoadoutOverview.OverviewPanel.SetActive(false);
            }
        }
        /// <summary>
        /// Sets the card overview when this survivor is selected and clears it for any other
        /// survivor or none.
        /// </summary>
        private void CharacterSelectController_RebuildLocal(On.RoR2.UI.CharacterSelectController.orig_RebuildLocal orig, CharacterSelectController self, bool deselectButtons)
        {
            orig(self, deselectButtons);

            if (self.currentSurvivorDef)
            {
                if (self.currentSurvivorDef.displayNameToken == HousePlugin.developerPrefix + "_HOUSE_BODY_NAME")
                {
                    HouseLoadoutOverview.SetCardOverview();
                }
                else
                {
                    HouseLoadoutOverview.UnsetCardOverview();
                }
            }
            else
            {
                HouseLoadoutOverview.UnsetCardOverview();
            }
        }

        /// <summary>
        /// Each time character select is enabled, adds a HouseLoadoutOverview component and creates
        /// a new overview panel two levels above the survivor description. It then fills four icon
        /// groups from the shot and card definitions. The panel and the Overview button label are
        /// stored in statics at the end, replacing any earlier ones.
        /// </summary>
        private void CharacterSelectController_OnEnable(On.RoR2.UI.CharacterSelectController.orig_OnEnable orig, CharacterSelectController self)
        {
            orig(self);
            self.gameObject.AddComponent<HouseLoadoutOverview>();

            var instance = GameObject.Instantiate(Assets.HouseCSSOverview, self.survivorDescription.transform.parent.parent);

            var panelparent = self.activeSurvivorInfoPanel.transform;
            // These child names must match the vanilla character-select hierarchy exactly, or Find
            // returns null and the following Find throws.
            var buttonparent = panelparent.Find("SubheaderPanel (Overview, Skills, Loadout)");
            var overviewbutton = buttonparent.Find("GenericMenuButton (Overview)");
            var overviewlabel = overviewbutton.Find("ButtonText");

            var overviewHolder = instance.GetComponent<ChildLocator>();

            var tooltip = overviewHolder.FindChild("Shots");

            // Starts at index 1, so shots[0] gets no icon. Every other shot, up to Length-1, gets
            // one icon in the Shots group.
            for (int i = 1; i <= SkillStates.House.TheGame.HouseShotDefs.shots.Length - 1; i++)
            {
                var spread = UnityEngine.Object.Instantiate<GameObject>(Assets.HouseCSSIcon, tooltip);
                var damageSpread = spread.AddComponent<Modules.Components.TooltipComponent>();
                var damageButtonc = spread.AddComponent<HouseMod.SkillStates.House.LoadoutButton>();
                var DamageImagec = spread.GetComponent<Image>();
                DamageImagec.sprite = HouseMod.SkillStates.House.TheGame.HouseShotDefs.shots[i].icon;
                DamageImagec.color = HouseMod.SkillStates.House.TheGame.HouseShotDefs.shots[i].color;
                damageSpread.tooltipName = HouseMod.SkillStates.House.TheGame.HouseShotDefs.shots[i].name;
                damageSpread.tooltipDescription = HouseMod.SkillStates.House.TheGame.HouseShotDefs.shots[i].description;
                damageSpread.tooltipColor = HouseMod.SkillStates.House.TheGame.HouseShotDefs.shots[i].color;
                // Awake is called again once the fields are filled, because the Awake Unity may
                // have run during AddComponent saw them empty. UpdateCardTooltips follows with the
                // values in place.
                damageSpread.Awake();
                damageSpread.UpdateCardTooltips();
            }

            tooltip = overviewHolder.FindChild("StandardSpread");
            // Each Abreviate array holds indices into HouseCardDefs.cards. Every entry becomes one
            // icon in its group, in array order, and the next two loops work the same way for the
            // FullHouse and Tarot groups.
            for (int i = 0; i <= SkillStates.House.TheGame.HouseCardDefs.AbreviateStandard.Length - 1; i++)
            {
                var spread = UnityEngine.Object.Instantiate<GameObject>(Assets.HouseCSSIcon, tooltip);
                var randomSpread = spread.AddComponent<Modules.Components.TooltipComponent>();
                var randomButton = spread.AddComponent<HouseMod.SkillStates.House.LoadoutButton>();
                var RandomImage = spread.GetComponent<Image>();
                RandomImage.sprite = HouseMod.SkillStates.House.TheGame.HouseCardDefs.cards[HouseMod.SkillStates.House.TheGame.HouseCardDefs.AbreviateStandard[i]].cardIcon;
                randomSpread.tooltipName = HouseMod.SkillStates.House.TheGame.HouseCardDefs.cards[HouseMod.SkillStates.House.TheGame.HouseCardDefs.AbreviateStandard[i]].name;
                randomSpread.tooltipDescription = HouseMod.SkillStates.House.TheGame.HouseCardDefs.cards[HouseMod.SkillStates.House.TheGame.HouseCardDefs.AbreviateStandard[i]].description;
                randomSpread.tooltipColor = HouseMod.SkillStates.House.TheGame.HouseCardDefs.cards[HouseMod.SkillStates.House.TheGame.HouseCardDefs.AbreviateStandard[i]].color;
                randomSpread.Awake();
                randomSpread.UpdateCardTooltips();
            }

            tooltip = overviewHolder.FindChild("FullHouse");
            for (int i = 0; i <= SkillStates.House.TheGame.HouseCardDefs.AbreviateFull.Length - 1; i++)
            {
                var spread = UnityEngine.Object.Instantiate<GameObject>(Assets.HouseCSSIcon, tooltip);
                var randomSpread = spread.AddComponent<Modules.Components.TooltipComponent>();
                var randomButton = spread.AddComponent<HouseMod.SkillStates.House.LoadoutButton>();
                var RandomImage = spread.GetComponent<Image>();
                RandomImage.sprite = HouseMod.SkillStates.House.TheGame.HouseCardDefs.cards[HouseMod.SkillStates.House.TheGame.HouseCardDefs.AbreviateFull[i]].cardIcon;
                randomSpread.tooltipName = HouseMod.SkillStates.House.TheGame.HouseCardDefs.cards[HouseMod.SkillStates.House.TheGame.HouseCardDefs.AbreviateFull[i]].name;
                randomSpread.tooltipDescription = HouseMod.SkillStates.House.TheGame.HouseCardDefs.cards[HouseMod.SkillStates.House.TheGame.HouseCardDefs.AbreviateFull[i]].description;
                randomSpread.tooltipColor = HouseMod.SkillStates.House.TheGame.HouseCardDefs.cards[HouseMod.SkillStates.House.TheGame.HouseCardDefs.AbreviateFull[i]].color;
                randomSpread.Awake();
                randomSpread.UpdateCardTooltips();
            }

            tooltip = overviewHolder.FindChild("Tarot");
            for (int i = 0; i <= SkillStates.House.TheGame.HouseCardDefs.AbreviateDivine.Length - 1; i++)
            {
                var spread = UnityEngine.Object.Instantiate<GameObject>(Assets.HouseCSSIcon, tooltip);
                var tarot = spread.AddComponent<Modules.Components.TooltipComponent>();
                var tarotButton = spread.AddComponent<HouseMod.SkillStates.House.LoadoutButton>();
                var tarotImage = spread.GetComponent<Image>();
                tarotImage.sprite = HouseMod.SkillStates.House.TheGame.HouseCardDefs.cards[HouseMod.SkillStates.House.TheGame.HouseCardDefs.AbreviateDivine[i]].cardIcon;
                tarot.tooltipName = HouseMod.SkillStates.House.TheGame.HouseCardDefs.cards[HouseMod.SkillStates.House.TheGame.HouseCardDefs.AbreviateDivine[i]].name;
                tarot.tooltipDescription = HouseMod.SkillStates.House.TheGame.HouseCardDefs.cards[HouseMod.SkillStates.House.TheGame.HouseCardDefs.AbreviateDivine[i]].description;
                tarot.tooltipColor = HouseMod.SkillStates.House.TheGame.HouseCardDefs.cards[HouseMod.SkillStates.House.TheGame.HouseCardDefs.AbreviateDivine[i]].color;
                tarot.Awake();
                tarot.UpdateCardTooltips();
            }

            // Assigned last, after every icon is built. UpdateSurvivorInfoPanel toggles
            // OverviewPanel.
            HouseMod.SkillStates.House.HouseLoadoutOverview.OverviewPanel = instance;
            HouseMod.SkillStates.House.HouseLoadoutOverview.OverviewButton = overviewlabel.GetComponent<RoR2.UI.HGTextMeshProUGUI>();
        }
        /// <summary>
        /// Hooks SurvivorCatalog.Init so the import runs after survivors are catalogued, with
        /// emoteAPIsetup limiting it to the first call. For the survivor whose body prefab is named
        /// ValrodorHouse, it imports the House_emote armature and pairs the body name token with
        /// the emote wheel icon.
        /// </summary>
        private void SetUpEmotes()
        {
            On.RoR2.SurvivorCatalog.Init += (orig) =>
            {
                orig();
                if (!emoteAPIsetup)
                {
                    emoteAPIsetup = true;
                    foreach (var survivorDef in SurvivorCatalog.allSurvivorDefs)
                    {
                        if (survivorDef.bodyPrefab.name == "ValrodorHouse")
                        {
                            GameObject animation = Modules.Assets.mainAssetBundle.LoadAsset<GameObject>("House_emote");
                            EmotesAPI.CustomEmotesAPI.ImportArmature(survivorDef.bodyPrefab, animation, 0, true);
                            //Getting the right scale, you will need to play with animation and character scales to get them to scale well together
                            animation.GetComponentInChildren<BoneMapper>().scale = 1.1f;
                            EmotesAPI.CustomEmotesAPI.CreateNameTokenSpritePair("VALRODOR_HOUSE_BODY_NAME", Modules.Assets.mainAssetBundle.LoadAsset<Sprite>("HouseEmoteIconWheel"));
                        }
                    }
                }
            };
            // animChanged fires on emote changes for any BoneMapper. HouseHideMeshes filters by
            // the mapper's name.
            EmotesAPI.CustomEmotesAPI.animChanged += HouseHideMeshes;
        }
        /// <summary>
        /// Acts only on the House_emote armature. When an emote starts, it plays EmoteWeapon on
        /// layer 8 of the Animator found upward from the mapper's parent. When the animation
        /// returns to "none", it plays BufferEmpty on that layer. If no Animator is found, it logs
        /// an error and returns without playing anything.
        /// </summary>
        private void HouseHideMeshes(string newAnimation, BoneMapper mapper)
        {
            if (mapper.name == "House_emote")
            {
                if (newAnimation != "none")
                {
                    Animator modelAnimator = mapper.transform.parent.gameObject.GetComponentInParent<Animator>();
                    ChildLocator locator = mapper.gameObject.GetComponentInParent<ChildLocator>();
                    if (!modelAnimator)
                    {
                        Debug.LogError("Could not find Animator");
                        return;
                    }
                    modelAnimator.Play("EmoteWeapon", 8);
                }
                else
                {
                    Animator modelAnimator = mapper.transform.parent.gameObject.GetComponentInParent<Animator>();
                    ChildLocator locator = mapper.gameObject.GetComponentInParent<ChildLocator>();
                    if (!modelAnimator)
                    {
                        Debug.LogError("Could not find Animator");
                        return;
                    }
                    modelAnimator.Play("BufferEmpty", 8);
                }
            }
        }

        /// <summary>
        /// Subscribes to inventory changes, then builds a skill that runs UseCard on the Weapon
        /// state machine with one stock and the base card cooldown. It registers this with
        /// AncientScepter for the ValrodorHouse Special slot at index 0.
        /// </summary>
        private void SetUpScepterSupport()
        {
            CharacterBody.onBodyInventoryChangedGlobal += CharacterBody_onBodyInventoryChangedGlobal;
            string survivorToken = developerPrefix + "_HOUSE_";

            SkillDef shuffleScepter = Modules.Skills.CreateSkillDef(new SkillDefInfo
            {
                skillName = survivorToken + "SHUFFLEART_NAME",
                skillNameToken = survivorToken + "SHUFFLEART_NAME",
                skillDescriptionToken = survivorToken + "SHUFFLEART_DESCRIPTION",
                skillIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("ShuffleArtsStandard"),

                activationState = new SerializableEntityStateType(typeof(SkillStates.House.UseCard)),
                activationStateMachineName = "Weapon",
                baseMaxStock = 1,
                baseRechargeInterval = SkillStates.House.TheGame.BaseCardSkill.cooldown,
                beginSkillCooldownOnSkillEnd = false,
                canceledFromSprinting = false,
                forceSprintDuringState = false,
                fullRestockOnAssign = true,
                interruptPriority = InterruptPriority.Skill,
                resetCooldownTimerOnUse = false,
                isCombatSkill = true,
                mustKeyPress = false,
                cancelSprintingOnActivation = false,
                rechargeStock = 1,
                requiredStock = 1,
                stockToConsume = 1

            });
            // Uses the same body name, ValrodorHouse, that the IL patch and emote setup look up.
            ItemBase<AncientScepterItem>.instance.RegisterScepterSkill(shuffleScepter, "ValrodorHouse", SkillSlot.Special, 0);
        }

        /// <summary>
        /// Runs on every body's inventory change. It calls HandleScepterCard only for bodies whose
        /// baseNameToken is this survivor's name token and that carry a HousePassiveManager; any
        /// other body returns without doing anything.
        /// </summary>
        private void CharacterBody_onBodyInventoryChangedGlobal(CharacterBody body)
        {
            if (body)
            {
                if (body.baseNameToken == developerPrefix + "_HOUSE_BODY_NAME")
                {
                    var manager = body.GetComponent<HousePassiveManager>();
                    if (manager)
                    {
                        manager.HandleScepterCard();
                    }
                }
            }
        }
    }
}
