// Stand-in for Risk of Rain 2's run and world: Run (difficulty, stage count, scaled cost), Stage, scenes, a few
// ground nodes, the director that places spawns, the combat director's shrine waves, artifacts, AI, models,
// effects (recorded), sounds (recorded), chat (recorded) and language tokens.
using System;
using System.Collections.Generic;
using System.Linq;
using EntityStates;
using RoR2.CharacterAI;
using RoR2.Navigation;
using UnityEngine;
using UnityEngine.Networking;

namespace RoR2
{
    /// <summary>
    /// This differs from the game's xoroshiro128+ generator: it wraps System.Random seeded with the
    /// seed cut to int, so a given seed yields a different sequence than in the game.
    /// </summary>
    public class Xoroshiro128Plus
    {
        private readonly System.Random random;
        public Xoroshiro128Plus(ulong seed) { random = new System.Random((int)seed); }
        public float nextNormalizedFloat => (float)random.NextDouble();
        public int RangeInt(int min, int max) => random.Next(min, max);
        public float RangeFloat(float min, float max) => min + (max - min) * nextNormalizedFloat;
        public T NextElementUniform<T>(IList<T> list) => list[random.Next(list.Count)];
    }

    public class RoR2Application : MonoBehaviour
    {
        public static RoR2Application instance;
        public static Xoroshiro128Plus rng = new Xoroshiro128Plus(1);
        public static bool isInSinglePlayer => PlayerCharacterMasterController.instancesList.Count <= 1;
        private void Awake() => instance = this;
    }

    public static class ArtifactTrialMissionController { public static ArtifactDef trialArtifact; }

    public class DifficultyDef { public float scalingValue = 2f; public string nameToken = "DIFFICULTY_NORMAL_NAME"; }
    public enum DifficultyIndex { Easy, Normal, Hard }

    public class Run : MonoBehaviour
    {
        public static Run instance;
        public static event Action<Run> onRunStartGlobal;
        public int stageClearCount;
        public float difficultyCoefficient = 1f;
        public float compensatedDifficultyCoefficient => difficultyCoefficient;
        public float ambientLevelFloor = 1f;
        public DifficultyIndex selectedDifficulty = DifficultyIndex.Normal;
        public GameEndingDef gameOver;
        public Xoroshiro128Plus stageRng = new Xoroshiro128Plus(2), runRNG = new Xoroshiro128Plus(3);
        public readonly List<ExpansionDef> enabledExpansions = new List<ExpansionDef>();
        public float fixedTime;
        private void Awake() { instance = this; }
        private void Start() => onRunStartGlobal?.Invoke(this);
        private void OnDestroy() { if (instance == this) instance = null; }
        private void FixedUpdate()
        {
            fixedTime += Time.fixedDeltaTime;
            RecalculateDifficultyCoefficient();
        }
        /// <summary>
        /// Unlike the game, cleared stages are added to the coefficient instead of scaling it, the
        /// scaling value stays at 2 whatever the difficulty, and player count plays no part. After
        /// 60 s and one cleared stage it is 1 + 0.1012 + 0.5 = 1.6012.
        /// </summary>
        public void RecalculateDifficultyCoefficient() => difficultyCoefficient = 1f + fixedTime / 60f * 0.0506f * 2f + stageClearCount * 0.5f;
        public int GetDifficultyScaledCost(int baseCost) => (int)(baseCost * Mathf.Pow(difficultyCoefficient, 1.25f));
        public bool IsExpansionEnabled(ExpansionDef def) => !def || enabledExpansions.Contains(def);
        public GameObject GetTeleportEffectPrefab(GameObject body) => LegacyResourcesAPI.Load<GameObject>("Prefabs/Effects/TeleportOutBoom");
        public void BeginGameOver(GameEndingDef ending) { gameOver = ending; }
        public bool isGameOverServer => gameOver;
        public void AdvanceStage(SceneDef next) => Stage.Advance(next);
    }

    public class SceneDef : ScriptableObject
    {
        public string cachedName, nameToken;
        public int stageOrder;
        public SceneType sceneType = SceneType.Stage;
        public ExpansionDef requiredExpansion;
        public string baseSceneName => cachedName;
    }
    public enum SceneType { Invalid, Menu, Stage, Cutscene, Intermission, UntitledScene }

