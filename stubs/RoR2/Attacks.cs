// Stand-in for Risk of Rain 2's attacks: bullets (a ray with a radius), blasts (a sphere), overlap attacks (the hitbox
// in front of the attacker) and projectiles (travel on their ray or home onto the nearest enemy, then explode or hit).
// Each hits the bodies of other teams and calls HealthComponent.TakeDamage.
using System;
using System.Collections.Generic;
using System.Linq;
using RoR2.Projectile;
using UnityEngine;

namespace RoR2
{
    public static class LayerIndex
    {
        public struct Layer { public int intVal; public LayerMask mask => new LayerMask { value = 1 << intVal }; public LayerMask collisionMask => mask; }
        public static Layer world = new Layer { intVal = 0 }, entityPrecise = new Layer { intVal = 1 }, defaultLayer = new Layer { intVal = 2 }, projectile = new Layer { intVal = 3 };
        public static class CommonMasks
        {
            public static LayerMask bullet = new LayerMask { value = 1 | 2 };
            public static LayerMask characterBodiesOrDefault = new LayerMask { value = 2 | 4 };
        }
    }

    internal static class Targets
    {
        /// <summary>Living bodies that the attacker's team may hurt.</summary>
        public static IEnumerable<HealthComponent> Enemies(TeamIndex attackerTeam, GameObject attacker) =>
            CharacterBody.instancesList.Where(b => b && b.healthComponent && b.healthComponent.alive && b.gameObject != attacker
                && (attackerTeam == TeamIndex.None || !b.teamComponent || b.teamComponent.teamIndex != attackerTeam))
                .Select(b => b.healthComponent).ToList();
    }

    public class BulletAttack
    {
        public enum FalloffModel { None, DefaultBullet, Buckshot }
        public GameObject owner, weapon, tracerEffectPrefab, hitEffectPrefab;
        public Vector3 origin, aimVector;
        public uint bulletCount = 1;
        public float damage = 1f, force, maxDistance = 200f, minSpread, maxSpread, radius, procCoefficient = 1f, spreadPitchScale = 1f, spreadYawScale = 1f;
        public bool isCrit, smartCollision, sniper;
        public string muzzleName = "";
        public LayerMask hitMask, stopperMask;
        public DamageTypeCombo damageType;
        public DamageColorIndex damageColorIndex;
        public FalloffModel falloffModel = FalloffModel.DefaultBullet;
        public ProcChainMask procChainMask;
        public QueryTriggerInteraction queryTriggerInteraction;
        public struct BulletHit { public Vector3 point; public HealthComponent healthComponent; public float distance; }

        /// <summary>
        /// Targets are chosen by their distance from the aim ray alone, with no raycast, so walls,
        /// hitMask, hurtboxes, effects and the spread scales play no part, unlike the game's
        /// BulletAttack.
        /// </summary>
        public void Fire()
        {
            var team = TeamComponent.GetObjectTeam(owner);
            for (int n = 0; n < bulletCount; n++)
            {
                var dir = aimVector.normalized;
                if (maxSpread > 0)
                {
                    float spread = UnityEngine.Random.Range(minSpread, maxSpread);
                    dir = Quaternion.AngleAxis(UnityEngine.Random.Range(0f, 360f), dir) * (Quaternion.AngleAxis(spread, Vector3.Cross(dir, Vector3.up).normalized == Vector3.zero ? Vector3.right : Vector3.Cross(dir, Vector3.up).normalized) * dir);
                }
                var hits = new List<(HealthComponent hc, float along)>();
                foreach (var hc in Targets.Enemies(team, owner))
                {
                    var to = hc.body.corePosition - origin;
                    float along = Vector3.Dot(to, dir);
                    if (along < 0 || along > maxDistance) continue;
                    if ((to - dir * along).magnitude <= radius + hc.body.radius) hits.Add((hc, along));
                }
                bool stopsAtFirst = (stopperMask.value & LayerIndex.entityPrecise.mask.value) != 0;
                foreach (var hit in hits.OrderBy(h => h.along).Take(stopsAtFirst ? 1 : int.MaxValue))
                {
                    hit.hc.TakeDamage(new DamageInfo
                    {
                        damage = damage * Falloff(hit.along), crit = isCrit, attacker = owner, inflictor = weapon ?? owner, position = hit.hc.body.corePosition,
                        procCoefficient = procCoefficient, damageType = damageType, damageColorIndex = damageColorIndex, procChainMask = procChainMask, force = dir * force
                    });
                }
            }
        }

