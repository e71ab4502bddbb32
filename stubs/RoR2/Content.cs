// Stand-in for Risk of Rain 2's content: the content manager that collects the mods' content packs, the catalogs
// (bodies, masters, survivors, buffs, items, equipment, projectiles, artifacts, scenes) and the game's own
// entries that the mod names (RoR2Content, DLC contents), made as plain named definitions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using EntityStates;
using HG;
using RoR2.Skills;
using UnityEngine;

namespace HG
{
    public struct ReadOnlyArray<T> : IEnumerable<T>
    {
        private readonly T[] array;
        public ReadOnlyArray(T[] a) { array = a ?? new T[0]; }
        public int Length => array.Length;
        public T this[int i] => array[i];
        public IEnumerator<T> GetEnumerator() => ((IEnumerable<T>)array).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => array.GetEnumerator();
        public static implicit operator ReadOnlyArray<T>(T[] a) => new ReadOnlyArray<T>(a);
    }
    public static class ArrayUtils
    {
        public static void ArrayAppend<T>(ref T[] array, in T value) { Array.Resize(ref array, array.Length + 1); array[array.Length - 1] = value; }
    }
}

namespace RoR2.ContentManagement
{
    public class NamedAssetCollection<T> : IEnumerable<T>
    {
        private readonly List<T> items = new List<T>();
        public void Add(T[] values) => items.AddRange(values);
        public int Length => items.Count;
        public T this[int i] => items[i];
        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    public partial class ContentPack
    {
        public string identifier;
        public NamedAssetCollection<GameObject> bodyPrefabs = new NamedAssetCollection<GameObject>(), masterPrefabs = new NamedAssetCollection<GameObject>(),
            projectilePrefabs = new NamedAssetCollection<GameObject>(), networkedObjectPrefabs = new NamedAssetCollection<GameObject>();
        public NamedAssetCollection<SurvivorDef> survivorDefs = new NamedAssetCollection<SurvivorDef>();
        public NamedAssetCollection<SkillDef> skillDefs = new NamedAssetCollection<SkillDef>();
        public NamedAssetCollection<SkillFamily> skillFamilies = new NamedAssetCollection<SkillFamily>();
        public NamedAssetCollection<Type> entityStateTypes = new NamedAssetCollection<Type>();
        public NamedAssetCollection<BuffDef> buffDefs = new NamedAssetCollection<BuffDef>();
        public NamedAssetCollection<EffectDef> effectDefs = new NamedAssetCollection<EffectDef>();
        public NamedAssetCollection<UnlockableDef> unlockableDefs = new NamedAssetCollection<UnlockableDef>();
        public NamedAssetCollection<ArtifactDef> artifactDefs = new NamedAssetCollection<ArtifactDef>();
        public NamedAssetCollection<ItemDef> itemDefs = new NamedAssetCollection<ItemDef>();
        public NamedAssetCollection<EquipmentDef> equipmentDefs = new NamedAssetCollection<EquipmentDef>();
        public NamedAssetCollection<NetworkSoundEventDef> networkSoundEventDefs = new NamedAssetCollection<NetworkSoundEventDef>();
    }

    public partial class ContentPack
    {
        public static void Copy(ContentPack from, ContentPack to)
        {
            foreach (var f in typeof(ContentPack).GetFields())
            {
                if (f.FieldType == typeof(string)) { f.SetValue(to, f.GetValue(from)); continue; }
                var add = f.FieldType.GetMethod("Add");
                var items = ((IEnumerable)f.GetValue(from)).Cast<object>().ToArray();
                var arr = Array.CreateInstance(f.FieldType.GetGenericArguments()[0], items.Length);
                Array.Copy(items, arr, items.Length);
                add.Invoke(f.GetValue(to), new object[] { arr });
            }
        }
    }

    public class ReadOnlyContentPack
    {
        public readonly ContentPack pack;
        public ReadOnlyContentPack(ContentPack p) { pack = p; }
    }

    public struct LoadStaticContentAsyncArgs { public IProgress<float> progressReceiver; }
    public struct GetContentPackAsyncArgs { public ContentPack output; public IProgress<float> progressReceiver; }
    public struct FinalizeAsyncArgs { public IProgress<float> progressReceiver; }

    public interface IContentPackProvider
    {
        string identifier { get; }
        IEnumerator LoadStaticContentAsync(LoadStaticContentAsyncArgs args);
        IEnumerator GenerateContentPackAsync(GetContentPackAsyncArgs args);
        IEnumerator FinalizeAsync(FinalizeAsyncArgs args);
    }