    public static class SceneCatalog
    {
        public static SceneDef[] allSceneDefs = new SceneDef[0];
        public static readonly string[] sceneNames = { "golemplains", "golemplains2", "blackbeach", "blackbeach2", "snowyforest", "foggyswamp", "goolake",
            "ancientloft", "frozenwall", "wispgraveyard", "sulfurpools", "dampcavesimple", "shipgraveyard", "rootjungle", "skymeadow", "arena",
            "artifactworld", "bazaar", "goldshores", "moon2", "mysteryspace" };
        /// <summary>
        /// Unlike the game's scene data, every scene here is a SceneType.Stage, the bazaar and the
        /// other hidden realms too. Its stageOrder comes from its list position, three scenes per
        /// order, so the bazaar at index 17 gets 6.
        /// </summary>
        internal static void Build()
        {
            allSceneDefs = sceneNames.Select((n, i) =>
            {
                var d = ScriptableObject.CreateInstance<SceneDef>();
                d.name = d.cachedName = n; d.nameToken = "MAP_" + n.ToUpper() + "_TITLE"; d.stageOrder = i / 3 + 1;
                return d;
            }).ToArray();
        }
        public static SceneDef GetSceneDefFromSceneName(string name) => allSceneDefs.FirstOrDefault(s => s.cachedName == name);
        public static SceneDef mostRecentSceneDef => Stage.instance ? Stage.instance.sceneDef : null;
    }

    public class Stage : MonoBehaviour
    {
        public static Stage instance;
        public static event Action<Stage> onStageStartGlobal;
        public SceneDef sceneDef;
        public float entryDifficultyCoefficient = 1f;
        private void Awake() { instance = this; }
        private void Start() => onStageStartGlobal?.Invoke(this);
        /// <summary>As the host, the run moves to the destination after the current step.</summary>
        public void BeginAdvanceStage(SceneDef destination) => Engine.Schedule(0f, () => Advance(destination));
        /// <summary>The host moves the run to the next stage: the old stage is torn down and a new one starts.</summary>
        public static Action<SceneDef> Advance = d => { };
    }

    public class SceneInfo : MonoBehaviour
    {
        public static SceneInfo instance;
        public NodeGraph groundNodes = new NodeGraph();
        public NodeGraph airNodes = new NodeGraph();
        public SceneDef sceneDef;
        /// <summary>
        /// No baked graph is loaded here. Node i sits at angle i·45° about the origin, 20 + 5i
        /// units out, so node 7 is at 315° and 55 units; air nodes stay empty.
        /// </summary>
        private void Awake()
        {
            instance = this;
            for (int i = 0; i < 8; i++)
                groundNodes.nodes = groundNodes.nodes.Append(new NodeGraph.Node { position = Quaternion.AngleAxis(i * 45f, Vector3.up) * Vector3.forward * (20f + 5f * i) }).ToArray();
        }
    }

    public struct RangeFloat { public float min, max; }

    public class SpawnCard : ScriptableObject
    {
        public GameObject prefab;
        public HullClassification hullSize;
        public MapNodeGroup.GraphType nodeGraphType;
        public int directorCreditCost = 10;
        public bool sendOverNetwork;
        public virtual SpawnResult DoSpawn(Vector3 position, Quaternion rotation, DirectorSpawnRequest request)
        {
            var g = UnityEngine.Object.Instantiate(prefab, position, rotation);
            return new SpawnResult { spawnedInstance = g, success = true };
        }
        public struct SpawnResult { public GameObject spawnedInstance; public bool success; }
    }

    public class CharacterSpawnCard : SpawnCard
    {
        public override SpawnResult DoSpawn(Vector3 position, Quaternion rotation, DirectorSpawnRequest request)
        {
            var g = UnityEngine.Object.Instantiate(prefab, position, rotation);
            var master = g.GetComponent<CharacterMaster>();
            master.teamIndex = request.teamIndexOverride ?? TeamIndex.Monster;
            if (request.summonerBodyObject) master.minionOwnership.SetOwner(request.summonerBodyObject.GetComponent<CharacterBody>().master);
            master.SpawnBody(position, rotation);
            request.onSpawnedServer?.Invoke(new SpawnResult { spawnedInstance = g, success = true });
            return new SpawnResult { spawnedInstance = g, success = true };
        }
    }

    public class DirectorCard
    {
        public SpawnCard spawnCard;
        public int selectionWeight = 1;
        public int cost => spawnCard ? spawnCard.directorCreditCost : 0;
    }