        private float Falloff(float distance)
        {
            switch (falloffModel)
            {
                case FalloffModel.DefaultBullet: return 0.5f + Mathf.Clamp01(Mathf.InverseLerp(60f, 25f, distance)) * 0.5f;
                case FalloffModel.Buckshot: return 0.25f + Mathf.Clamp01(Mathf.InverseLerp(25f, 7f, distance)) * 0.75f;
                default: return 1f;
            }
        }
    }

    public class BlastAttack
    {
        public enum FalloffModel { None, Linear, SweetSpot }
        public enum LoSType { None, NearestHit }
        public GameObject attacker, inflictor;
        public Vector3 position, bonusForce;
        public float radius = 1f, baseDamage, baseForce, procCoefficient = 1f;
        public bool crit;
        public TeamIndex teamIndex;
        public DamageTypeCombo damageType;
        public DamageColorIndex damageColorIndex;
        public FalloffModel falloffModel = FalloffModel.Linear;
        public ProcChainMask procChainMask;
        public AttackerFiltering attackerFiltering;
        public LoSType losType;
        public struct Result { public int hitCount; }

        /// <summary>
        /// Force, losType and attackerFiltering are not read here, while the game's BlastAttack
        /// pushes its victims and, with NearestHit, checks line of sight.
        /// </summary>
        public Result Fire()
        {
            int count = 0;
            foreach (var hc in Targets.Enemies(teamIndex, attacker).ToList())
            {
                float distance = Vector3.Distance(hc.body.corePosition, position);
                if (distance > radius + hc.body.radius) continue;
                float scale = falloffModel == FalloffModel.Linear ? 1f - Mathf.Clamp01(distance / radius) * 0.75f : falloffModel == FalloffModel.SweetSpot && distance > radius * 0.25f ? 0.25f : 1f;
                hc.TakeDamage(new DamageInfo
                {
                    damage = baseDamage * scale, crit = crit, attacker = attacker, inflictor = inflictor, position = position, procCoefficient = procCoefficient,
                    damageType = damageType, damageColorIndex = damageColorIndex, procChainMask = procChainMask
                });
                count++;
            }
            return new Result { hitCount = count };
        }
    }
    public enum AttackerFiltering { Default, AlwaysHit, NeverHitSelf, AlwaysHitSelf }

    public class OverlapAttack
    {
        public GameObject attacker, inflictor, hitEffectPrefab;
        public TeamIndex teamIndex;
        public float damage, procCoefficient = 1f, pushAwayForce;
        public Vector3 forceVector;
        public bool isCrit;
        public HitBoxGroup hitBoxGroup;
        public DamageTypeCombo damageType;
        public DamageColorIndex damageColorIndex;
        public ProcChainMask procChainMask;
        public readonly List<HealthComponent> ignoredHealthComponentList = new List<HealthComponent>();
        public static float reach = 6f;

        /// <summary>Hits each enemy in the box before the attacker once; true when a new one was hit.</summary>
        public bool Fire(List<HurtBox> hitResults = null)
        {
            if (!attacker) return false;
            // The reach is a fixed half-sphere of OverlapAttack.reach in front of the attacker,
            // not the hitBoxGroup boxes the game tests. pushAwayForce and hitEffectPrefab go
            // unused.
            var origin = attacker.transform.position;
            var forward = attacker.GetComponent<CharacterDirection>() ? attacker.GetComponent<CharacterDirection>().forward : attacker.transform.forward;
            bool any = false;
            foreach (var hc in Targets.Enemies(teamIndex, attacker))
            {
                if (ignoredHealthComponentList.Contains(hc)) continue;
                var to = hc.transform.position - origin;
                if (to.magnitude > reach || Vector3.Dot(to, forward) < 0) continue;
                ignoredHealthComponentList.Add(hc);
                hc.TakeDamage(new DamageInfo
                {
                    damage = damage, crit = isCrit, attacker = attacker, inflictor = inflictor, position = hc.transform.position, procCoefficient = procCoefficient,
                    damageType = damageType, damageColorIndex = damageColorIndex, procChainMask = procChainMask, force = forceVector
                });
                hitResults?.Add(hc.body.mainHurtBox);
                any = true;
            }
            return any;
        }
    }
}

