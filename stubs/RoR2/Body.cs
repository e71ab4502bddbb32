// Stand-in for Risk of Rain 2's bodies: CharacterBody (base and level stats, buffs, timed buffs, RecalculateStats
// through the On.RoR2.CharacterBody.RecalculateStats hook chain), HealthComponent (damage, heal, barrier, death),
// TeamComponent, motor, direction, input bank and the small components a body carries.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using EntityStates;
using UnityEngine;
using UnityEngine.Networking;

namespace RoR2
{
    public enum TeamIndex : sbyte { None = -1, Neutral = 0, Player = 1, Monster = 2, Lunar = 3, Void = 4, Count = 5 }
    public enum BodyIndex { None = -1 }
    public enum DamageColorIndex { Default, Poison, Bleed, Heal, Item, Fragile, WeakPoint, CritHeal, Void, DeathMark, SuperBleed, Count }
    public enum HullClassification { Human, Golem, BeetleQueen, Count }

    [Flags]
    public enum DamageType : uint
    {
        Generic = 0, NonLethal = 1, BypassArmor = 2, ResetCooldownsOnKill = 4, SlowOnHit = 8, IgniteOnHit = 16,
        Stun1s = 32, BypassOneShotProtection = 64, BleedOnHit = 128, ClayGoo = 256, Freeze2s = 512, BypassBlock = 1024,
        AOE = 2048, PercentIgniteOnHit = 4096, WeakOnHit = 8192, Nullify = 16384, Shock5s = 32768, VoidDeath = 65536,
        CrippleOnHit = 131072, BlightOnHit = 262144, FruitOnHit = 524288, LunarSecondaryRootOnHit = 1048576,
        SuperBleedOnCrit = 2097152, PoisonOnHit = 4194304, Silent = 8388608, DoT = 16777216
    }

    public struct DamageTypeCombo
    {
        public DamageType damageType;
        public static implicit operator DamageTypeCombo(DamageType t) => new DamageTypeCombo { damageType = t };
        public static implicit operator DamageType(DamageTypeCombo c) => c.damageType;
        public static DamageTypeCombo operator |(DamageTypeCombo a, DamageType b) => new DamageTypeCombo { damageType = a.damageType | b };
        public static DamageTypeCombo operator &(DamageTypeCombo a, DamageType b) => new DamageTypeCombo { damageType = a.damageType & b };
        public static DamageTypeCombo Generic => DamageType.Generic;
    }

    public struct ProcChainMask { public uint mask; }

    public class DamageInfo
    {
        public float damage;
        public bool crit;
        public GameObject attacker;
        public GameObject inflictor;
        public Vector3 position;
        public Vector3 force;
        public bool rejected;
        public float procCoefficient = 1f;
        public DamageTypeCombo damageType;
        public DamageColorIndex damageColorIndex;
        public ProcChainMask procChainMask;
    }

    public class DamageReport
    {
        public DamageInfo damageInfo;
        public HealthComponent victim;
        public CharacterBody victimBody, attackerBody;
        public CharacterMaster attackerMaster, victimMaster;
        public float damageDealt;
    }

    public class BuffDef : ScriptableObject
    {
        public BuffIndex buffIndex = BuffIndex.None;
        public Color buffColor = Color.white;
        public bool canStack;
        public bool isDebuff;
        public bool isCooldown;
        public bool isHidden;
        public Sprite iconSprite;
        public EliteDef eliteDef;
        public NetworkSoundEventDef startSfx;
    }
    public enum BuffIndex { None = -1 }
    public class NetworkSoundEventDef : ScriptableObject { public string eventName; }