    public class DirectorPlacementRule
    {
        public enum PlacementMode { Direct, Approximate, ApproximateSimple, NearestNode, Random }
        public PlacementMode placementMode;
        public float minDistance, maxDistance;
        public Vector3? position;
        public Transform spawnOnTarget;
        public bool preventOverhead;
        public Vector3 targetPosition => spawnOnTarget ? spawnOnTarget.position : position ?? Vector3.zero;
    }

    public class DirectorSpawnRequest
    {
        public SpawnCard spawnCard;
        public DirectorPlacementRule placementRule;
        public Xoroshiro128Plus rng;
        public GameObject summonerBodyObject;
        public TeamIndex? teamIndexOverride;
        public bool ignoreTeamMemberLimit;
        public Action<SpawnCard.SpawnResult> onSpawnedServer;
        public DirectorSpawnRequest(SpawnCard spawnCard, DirectorPlacementRule placementRule, Xoroshiro128Plus rng)
        {
            this.spawnCard = spawnCard; this.placementRule = placementRule; this.rng = rng;
        }
    }

    /// <summary>Places spawns: a point at a random angle between the rule's distances from its target, on the ground.</summary>
    public class DirectorCore : MonoBehaviour
    {
        public static DirectorCore instance;
        private void Awake() => instance = this;
        /// <summary>
        /// Unlike the game's node-graph placement, this tells only Direct apart from the other
        /// modes, checks neither nodes nor occupancy, and flattens y to 0. Approximate with min 10
        /// and max 30 lands 10 to 30 units out at a random angle, and a max below the min uses the
        /// min. The result is null only when the card or its prefab is missing.
        /// </summary>
        public GameObject TrySpawnObject(DirectorSpawnRequest request)
        {
            if (!request.spawnCard || !request.spawnCard.prefab) return null;
            var rule = request.placementRule;
            var rng = request.rng ?? RoR2Application.rng;
            float distance = rule.placementMode == DirectorPlacementRule.PlacementMode.Direct ? 0f : rng.RangeFloat(rule.minDistance, Mathf.Max(rule.minDistance, rule.maxDistance));
            var pos = rule.targetPosition + Quaternion.AngleAxis(rng.RangeFloat(0, 360), Vector3.up) * Vector3.forward * distance;
            pos.y = 0;
            return request.spawnCard.DoSpawn(pos, Quaternion.identity, request).spawnedInstance;
        }
    }

    /// <summary>The combat director: for a shrine of combat it picks a monster card it can afford and spawns that wave.</summary>
    public class CombatDirector : MonoBehaviour
    {
        public RangeFloat[] moneyWaveIntervals = new RangeFloat[0];
        public float monsterCredit;
        public TeamIndex teamIndex = TeamIndex.Monster;
        public static readonly List<DirectorCard> monsterCards = new List<DirectorCard>();
        public readonly List<CharacterMaster> spawnedMasters = new List<CharacterMaster>();

        private static DirectorCard Card(string master, int cost)
        {
            var card = ScriptableObject.CreateInstance<CharacterSpawnCard>();
            card.prefab = MasterCatalog.FindMasterPrefab(master);
            card.directorCreditCost = cost;
            card.name = "csc" + master.Replace("Master", "");
            return new DirectorCard { spawnCard = card };
        }

        /// <summary>
        /// The three cards are fixed and picked uniformly, ignoring selectionWeight. A card must
        /// cost at most a sixth of the credit, else at most all of it. With 60 credit only the
        /// beetle fits (8 ≤ 10). With 40 none fits under 6.67, so any of the three can be picked.
        /// </summary>
        public DirectorCard SelectMonsterCardForCombatShrine(float monsterCredit)
        {
            if (monsterCards.Count == 0) { monsterCards.Add(Card("LemurianMaster", 11)); monsterCards.Add(Card("BeetleMaster", 8)); monsterCards.Add(Card("GolemMaster", 40)); }
            var affordable = monsterCards.Where(c => c.spawnCard.prefab && c.cost <= monsterCredit / 6f).ToList();
            if (affordable.Count == 0) affordable = monsterCards.Where(c => c.spawnCard.prefab && c.cost <= monsterCredit).ToList();
            return affordable.Count == 0 ? null : affordable[UnityEngine.Random.Range(0, affordable.Count)];
        }

