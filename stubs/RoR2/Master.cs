// Stand-in for Risk of Rain 2's masters and items: CharacterMaster (money, inventory, SpawnBody, TransformBody,
// TrueKill, minions), Inventory, the item/equipment/pickup definitions and player and user bookkeeping.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

namespace RoR2
{
    public enum ItemIndex { None = -1 }
    public enum EquipmentIndex { None = -1 }
    public enum ItemTier { Tier1, Tier2, Tier3, Lunar, Boss, NoTier, VoidTier1, VoidTier2, VoidTier3, VoidBoss }
    public enum ItemTag { Any, Damage, Healing, Utility, AIBlacklist, WorldUnique, Scrap, CannotCopy }
    public enum ExpansionIndex { None = -1 }

    public class ItemDef : ScriptableObject
    {
        public ItemIndex itemIndex = ItemIndex.None;
        public ItemTier tier;
        public ItemTier deprecatedTier { get => tier; set => tier = value; }
        public string nameToken, pickupToken, descriptionToken, loreToken;
        public Sprite pickupIconSprite;
        public GameObject pickupModelPrefab;
        public bool hidden, canRemove = true;
        public ItemTag[] tags = new ItemTag[0];
        public ExpansionDef requiredExpansion;
    }

    public class EquipmentDef : ScriptableObject
    {
        public EquipmentIndex equipmentIndex = EquipmentIndex.None;
        public string nameToken, pickupToken, descriptionToken, loreToken;
        public Sprite pickupIconSprite;
        public GameObject pickupModelPrefab;
        public float cooldown = 45f;
        public bool canDrop = true, isLunar, isBoss, appearsInSinglePlayer = true, appearsInMultiPlayer = true;
        public bool enigmaCompatible = true;
        public ExpansionDef requiredExpansion;
    }

    public class EliteDef : ScriptableObject { public EquipmentDef eliteEquipmentDef; public string modifierToken; }
    public class ExpansionDef : ScriptableObject { public string nameToken; }

    public class Inventory : MonoBehaviour
    {
        public event Action onInventoryChanged;
        private readonly Dictionary<ItemIndex, int> permanent = new Dictionary<ItemIndex, int>();
        private readonly Dictionary<ItemIndex, int> temporary = new Dictionary<ItemIndex, int>();
        public EquipmentIndex currentEquipmentIndex = EquipmentIndex.None;
        public int equipmentStock;
        public float equipmentCooldown;
        public ItemStacks permanentItemStacks => new ItemStacks(permanent);
        public List<ItemIndex> itemAcquisitionOrder = new List<ItemIndex>();

        public struct ItemStacks
        {
            private readonly Dictionary<ItemIndex, int> stacks;
            internal ItemStacks(Dictionary<ItemIndex, int> s) { stacks = s; }
            public int GetTotalItemStacks() => stacks.Values.Sum();
        }

        private void Changed()
        {
            onInventoryChanged?.Invoke();
            var master = GetComponent<CharacterMaster>();
            var body = master ? master.GetBody() : null;
            if (body) body.OnInventoryChanged();
        }

        public int GetItemCount(ItemIndex i) => GetItemCountPermanent(i) + (temporary.TryGetValue(i, out var t) ? t : 0);
        public int GetItemCount(ItemDef d) => d ? GetItemCount(d.itemIndex) : 0;
        public int GetItemCountPermanent(ItemIndex i) => permanent.TryGetValue(i, out var c) ? c : 0;
        public int GetItemCountPermanent(ItemDef d) => d ? GetItemCountPermanent(d.itemIndex) : 0;
        public IEnumerable<KeyValuePair<ItemIndex, int>> AllItems() => permanent.Concat(temporary).Where(p => p.Value > 0);

