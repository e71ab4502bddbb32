/*
 * Builds the playable survivor's body prefab and registers it with the game, along with its stats,
 * model renderers, state machine types, display prefab, hitbox, skills, default skin and an AI
 * master. CreateCharacter runs these steps in a fixed order. Every helper reads or writes the
 * shared static characterPrefab, so CreateCharacter must assign it before CreateHitboxes,
 * CreateSkills, CreateSkins or CreateDoppelganger run. CreateSkills also fills four skill slots
 * with card-driven skills and adds three deck entries to HouseCardDefs.houseDecks, each pairing a
 * selectable skill def with a card list. Item displays take two later steps:
 * InitializeItemDisplays creates the rule set and attaches it to the model, then SetItemDisplays
 * fills it from per-content setup methods, each wrapped so that one failure does not stop the
 * others.
 */
using BepInEx.Configuration;
using EntityStates;
using HouseMod.Modules.Survivors;
using R2API;
using RoR2;
using RoR2.Skills;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace HouseMod.Modules.Survivors
{
    public static partial class House
    {
        /// <summary>
        /// Body prefab built by CreateCharacter. Every other method in this class dereferences it,
        /// so none of them can run before CreateCharacter has assigned it.
        /// </summary>
        internal static GameObject characterPrefab;

        /// <summary>
        /// Copy of the finished body prefab, created by CreateDisplayPrefab and passed along with
        /// the body to RegisterNewSurvivor.
        /// </summary>
        internal static GameObject displayPrefab;

        internal static ConfigEntry<bool> characterEnabled;

        /// <summary>
        /// Used both as the prefab name given to CreatePrefab and as BodyInfo.bodyName, so the two
        /// always match.
        /// </summary>
        public const string bodyName = "ValrodorHouse";
        public const string bodyNameToken = "VALRODOR_HOUSE_BODY_NAME";
        /// <summary>
        /// Set to 1 in CreateCharacter just before it is passed to SetupCharacterModel. Counting
        /// from zero, position 1 in the renderer list given there is the CoatMesh entry.
        /// </summary>
        public static int bodyRendererIndex;

        /// <summary>
        /// Created and attached to the model in InitializeItemDisplays. SetItemDisplays replaces
        /// its rule groups at the end.
        /// </summary>
        internal static ItemDisplayRuleSet itemDisplayRuleSet;
        /// <summary>
        /// Collector that the display setup methods fill. SetItemDisplays replaces it with a new
        /// empty list on each call and then copies it into itemDisplayRuleSet as an array.
        /// </summary>
        internal static List<ItemDisplayRuleSet.KeyAssetRuleGroup> itemDisplayRules;

        /// <summary>
        /// Passed to RegisterNewSurvivor as the survivor's unlock requirement. It keeps its null
        /// initial value unless something assigns it.
        /// </summary>
        internal static UnlockableDef characterUnlockableDef = null;

        internal static UnlockableDef masterySkinUnlockableDef = null;

        /// <summary>
        /// Builds and registers the whole survivor. The steps after CreatePrefab all work on
        /// characterPrefab, so their order matters: the model and renderers are set up before the
        /// display prefab is copied, and the hitbox, skills, skin and AI master are added last.
        /// </summary>
        internal static void CreateCharacter()
        {
            
            bool enabled = true;

            // Runs first so that any unlockable defs exist before RegisterNewSurvivor reads
            // characterUnlockableDef below.
            CreateUnlockables();

            // Creates the body from the "mdlHouse" model with these base stats. Health starts at
            // 110 and grows by 33 per level, so a level 3 body has 110 + 2 × 33 = 176. Armor stays
            // 0 at every level. The crosshair is loaded through Addressables and WaitForCompletion
            // blocks until it is available.
            characterPrefab = Prefabs.CreatePrefab(bodyName, "mdlHouse", new BodyInfo
            {
                armor = 0f,
                armorGrowth = 0f,
                bodyName = bodyName,
                bodyNameToken = bodyNameToken,
                bodyColor = Color.green,

                characterPortrait = Assets.LoadCharacterIcon(),
                crosshair = Addressables.LoadAssetAsync<GameObject>("RoR2/DLC1/Railgunner/BlankCrosshair.prefab").WaitForCompletion(),
                damage = 12f,
                healthGrowth = 33,
                healthRegen = 1.5f,
                jumpCount = 1,
                maxHealth = 110f,
                subtitleNameToken = "VALRODOR_HOUSE_BODY_SUBTITLE",
                podPrefab = LegacyResourcesAPI.Load<GameObject>("Prefabs/NetworkedObjects/SurvivorPod")
            });
            // Added after CreatePrefab returns, because the component can only be attached to a
            // prefab that already exists.
            characterPrefab.AddComponent<HouseMod.Modules.Components.HouseController>();
            // Replaces the death state with the custom HouseDeathState type.
            characterPrefab.GetComponent<CharacterDeathBehavior>().deathState = new SerializableEntityStateType(typeof(SkillStates.House.HouseDeathState));
            // GetComponent returns only the first EntityStateMachine on the root object. HouseMain
            // becomes the main state of that machine alone, and any other machines keep their own
            // main state.
            characterPrefab.GetComponent<EntityStateMachine>().mainStateType = new EntityStates.SerializableEntityStateType(typeof(SkillStates.HouseMain));

            // Two material pairs: a plain and a shiny version for the body, and the same for the
            // revolver. Only mainMat gets an explicit white tint.
            Material mainMat = Assets.CreateMaterial("HouseMat", 10f, Color.white);
            Material shinyMat = Assets.CreateMaterial("HouseMatShiny", 10f);

            Material revolverMat = Assets.CreateMaterial("HouseRouletteMat", 10f);
            Material revolverShinyMat = Assets.CreateMaterial("HouseRouletteMatShiny", 10f);

            bodyRendererIndex = 1;

            // Binds each named child mesh to a material. mainMat is shared by the house, coat, hat
            // and tie meshes, shinyMat by the gold and coin meshes, and the revolver meshes use
            // their own pair. Each childName has to match a child in the model for its entry to
            // apply.
            Prefabs.SetupCharacterModel(characterPrefab, new CustomRendererInfo[]{
                                                                                            new CustomRendererInfo{
                                                                                                childName = "HouseMesh",
                                                                                                material = mainMat,
                                                                                            },
                                                                                            new CustomRendererInfo{
                                                                                                childName = "CoatMesh",
                                                                                                material = mainMat,
                                                                                            },
                                                                                            new CustomRendererInfo{
                                                                                                childName = "GoldMesh",
                                                                                                material = shinyMat,
                                                                                            },
                                                                                            new CustomRendererInfo{
                                                                                                childName = "HatMesh",
                                                                                                material = mainMat,
                                                                                            },
                                                                                            new CustomRendererInfo{
                                                                                                childName = "RevolverMesh",
                                                                                                material = revolverMat,
                                                                                            },
                                                                                            new CustomRendererInfo{
                                                                                                childName = "RevolverGoldMesh",
                                                                                                material = revolverShinyMat,
                                                                                            },
                                                                                            new CustomRendererInfo{
                                                                                                childName = "TieMesh",
                                                                                                material = mainMat,
                                                                                            },
                                                                                            new CustomRendererInfo{
                                                                                                childName = "CoinMesh",
                                                                                                material = shinyMat,
                                                                                            }
                                                                             }, bodyRendererIndex);


            // Added to the body prefab after model setup and before the display copy is made.
            characterPrefab.AddComponent<SkillStates.House.HousePassiveManager>();


            // Made after the renderers are set up, so the display copy carries the materials
            // assigned above.
            displayPrefab = Prefabs.CreateDisplayPrefab("HouseDisplay", characterPrefab);
            // Registers the survivor under "HOUSE" with a green color. characterUnlockableDef is
            // passed as the unlock requirement.
            Prefabs.RegisterNewSurvivor(characterPrefab, displayPrefab, Color.green, "HOUSE", characterUnlockableDef);

            // Needs the model's ChildLocator from CreatePrefab. Skills and skins follow, and the
            // AI master is built last from the finished prefab.
            CreateHitboxes();

            CreateSkills();
            CreateSkins();
            CreateDoppelganger();
        }

        private static void CreateUnlockables()
        {
        }

        private static void CreateDoppelganger()
        {
            // Builds an AI master for this body named HouseMonsterMaster, naming "Merc" as the
            // source master.
            Prefabs.CreateGenericDoppelganger(characterPrefab, "HouseMonsterMaster", "Merc");
        }

        private static void CreateHitboxes()
        {
            // The locator's own GameObject serves as the model root that receives the hitbox
            // group.
            ChildLocator childLocator = characterPrefab.GetComponentInChildren<ChildLocator>();
            GameObject model = childLocator.gameObject;

            // Looks up the "CardHitbox" child and registers it under the group name "CardSwipe".
            // Attack code has to use that exact group name to hit with it.
            Transform cardHitbox = childLocator.FindChild("CardHitbox");
            Prefabs.SetupHitbox(model, cardHitbox, "CardSwipe");
        }

        /// <summary>
        /// Rebuilds the body's skill setup from scratch. It adds an extra deck-selection slot,
        /// registers the three decks with their card lists, and fills the primary, secondary,
        /// utility and special slots. All the card skills share one activation state and one
        /// cooldown.
        /// </summary>
        private static void CreateSkills()
        {
            // Collects every GenericSkill on the prefab and its children, including any left from
            // prefab creation.
            GenericSkill[] prefabSkills = characterPrefab.GetComponentsInChildren<GenericSkill>();
            foreach(GenericSkill skill in prefabSkills)
			{
                // DestroyImmediate removes each one at once rather than at the end of the frame,
                // so the components added next are the only skills present.
                Object.DestroyImmediate(skill);
            }

            // Extra slot for the deck choice. It starts with an empty variants array, which
            // AddExtraSkills fills below.
            GenericSkill genericSkill = characterPrefab.AddComponent<GenericSkill>();
            SkillFamily newFamily = ScriptableObject.CreateInstance<SkillFamily>();
            newFamily.variants = new SkillFamily.Variant[0];
            // Assigns the family through the backing field, then reads it back through the
            // skillFamily property so the later calls work on the same instance.
            genericSkill._skillFamily = newFamily;
            SkillFamily skillFamily = genericSkill.skillFamily;


            // Creates the families for the standard slots. The deck slot added above keeps its own
            // family.
            Skills.CreateSkillFamilies(characterPrefab);
          

            string prefix = "VALRODOR_HOUSE_";

            // The deck defs set only a name, a description and an icon, so every other
            // SkillDefInfo setting keeps its default.
            SkillDef spreadSkillDef = Skills.CreateSkillDef(new SkillDefInfo
            {
                skillName = prefix + "STANDARDSPREAD_NAME",
                skillNameToken = prefix + "STANDARDSPREAD_NAME",
                skillDescriptionToken = prefix + "STANDARDSPREAD_DESCRIPTION",
                skillIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("DeckStandardSpread")

            });

            SkillDef fullhouseSkillDef = Skills.CreateSkillDef(new SkillDefInfo
            {
                skillName = prefix + "FULLHOUSE_NAME",
                skillNameToken = prefix + "FULLHOUSE_NAME",
                skillDescriptionToken = prefix + "FULLHOUSE_DESCRIPTION",
                skillIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("DeckFullHouse")

            });

            SkillDef divinationSkillDef = Skills.CreateSkillDef(new SkillDefInfo
            {
                skillName = prefix + "DIVINATION_NAME",
                skillNameToken = prefix + "DIVINATION_NAME",
                skillDescriptionToken = prefix + "DIVINATION_DESCRIPTION",
                skillIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("DeckDivination")

            });

            // houseDecks is a static list and each Add appends to it. Running CreateSkills a
            // second time would register every deck twice. Each entry links the loadout choice to
            // the card list it stands for.
            SkillStates.House.TheGame.HouseCardDefs.houseDecks.Add(new SkillStates.House.TheGame.HouseDeckDef()
            {
                deckSkillDef = spreadSkillDef,
                deckCards = SkillStates.House.TheGame.HouseCardDefs.DeckStandardSpread,
            });
            SkillStates.House.TheGame.HouseCardDefs.houseDecks.Add(new SkillStates.House.TheGame.HouseDeckDef()
            {
                deckSkillDef = fullhouseSkillDef,
                deckCards = SkillStates.House.TheGame.HouseCardDefs.DeckFullHouse,
            });
            SkillStates.House.TheGame.HouseCardDefs.houseDecks.Add(new SkillStates.House.TheGame.HouseDeckDef()
            {
                deckSkillDef = divinationSkillDef,
                deckCards = SkillStates.House.TheGame.HouseCardDefs.DeckDivination,
            });

            // Makes the three deck defs the variants of the extra family, so a deck is chosen in
            // the loadout like any other skill.
            Skills.AddExtraSkills(characterPrefab, skillFamily, new SkillDef[]
            {
                spreadSkillDef,
                fullhouseSkillDef,
                divinationSkillDef
            });


            // Both primaries run on the "Weapon" state machine. The final false argument is passed
            // the same way for each of them.
            SkillDef artsSkillOne = Skills.CreatePrimarySkillDef(new SerializableEntityStateType(typeof(SkillStates.House.BulletArtsEmpty)),
                                                                                                        "Weapon",
                                                                                                        prefix + "BULLETARTSEMPTY_NAME",
                                                                                                        prefix + "BULLETARTSEMPTY_DESCRIPTION",
                                                                                                        Assets.mainAssetBundle.LoadAsset<Sprite>("BulletArtsEmpty"),
                                                                                                        false);

            SkillDef artsSkillTwo = Skills.CreatePrimarySkillDef(new SerializableEntityStateType(typeof(SkillStates.House.BulletArtsQuickdraw)),
                                                                                            "Weapon",
                                                                                            prefix + "BULLETARTSQUICKDRAW_NAME",
                                                                                            prefix + "BULLETARTSQUICKDRAW_DESCRIPTION",
                                                                                            Assets.mainAssetBundle.LoadAsset<Sprite>("BulletArtsQuickdraw"),
                                                                                            false);

             // Each call adds one variant to the primary family, so both arts become selectable
             // primaries.
             Skills.AddPrimarySkill(characterPrefab, artsSkillOne);
             Skills.AddPrimarySkill(characterPrefab, artsSkillTwo);

            // Every card skill in this method uses these same settings; only the name, description
            // and icon change between them. Each enters UseCard on the "Weapon" machine and holds
            // one stock. Each recharges over the shared BaseCardSkill.cooldown, so changing that
            // value changes all of them. fullRestockOnAssign gives the stock back whenever the
            // skill is assigned, and sprinting neither cancels nor is forced by the state.
            SkillDefInfo reloadStandardDefInfo = new SkillDefInfo
            {
                skillName = prefix + "RELOADSTANDARD_NAME",
                skillNameToken = prefix + "RELOADSTANDARD_NAME",
                skillDescriptionToken = prefix + "RELOADSTANDARD_DESCRIPTION",
                skillIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("ReloadArtsStandard"),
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
            };
            SkillDef reloadStandardDef = Skills.CreateSkillDef(reloadStandardDefInfo);

            // Same settings as reloadStandardDefInfo; only the tokens and icon differ.
            SkillDefInfo reloadAllInDefInfo = new SkillDefInfo
            {
                skillName = prefix + "RELOADALLIN_NAME",
                skillNameToken = prefix + "RELOADALLIN_NAME",
                skillDescriptionToken = prefix + "RELOADALLIN_DESCRIPTION",
                skillIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("ReloadArtsAllIn"),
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

            };
            SkillDef reloadAllInDef = Skills.CreateSkillDef(reloadAllInDefInfo);

            // The two reload defs become the variants of the secondary family.
            Skills.AddSecondarySkills(characterPrefab, new SkillDef[]
            {
                reloadStandardDef,
                reloadAllInDef
            });

            // Same card-skill settings as the reload defs, used for the utility slot.
            SkillDefInfo hopDefInfo = new SkillDefInfo
            {
                skillName = prefix + "CARDARTSHOP_NAME",
                skillNameToken = prefix + "CARDARTSHOP_NAME",
                skillDescriptionToken = prefix + "CARDARTSHOP_DESCRIPTION",
                skillIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("CardArtsHop"),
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
                
            };
            SkillDef hopDef = Skills.CreateSkillDef(hopDefInfo);

            // Same settings again; only the tokens and icon differ from hopDefInfo.
            SkillDefInfo sweepDefInfo = new SkillDefInfo
            {
                skillName = prefix + "CARDARTSSWEEP_NAME",
                skillNameToken = prefix + "CARDARTSSWEEP_NAME",
                skillDescriptionToken = prefix + "CARDARTSSWEEP_DESCRIPTION",
                skillIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("CardArtsSweep"),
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

            };

            SkillDef sweepDef = Skills.CreateSkillDef(sweepDefInfo);

            // Hop and sweep become the two utility variants.
            Skills.AddUtilitySkills(characterPrefab, new SkillDef[]
            {
                hopDef,
                sweepDef
            });

            // Same card-skill settings, for the single special skill.
            SkillDefInfo shuffleArtsDefInfo = new SkillDefInfo
            {
                skillName = prefix + "SHUFFLEART_NAME",
                skillNameToken = prefix + "SHUFFLEART_NAME",
                skillDescriptionToken = prefix + "SHUFFLEART_DESCRIPTION",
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
            };

            SkillDef shuffleArtsDef = Skills.CreateSkillDef(shuffleArtsDefInfo);

            // The special family gets only this one variant.
            Skills.AddSpecialSkills(characterPrefab, new SkillDef[]
            {
              shuffleArtsDef
            });
        }

        /// <summary>
        /// Gives the model a skin controller with one default skin built from the renderer setup
        /// that SetupCharacterModel produced.
        /// </summary>
        private static void CreateSkins()
        {
            // Uses the model transform from ModelLocator, so the skin components go on the model
            // object rather than the body root.
            GameObject model = characterPrefab.GetComponentInChildren<ModelLocator>().modelTransform.gameObject;
            CharacterModel characterModel = model.GetComponent<CharacterModel>();

            ModelSkinController skinController = model.AddComponent<ModelSkinController>();
            ChildLocator childLocator = model.GetComponent<ChildLocator>();

            SkinnedMeshRenderer mainRenderer = characterModel.mainSkinnedMeshRenderer;

            // The default skin reuses the model's current renderer infos, so it shows the
            // materials assigned in CreateCharacter.
            CharacterModel.RendererInfo[] defaultRendererinfos = characterModel.baseRendererInfos;

            var skins = new List<SkinDef>();

            #region DefaultSkin

            SkinDef defaultSkin = Skins.CreateSkinDef("VALRODOR_HOUSE_BODY_DEFAULT_SKIN_NAME",
                Assets.mainAssetBundle.LoadAsset<Sprite>("texHouseMainSkin"),
                defaultRendererinfos,
                mainRenderer,
                model);

            //add new skindef to our list of skindefs. this is what we'll be passing to the SkinController
            skins.Add(defaultSkin);

            #endregion


            // The list is copied into an array because the controller holds its skins as an array.
            // The index of each skin there follows the order of Add calls.
            skinController.skins = skins.ToArray();
        }

        /// <summary>
        /// Must run after CreateCharacter, because it looks up the CharacterModel under
        /// characterPrefab. It attaches an empty rule set, which SetItemDisplays fills later.
        /// </summary>
        public static void InitializeItemDisplays()
        {
            //creates a new item display rule set
            CharacterModel characterModel = characterPrefab.GetComponentInChildren<CharacterModel>();
            // Created as a ScriptableObject instance at runtime rather than loaded from an asset,
            // then named so it can be identified.
            itemDisplayRuleSet = ScriptableObject.CreateInstance<ItemDisplayRuleSet>();
            itemDisplayRuleSet.name = "idrsHouse";

            //item display rules configure where item prefabs appear on the model
            characterModel.itemDisplayRuleSet = itemDisplayRuleSet;
        }
        /// <summary>
        /// Must run after InitializeItemDisplays, because the last step writes into
        /// itemDisplayRuleSet. Each setup method adds rule groups to itemDisplayRules. A method
        /// that throws only logs an error, and whatever it added before throwing stays in the list.
        /// </summary>
        internal static void SetItemDisplays()
        {
            // Reset on every call so that rules from an earlier call are not carried over.
            itemDisplayRules = new List<ItemDisplayRuleSet.KeyAssetRuleGroup>();

            bool enabled = true;
            

            //If an item display doesn't appear in-game, it is likely because the rule is missing from this code.
            #region Vanilla
            //this little tidbit ensures that the item displays won't crash the game if a set of displays fails to set up



            try { SetUpVanillaDisplays(); } catch { Debug.LogError("[House Error] Failed to set up IDRs for Vanilla"); }
            #endregion

            #region Other DLCs
            bool enabledSOTV = true;

            // Same guard as the vanilla block. An exception in one content set is logged and the
            // remaining sets still run.
            try { SetUpSOTVDisplays(); } catch { Debug.LogError("[House Error] Failed to set up IDRs for SOTV"); }

            bool enabledSOTS = true;

            try { SetUpSOTSDisplays(); } catch { Debug.LogError("[House Error] Failed to set up IDRs for SOTS"); }


            #endregion


            #region Modded
            bool enabledAC = true;

            // Guarded the same way as the DLC blocks above.
            try { SetUpACDisplays(); } catch { Debug.LogError("[House Error] Failed to set up IDRs for AC"); }

            #endregion

            // Replaces the rule set's groups with everything collected. Groups added by any set
            // before it failed are included as well.
            itemDisplayRuleSet.keyAssetRuleGroups = itemDisplayRules.ToArray();
        }
    }
}