    public static class ContentManager
    {
        public delegate void AddContentPackProviderDelegate(IContentPackProvider provider);
        public static event Action<AddContentPackProviderDelegate> collectContentPackProviders;
        public static event Action<ReadOnlyArray<ReadOnlyContentPack>> onContentPacksAssigned;
        public static readonly List<ContentPack> packs = new List<ContentPack>();

        /// <summary>
        /// Provider coroutines are run to the end at once on the calling thread, recursing into any
        /// yielded IEnumerator and passing over every other yielded value without waiting for it,
        /// unlike the game, which steps them as coroutines across frames.
        /// </summary>
        private static void Drain(IEnumerator e) { while (e != null && e.MoveNext()) if (e.Current is IEnumerator inner) Drain(inner); }

        /// <summary>What the game does at start: collect every provider, load their packs, fill the catalogs, then tell the mods.</summary>
        public static void LoadContentPacks()
        {
            var providers = new List<IContentPackProvider>();
            collectContentPackProviders?.Invoke(p => providers.Add(p));
            foreach (var provider in providers)
            {
                var pack = new ContentPack { identifier = provider.identifier };
                // Each step gets default args, so progressReceiver is null here, while the game
                // passes a progress receiver to each loading step.
                Drain(provider.LoadStaticContentAsync(new LoadStaticContentAsyncArgs()));
                Drain(provider.GenerateContentPackAsync(new GetContentPackAsyncArgs { output = pack }));
                Drain(provider.FinalizeAsync(new FinalizeAsyncArgs()));
                packs.Add(pack);
            }
            GameContent.BuildCatalogs(packs);
            onContentPacksAssigned?.Invoke(packs.Select(p => new ReadOnlyContentPack(p)).ToArray());
            SurvivorCatalog.Init();
        }
    }
}

namespace RoR2
{
    using RoR2.ContentManagement;

    public class SurvivorDef : ScriptableObject
    {
        public GameObject bodyPrefab, displayPrefab;
        public string displayNameToken, descriptionToken, outroFlavorToken, mainEndingEscapeFailureFlavorToken, cachedName;
        public Color primaryColor;
        public float desiredSortPosition;
        public bool hidden;
        public UnlockableDef unlockableDef;
        public SurvivorIndex survivorIndex;
    }
    public enum SurvivorIndex { None = -1 }

    public class ArtifactDef : ScriptableObject
    {
        public string cachedName, nameToken, descriptionToken;
        public Sprite smallIconSelectedSprite, smallIconDeselectedSprite;
        public ArtifactIndex artifactIndex = ArtifactIndex.None;
        public UnlockableDef unlockableDef;
        public GameObject pickupModelPrefab;
    }
    public enum ArtifactIndex { None = -1 }

    public class EffectDef
    {
        public GameObject prefab;
        public EffectDef() { }
        public EffectDef(GameObject prefab) { this.prefab = prefab; }
    }

    /// <summary>Builds the game's own entries and fills the catalogs from them and the mods' content packs.</summary>
    public static class GameContent
    {
        /// <summary>
        /// The game takes these entries from its loaded content. This stub instead makes a fresh
        /// instance for each public static ScriptableObject field and names it after the field.
        /// Every buff is named with a bd prefix and set stackable. Only an item field named Syringe
        /// gets Tier1, and all other items get NoTier. Each elite gets a new equipment def named
        /// Elite plus the field name plus Equipment.
        /// </summary>
        internal static void Fill(Type holder)
        {
            foreach (var f in holder.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                if (!typeof(ScriptableObject).IsAssignableFrom(f.FieldType)) continue;
                var def = ScriptableObject.CreateInstance(f.FieldType);
                def.name = f.Name;
                if (def is BuffDef b) { b.name = "bd" + f.Name; b.canStack = true; }
                if (def is ItemDef i) { i.nameToken = "ITEM_" + f.Name.ToUpper() + "_NAME"; i.tier = f.Name == "Syringe" ? ItemTier.Tier1 : ItemTier.NoTier; }
                if (def is EquipmentDef e) e.nameToken = "EQUIPMENT_" + f.Name.ToUpper() + "_NAME";
                if (def is ArtifactDef a) a.cachedName = f.Name;
                if (def is EliteDef el) { el.eliteEquipmentDef = ScriptableObject.CreateInstance<EquipmentDef>(); el.eliteEquipmentDef.name = "Elite" + f.Name + "Equipment"; }
                f.SetValue(null, def);
            }
        }