namespace RoR2.Orbs { public static class OrbManager { } }

namespace RoR2.Projectile
{
    public struct FireProjectileInfo
    {
        public GameObject projectilePrefab, owner, target;
        public Vector3 position;
        public Quaternion rotation;
        public float damage, force, speedOverride, fuseOverride;
        public bool crit, useSpeedOverride, useFuseOverride;
        public DamageColorIndex damageColorIndex;
        public ProcChainMask procChainMask;
        public DamageTypeCombo? damageTypeOverride;
    }

    public class ProjectileManager : MonoBehaviour
    {
        private static ProjectileManager manager;
        public static ProjectileManager instance => manager ? manager : (manager = new GameObject("ProjectileManager").AddComponent<ProjectileManager>());
        public readonly List<string> fired = new List<string>();

        /// <summary>
        /// Spawns the projectile locally and at once, and does not read fuseOverride or
        /// procChainMask.
        /// </summary>
        public void FireProjectile(FireProjectileInfo info)
        {
            if (!info.projectilePrefab) return;
            fired.Add(info.projectilePrefab.name);
            var g = Instantiate(info.projectilePrefab, info.position, info.rotation);
            var controller = g.GetComponent<ProjectileController>() ?? g.AddComponent<ProjectileController>();
            controller.owner = info.owner;
            var damage = g.GetComponent<ProjectileDamage>() ?? g.AddComponent<ProjectileDamage>();
            damage.damage = info.damage; damage.crit = info.crit; damage.force = info.force; damage.damageColorIndex = info.damageColorIndex;
            if (info.damageTypeOverride.HasValue) damage.damageType = info.damageTypeOverride.Value;
            var filter = g.GetComponent<TeamFilter>() ?? g.AddComponent<TeamFilter>();
            filter.teamIndex = TeamComponent.GetObjectTeam(info.owner);
            if (info.useSpeedOverride && g.GetComponent<ProjectileSimple>()) g.GetComponent<ProjectileSimple>().desiredForwardSpeed = info.speedOverride;
            if (info.target && g.GetComponent<ProjectileTargetComponent>()) g.GetComponent<ProjectileTargetComponent>().target = info.target.transform;
        }
        /// <summary>
        /// damageColorIndex and speedOverride are dropped here, unlike the game, which passes them
        /// on.
        /// </summary>
        public void FireProjectile(GameObject prefab, Vector3 position, Quaternion rotation, GameObject owner, float damage, float force, bool crit,
            DamageColorIndex damageColorIndex = DamageColorIndex.Default, GameObject target = null, float speedOverride = -1f) =>
            FireProjectile(new FireProjectileInfo { projectilePrefab = prefab, position = position, rotation = rotation, owner = owner, damage = damage, force = force, crit = crit, target = target });
    }

    public class ProjectileController : MonoBehaviour
    {
        public GameObject owner, ghostPrefab;
        public float procCoefficient = 1f;
        public bool allowPrediction = true;
        public float lifetime = 10f;
        private float age;
        public TeamFilter teamFilter => GetComponent<TeamFilter>();

        private void FixedUpdate()
        {
            age += Time.fixedDeltaTime;
            var simple = GetComponent<ProjectileSimple>();
            var target = GetComponent<ProjectileTargetComponent>();
            // Any projectile with both steering and target components turns straight at the
            // nearest enemy. The game finds targets through a finder component and turns at
            // rotationSpeed.
            if (GetComponent<ProjectileSteerTowardTarget>() && target)
            {
                if (!target.target)
                {
                    var nearest = Targets.Enemies(teamFilter ? teamFilter.teamIndex : TeamIndex.None, owner).OrderBy(h => Vector3.Distance(h.transform.position, transform.position)).FirstOrDefault();
                    target.target = nearest ? nearest.body.mainHurtBox ? nearest.body.mainHurtBox.transform : nearest.transform : null;
                }
                if (target.target) transform.forward = (target.target.position - transform.position).normalized;
            }
            // Moves the transform each step and hits any enemy within 1.5 plus that enemy's
            // radius. The game moves projectiles with a Rigidbody and collisions, so walls do not
            // stop these.
            float speed = simple ? simple.desiredForwardSpeed : 40f;
            transform.position += transform.forward * speed * Time.fixedDeltaTime;
            var hit = Targets.Enemies(teamFilter ? teamFilter.teamIndex : TeamIndex.None, owner)
                .FirstOrDefault(h => Vector3.Distance(h.body.corePosition, transform.position) <= 1.5f + h.body.radius);
            if (hit) Impact(hit);
            else if (age >= (simple ? simple.lifetime : lifetime)) Impact(null);
        }