        /// <summary>
        /// The whole wave spawns at once until the credit runs out, and what is left stays in
        /// monsterCredit for the next activation. With 60 credit on lemurians (11), five spawn and
        /// 5 remains.
        /// </summary>
        public void CombatShrineActivation(Interactor interactor, float monsterCredit, DirectorCard chosenDirectorCard)
        {
            if (chosenDirectorCard == null) return;
            this.monsterCredit += monsterCredit;
            var at = interactor ? interactor.transform.position : transform.position;
            while (this.monsterCredit >= chosenDirectorCard.cost && chosenDirectorCard.cost > 0)
            {
                this.monsterCredit -= chosenDirectorCard.cost;
                var instance = DirectorCore.instance.TrySpawnObject(new DirectorSpawnRequest(chosenDirectorCard.spawnCard,
                    new DirectorPlacementRule { placementMode = DirectorPlacementRule.PlacementMode.Approximate, minDistance = 10f, maxDistance = 30f, position = at },
                    RoR2Application.rng) { teamIndexOverride = teamIndex });
                if (instance) spawnedMasters.Add(instance.GetComponent<CharacterMaster>());
            }
        }
    }

    public class RunArtifactManager : MonoBehaviour
    {
        public static RunArtifactManager instance;
        public delegate void ArtifactStateChangeDelegate(RunArtifactManager runArtifactManager, ArtifactDef artifactDef);
        public static event ArtifactStateChangeDelegate onArtifactEnabledGlobal, onArtifactDisabledGlobal;
        private readonly HashSet<ArtifactDef> enabledArtifacts = new HashSet<ArtifactDef>();
        private void Awake() => instance = this;
        public bool IsArtifactEnabled(ArtifactDef def) => def && enabledArtifacts.Contains(def);
        public void SetArtifactEnabledServer(ArtifactDef def, bool enabled)
        {
            if (!def || IsArtifactEnabled(def) == enabled) return;
            if (enabled) { enabledArtifacts.Add(def); onArtifactEnabledGlobal?.Invoke(this, def); }
            else { enabledArtifacts.Remove(def); onArtifactDisabledGlobal?.Invoke(this, def); }
        }
    }

    public static class TeleportHelper
    {
        public static void TeleportBody(CharacterBody body, Vector3 targetFootPosition, bool forceOutOfVehicle = false)
        {
            body.transform.position = targetFootPosition;
            if (body.characterMotor) body.characterMotor.velocity = Vector3.zero;
        }
    }

    public static class Chat
    {
        public static readonly List<string> messages = new List<string>();
        public static void AddMessage(string message) => messages.Add(message);
        public class SimpleChatMessage { public string baseToken; public string[] paramTokens; }
        /// <summary>
        /// paramTokens are ignored, and the text is only recorded here, never sent to any client.
        /// </summary>
        public static void SendBroadcastChat(SimpleChatMessage m) => messages.Add(Language.GetString(m.baseToken));
    }

    public static class Language
    {
        public static string GetString(string token) => token != null && R2API.LanguageAPI.tokens.TryGetValue(token, out var s) ? s : token;
        public static string GetStringFormatted(string token, params object[] args) => string.Format(GetString(token), args);
    }

    public static class Util
    {
        public static readonly List<string> soundsPlayed = new List<string>();
        public static uint PlaySound(string soundString, GameObject gameObject) { soundsPlayed.Add(soundString); return (uint)soundsPlayed.Count; }
        public static uint PlaySound(string soundString, GameObject gameObject, string rtpc, float value) => PlaySound(soundString, gameObject);
        public static uint PlayAttackSpeedSound(string soundString, GameObject gameObject, float attackSpeed) => PlaySound(soundString, gameObject);
        public static bool HasEffectiveAuthority(GameObject g) => g && HasEffectiveAuthority(g.GetComponent<NetworkIdentity>());
        public static bool HasEffectiveAuthority(NetworkIdentity id) => id && (id.hasAuthority || NetworkServer.active);
        public static bool CheckRoll(float percentChance, CharacterMaster master = null) => percentChance > 0 && UnityEngine.Random.value * 100f < percentChance;
        /// <summary>
        /// luck is ignored here, so this is one plain roll.
        /// </summary>
        public static bool CheckRoll(float percentChance, float luck, CharacterMaster master) => CheckRoll(percentChance, master);
        public static string GetBestBodyName(GameObject body) => body && body.GetComponent<CharacterBody>() ? body.GetComponent<CharacterBody>().GetDisplayName() : "???";
        public static float Remap(float v, float a, float b, float c, float d) => c + (v - a) / (b - a) * (d - c);
        public static NetworkUser LookUpBodyNetworkUser(CharacterBody body)
        {
            var controller = body && body.master ? body.master.playerCharacterMasterController : null;
            return controller && controller.networkUser ? controller.networkUser : null;
        }
    }

