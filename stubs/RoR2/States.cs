// Stand-in for Risk of Rain 2's entity states and skills: EntityStateMachine runs states (OnEnter, FixedUpdate
// with fixedAge, Update, OnExit, interrupt priority); GenericSkill holds a SkillDef with stock and cooldown and starts
// its activation state on the named machine; SkillFamily variants come from the run's loadout.
using System;
using System.Collections.Generic;
using System.Linq;
using RoR2;
using RoR2.Skills;
using UnityEngine;
using UnityEngine.Networking;

namespace EntityStates
{
    public enum InterruptPriority { Any, Skill, PrioritySkill, Pain, Stun, Frozen, Vehicle, Death }

    public struct SerializableEntityStateType
    {
        private Type type;
        public SerializableEntityStateType(Type stateType) { type = stateType; }
        public SerializableEntityStateType(string typeName) { type = Type.GetType(typeName); }
        public Type stateType { get => type; set => type = value; }
        public string typeName => type?.AssemblyQualifiedName;
    }

    public static class EntityStateCatalog
    {
        public static readonly List<Type> stateTypes = new List<Type>();
        public static EntityState InstantiateState(SerializableEntityStateType t) => t.stateType == null ? null : (EntityState)Activator.CreateInstance(t.stateType);
    }

    public class EntityState
    {
        public EntityStateMachine outer;
        public float fixedAge, age;
        public GameObject gameObject => outer ? outer.gameObject : null;
        public Transform transform => outer ? outer.transform : null;
        public CharacterBody characterBody => GetComponent<CharacterBody>();
        public HealthComponent healthComponent => GetComponent<HealthComponent>();
        public SkillLocator skillLocator => GetComponent<SkillLocator>();
        public CharacterMotor characterMotor => GetComponent<CharacterMotor>();
        public CharacterDirection characterDirection => GetComponent<CharacterDirection>();
        public InputBankTest inputBank => GetComponent<InputBankTest>();
        public TeamComponent teamComponent => GetComponent<TeamComponent>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public ModelLocator modelLocator => GetComponent<ModelLocator>();
        public CameraTargetParams cameraTargetParams => GetComponent<CameraTargetParams>();
        public RigidbodyMotor rigidbodyMotor => GetComponent<RigidbodyMotor>();
        public bool isAuthority => outer && Util.HasEffectiveAuthority(outer.gameObject);
        public bool isGrounded => characterMotor && characterMotor.isGrounded;

        /// <summary>As the game, a state keeps the components it has reached, so its OnExit on destroy still reaches them.</summary>
        private readonly Dictionary<Type, Component> components = new Dictionary<Type, Component>();
        public T GetComponent<T>() where T : Component
        {
            components.TryGetValue(typeof(T), out var kept);
            if (!kept && gameObject && gameObject.GetComponent<T>() is T found) components[typeof(T)] = kept = found;
            return (T)kept;
        }
        public virtual void OnEnter() { }
        public virtual void OnExit() { }
        public virtual void FixedUpdate() { fixedAge += Time.fixedDeltaTime; }
        public virtual void Update() { age += Time.deltaTime; }
        public virtual void OnSerialize(NetworkWriter writer) { }
        public virtual void OnDeserialize(NetworkReader reader) { }
        public virtual InterruptPriority GetMinimumInterruptPriority() => InterruptPriority.Any;

        public Transform GetModelTransform() => modelLocator ? modelLocator.modelTransform : null;
        public Animator GetModelAnimator() { var t = GetModelTransform(); return t ? t.GetComponent<Animator>() : null; }
        public ChildLocator GetModelChildLocator() { var t = GetModelTransform(); return t ? t.GetComponent<ChildLocator>() : null; }
        public TeamIndex GetTeam() => TeamComponent.GetObjectTeam(gameObject);
        public Ray GetAimRay() => inputBank ? inputBank.GetAimRay() : new Ray(transform.position, transform.forward);
        public void PlayAnimation(string layerName, string animationStateName) { var a = GetModelAnimator(); if (a) a.Play(animationStateName, a.GetLayerIndex(layerName)); }
        /// <summary>
        /// Here the playback-rate parameter and duration are ignored and the state just plays at
        /// once. In the game this overload also sets that animator parameter, so the clip's speed
        /// fits the duration.
        /// </summary>
        public void PlayAnimation(string layerName, string animationStateName, string playbackRateParam, float duration, float crossfade = 0f) => PlayAnimation(layerName, animationStateName);
        /// <summary>
        /// Both crossfade overloads play the state at once with no blend in this stub, unlike the
        /// game, which crossfades over the given time.
        /// </summary>
        public void PlayCrossfade(string layerName, string animationStateName, string playbackRateParam, float duration, float crossfadeDuration) => PlayAnimation(layerName, animationStateName);
        public void PlayCrossfade(string layerName, string animationStateName, float crossfadeDuration) => PlayAnimation(layerName, animationStateName);
        public static void Destroy(UnityEngine.Object obj) => UnityEngine.Object.Destroy(obj);
    }