        public void GiveItemPermanent(ItemIndex i, int count = 1)
        {
            if (i == ItemIndex.None || count <= 0) return;
            if (!permanent.ContainsKey(i)) { permanent[i] = 0; itemAcquisitionOrder.Add(i); }
            permanent[i] += count;
            Changed();
        }
        public void GiveItemPermanent(ItemDef d, int count = 1) { if (d) GiveItemPermanent(d.itemIndex, count); }
        public void GiveItem(ItemIndex i, int count = 1) => GiveItemPermanent(i, count);
        public void GiveItem(ItemDef d, int count = 1) => GiveItemPermanent(d, count);
        public void GiveItemTemp(ItemIndex i, float count = 1)
        {
            if (i == ItemIndex.None) return;
            temporary[i] = (temporary.TryGetValue(i, out var t) ? t : 0) + (int)count;
            Changed();
        }
        public void GiveItemTemp(ItemDef d, float count = 1) { if (d) GiveItemTemp(d.itemIndex, count); }
        public void RemoveItemPermanent(ItemIndex i, int count = 1)
        {
            if (GetItemCountPermanent(i) <= 0) return;
            permanent[i] = Math.Max(0, permanent[i] - count);
            Changed();
        }
        public void RemoveItemPermanent(ItemDef d, int count = 1) { if (d) RemoveItemPermanent(d.itemIndex, count); }
        public void RemoveItem(ItemIndex i, int count = 1) => RemoveItemPermanent(i, count);
        /// <summary>
        /// voidEnabled is ignored, so the pool holds tier 1 to 3 items plus lunar ones when
        /// lunarEnabled is set. The game's version also draws void items when voidEnabled is true.
        /// </summary>
        public void GiveRandomItems(int count, bool lunarEnabled, bool voidEnabled)
        {
            var pool = ItemCatalog.tier1ItemList.Concat(ItemCatalog.tier2ItemList).Concat(ItemCatalog.tier3ItemList).ToList();
            if (lunarEnabled) pool.AddRange(ItemCatalog.lunarItemList);
            for (int n = 0; n < count && pool.Count > 0; n++) GiveItemPermanent(pool[UnityEngine.Random.Range(0, pool.Count)], 1);
        }
        public void SetEquipmentIndex(EquipmentIndex e, bool isRemovingEquipment) => SetEquipmentIndex(e);
        public void SetEquipmentIndex(EquipmentIndex e)
        {
            currentEquipmentIndex = e;
            equipmentStock = e == EquipmentIndex.None ? 0 : 1;
            equipmentCooldown = 0;
            Changed();
        }
        public EquipmentIndex GetEquipmentIndex() => currentEquipmentIndex;
        public void CopyItemsFrom(Inventory other) { foreach (var p in other.permanent) GiveItemPermanent(p.Key, p.Value); }
    }

    public class CharacterMaster : MonoBehaviour
    {
        public static readonly List<CharacterMaster> readOnlyInstancesList = new List<CharacterMaster>();
        public GameObject bodyPrefab;
        public uint money;
        public bool isBoss;
        public bool destroyOnBodyDeath = true;
        public float level = 1f;
        private GameObject bodyInstance;
        private TeamIndex team = TeamIndex.Monster;
        public event Action<CharacterBody> onBodyStart;
        public event Action onBodyDeath;

        private Inventory inventoryValue;
        public Inventory inventory { get => inventoryValue ? inventoryValue : GetComponent<Inventory>(); set => inventoryValue = value; }
        public Vector3 deathFootPosition;
        public PlayerCharacterMasterController playerCharacterMasterController => GetComponent<PlayerCharacterMasterController>();
        public MinionOwnership minionOwnership => GetComponent<MinionOwnership>() ?? gameObject.AddComponent<MinionOwnership>();
        public NetworkInstanceId netId => GetComponent<NetworkIdentity>() ? GetComponent<NetworkIdentity>().netId : new NetworkInstanceId((uint)GetInstanceID());
        public bool hasBody => bodyInstance;
        /// <summary>
        /// Only a missing body counts here. The game's check also answers false while the master
        /// still holds an unused extra-life item.
        /// </summary>
        public bool IsDeadAndOutOfLivesServer() => !bodyInstance;
        public TeamIndex teamIndex
        {
            get => team;
            set { team = value; var b = GetBody(); if (b && b.teamComponent) b.teamComponent.teamIndex = value; }
        }

