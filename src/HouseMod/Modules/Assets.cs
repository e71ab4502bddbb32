/*
 * Loads the mod's asset bundle from a resource embedded in this assembly and fills the static
 * prefab fields from it. PopulateAssets loads five UI prefabs by name and makes two prefabs
 * networked. It then uses reflection to load every GameObject field that is still null as an
 * effect named exactly like the field. Effects and networked prefabs are only queued in
 * ContentPacks lists. So PopulateAssets must run before the content pack is built, and before
 * Buffs, Projectiles or CreateMaterial read mainAssetBundle.
 */
using System.Reflection;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;

namespace HouseMod.Modules
{
    internal static class Assets
    {
        /// <summary>
        /// Null until PopulateAssets runs; the other modules load icons, projectiles and materials
        /// straight from it.
        /// </summary>
        internal static AssetBundle mainAssetBundle;

        internal static GameObject HouseHotbar;
        internal static GameObject HouseCrosshair;
        internal static GameObject HouseGlobalHUD;
        internal static GameObject HouseCSSOverview;
        internal static GameObject HouseCSSIcon;
        internal static GameObject WildRoomVFX;
        internal static GameObject StageDetonationVFX;

        /// <summary>
        /// From here to the end none of these fields is assigned by name. The reflection loop in
        /// PopulateAssets loads each one from the asset whose name equals the field name, so
        /// renaming a field changes which asset it gets.
        /// </summary>
        internal static GameObject PositiveCardActivation;
        internal static GameObject NegativeCardActivation;
        internal static GameObject NeutralCardActivation;
        internal static GameObject RandomCardActivation;
        internal static GameObject CardSweepPositive;
        internal static GameObject CardSweepNegative;
        internal static GameObject CardSweepNeutral;
        internal static GameObject CardSweepRandom;

        internal static GameObject VFXcard52pExplosion;
        internal static GameObject VFXcardAce;
        internal static GameObject VFXcardAnteUp;
        internal static GameObject VFXcardBust;
        internal static GameObject VFXcardBustBurst;
        internal static GameObject VFXcardClubs;
        internal static GameObject VFXcardCoins;
        internal static GameObject VFXcardCoinsBurst;
        internal static GameObject VFXcardCups;
        internal static GameObject VFXcardDiamonds;
        internal static GameObject VFXcardFortuneGain;
        internal static GameObject VFXcardFortuneLoss;
        internal static GameObject VFXcardHearts;
        internal static GameObject VFXcardJack;
        internal static GameObject VFXcardJackpot;
        internal static GameObject VFXcardJoker;
        internal static GameObject VFXcardKing;
        internal static GameObject VFXcardKnight;
        internal static GameObject VFXcardLucky7;
        internal static GameObject VFXcardQueen;
        internal static GameObject VFXcardRussianRouletteExplosion;
        internal static GameObject VFXcardSnakeEyes;
        internal static GameObject VFXcardSpades;
        internal static GameObject VFXcardSwords;
        internal static GameObject VFXcardThreeOfAKind;
        internal static GameObject VFXcardTower;
        internal static GameObject VFXcardWildCard;
        internal static GameObject VFXshotAce;

        internal static void PopulateAssets()
        {
            // A second call reuses the bundle already loaded instead of loading it again.
            if (mainAssetBundle == null)
            {
                using (var assetStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("HouseMod.housebundle"))
                {
                    mainAssetBundle = AssetBundle.LoadFromStream(assetStream);
                }
            }

            HouseHotbar = mainAssetBundle.LoadAsset<GameObject>("HouseHotbar");
            HouseCrosshair = mainAssetBundle.LoadAsset<GameObject>("HouseCrosshair");
            HouseGlobalHUD = mainAssetBundle.LoadAsset<GameObject>("HouseGlobalHUD");
            HouseCSSOverview = mainAssetBundle.LoadAsset<GameObject>("HouseCSSOverview");
            HouseCSSIcon = mainAssetBundle.LoadAsset<GameObject>("HouseCSSIcon");
            // These two are networked objects, not effects; being non-null afterwards, the loop
            // below skips them.
            WildRoomVFX = LoadNetworkedPrefab("WildRoomVFX");
            StageDetonationVFX = LoadNetworkedPrefab("StageDetonationVFX");

            // Internal static fields count as NonPublic to reflection. mainAssetBundle is skipped
            // by the type test, and the null test skips every field set above. A UI prefab that
            // failed to load is therefore tried again here as an effect and then logged as a
            // failure.
            foreach (FieldInfo field in typeof(Assets).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            {
                if (field.FieldType == typeof(GameObject) && field.GetValue(null) == null)
                {
                    field.SetValue(null, LoadEffect(field.Name));
                }
            }
        }

        /// <summary>
        /// When the asset is missing, logs and returns null, leaving the field null and registering
        /// nothing. Otherwise adds EffectComponent and VFXAttributes only where absent and queues
        /// an EffectDef for the content pack.
        /// </summary>
        private static GameObject LoadEffect(string resourceName)
        {
            GameObject newEffect = mainAssetBundle.LoadAsset<GameObject>(resourceName);
            if (!newEffect)
            {
                Debug.LogError("[HouseError] Failed to load effect " + resourceName);
                return null;
            }

            if (!newEffect.GetComponent<EffectComponent>()) newEffect.AddComponent<EffectComponent>();
            if (!newEffect.GetComponent<VFXAttributes>()) newEffect.AddComponent<VFXAttributes>();
            ContentPacks.effectDefs.Add(new EffectDef(newEffect));
            return newEffect;
        }

        private static GameObject LoadNetworkedPrefab(string resourceName)
        {
            GameObject prefab = mainAssetBundle.LoadAsset<GameObject>(resourceName);
            // Adds a NetworkIdentity only when the prefab lacks one, then queues it for the
            // content pack's networked prefabs.
            if (!prefab.GetComponent<NetworkIdentity>()) prefab.AddComponent<NetworkIdentity>();
            ContentPacks.networkedObjectPrefabs.Add(prefab);
            return prefab;
        }

        internal static Material CreateMaterial(string materialName, float emission, Color emissionColor)
        {
            Material tempMat = mainAssetBundle.LoadAsset<Material>(materialName);
            if (!tempMat)
            {
                Debug.LogError("[HouseError] Failed to load material " + materialName);
                return null;
            }

            // Works on a copy, so the emission settings do not change the material in the bundle.
            // For example, CreateMaterial("matX", 2f) gives a copy named matX with white _EmColor
            // and an _EmPower of 2.
            Material mat = new Material(tempMat);
            mat.name = materialName;
            mat.SetColor("_EmColor", emissionColor);
            mat.SetFloat("_EmPower", emission);
            return mat;
        }

        internal static Material CreateMaterial(string materialName, float emission)
        {
            return CreateMaterial(materialName, emission, Color.white);
        }

        internal static Texture LoadCharacterIcon()
        {
            return mainAssetBundle.LoadAsset<Texture>("texHouseIcon");
        }
    }
}