    public class TeamComponent : MonoBehaviour
    {
        private static readonly List<TeamComponent>[] members = Enumerable.Range(0, 5).Select(_ => new List<TeamComponent>()).ToArray();
        private TeamIndex team = TeamIndex.None;
        public CharacterBody body => GetComponent<CharacterBody>();
        public bool hideAllyCardDisplay;
        public TeamIndex teamIndex
        {
            get => team;
            set
            {
                if (team == value) return;
                if (team >= 0 && team < TeamIndex.Count) members[(int)team].Remove(this);
                team = value;
                if (team >= 0 && team < TeamIndex.Count && isActiveAndEnabled) members[(int)team].Add(this);
            }
        }
        private void OnEnable() { if (team >= 0 && team < TeamIndex.Count && !members[(int)team].Contains(this)) members[(int)team].Add(this); }
        private void OnDisable() { if (team >= 0 && team < TeamIndex.Count) members[(int)team].Remove(this); }
        public static ReadOnlyCollection<TeamComponent> GetTeamMembers(TeamIndex teamIndex) =>
            teamIndex >= 0 && teamIndex < TeamIndex.Count ? members[(int)teamIndex].Where(m => m).ToList().AsReadOnly() : new List<TeamComponent>().AsReadOnly();
        public static TeamIndex GetObjectTeam(GameObject g)
        {
            if (!g) return TeamIndex.None;
            var t = g.GetComponent<TeamComponent>();
            if (t) return t.teamIndex;
            var f = g.GetComponent<TeamFilter>();
            return f ? f.teamIndex : TeamIndex.None;
        }
    }

    public class TeamFilter : MonoBehaviour { public TeamIndex teamIndex = TeamIndex.None; }

    public static class FriendlyFireManager
    {
        /// <summary>
        /// Always refuses same-team hits, where the game lets them through when friendly fire is
        /// on.
        /// </summary>
        public static bool ShouldDirectHitProceed(HealthComponent victim, TeamIndex attackerTeam) => !victim.body || victim.body.teamComponent.teamIndex != attackerTeam;
    }

    public class CharacterBody : MonoBehaviour
    {
        public static event Action<CharacterBody> onBodyStartGlobal;
        public static event Action<CharacterBody> onBodyInventoryChangedGlobal;
        public static readonly List<CharacterBody> instancesList = new List<CharacterBody>();

        public string baseNameToken = "";
        public string subtitleNameToken = "";
        public Color bodyColor = Color.white;
        public BodyIndex bodyIndex = BodyIndex.None;
        public BodyFlags bodyFlags;
        public Texture portraitIcon;
        public GameObject _defaultCrosshairPrefab;
        public GameObject preferredPodPrefab;
        public float baseMaxHealth = 100f, levelMaxHealth = 30f, baseRegen = 1f, levelRegen = 0.2f;
        public float baseMaxShield, levelMaxShield, baseMoveSpeed = 7f, levelMoveSpeed, baseAcceleration = 80f;
        public float baseJumpPower = 15f, levelJumpPower, baseDamage = 12f, levelDamage = 2.4f;
        public float baseAttackSpeed = 1f, levelAttackSpeed, baseCrit = 1f, levelCrit, baseArmor, levelArmor;
        public int baseJumpCount = 1;
        public float sprintingSpeedMultiplier = 1.45f;
        public bool autoCalculateLevelStats;
        public bool isChampion;
        public bool hideCrosshair;
        public HullClassification hullClassification;
        public Transform aimOriginTransform;
        public HurtBox mainHurtBox;

        public float maxHealth, regen, maxShield, moveSpeed, acceleration, jumpPower, damage, attackSpeed, crit, armor, cursePenalty = 1f;
        public int maxJumpCount;
        public float level = 1f;
        public bool isSprinting;
        public bool outOfCombat = true, outOfDanger = true;
        private readonly Dictionary<int, int> buffs = new Dictionary<int, int>();
        private readonly List<TimedBuff> timedBuffs = new List<TimedBuff>();
        private class TimedBuff { public BuffIndex buffIndex; public float timer; }