        public static readonly string[] tier1 = { "Syringe", "Hoof", "Crowbar", "Mushroom", "Tooth", "Bear", "BleedOnHit", "StickyBomb" };
        public static readonly string[] tier2 = { "Feather", "ChainLightning", "Seed", "Missile", "WardOnLevel", "Infusion" };
        public static readonly string[] tier3 = { "Behemoth", "Dagger", "Icicle", "ExtraLife", "Clover", "Talisman" };
        public static readonly string[] lunar = { "LunarDagger", "ShieldOnly", "GoldOnHit", "LunarPrimaryReplacement" };
        public static readonly string[] boss = { "Knurl", "BeetleGland", "TitanGoldDuringTP" };
        public static readonly string[] equipment = { "Fruit", "Blackhole", "CritOnUse", "BFG", "Jetpack", "Lightning" };

        internal static void BuildCatalogs(List<ContentPack> packs)
        {
            var items = new List<ItemDef>();
            void AddItems(string[] names, ItemTier tier) { foreach (var n in names) { var d = ScriptableObject.CreateInstance<ItemDef>(); d.name = n; d.tier = tier; d.nameToken = "ITEM_" + n.ToUpper() + "_NAME"; items.Add(d); } }
            AddItems(tier1, ItemTier.Tier1); AddItems(tier2, ItemTier.Tier2); AddItems(tier3, ItemTier.Tier3); AddItems(lunar, ItemTier.Lunar); AddItems(boss, ItemTier.Boss);
            items.AddRange(Defs<ItemDef>(typeof(RoR2Content.Items), typeof(DLC2Content.Items), typeof(DLC3Content.Items)));
            items.AddRange(packs.SelectMany(p => p.itemDefs));
            // Items with the same name are cut down to the first one, so the Tier1 Syringe from
            // the tier1 list wins over RoR2Content.Items.Syringe. The equipment, buff and prefab
            // lists below keep duplicates.
            ItemCatalog.SetItemDefs(items.GroupBy(i => i.name).Select(g => g.First()).ToArray());

            var equips = equipment.Select(n => { var d = ScriptableObject.CreateInstance<EquipmentDef>(); d.name = n; d.nameToken = "EQUIPMENT_" + n.ToUpper() + "_NAME"; return d; }).ToList();
            equips.AddRange(Defs<EquipmentDef>(typeof(RoR2Content.Equipment), typeof(DLC1Content.Equipment), typeof(DLC2Content.Equipment), typeof(DLC3Content.Equipment)));
            equips.AddRange(Defs<EliteDef>(typeof(RoR2Content.Elites), typeof(DLC1Content.Elites)).Select(e => e.eliteEquipmentDef));
            equips.AddRange(packs.SelectMany(p => p.equipmentDefs));
            EquipmentCatalog.SetEquipmentDefs(equips.ToArray());

            var buffs = Defs<BuffDef>(typeof(RoR2Content.Buffs), typeof(DLC3Content.Buffs)).ToList();
            buffs.AddRange(packs.SelectMany(p => p.buffDefs));
            BuffCatalog.SetBuffDefs(buffs.ToArray());

            // Artifacts also take R2API.ContentAddition.artifactDefs. Distinct drops only repeated
            // references, not repeated names.
            var artifacts = Defs<ArtifactDef>(typeof(RoR2Content.Artifacts)).Concat(packs.SelectMany(p => p.artifactDefs)).Concat(R2API.ContentAddition.artifactDefs).Distinct().ToArray();
            ArtifactCatalog.SetArtifactDefs(artifacts);

            GamePrefabs.Build();
            BodyCatalog.SetBodyPrefabs(GamePrefabs.bodies.Concat(packs.SelectMany(p => p.bodyPrefabs)).ToArray());
            MasterCatalog.SetMasterPrefabs(GamePrefabs.masters.Concat(packs.SelectMany(p => p.masterPrefabs)).ToArray());
            ProjectileCatalog.SetProjectilePrefabs(GamePrefabs.projectiles.Concat(packs.SelectMany(p => p.projectilePrefabs)).ToArray());
            SurvivorCatalog.SetSurvivorDefs(GamePrefabs.survivors.Concat(packs.SelectMany(p => p.survivorDefs)).ToArray());
            foreach (var t in packs.SelectMany(p => p.entityStateTypes)) EntityStateCatalog.stateTypes.Add(t);
            SceneCatalog.Build();
        }