        private void Impact(HealthComponent victim)
        {
            var damage = GetComponent<ProjectileDamage>();
            var explosion = GetComponent<ProjectileImpactExplosion>();
            // Explodes at once, on the first hit or at the end of its life. lifetimeAfterImpact,
            // timerAfterImpact and the destroyOn flags are not read.
            if (explosion)
            {
                new BlastAttack
                {
                    attacker = owner, inflictor = gameObject, position = transform.position, radius = explosion.blastRadius, teamIndex = teamFilter ? teamFilter.teamIndex : TeamIndex.None,
                    baseDamage = damage.damage * explosion.blastDamageCoefficient, crit = damage.crit, damageType = damage.damageType, falloffModel = explosion.falloffModel,
                    procCoefficient = explosion.blastProcCoefficient
                }.Fire();
            }
            else if (victim && GetComponent<ProjectileSingleTargetImpact>())
            {
                victim.TakeDamage(new DamageInfo { damage = damage.damage, crit = damage.crit, attacker = owner, inflictor = gameObject, position = transform.position, damageType = damage.damageType });
            }
            if (victim || explosion || age >= lifetime) Destroy(gameObject);
        }
    }

    public class ProjectileDamage : MonoBehaviour
    {
        public float damage, force;
        public bool crit;
        public DamageTypeCombo damageType;
        public DamageColorIndex damageColorIndex;
    }
    public class ProjectileSimple : MonoBehaviour
    {
        public float desiredForwardSpeed = 40f, lifetime = 5f;
        public bool updateAfterFiring;
        public bool enableVelocityOverLifetime;
    }
    public class ProjectileImpactExplosion : MonoBehaviour
    {
        public float blastRadius = 5f, blastDamageCoefficient = 1f, blastProcCoefficient = 1f, lifetime, lifetimeAfterImpact;
        public BlastAttack.FalloffModel falloffModel = BlastAttack.FalloffModel.None;
        public bool destroyOnEnemy = true, destroyOnWorld = true, timerAfterImpact;
        public GameObject impactEffect, explosionEffect;
        public ImpactEffect childrenProjectilePrefab;
        public enum ImpactEffect { None }
    }
    public class ProjectileSingleTargetImpact : MonoBehaviour { public bool destroyOnWorld = true, destroyWhenNotAlive = true; public GameObject impactEffect; }
    public class ProjectileTargetComponent : MonoBehaviour { public Transform target; }
    public class ProjectileSteerTowardTarget : MonoBehaviour { public float rotationSpeed = 90f; public bool yAxisOnly; }
    public class ProjectileDirectionalTargetFinder : MonoBehaviour { public float lookRange = 20f, lookCone = 90f; public bool allowTargetLoss = true, testLoS; }
    public class ProjectileGhostController : MonoBehaviour { }
}

namespace EntityStates
{
    using RoR2;
    /// <summary>The stand-in bodies' own primary: a short melee swing at whoever stands before them.</summary>
    public class BasicMeleeAttack : BaseSkillState
    {
        /// <summary>
        /// Makes one overlap swing on entry and returns to the main state after 0.5 s, where the
        /// game's version sweeps a hitbox group over a set duration.
        /// </summary>
        public override void OnEnter()
        {
            base.OnEnter();
            new OverlapAttack { attacker = gameObject, inflictor = gameObject, teamIndex = GetTeam(), damage = damageStat, isCrit = RollCrit() }.Fire();
        }
        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (fixedAge >= 0.5f) outer.SetNextStateToMain();
        }
    }
}