        public CharacterMaster master { get; set; }
        public Inventory inventory => master ? master.inventory : null;
        public HealthComponent healthComponent => GetComponent<HealthComponent>();
        public SkillLocator skillLocator => GetComponent<SkillLocator>();
        public TeamComponent teamComponent => GetComponent<TeamComponent>();
        public CharacterMotor characterMotor => GetComponent<CharacterMotor>();
        public CharacterDirection characterDirection => GetComponent<CharacterDirection>();
        public InputBankTest inputBank => GetComponent<InputBankTest>();
        private EquipmentSlot equipmentSlotValue;
        public EquipmentSlot equipmentSlot { get => equipmentSlotValue ? equipmentSlotValue : GetComponent<EquipmentSlot>(); set => equipmentSlotValue = value; }
        public ModelLocator modelLocator => GetComponent<ModelLocator>();
        public NetworkIdentity networkIdentity => GetComponent<NetworkIdentity>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public GameObject masterObject => master ? master.gameObject : null;
        public bool isPlayerControlled => master && master.playerCharacterMasterController;
        public bool isBoss => master && master.isBoss;
        /// <summary>
        /// These are fixed values: never elite, always authority, never flying, a radius of 1 and a
        /// core 1 above the feet. The game works them out from buffs, network state, the motor and
        /// the collider.
        /// </summary>
        public bool isElite => false;
        public bool IsDrone => (bodyFlags & BodyFlags.Mechanical) != 0;
        public bool hasEffectiveAuthority => true;
        public bool isFlying => false;
        public bool isSprintingValue => isSprinting;
        public Vector3 corePosition => transform.position + Vector3.up;
        public Vector3 footPosition => transform.position;
        public float radius => 1f;
        public float bestFitRadius => 1f;
        public GameObject defaultCrosshairPrefab { get => _defaultCrosshairPrefab; set => _defaultCrosshairPrefab = value; }
        public string GetDisplayName() => Language.GetString(baseNameToken);
        public string GetUserName() => GetDisplayName();

        private void Awake() { RecalculateStats(); }
        private void Start()
        {
            instancesList.Add(this);
            if (healthComponent) { healthComponent.health = maxHealth; healthComponent.shield = maxShield; }
            onBodyStartGlobal?.Invoke(this);
        }
        private void OnDestroy() => instancesList.Remove(this);

        private void FixedUpdate()
        {
            bool changed = false;
            foreach (var t in timedBuffs.ToArray())
            {
                t.timer -= Time.fixedDeltaTime;
                if (t.timer <= 0) { timedBuffs.Remove(t); RemoveBuff(t.buffIndex); changed = true; }
            }
            if (changed) RecalculateStats();
        }

        internal void OnInventoryChanged()
        {
            RecalculateStats();
            onBodyInventoryChangedGlobal?.Invoke(this);
        }

        /// <summary>Runs through the On.RoR2.CharacterBody.RecalculateStats hook chain; the original is innermost.</summary>
        public void RecalculateStats() => On.RoR2.CharacterBody.InvokeRecalculateStats(this, s => s.RecalculateStatsOrig());

        /// <summary>
        /// Each stat rises linearly with level, autoCalculateLevelStats is ignored, and only Knurl
        /// and the cloak buff count. The game's stat pass folds in many items, buffs and
        /// multipliers.
        /// </summary>
        internal void RecalculateStatsOrig()
        {
            if (master) level = master.level;
            float l = level - 1f;
            maxHealth = baseMaxHealth + levelMaxHealth * l;
            if (inventory) maxHealth += 25f * inventory.GetItemCount(ItemCatalog.FindItemIndex("Knurl"));
            maxShield = baseMaxShield + levelMaxShield * l;
            regen = baseRegen + levelRegen * l;
            moveSpeed = baseMoveSpeed + levelMoveSpeed * l;
            acceleration = baseAcceleration;
            jumpPower = baseJumpPower + levelJumpPower * l;
            damage = baseDamage + levelDamage * l;
            attackSpeed = baseAttackSpeed + levelAttackSpeed * l;
            crit = baseCrit + levelCrit * l;
            armor = baseArmor + levelArmor * l;
            maxJumpCount = baseJumpCount;
            if (HasBuff(BuffCatalog.FindBuffIndex("bdCloak"))) moveSpeed *= 1.4f;
            var hc = healthComponent;
            if (hc) { hc.health = Mathf.Min(hc.health, hc.fullHealth); hc.shield = Mathf.Min(hc.shield, maxShield); }
        }