    public class BaseState : EntityState
    {
        public float damageStat, attackSpeedStat = 1f, moveSpeedStat, critStat;
        public override void OnEnter()
        {
            base.OnEnter();
            var body = characterBody;
            if (body) { damageStat = body.damage; attackSpeedStat = body.attackSpeed; moveSpeedStat = body.moveSpeed; critStat = body.crit; }
        }
        public bool RollCrit() => characterBody && characterBody.RollCrit();
        /// <summary>
        /// This has an empty body here, so no recoil is applied, unlike the game, which passes the
        /// recoil on to the camera.
        /// </summary>
        public void AddRecoil(float verticalMin, float verticalMax, float horizontalMin, float horizontalMax) { }
        public void StartAimMode(float duration = 2f, bool snap = false) { if (characterBody) characterBody.SetAimTimer(duration); }
        /// <summary>
        /// The ray and the snap flag are ignored here, so only the aim timer starts, unlike the
        /// game, which also turns the character toward the ray.
        /// </summary>
        public void StartAimMode(Ray aimRay, float duration = 2f, bool snap = false) => StartAimMode(duration, snap);
        public Transform FindModelChild(string name) { var l = GetModelChildLocator(); return l ? l.FindChild(name) : null; }
        public void SmallHop(CharacterMotor motor, float speed) { if (motor) { motor.velocity.y = speed; motor.isGrounded = false; } }
    }

    public class BaseSkillState : BaseState, ISkillState
    {
        public GenericSkill activatorSkillSlot { get; set; }
        /// <summary>
        /// This always returns false in this stub, unlike the game, which reads whether the input
        /// button bound to the activating skill slot is held.
        /// </summary>
        public bool IsKeyDownAuthority() => false;
    }
    public interface ISkillState { GenericSkill activatorSkillSlot { get; set; } }

    public class Idle : EntityState { }
    public class Uninitialized : EntityState { }
    public class SpawnTeleporterState : BaseState { }

    public class GenericCharacterMain : BaseState
    {
        public override void Update()
        {
            base.Update();
            if (!isAuthority || !inputBank || !skillLocator) return;
            if (inputBank.skill1.down && skillLocator.primary) skillLocator.primary.ExecuteIfReady();
            if (inputBank.skill2.down && skillLocator.secondary) skillLocator.secondary.ExecuteIfReady();
            if (inputBank.skill3.down && skillLocator.utility) skillLocator.utility.ExecuteIfReady();
            if (inputBank.skill4.down && skillLocator.special) skillLocator.special.ExecuteIfReady();
        }
    }

    public class GenericCharacterDeath : BaseState
    {
        public Transform cachedModelTransform;
        public virtual bool shouldAutoDestroy => true;
        public override void OnEnter()
        {
            base.OnEnter();
            cachedModelTransform = GetModelTransform();
            PlayDeathAnimation();
        }
        public virtual void PlayDeathAnimation(float crossfadeDuration = 0.1f) => PlayAnimation("Body", "Death");
        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (shouldAutoDestroy && fixedAge > 2f && gameObject) UnityEngine.Object.Destroy(gameObject);
        }
        public override InterruptPriority GetMinimumInterruptPriority() => InterruptPriority.Death;
    }
}

namespace RoR2
{
    using EntityStates;

    public class EntityStateMachine : MonoBehaviour
    {
        public string customName = "";
        public SerializableEntityStateType initialStateType = new SerializableEntityStateType(typeof(Uninitialized));
        public SerializableEntityStateType mainStateType = new SerializableEntityStateType(typeof(Idle));
        public EntityState state { get; private set; }
        public EntityState nextState { get; private set; }

