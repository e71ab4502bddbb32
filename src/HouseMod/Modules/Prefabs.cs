/*
 * Builds and registers survivor content. CreatePrefab clones Commando's body, swaps in a model
 * from the mod's asset bundle and copies stats from a BodyInfo. SetupCharacterModel and
 * CreateDisplayPrefab then work on that model through its ModelLocator, so CreatePrefab has to run
 * first. RegisterNewSurvivor, CreateGenericDoppelganger and CreatePrefab add what they make to the
 * shared ContentPacks lists, which is how the game gets the new body, master and survivor.
 */
using System.Collections.Generic;
using R2API;
using RoR2;
using UnityEngine;

namespace HouseMod.Modules
{
    internal static class Prefabs
    {
        internal static GameObject CreatePrefab(string bodyName, string modelName, BodyInfo bodyInfo)
        {
            // The true argument has R2API make the clone a networked prefab, so it can be spawned
            // in multiplayer.
            GameObject newPrefab = LegacyResourcesAPI.Load<GameObject>("Prefabs/CharacterBodies/CommandoBody").InstantiateClone(bodyName, true);

            ModelLocator modelLocator = newPrefab.GetComponent<ModelLocator>();
            // Destroys Commando's model at once, so that only the new model sits under the prefab
            // before the locator is pointed at it.
            Object.DestroyImmediate(modelLocator.modelTransform.gameObject);

            GameObject model = Object.Instantiate(Assets.mainAssetBundle.LoadAsset<GameObject>(modelName), newPrefab.transform);
            model.name = modelName;
            modelLocator.modelTransform = model.transform;
            // CharacterDirection turns this transform, so it must be the new model, not the
            // destroyed one.
            newPrefab.GetComponent<CharacterDirection>().targetTransform = model.transform;

            CharacterBody body = newPrefab.GetComponent<CharacterBody>();
            body.baseNameToken = bodyInfo.bodyNameToken;
            body.subtitleNameToken = bodyInfo.subtitleNameToken;
            body.bodyColor = bodyInfo.bodyColor;
            body.portraitIcon = bodyInfo.characterPortrait;
            body._defaultCrosshairPrefab = bodyInfo.crosshair;
            body.preferredPodPrefab = bodyInfo.podPrefab;
            body.baseMaxHealth = bodyInfo.maxHealth;
            body.levelMaxHealth = bodyInfo.healthGrowth;
            body.baseRegen = bodyInfo.healthRegen;
            // Regen and damage grow by a fifth of their base value per level. For example, damage
            // 12 gives levelDamage 2.4. Health and armor growth come from BodyInfo directly.
            body.levelRegen = bodyInfo.healthRegen * 0.2f;
            body.baseDamage = bodyInfo.damage;
            body.levelDamage = bodyInfo.damage * 0.2f;
            body.baseArmor = bodyInfo.armor;
            body.levelArmor = bodyInfo.armorGrowth;
            body.baseJumpCount = bodyInfo.jumpCount;
            // Uses the first HurtBox found in the model's hierarchy; a model without one leaves
            // mainHurtBox null.
            body.mainHurtBox = model.GetComponentInChildren<HurtBox>();

            CharacterModel characterModel = model.GetComponent<CharacterModel>();
            // Adds a CharacterModel when the bundle's model has none, so the model always has one
            // linked back to the body.
            if (!characterModel) characterModel = model.AddComponent<CharacterModel>();
            characterModel.body = body;

            ContentPacks.bodyPrefabs.Add(newPrefab);
            return newPrefab;
        }

        /// <summary>
        /// Needs a CharacterModel and a ChildLocator on the model. Each entry names a ChildLocator
        /// child whose Renderer gets the entry's material. Entries whose child is missing are
        /// logged and left out of baseRendererInfos.
        /// </summary>
        internal static void SetupCharacterModel(GameObject prefab, CustomRendererInfo[] rendererInfo, int mainRendererIndex)
        {
            Transform model = prefab.GetComponent<ModelLocator>().modelTransform;
            CharacterModel characterModel = model.GetComponent<CharacterModel>();
            ChildLocator childLocator = model.GetComponent<ChildLocator>();

            List<CharacterModel.RendererInfo> rendererInfos = new List<CharacterModel.RendererInfo>();
            SkinnedMeshRenderer mainRenderer = null;
            foreach (CustomRendererInfo info in rendererInfo)
            {
                Transform child = childLocator.FindChild(info.childName);
                if (!child)
                {
                    Debug.LogError("[HouseError] No renderer named " + info.childName + " on " + prefab.name);
                    continue;
                }
                Renderer renderer = child.GetComponent<Renderer>();
                renderer.material = info.material;
                // This compares references, so the main renderer is the entry at
                // mainRendererIndex. It stays null if that child is missing or its renderer is not
                // a SkinnedMeshRenderer.
                if (info == rendererInfo[mainRendererIndex]) { mainRenderer = renderer as SkinnedMeshRenderer; }
                rendererInfos.Add(new CharacterModel.RendererInfo
                {
                    renderer = renderer,
                    defaultMaterial = info.material,
                    ignoreOverlays = info.ignoreOverlays
                });
            }

            characterModel.baseRendererInfos = rendererInfos.ToArray();
            characterModel.mainSkinnedMeshRenderer = mainRenderer;
        }