        public bool HasBuff(BuffDef def) => def && HasBuff(def.buffIndex);
        public bool HasBuff(BuffIndex index) => GetBuffCount(index) > 0;
        public int GetBuffCount(BuffDef def) => def ? GetBuffCount(def.buffIndex) : 0;
        public int GetBuffCount(BuffIndex index) => buffs.TryGetValue((int)index, out var c) ? c : 0;
        public void AddBuff(BuffDef def) { if (def) AddBuff(def.buffIndex); }
        public void AddBuff(BuffIndex index)
        {
            if (index == BuffIndex.None) return;
            var def = BuffCatalog.GetBuffDef(index);
            int count = GetBuffCount(index);
            buffs[(int)index] = def && !def.canStack ? 1 : count + 1;
            RecalculateStats();
        }
        public void RemoveBuff(BuffDef def) { if (def) RemoveBuff(def.buffIndex); }
        public void RemoveBuff(BuffIndex index)
        {
            if (GetBuffCount(index) <= 0) return;
            buffs[(int)index]--;
            RecalculateStats();
        }
        public void SetBuffCount(BuffIndex index, int count) { buffs[(int)index] = count; RecalculateStats(); }
        public void AddTimedBuff(BuffDef def, float duration) { if (def) AddTimedBuff(def.buffIndex, duration); }
        public void AddTimedBuff(BuffIndex index, float duration)
        {
            var def = BuffCatalog.GetBuffDef(index);
            if (def && !def.canStack && HasBuff(index))
            {
                var existing = timedBuffs.FirstOrDefault(t => t.buffIndex == index);
                if (existing != null) { existing.timer = Mathf.Max(existing.timer, duration); return; }
            }
            timedBuffs.Add(new TimedBuff { buffIndex = index, timer = duration });
            AddBuff(index);
        }
        public void AddTimedBuff(BuffDef def, float duration, int maxStacks)
        {
            if (!def) return;
            if (GetBuffCount(def) >= maxStacks)
            {
                var oldest = timedBuffs.Where(t => t.buffIndex == def.buffIndex).OrderBy(t => t.timer).FirstOrDefault();
                if (oldest != null) oldest.timer = duration;
                return;
            }
            AddTimedBuff(def.buffIndex, duration);
        }
        public void AddTimedBuffAuthority(BuffIndex index, float duration) => AddTimedBuff(index, duration);
        public void ClearTimedBuffs(BuffDef def) { if (def) ClearTimedBuffs(def.buffIndex); }
        public void ClearTimedBuffs(BuffIndex index)
        {
            foreach (var t in timedBuffs.Where(t => t.buffIndex == index).ToArray()) { timedBuffs.Remove(t); RemoveBuff(index); }
        }
        public IEnumerable<BuffIndex> ActiveBuffs() => buffs.Where(b => b.Value > 0).Select(b => (BuffIndex)b.Key);
        public bool RollCrit() => Util.CheckRoll(crit, master);
        /// <summary>
        /// The aim timer and spread bloom methods are empty here. The game uses them for aiming and
        /// crosshair spread.
        /// </summary>
        public void SetAimTimer(float duration) { }
        public void OnSkillActivated(GenericSkill skill) { outOfCombat = false; }
        public void AddSpreadBloom(float value) { }
        public void SetSpreadBloom(float value, bool canOnlyIncreaseBloom = true) { }