        private void Awake() { readOnlyInstancesList.Add(this); if (!GetComponent<Inventory>()) gameObject.AddComponent<Inventory>(); }
        private void OnDestroy() => readOnlyInstancesList.Remove(this);

        public CharacterBody GetBody() => bodyInstance ? bodyInstance.GetComponent<CharacterBody>() : null;
        public GameObject GetBodyObject() => bodyInstance;
        public void GiveMoney(uint amount) => money += amount;

        public CharacterBody SpawnBody(Vector3 position, Quaternion rotation)
        {
            if (!bodyPrefab) return null;
            var g = UnityEngine.Object.Instantiate(bodyPrefab, position, rotation);
            var body = g.GetComponent<CharacterBody>();
            body.master = this;
            var tc = g.GetComponent<TeamComponent>() ?? g.AddComponent<TeamComponent>();
            tc.teamIndex = team;
            bodyInstance = g;
            if (Run.instance) level = Run.instance.ambientLevelFloor;
            body.RecalculateStats();
            if (body.healthComponent) body.healthComponent.health = body.maxHealth;
            NetworkServer.Spawn(g);
            onBodyStart?.Invoke(body);
            return body;
        }

        public void RespawnExtraLife()
        {
            inventory.GiveItemPermanent(RoR2Content.Items.ExtraLifeConsumed);
            Respawn(deathFootPosition, Quaternion.identity, true);
        }

        public CharacterBody Respawn(Vector3 position, Quaternion rotation, bool wasRevivedMidStage = false) => SpawnBody(position, rotation);

        public void TransformBody(string bodyName)
        {
            var prefab = BodyCatalog.FindBodyPrefab(bodyName);
            if (!prefab) return;
            var old = GetBody();
            Vector3 pos = old ? old.transform.position : Vector3.zero;
            Quaternion rot = old ? old.transform.rotation : Quaternion.identity;
            bodyPrefab = prefab;
            if (old) { bodyInstance = null; UnityEngine.Object.Destroy(old.gameObject); }
            SpawnBody(pos, rot);
        }

        internal void OnBodyDeath(CharacterBody body)
        {
            if (body.gameObject != bodyInstance) return;
            deathFootPosition = body.footPosition;
            onBodyDeath?.Invoke();
            bodyInstance = null;
            if (destroyOnBodyDeath && !playerCharacterMasterController) UnityEngine.Object.Destroy(gameObject, 1f);
        }

        public void TrueKill()
        {
            var body = GetBody();
            if (body && body.healthComponent) body.healthComponent.Suicide();
            if (!playerCharacterMasterController) UnityEngine.Object.Destroy(gameObject);
        }
    }

    public class PlayerCharacterMasterController : MonoBehaviour
    {
        public static readonly List<PlayerCharacterMasterController> instancesList = new List<PlayerCharacterMasterController>();
        public static System.Collections.ObjectModel.ReadOnlyCollection<PlayerCharacterMasterController> instances => instancesList.AsReadOnly();
        public NetworkUser networkUser;
        public bool isConnected => networkUser;
        public CharacterMaster master => GetComponent<CharacterMaster>();
        private void Awake() => instancesList.Add(this);
        private void OnDestroy() => instancesList.Remove(this);
    }

    public class NetworkUser : MonoBehaviour
    {
        public LocalUser localUser;
        public CharacterMaster master;
        public string userName = "Player";
        public ulong steamId;
        public static readonly List<NetworkUser> readOnlyInstancesList = new List<NetworkUser>();
        public static readonly List<NetworkUser> readOnlyLocalPlayersList = new List<NetworkUser>();
        public CharacterBody GetCurrentBody() => master ? master.GetBody() : null;
    }

    public class LocalUser
    {
        public bool isUIFocused;
        public MPEventSystem eventSystem = new MPEventSystem();
        public NetworkUser currentNetworkUser;
        public CharacterMaster cachedMaster => currentNetworkUser ? currentNetworkUser.master : null;
        public CharacterBody cachedBody => cachedMaster ? cachedMaster.GetBody() : null;
    }