        internal static GameObject CreateDisplayPrefab(string displayName, GameObject prefab)
        {
            GameObject model = prefab.GetComponent<ModelLocator>().modelTransform.gameObject;
            // The display clone is not networked, and its CharacterModel is detached from the body
            // so it works as a stand-alone model for the select screen.
            GameObject newPrefab = model.InstantiateClone(displayName, false);
            newPrefab.GetComponent<CharacterModel>().body = null;
            return newPrefab;
        }

        internal static void RegisterNewSurvivor(GameObject bodyPrefab, GameObject displayPrefab, Color charColor, string namePrefix, UnlockableDef unlockableDef)
        {
            // Every survivor token shares this prefix. For namePrefix "HOUSE" the name token is
            // developerPrefix + "_HOUSE_BODY_NAME".
            string fullNameString = HousePlugin.developerPrefix + "_" + namePrefix + "_BODY_";

            SurvivorDef survivorDef = ScriptableObject.CreateInstance<SurvivorDef>();
            survivorDef.bodyPrefab = bodyPrefab;
            survivorDef.displayPrefab = displayPrefab;
            survivorDef.primaryColor = charColor;
            survivorDef.cachedName = bodyPrefab.name;
            survivorDef.displayNameToken = fullNameString + "NAME";
            survivorDef.descriptionToken = fullNameString + "DESCRIPTION";
            survivorDef.outroFlavorToken = fullNameString + "OUTRO_FLAVOR";
            survivorDef.mainEndingEscapeFailureFlavorToken = fullNameString + "OUTRO_FAILURE";
            survivorDef.desiredSortPosition = 100f;
            survivorDef.unlockableDef = unlockableDef;

            ContentPacks.survivorDefs.Add(survivorDef);
        }

        internal static void CreateGenericDoppelganger(GameObject bodyPrefab, string masterName, string masterToCopy)
        {
            // The master to copy is found by name. "Lemurian" loads
            // "Prefabs/CharacterMasters/LemurianMonsterMaster", whose AI is kept while only the
            // body prefab is replaced.
            GameObject newMaster = LegacyResourcesAPI.Load<GameObject>("Prefabs/CharacterMasters/" + masterToCopy + "MonsterMaster").InstantiateClone(masterName, true);
            newMaster.GetComponent<CharacterMaster>().bodyPrefab = bodyPrefab;

            ContentPacks.masterPrefabs.Add(newMaster);
        }

        internal static void SetupHitbox(GameObject prefab, Transform hitboxTransform, string hitboxName)
        {
            // Each call adds another HitBoxGroup to the prefab root holding a single HitBox, and
            // attacks find the group by groupName.
            HitBoxGroup hitBoxGroup = prefab.AddComponent<HitBoxGroup>();
            HitBox hitBox = hitboxTransform.gameObject.AddComponent<HitBox>();
            hitBoxGroup.hitBoxes = new HitBox[] { hitBox };
            hitBoxGroup.groupName = hitboxName;
        }
    }

    /// <summary>
    /// Holds the values CreatePrefab copies onto the body; any field left unset keeps the default
    /// shown, such as 100 health growing by 2 per level.
    /// </summary>
    internal class BodyInfo
    {
        internal string bodyName = "";
        internal string bodyNameToken = "";
        internal string subtitleNameToken = "";
        internal Color bodyColor = Color.white;
        internal Texture characterPortrait = null;
        internal GameObject crosshair = null;
        internal GameObject podPrefab = null;
        internal float maxHealth = 100f;
        internal float healthGrowth = 2f;
        internal float healthRegen = 0f;
        internal float damage = 10f;
        internal float armor = 0f;
        internal float armorGrowth = 0f;
        internal int jumpCount = 1;
    }

    /// <summary>
    /// One renderer for SetupCharacterModel: childName must be an entry in the model's
    /// ChildLocator, and material becomes both the renderer's material and its default.
    /// </summary>
    internal class CustomRendererInfo
    {
        internal string childName;
        internal Material material;
        internal bool ignoreOverlays;
    }
}