        [Flags] public enum BodyFlags { None = 0, Mechanical = 1, Masterless = 2, ImmuneToExecutes = 4, SprintAnyDirection = 8, Void = 16 }
    }

    public class HealthComponent : MonoBehaviour
    {
        public float health = 100f, shield, barrier;
        public bool godMode;
        public bool dontShowHealthbar;
        public float globalDeathEventChanceCoefficient = 1f;
        private bool dead;

        public CharacterBody body => GetComponent<CharacterBody>();
        public float fullHealth => body ? body.maxHealth : 100f;
        public float fullShield => body ? body.maxShield : 0f;
        public float fullBarrier => fullCombinedHealth;
        public float fullCombinedHealth => fullHealth + fullShield;
        public float combinedHealth => health + shield + barrier;
        public float combinedHealthFraction => combinedHealth / fullCombinedHealth;
        public bool alive => health > 0 && !dead;
        public bool isInFrozenState => false;

        private void FixedUpdate()
        {
            if (!alive) return;
            if (barrier > 0) barrier = Mathf.Max(0, barrier - fullBarrier / 30f * Time.fixedDeltaTime);
            if (body && body.regen > 0 && health < fullHealth) health = Mathf.Min(fullHealth, health + body.regen * Time.fixedDeltaTime);
        }

        /// <summary>
        /// Only crit, armor, barrier, shield and NonLethal shape the damage. The game's TakeDamage
        /// also applies items, blocking, one-shot protection and the attacker's crit multiplier,
        /// where this always doubles.
        /// </summary>
        public void TakeDamage(DamageInfo damageInfo)
        {
            if (!alive || godMode || damageInfo.rejected) return;
            float damage = damageInfo.damage;
            if (damageInfo.crit) damage *= 2f;
            float armor = body ? body.armor : 0f;
            if ((damageInfo.damageType.damageType & DamageType.BypassArmor) == 0)
                damage *= armor >= 0 ? 100f / (100f + armor) : 2f - 100f / (100f - armor);
            float left = damage;
            if (barrier > 0) { float b = Mathf.Min(barrier, left); barrier -= b; left -= b; }
            if (shield > 0) { float s = Mathf.Min(shield, left); shield -= s; left -= s; }
            health -= left;
            if ((damageInfo.damageType.damageType & DamageType.NonLethal) != 0 && health < 1f) health = 1f;
            if (body) body.outOfDanger = false;
            var attackerBody = damageInfo.attacker ? damageInfo.attacker.GetComponent<CharacterBody>() : null;
            if (attackerBody) attackerBody.outOfCombat = false;
            var report = new DamageReport
            {
                damageInfo = damageInfo, victim = this, victimBody = body, attackerBody = attackerBody,
                attackerMaster = attackerBody ? attackerBody.master : null, victimMaster = body ? body.master : null, damageDealt = damage
            };
            GlobalEventManager.onServerDamageDealt?.Invoke(report);
            if (health <= 0f) Die(report);
        }

        private void Die(DamageReport report)
        {
            if (dead) return;
            health = 0;
            dead = true;
            GlobalEventManager.onCharacterDeathGlobal?.Invoke(report);
            var death = GetComponent<CharacterDeathBehavior>();
            if (death) death.OnDeath();
            if (body && body.master) body.master.OnBodyDeath(body);
            if (!death) Destroy(gameObject);
        }