        public static EntityStateMachine FindByCustomName(GameObject g, string name) => g ? g.GetComponents<EntityStateMachine>().FirstOrDefault(m => m.customName == name) : null;

        private void Start()
        {
            if (state == null || state is Uninitialized) SetState(EntityStateCatalog.InstantiateState(initialStateType.stateType == typeof(Uninitialized) ? mainStateType : initialStateType));
        }

        public void SetState(EntityState newState)
        {
            if (newState == null) return;
            nextState = null;
            var old = state;
            state = newState;
            newState.outer = this;
            old?.OnExit();
            if (state == newState) newState.OnEnter();
        }
        public void SetNextState(EntityState newState) { nextState = newState; }
        public void SetNextStateToMain() => SetNextState(EntityStateCatalog.InstantiateState(mainStateType));
        public bool SetInterruptState(EntityState newState, InterruptPriority priority)
        {
            if (state != null && state.GetMinimumInterruptPriority() > priority) return false;
            SetNextState(newState);
            return true;
        }
        public bool CanInterruptState(InterruptPriority priority) => state == null || state.GetMinimumInterruptPriority() <= priority;
        public bool IsInMainState() => state != null && state.GetType() == mainStateType.stateType;

        private void FixedUpdate()
        {
            if (nextState != null) SetState(nextState);
            state?.FixedUpdate();
            if (nextState != null) SetState(nextState);
        }
        private void Update() { state?.Update(); }
        private void OnDestroy() { state?.OnExit(); state = null; }
    }

    public enum SkillSlot { None = -1, Primary, Secondary, Utility, Special }

    public class GenericSkill : MonoBehaviour
    {
        public SkillFamily _skillFamily;
        public string skillName;
        public bool hideInCharacterSelect;
        public SkillFamily skillFamily => _skillFamily;
        public SkillDef baseSkill;
        private SkillDef overrideDef;
        public SkillDef skillDef => overrideDef ? overrideDef : baseSkill;
        public int stock;
        public float rechargeStopwatch;
        public CharacterBody characterBody => GetComponent<CharacterBody>();
        public EntityStateMachine stateMachine => skillDef ? EntityStateMachine.FindByCustomName(gameObject, skillDef.activationStateMachineName) : null;
        public int maxStock => skillDef ? skillDef.baseMaxStock : 0;
        public float baseRechargeInterval => skillDef ? skillDef.baseRechargeInterval : 0f;
        /// <summary>
        /// This equals the base interval here, unlike the game, which scales it by the body's
        /// cooldown modifiers.
        /// </summary>
        public float finalRechargeInterval => baseRechargeInterval;
        public float cooldownRemaining => stock >= maxStock ? 0f : finalRechargeInterval - rechargeStopwatch;
        public string skillNameToken => skillDef ? skillDef.skillNameToken : "";
        public string skillDescriptionToken => skillDef ? skillDef.skillDescriptionToken : "";
        public Sprite icon => skillDef ? skillDef.icon : null;
        public bool isReady => skillDef && stock >= skillDef.requiredStock;

        private void Awake()
        {
            if (!baseSkill && skillFamily != null) baseSkill = skillFamily.variants.Length > 0 ? skillFamily.variants[Loadout.GetVariant(skillFamily)].skillDef : null;
            if (skillDef) stock = skillDef.fullRestockOnAssign ? maxStock : 0;
        }

        private void FixedUpdate()
        {
            if (!skillDef || stock >= maxStock) { rechargeStopwatch = 0; return; }
            if (skillDef.beginSkillCooldownOnSkillEnd && stateMachine && stateMachine.state is ISkillState s && s.activatorSkillSlot == this) return;
            rechargeStopwatch += Time.fixedDeltaTime;
            if (rechargeStopwatch >= finalRechargeInterval)
            {
                rechargeStopwatch -= finalRechargeInterval;
                stock = Math.Min(maxStock, stock + skillDef.rechargeStock);
            }
        }