    public class EffectData
    {
        public Vector3 origin;
        public Quaternion rotation = Quaternion.identity;
        public float scale = 1f;
        public Color32 color;
        public GameObject rootObject;
        public Vector3 start;
        public float genericFloat;
        public uint genericUInt;
        public bool genericBool;
        public ushort modelChildIndex;
        /// <summary>
        /// This stub has an empty body, so the hurt box is never stored, while
        /// SetNetworkedObjectReference does set rootObject.
        /// </summary>
        public void SetHurtBoxReference(GameObject g) { }
        public void SetNetworkedObjectReference(GameObject g) { rootObject = g; }
    }

    public class EffectComponent : MonoBehaviour { public bool applyScale; public string soundName; public bool parentToReferencedTransform; public bool positionAtReferencedTransform; }
    public class VFXAttributes : MonoBehaviour
    {
        public VFXPriority vfxPriority; public VFXIntensity vfxIntensity;
        public enum VFXPriority { Low, Medium, Always }
        public enum VFXIntensity { Low, Medium, High }
    }
    public class DestroyOnTimer : MonoBehaviour
    {
        public float duration = 1f;
        private float age;
        private void FixedUpdate() { age += Time.fixedDeltaTime; if (age >= duration) Destroy(gameObject); }
    }

    /// <summary>Effects are only seen: each spawn is recorded by prefab name.</summary>
    public static class EffectManager
    {
        public static readonly List<string> spawned = new List<string>();
        public static readonly List<EffectDef> effectDefs = new List<EffectDef>();
        public static void SpawnEffect(GameObject effectPrefab, EffectData effectData, bool transmit) => spawned.Add(effectPrefab ? effectPrefab.name : "(none)");
        public static void SpawnEffect(EffectIndex effectIndex, EffectData effectData, bool transmit) => spawned.Add("effect" + (int)effectIndex);
        public static void SimpleMuzzleFlash(GameObject effectPrefab, GameObject obj, string muzzleName, bool transmit) => SpawnEffect(effectPrefab, null, transmit);
        public static void SimpleEffect(GameObject effectPrefab, Vector3 position, Quaternion rotation, bool transmit) => SpawnEffect(effectPrefab, null, transmit);
        public static void SimpleImpactEffect(GameObject effectPrefab, Vector3 hitPos, Vector3 normal, bool transmit) => SpawnEffect(effectPrefab, null, transmit);
    }
    public enum EffectIndex { Invalid = -1 }

    public static class GlobalEventManager
    {
        public static Action<DamageReport> onServerDamageDealt;
        public static Action<DamageReport> onCharacterDeathGlobal;
    }

    public class ModelLocator : MonoBehaviour
    {
        public Transform modelTransform;
        public Transform modelBaseTransform;
        public bool autoUpdateModelTransform = true, dontDetatchFromParent, noCorpse, dontReleaseModelOnDeath, normalizeToFloor;
    }

    public class ChildLocator : MonoBehaviour
    {
        [Serializable] public struct NameTransformPair { public string name; public Transform transform; }
        public NameTransformPair[] transformPairs = new NameTransformPair[0];
        /// <summary>Finds the named child: from the listed pairs, else any descendant of that name.</summary>
        public Transform FindChild(string childName)
        {
            foreach (var p in transformPairs) if (p.name == childName) return p.transform;
            return Search(transform, childName);
        }
        public GameObject FindChildGameObject(string childName) { var t = FindChild(childName); return t ? t.gameObject : null; }
        public int FindChildIndex(string childName) => Array.FindIndex(transformPairs, p => p.name == childName);
        private static Transform Search(Transform t, string n)
        {
            foreach (Transform c in t) { if (c.gameObject.name == n) return c; var f = Search(c, n); if (f) return f; }
            return null;
        }
    }