        private static IEnumerable<T> Defs<T>(params Type[] holders) where T : class =>
            holders.SelectMany(h => h.GetFields(BindingFlags.Public | BindingFlags.Static)).Select(f => f.GetValue(null) as T).Where(d => d != null);
    }

    public static class RoR2Content
    {
        public static class Items
        {
            public static ItemDef AutoCastEquipment, BoostDamage, BoostHp, CutHp, ExtraLifeConsumed, Ghost, HealthDecay, InvadingDoppelganger, Syringe, TeleportWhenOob, UseAmbientLevel;
            static Items() => GameContent.Fill(typeof(Items));
        }
        public static class Buffs
        {
            public static BuffDef AffixBlue, AffixHaunted, AffixHauntedRecipient, AffixLunar, AffixPoison, AffixRed, AffixWhite, ArmorBoost, AttackSpeedOnCrit,
                BeetleJuice, BugWings, Cloak, CloakSpeed, CrocoRegen, ElementalRingsReady, Energized, EngiShield, Entangle, FullCrit, HealingDisabled,
                HiddenInvincibility, Immune, Intangible, LaserTurbineKillCharge, LifeSteal, LunarShell, MedkitHeal, NoCooldowns, PermanentCurse, PowerBuff,
                SmallArmorBoost, TeamWarCry, TeslaField, TonicBuff, WarCryBuff, Warbanner, Weak, WhipBoost, Slow50, Bleeding;
            static Buffs() => GameContent.Fill(typeof(Buffs));
        }
        public static class Equipment
        {
            public static EquipmentDef AffixPoison, AffixRed, AffixWhite, Meteor;
            static Equipment() => GameContent.Fill(typeof(Equipment));
        }
        public static class Artifacts
        {
            public static ArtifactDef Glass, ShadowClone, TeamDeath, Command, Sacrifice;
            static Artifacts() => GameContent.Fill(typeof(Artifacts));
        }
        public static class Elites
        {
            public static EliteDef Fire, Ice, Lightning, Poison, Haunted, Lunar;
            static Elites() => GameContent.Fill(typeof(Elites));
        }
        public static class GameEndings
        {
            public static GameEndingDef StandardLoss, MainEnding;
            static GameEndings() => GameContent.Fill(typeof(GameEndings));
        }
        public static class Survivors
        {
            /// <summary>
            /// This holder has no static constructor calling Fill, so Commando is not set in this
            /// stub, unlike the game's loaded survivor def.
            /// </summary>
            public static SurvivorDef Commando;
        }
    }

    public class GameEndingDef : ScriptableObject { public bool isWin; }

    public static class DLC1Content
    {
        public static class Elites { public static EliteDef Earth, Void; static Elites() => GameContent.Fill(typeof(Elites)); }
        public static class Equipment { public static EquipmentDef EliteVoidEquipment, EliteEarthEquipment; static Equipment() => GameContent.Fill(typeof(Equipment)); }
    }

    public static class DLC2Content
    {
        public static class Items
        {
            public static ItemDef AttackSpeedPerNearbyAllyOrEnemy, BarrageOnBoss, BoostAllStats, DelayedDamage, ExtraShrineItem, ExtraStatsOnLevelUp,
                IncreaseDamageOnMultiKill, IncreasePrimaryDamage, ItemDropChanceOnKill, KnockBackHitEnemies, LowerPricedChests, MeteorAttackOnHighDamage,
                OnLevelUpFreeUnlock, StunAndPierce, TeleportOnLowHealth, TriggerEnemyDebuffs;
            static Items() => GameContent.Fill(typeof(Items));
        }
        public static class Equipment
        {
            public static EquipmentDef EliteAurelioniteEquipment, EliteBeadEquipment, HealAndRevive;
            static Equipment() => GameContent.Fill(typeof(Equipment));
        }
    }