        /// <summary>
        /// procChainMask and nonRegen are ignored, so no heal modifiers apply, unlike the game.
        /// </summary>
        public float Heal(float amount, ProcChainMask procChainMask, bool nonRegen = true)
        {
            if (!alive || amount <= 0) return 0;
            float before = health;
            health = Mathf.Min(fullHealth, health + amount);
            return health - before;
        }
        public float HealFraction(float fraction, ProcChainMask procChainMask) => Heal(fraction * fullHealth, procChainMask);
        public void AddBarrier(float value) { if (alive) barrier = Mathf.Min(fullBarrier, barrier + value); }
        public void AddBarrierAuthority(float value) => AddBarrier(value);
        public void RechargeShieldFull() => shield = fullShield;
        public void Suicide(GameObject killerOverride = null, GameObject inflictorOverride = null, DamageTypeCombo damageType = default)
        {
            if (!alive) return;
            Die(new DamageReport { damageInfo = new DamageInfo { attacker = killerOverride, inflictor = inflictorOverride, damageType = damageType }, victim = this, victimBody = body, victimMaster = body ? body.master : null });
        }
    }

    public class HurtBox : MonoBehaviour
    {
        public HealthComponent healthComponent => GetComponentInParent<HealthComponent>();
        public bool isBullseye = true;
        public bool isSniperTarget;
        public HurtBoxGroup hurtBoxGroup;
        public TeamIndex teamIndex => TeamComponent.GetObjectTeam(healthComponent ? healthComponent.gameObject : null);
    }
    public class HurtBoxGroup : MonoBehaviour { public HurtBox[] hurtBoxes = new HurtBox[0]; public HurtBox mainHurtBox; }

    public class CharacterMotor : MonoBehaviour
    {
        public Vector3 velocity;
        public Vector3 rootMotion;
        public Vector3 moveDirection;
        public bool isGrounded = true;
        public float mass = 100f;
        public bool disableAirControlUntilCollision;
        public CharacterBody body => GetComponent<CharacterBody>();
        /// <summary>
        /// Ignores alwaysApply and disableAirControlUntilCollision, which the game's motor honours.
        /// </summary>
        public void ApplyForce(Vector3 force, bool alwaysApply = false, bool disableAirControlUntilCollision = false) => velocity += force / mass;
        /// <summary>As the game's jump: along the move direction at the body's move speed, up at its jump power.</summary>
        public void Jump(float horizontalMultiplier, float verticalMultiplier, bool vault = false)
        {
            velocity = new Vector3(moveDirection.x, 0f, moveDirection.z).normalized * body.moveSpeed * horizontalMultiplier;
            velocity.y = body.jumpPower * verticalMultiplier;
            isGrounded = false;
        }
        /// <summary>
        /// A flat ground at groundHeight and a fixed downward pull of 30 per second squared stand
        /// in for the game's kinematic controller and its collisions.
        /// </summary>
        private void FixedUpdate()
        {
            if (!enabled) return;
            if (!isGrounded) velocity.y -= 30f * Time.fixedDeltaTime;
            transform.position += velocity * Time.fixedDeltaTime + rootMotion;
            rootMotion = Vector3.zero;
            if (!isGrounded && transform.position.y <= groundHeight && velocity.y <= 0)
            {
                var p = transform.position; p.y = groundHeight; transform.position = p;
                isGrounded = true; velocity = Vector3.zero;
            }
            else if (isGrounded) velocity = Vector3.zero;
            if (velocity.y > 0) isGrounded = false;
        }
        public float groundHeight;
        public KinematicCharacterController.KinematicCharacterMotor Motor => GetComponent<KinematicCharacterController.KinematicCharacterMotor>();
    }

    public class CharacterDirection : MonoBehaviour
    {
        public Transform targetTransform;
        public Vector3 forward { get => transform.forward; set => transform.forward = value; }
        public Vector3 moveVector;
        private void Awake() { if (!targetTransform) targetTransform = transform; }
    }