    public class MPEventSystem : UnityEngine.EventSystems.EventSystem { public bool isCursorVisible; }

    public static class LocalUserManager
    {
        /// <summary>
        /// One local user exists from the start here. In the game the list is filled as local
        /// players sign in.
        /// </summary>
        public static readonly List<LocalUser> localUsers = new List<LocalUser> { new LocalUser() };
        public static System.Collections.ObjectModel.ReadOnlyCollection<LocalUser> readOnlyLocalUsersList => localUsers.AsReadOnly();
        public static LocalUser GetFirstLocalUser() => localUsers.FirstOrDefault();
    }

    public class MinionOwnership : MonoBehaviour
    {
        public CharacterMaster ownerMaster { get; private set; }
        public MinionGroup group;
        public void SetOwner(CharacterMaster owner)
        {
            group?.members.Remove(this);
            ownerMaster = owner;
            group = owner ? MinionGroup.FindOrCreate(owner.netId) : null;
            group?.members.Add(this);
            var m = GetComponent<CharacterMaster>();
            if (m && owner) m.teamIndex = owner.teamIndex;
        }
        private void OnDestroy() => group?.members.Remove(this);

        public class MinionGroup
        {
            private static readonly List<MinionGroup> groups = new List<MinionGroup>();
            public NetworkInstanceId ownerId;
            public readonly List<MinionOwnership> membersList = new List<MinionOwnership>();
            public List<MinionOwnership> members => membersList;
            public int memberCount => membersList.Count;
            public static MinionGroup FindGroup(NetworkInstanceId ownerId) => groups.FirstOrDefault(g => g.ownerId == ownerId);
            internal static MinionGroup FindOrCreate(NetworkInstanceId ownerId)
            {
                var g = FindGroup(ownerId);
                if (g == null) groups.Add(g = new MinionGroup { ownerId = ownerId });
                return g;
            }
        }
    }

    public struct PickupIndex
    {
        public int value;
        public static readonly PickupIndex none = new PickupIndex { value = -1 };
        public bool isValid => value >= 0;
        public static bool operator ==(PickupIndex a, PickupIndex b) => a.value == b.value;
        public static bool operator !=(PickupIndex a, PickupIndex b) => a.value != b.value;
        public override bool Equals(object o) => o is PickupIndex p && p == this;
        public override int GetHashCode() => value;
    }

    public class PickupDef
    {
        public PickupIndex pickupIndex;
        public ItemIndex itemIndex = ItemIndex.None;
        public EquipmentIndex equipmentIndex = EquipmentIndex.None;
        public string nameToken;
    }

    public struct UniquePickup
    {
        public PickupIndex pickupIndex;
        public float decayValue;
        public UniquePickup(PickupIndex index) { pickupIndex = index; decayValue = 0; }
    }

    public static class PickupCatalog
    {
        private const int equipmentOffset = 100000;
        public static PickupIndex FindPickupIndex(ItemIndex i) => new PickupIndex { value = (int)i };
        /// <summary>
        /// EquipmentIndex.None (-1) gives 100000 - 1 = 99999 here, which isValid treats as a real
        /// pickup. The game gives PickupIndex.none for it.
        /// </summary>
        public static PickupIndex FindPickupIndex(EquipmentIndex e) => new PickupIndex { value = equipmentOffset + (int)e };
        public static PickupIndex FindPickupIndex(string name)
        {
            var item = ItemCatalog.FindItemIndex(name);
            return item != ItemIndex.None ? FindPickupIndex(item) : FindPickupIndex(EquipmentCatalog.FindEquipmentIndex(name));
        }
        /// <summary>
        /// Builds a new def on each call with only the index fields set, so nameToken stays null.
        /// The game returns the catalog's stored def with its tokens.
        /// </summary>
        public static PickupDef GetPickupDef(PickupIndex p)
        {
            if (p.value < 0) return null;
            return p.value >= equipmentOffset
                ? new PickupDef { pickupIndex = p, equipmentIndex = (EquipmentIndex)(p.value - equipmentOffset) }
                : new PickupDef { pickupIndex = p, itemIndex = (ItemIndex)p.value };
        }
    }