    public static class DLC3Content
    {
        public static class Items
        {
            public static ItemDef BarrierOnCooldown, BonusHealthBoost, CookedSteak, CritAtLowerElevation, DronesDropDynamite, Duplicator, ExtraEquipment,
                JumpDamageStrike, PhysicsProjectile, PowerCube, PowerOrbSphere, PowerPyramid, SharedSuffering, ShieldBooster, ShockDamageAura, SpeedOnPickup,
                Stew, UltimateMeal, WyrmOnHit;
            static Items() => GameContent.Fill(typeof(Items));
        }
        public static class Equipment { public static EquipmentDef Parry; static Equipment() => GameContent.Fill(typeof(Equipment)); }
        public static class Buffs { public static BuffDef InventoryDisable; static Buffs() => GameContent.Fill(typeof(Buffs)); }
    }

    public static class ItemCatalog
    {
        public static ItemDef[] allItemDefs = new ItemDef[0];
        public static List<ItemIndex> tier1ItemList = new List<ItemIndex>(), tier2ItemList = new List<ItemIndex>(), tier3ItemList = new List<ItemIndex>(), lunarItemList = new List<ItemIndex>();
        public static int itemCount => allItemDefs.Length;
        internal static void SetItemDefs(ItemDef[] defs)
        {
            allItemDefs = defs;
            for (int i = 0; i < defs.Length; i++) defs[i].itemIndex = (ItemIndex)i;
            tier1ItemList = defs.Where(d => d.tier == ItemTier.Tier1).Select(d => d.itemIndex).ToList();
            tier2ItemList = defs.Where(d => d.tier == ItemTier.Tier2).Select(d => d.itemIndex).ToList();
            tier3ItemList = defs.Where(d => d.tier == ItemTier.Tier3).Select(d => d.itemIndex).ToList();
            lunarItemList = defs.Where(d => d.tier == ItemTier.Lunar).Select(d => d.itemIndex).ToList();
        }
        public static ItemDef GetItemDef(ItemIndex i) => i >= 0 && (int)i < allItemDefs.Length ? allItemDefs[(int)i] : null;
        public static ItemIndex FindItemIndex(string name) => allItemDefs.FirstOrDefault(d => d.name == name)?.itemIndex ?? ItemIndex.None;
    }

    public static class EquipmentCatalog
    {
        public static EquipmentDef[] equipmentDefs = new EquipmentDef[0];
        public static int equipmentCount => equipmentDefs.Length;
        internal static void SetEquipmentDefs(EquipmentDef[] defs) { equipmentDefs = defs; for (int i = 0; i < defs.Length; i++) defs[i].equipmentIndex = (EquipmentIndex)i; }
        public static EquipmentDef GetEquipmentDef(EquipmentIndex i) => i >= 0 && (int)i < equipmentDefs.Length ? equipmentDefs[(int)i] : null;
        public static EquipmentIndex FindEquipmentIndex(string name) => equipmentDefs.FirstOrDefault(d => d.name == name)?.equipmentIndex ?? EquipmentIndex.None;
    }

    public static class BuffCatalog
    {
        public static BuffDef[] buffDefs = new BuffDef[0];
        public static int buffCount => buffDefs.Length;
        internal static void SetBuffDefs(BuffDef[] defs) { buffDefs = defs; for (int i = 0; i < defs.Length; i++) defs[i].buffIndex = (BuffIndex)i; }
        public static BuffDef GetBuffDef(BuffIndex i) => i >= 0 && (int)i < buffDefs.Length ? buffDefs[(int)i] : null;
        public static BuffIndex FindBuffIndex(string name) => buffDefs.FirstOrDefault(d => d.name == name)?.buffIndex ?? BuffIndex.None;
    }

    public static class ArtifactCatalog
    {
        public static ArtifactDef[] artifactDefs = new ArtifactDef[0];
        internal static void SetArtifactDefs(ArtifactDef[] defs) { artifactDefs = defs; for (int i = 0; i < defs.Length; i++) defs[i].artifactIndex = (ArtifactIndex)i; }
        public static ArtifactDef FindArtifactDef(string name) => artifactDefs.FirstOrDefault(d => d.cachedName == name);
    }

    public static class BodyCatalog
    {
        public static GameObject[] bodyPrefabs = new GameObject[0];
        public static IEnumerable<GameObject> allBodyPrefabs => bodyPrefabs;
        internal static void SetBodyPrefabs(GameObject[] prefabs)
        {
            bodyPrefabs = prefabs;
            for (int i = 0; i < prefabs.Length; i++) prefabs[i].GetComponent<CharacterBody>().bodyIndex = (BodyIndex)i;
        }
        public static BodyIndex FindBodyIndex(string name) { var p = FindBodyPrefab(name); return p ? p.GetComponent<CharacterBody>().bodyIndex : BodyIndex.None; }
        public static GameObject FindBodyPrefab(string name) => bodyPrefabs.FirstOrDefault(p => p.name == name);
        public static GameObject GetBodyPrefab(BodyIndex i) => i >= 0 && (int)i < bodyPrefabs.Length ? bodyPrefabs[(int)i] : null;
        public static string GetBodyName(BodyIndex i) => GetBodyPrefab(i)?.name;
    }