    public class InputBankTest : MonoBehaviour
    {
        public Vector3 moveVector;
        public Vector3 aimDirection = Vector3.forward;
        public Vector3 aimOrigin => transform.position + Vector3.up;
        public ButtonState skill1, skill2, skill3, skill4, jump, sprint, activateEquipment, interact, ping;
        public Ray GetAimRay() => new Ray(aimOrigin, aimDirection);
        public bool CheckAnyButtonDown() => On.RoR2.InputBankTest.InvokeCheckAnyButtonDown(this, s => s.skill1.down || s.skill2.down || s.skill3.down || s.skill4.down || s.jump.down);
        public struct ButtonState
        {
            public bool down;
            /// <summary>
            /// This is the same as down here, while in the game justPressed holds only on the step
            /// the button goes down.
            /// </summary>
            public bool justPressed => down;
            public void PushState(bool newState) => down = newState;
        }
    }

    public class EquipmentSlot : MonoBehaviour
    {
        public CharacterBody characterBody => GetComponent<CharacterBody>();
        public Inventory inventory => characterBody ? characterBody.inventory : null;
        public EquipmentIndex equipmentIndex => inventory ? inventory.currentEquipmentIndex : EquipmentIndex.None;
        public int stock => inventory && equipmentIndex != EquipmentIndex.None ? inventory.equipmentStock : 0;
        public float cooldownTimer => inventory ? inventory.equipmentCooldown : 0f;
        /// <summary>
        /// maxStock is fixed at 1 here, where the game reads it from the inventory.
        /// </summary>
        public int maxStock => 1;
        public static readonly List<string> equipmentActions = new List<string>();
        /// <summary>Fires an equipment's effect without equipping it: recorded by name.</summary>
        public bool PerformEquipmentAction(EquipmentDef def) { if (def) equipmentActions.Add(def.name); return def; }
    }

    public class CharacterDeathBehavior : MonoBehaviour
    {
        public EntityStateMachine deathStateMachine;
        public SerializableEntityStateType deathState = new SerializableEntityStateType(typeof(GenericCharacterDeath));
        public EntityStateMachine[] idleStateMachine = new EntityStateMachine[0];
        public void OnDeath()
        {
            var machine = deathStateMachine ? deathStateMachine : EntityStateMachine.FindByCustomName(gameObject, "Body");
            foreach (var m in idleStateMachine) if (m) m.SetNextState(new Idle());
            if (machine) machine.SetState(EntityStateCatalog.InstantiateState(deathState));
            else Destroy(gameObject);
        }
    }

    public class SetStateOnHurt : MonoBehaviour { public bool canBeHitStunned = true; public bool canBeStunned = true; public bool canBeFrozen = true; public EntityStateMachine targetStateMachine; }
    public class CameraTargetParams : MonoBehaviour
    {
        public float fovOverride = -1f;
        public CharacterCameraParams cameraParams;
        public AimType aimMode;
        public enum AimType { Standard, FirstPerson, Aura, Sprinting, OverTheShoulder }
    }
    public class CharacterCameraParams : ScriptableObject { }
    public class Interactor : MonoBehaviour { public float maxInteractionDistance = 3f; }
    public class InteractionDriver : MonoBehaviour { }
    public class SfxLocator : MonoBehaviour { public string deathSound, barkSound, openSound, landingSound, fallDamageSound, aliveLoopStart, aliveLoopStop, sprintLoopStart, sprintLoopStop; }
    public class CharacterNetworkTransform : MonoBehaviour { }
    public class NetworkStateMachine : MonoBehaviour { public EntityStateMachine[] stateMachines = new EntityStateMachine[0]; }
    public class KinematicCharacterControllerStandIn { }
    public class AimAnimator : MonoBehaviour { public Animator animator; }
    public class FootstepHandler : MonoBehaviour { public string baseFootstepString; }
    public class RagdollController : MonoBehaviour
    {
        public bool ragdolling;
        /// <summary>
        /// Only sets the flag: the force goes unused and no ragdoll physics start, unlike the game.
        /// </summary>
        public void BeginRagdoll(Vector3 force) => ragdolling = true;
    }
    public class DeathRewards : MonoBehaviour { public uint goldReward; public uint expReward; }
    public class CharacterEmoteDefinitions : MonoBehaviour { }
}