    /// <summary>A pickup dropped into the world: the nearest player body picks it up when it lands (after 1 s).</summary>
    public partial class GenericPickupController : MonoBehaviour
    {
        public PickupIndex pickupIndex;
        public bool temporary;
        private float age;
        private void FixedUpdate()
        {
            age += Time.fixedDeltaTime;
            if (age < 1f) return;
            var player = PlayerCharacterMasterController.instancesList.Select(p => p.master ? p.master.GetBody() : null).Where(b => b)
                .OrderBy(b => Vector3.Distance(b.transform.position, transform.position)).FirstOrDefault();
            if (!player) return;
            var def = PickupCatalog.GetPickupDef(pickupIndex);
            if (def != null && def.itemIndex != ItemIndex.None && temporary) player.inventory.GiveItemTemp(def.itemIndex, 1);
            else if (def != null && def.itemIndex != ItemIndex.None) player.inventory.GiveItemPermanent(def.itemIndex, 1);
            else if (def != null) player.inventory.SetEquipmentIndex(def.equipmentIndex);
            Destroy(gameObject);
        }
    }

    public partial class GenericPickupController
    {
        public static readonly List<string> pickupMessages = new List<string>();
        /// <summary>
        /// Only records the master's name and the pickup index: a master named PlayerMaster and
        /// index 5 add "PlayerMaster:5". The game sends a network message that announces the pickup
        /// to players.
        /// </summary>
        public static void SendPickupMessage(CharacterMaster master, UniquePickup pickup) => pickupMessages.Add(master.name + ":" + pickup.pickupIndex.value);
    }

    public static class PickupDropletController
    {
        /// <summary>A pickup with a decay value is a temporary item.</summary>
        public static void CreatePickupDroplet(UniquePickup pickup, Vector3 position, Vector3 velocity, bool isTemp = false, bool b = false) => CreatePickupDroplet(pickup.pickupIndex, position, velocity, pickup.decayValue > 0);
        /// <summary>
        /// Velocity is ignored. The pickup appears at once at the given position, with no droplet
        /// flying and landing first as in the game.
        /// </summary>
        public static void CreatePickupDroplet(PickupIndex pickupIndex, Vector3 position, Vector3 velocity, bool temporary = false)
        {
            var g = new GameObject("GenericPickup");
            g.transform.position = position;
            var controller = g.AddComponent<GenericPickupController>();
            controller.pickupIndex = pickupIndex;
            controller.temporary = temporary;
        }
    }

    public class ItemDisplayRuleSet : ScriptableObject
    {
        public KeyAssetRuleGroup[] keyAssetRuleGroups = new KeyAssetRuleGroup[0];
        public struct KeyAssetRuleGroup
        {
            public UnityEngine.Object keyAsset;
            public DisplayRuleGroup displayRuleGroup;
        }
        public DisplayRuleGroup FindDisplayRuleGroup(UnityEngine.Object keyAsset) => keyAssetRuleGroups.FirstOrDefault(g => g.keyAsset == keyAsset).displayRuleGroup;
        /// <summary>
        /// Empty here. In the game this builds the per-item and per-equipment lookup arrays that
        /// the display code reads.
        /// </summary>
        public void GenerateRuntimeValues() { }
    }
    public struct DisplayRuleGroup { public ItemDisplayRule[] rules; public bool isEmpty => rules == null || rules.Length == 0; }
    public enum ItemDisplayRuleType { ParentedPrefab, LimbMask }
    public enum LimbFlags { None = 0, Head = 1, RightArm = 2, LeftArm = 4, RightCalf = 8, LeftCalf = 16 }
    public struct ItemDisplayRule
    {
        public ItemDisplayRuleType ruleType;
        public GameObject followerPrefab;
        public string childName;
        public Vector3 localPos, localAngles, localScale;
        public LimbFlags limbMask;
    }
    public class ItemDisplay : MonoBehaviour { }
}