    public static class MasterCatalog
    {
        public static CharacterMaster[] masterPrefabMasterComponents = new CharacterMaster[0];
        public static CharacterMaster[] aiMasterPrefabs = new CharacterMaster[0];
        public static GameObject[] masterPrefabs = new GameObject[0];
        public struct MasterIndex
        {
            public int i;
            public static readonly MasterIndex none = new MasterIndex { i = -1 };
            public bool isValid => i >= 0;
            public static bool operator ==(MasterIndex a, MasterIndex b) => a.i == b.i;
            public static bool operator !=(MasterIndex a, MasterIndex b) => a.i != b.i;
            public override bool Equals(object o) => o is MasterIndex m && m == this;
            public override int GetHashCode() => i;
            public static explicit operator int(MasterIndex m) => m.i;
        }
        internal static void SetMasterPrefabs(GameObject[] prefabs)
        {
            masterPrefabs = prefabs;
            masterPrefabMasterComponents = prefabs.Select(p => p.GetComponent<CharacterMaster>()).ToArray();
            aiMasterPrefabs = masterPrefabMasterComponents.Where(m => m.GetComponent<RoR2.CharacterAI.BaseAI>()).ToArray();
        }
        public static GameObject FindMasterPrefab(string name) => masterPrefabs.FirstOrDefault(p => p.name == name);
        public static MasterIndex FindMasterIndex(string name) => new MasterIndex { i = Array.FindIndex(masterPrefabs, p => p.name == name) };
        public static GameObject GetMasterPrefab(MasterIndex index) => index.i >= 0 && index.i < masterPrefabs.Length ? masterPrefabs[index.i] : null;
        public static MasterIndex FindAiMasterIndexForBody(BodyIndex bodyIndex)
        {
            var body = BodyCatalog.GetBodyPrefab(bodyIndex);
            return new MasterIndex { i = Array.FindIndex(masterPrefabs, p => p.GetComponent<RoR2.CharacterAI.BaseAI>() && p.GetComponent<CharacterMaster>().bodyPrefab == body) };
        }
    }

    public static class ProjectileCatalog
    {
        public static GameObject[] projectilePrefabs = new GameObject[0];
        internal static void SetProjectilePrefabs(GameObject[] p) => projectilePrefabs = p;
        public static GameObject GetProjectilePrefab(int i) => projectilePrefabs[i];
    }

    public static class SurvivorCatalog
    {
        public static SurvivorDef[] survivorDefs = new SurvivorDef[0];
        public static IEnumerable<SurvivorDef> allSurvivorDefs => survivorDefs;
        internal static void SetSurvivorDefs(SurvivorDef[] defs) { survivorDefs = defs; for (int i = 0; i < defs.Length; i++) defs[i].survivorIndex = (SurvivorIndex)i; }
        /// <summary>
        /// The On hook is called with an empty orig, so only hook subscribers run and no catalog
        /// setup of the game's own happens. LoadContentPacks calls this after
        /// onContentPacksAssigned.
        /// </summary>
        public static void Init() => On.RoR2.SurvivorCatalog.InvokeInit(() => { });
        public static SurvivorDef FindSurvivorDefFromBody(GameObject body) => survivorDefs.FirstOrDefault(s => s.bodyPrefab == body);
        public static SurvivorDef GetSurvivorDef(SurvivorIndex i) => i >= 0 && (int)i < survivorDefs.Length ? survivorDefs[(int)i] : null;
    }

    public static class LegacyResourcesAPI
    {
        /// <summary>
        /// Unlike the game, which loads the asset at this path from its legacy resources, this stub
        /// runs GamePrefabs.Init first and then returns whatever AssetBundle.Placeholder gives for
        /// the path.
        /// </summary>
        public static T Load<T>(string path) where T : UnityEngine.Object { GamePrefabs.Init(); return AssetBundle.Placeholder<T>(path); }
    }
}