        public bool CanExecute() => skillDef && stock >= skillDef.requiredStock && stateMachine && stateMachine.CanInterruptState(skillDef.interruptPriority);
        public bool ExecuteIfReady()
        {
            if (!CanExecute()) return false;
            var state = EntityStateCatalog.InstantiateState(skillDef.activationState);
            if (state is ISkillState skillState) skillState.activatorSkillSlot = this;
            stateMachine.SetInterruptState(state, skillDef.interruptPriority);
            stock -= skillDef.stockToConsume;
            if (skillDef.resetCooldownTimerOnUse) rechargeStopwatch = 0;
            if (characterBody) characterBody.OnSkillActivated(this);
            return true;
        }
        /// <summary>
        /// Here the source and priority are ignored and a single override replaces any earlier one
        /// and refills stock. The game keeps a list of overrides ordered by priority and source.
        /// </summary>
        public void SetSkillOverride(object source, SkillDef def, SkillOverridePriority priority) { overrideDef = def; stock = maxStock; }
        public void UnsetSkillOverride(object source, SkillDef def, SkillOverridePriority priority) { if (overrideDef == def) overrideDef = null; }
        public void Reset() { stock = maxStock; rechargeStopwatch = 0; }
        public void RunRecharge(float dt) { rechargeStopwatch += dt; }
        public enum SkillOverridePriority { Default, Loadout, Upgrade, Replacement, Contextual, Network }
    }

    public class SkillLocator : MonoBehaviour
    {
        public GenericSkill primary, secondary, utility, special;
        public PassiveSkill passiveSkill;
        public GenericSkill[] allSkills => GetComponents<GenericSkill>();
        public SkillSlot FindSkillSlot(GenericSkill skill)
        {
            if (!skill) return SkillSlot.None;
            if (skill == primary) return SkillSlot.Primary;
            if (skill == secondary) return SkillSlot.Secondary;
            if (skill == utility) return SkillSlot.Utility;
            if (skill == special) return SkillSlot.Special;
            return SkillSlot.None;
        }
        public GenericSkill GetSkill(SkillSlot slot) => slot == SkillSlot.Primary ? primary : slot == SkillSlot.Secondary ? secondary : slot == SkillSlot.Utility ? utility : slot == SkillSlot.Special ? special : null;
        public GenericSkill FindSkill(string skillName) => allSkills.FirstOrDefault(s => s.skillName == skillName);
        public struct PassiveSkill { public bool enabled; public string skillNameToken, skillDescriptionToken, keywordToken; public Sprite icon; }
    }

    /// <summary>The run's loadout: which variant of each skill family the lobby chose (the host sets it).</summary>
    public static class Loadout
    {
        public static readonly Dictionary<SkillFamily, int> variants = new Dictionary<SkillFamily, int>();
        public static int GetVariant(SkillFamily family) => variants.TryGetValue(family, out var v) && v < family.variants.Length ? v : (int)family.defaultVariantIndex;
    }
}

namespace RoR2.Skills
{
    using EntityStates;

    public class SkillDef : ScriptableObject
    {
        public string skillName, skillNameToken, skillDescriptionToken;
        public string[] keywordTokens = new string[0];
        public Sprite icon;
        public SerializableEntityStateType activationState;
        public string activationStateMachineName = "Weapon";
        public InterruptPriority interruptPriority = InterruptPriority.Any;
        public int baseMaxStock = 1, rechargeStock = 1, requiredStock = 1, stockToConsume = 1;
        public float baseRechargeInterval = 1f;
        public bool beginSkillCooldownOnSkillEnd, canceledFromSprinting, cancelSprintingOnActivation = true, fullRestockOnAssign = true;
        public bool dontAllowPastMaxStocks, forceSprintDuringState, isCombatSkill = true, mustKeyPress, resetCooldownTimerOnUse;
        public bool autoHandleLuminousShot = true, hideStockCount;
    }

    public class SkillFamily : ScriptableObject
    {
        public Variant[] variants = new Variant[0];
        public uint defaultVariantIndex;
        public SkillDef defaultSkillDef => variants.Length > 0 ? variants[defaultVariantIndex].skillDef : null;
        public struct Variant
        {
            public SkillDef skillDef;
            public UnlockableDef unlockableDef;
            public ViewablesCatalog.Node viewableNode;
            public string unlockableName;
        }
    }
}

namespace RoR2
{
    public class UnlockableDef : ScriptableObject { public string cachedName, nameToken; public Sprite achievementIcon; public bool hidden; }
    public static class ViewablesCatalog
    {
        public class Node
        {
            public string name; public bool isFolder;
            public Node(string name, bool isFolder, Node parent = null) { this.name = name; this.isFolder = isFolder; }
        }
    }
    public class RigidbodyMotor : MonoBehaviour { public Vector3 moveVector; }
}