    public class CharacterModel : MonoBehaviour
    {
        public CharacterBody body;
        public ItemDisplayRuleSet itemDisplayRuleSet;
        public RendererInfo[] baseRendererInfos = new RendererInfo[0];
        public LightInfo[] baseLightInfos = new LightInfo[0];
        public bool autoPopulateLightInfos = true;
        public SkinnedMeshRenderer mainSkinnedMeshRenderer;
        public int invisibilityCount;
        [Serializable]
        public struct RendererInfo
        {
            public Renderer renderer;
            public Material defaultMaterial;
            public UnityEngine.Rendering.ShadowCastingMode defaultShadowCastingMode;
            public bool ignoreOverlays, hideOnDeath;
        }
        public struct LightInfo { public Light light; public Color defaultColor; }
    }

    public class ModelSkinController : MonoBehaviour { public SkinDef[] skins = new SkinDef[0]; public int currentSkinIndex; }
    public class SkinDef : ScriptableObject
    {
        public string nameToken;
        public Sprite icon;
        public GameObject rootObject;
        public SkinDef[] baseSkins = new SkinDef[0];
        public CharacterModel.RendererInfo[] rendererInfos = new CharacterModel.RendererInfo[0];
        public GameObjectActivation[] gameObjectActivations = new GameObjectActivation[0];
        public MeshReplacement[] meshReplacements = new MeshReplacement[0];
        public MinionSkinReplacement[] minionSkinReplacements = new MinionSkinReplacement[0];
        public ProjectileGhostReplacement[] projectileGhostReplacements = new ProjectileGhostReplacement[0];
        public UnlockableDef unlockableDef;
        public struct GameObjectActivation { public GameObject gameObject; public bool shouldActivate; }
        public struct MeshReplacement { public Renderer renderer; public Mesh mesh; }
        public struct MinionSkinReplacement { public GameObject minionBodyPrefab; public SkinDef minionSkin; }
        public struct ProjectileGhostReplacement { public GameObject projectilePrefab; public GameObject projectileGhostReplacementPrefab; }
    }

    public class HitBox : MonoBehaviour { }
    public class HitBoxGroup : MonoBehaviour { public string groupName; public HitBox[] hitBoxes = new HitBox[0]; }

    public class HurtBoxReference { }
}

namespace UnityEngine.Rendering { public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly } }

namespace RoR2.Navigation
{
    public class NodeGraph : ScriptableObject
    {
        public Node[] nodes = new Node[0];
        [Serializable] public struct Node { public Vector3 position; public bool forbiddenHulls; }
    }
    public class MapNodeGroup : MonoBehaviour
    {
        public enum GraphType { Ground, Air, Rail }
        public NodeGraph nodeGraph;
        public GraphType graphType;
    }
}

namespace RoR2.CharacterAI
{
    /// <summary>A plain AI: it faces the nearest body of another team and presses its skills in turn.</summary>
    public class BaseAI : MonoBehaviour
    {
        public CharacterMaster master => GetComponent<CharacterMaster>();
        public float thinkInterval = 0.5f;
        private float timer; //a spawned body takes a moment before it acts
        private CharacterBody currentBody;
        private int next;
        private void FixedUpdate()
        {
            timer -= Time.fixedDeltaTime;
            if (timer > 0) return;
            timer = thinkInterval;
            var body = master ? master.GetBody() : null;
            if (!body || !body.healthComponent || !body.healthComponent.alive || !body.inputBank) return;
            if (body != currentBody) { currentBody = body; timer = 1f; return; }
            var target = CharacterBody.instancesList.Where(b => b && b.teamComponent && b.teamComponent.teamIndex != body.teamComponent.teamIndex
                    && b.teamComponent.teamIndex != TeamIndex.Neutral && b.healthComponent && b.healthComponent.alive)
                .OrderBy(b => Vector3.Distance(b.transform.position, body.transform.position)).FirstOrDefault();
            if (!target) return;
            body.inputBank.aimDirection = (target.corePosition - body.inputBank.aimOrigin).normalized;
            var locator = body.skillLocator;
            if (!locator) return;
            var skills = new[] { locator.primary, locator.secondary, locator.utility, locator.special };
            for (int i = 0; i < skills.Length; i++)
            {
                var skill = skills[(next + i) % skills.Length];
                if (skill && skill.ExecuteIfReady()) { next = (next + i + 1) % skills.Length; break; }
            }
        }
    }
}
