/*
 * Fires a shotgun blast from the authority: recoil first, then sixteen spread pellets in one
 * BulletAttack.
 */
using EntityStates;
using EntityStates.Commando.CommandoWeapon;
using HouseMod.SkillStates.House.TheGame;
using RoR2;
using RoR2.Projectile;
using UnityEngine;
using UnityEngine.Networking;
namespace HouseMod.SkillStates.House.Shots
{
    internal class BuckShot : BaseShotSkill
    {
        public static GameObject tracerEffectPrefab = LegacyResourcesAPI.Load<GameObject>("Prefabs/Effects/Tracers/TracerGoldGat");
        /// <summary>
        /// Each pellet does 1.3 × damageStat × potency, so all sixteen landing at potency 1 total
        /// 20.8 × damageStat.
        /// </summary>
        public static uint Count = 16;
        public static float BaseDamage = 1.3f;
        public static float ProcCoeficient = 0.5f;
        public static float range = 256f;
        public static float recoil = 3f;
        public override void OnEnter()
        {
            shootMuzzleVFX = FirePistol2.muzzleEffectPrefab;
            shootMuzzleSFX = "HouseShot_Buck";
            animationString = "ShootGun";
            base.OnEnter();
        }
        public override void OnShoot()
        {
            if (isAuthority)
            {
                Ray aimRay = GetAimRay();
                AddRecoil(-1f * recoil, -2f * recoil, -0.5f * recoil, 0.5f * recoil);
                // maxSpread 8 with pitch and yaw scales of 1 spreads pellets in both directions,
                // and minSpread 0 lets some fly straight. DefaultBullet falloff lowers damage with
                // distance, and the bullet stopper mask ends each pellet at its first hit. The 0.5
                // proc coefficient applies per pellet.
                new BulletAttack
                {
                    bulletCount = Count,
                    aimVector = aimRay.direction,
                    origin = aimRay.origin,
                    damage = BaseDamage * damageStat * potency,
                    damageColorIndex = DamageColorIndex.Default,
                    damageType = DamageType.Generic,
                    falloffModel = BulletAttack.FalloffModel.DefaultBullet,
                    maxDistance = range,
                    force = 250f,
                    hitMask = LayerIndex.CommonMasks.bullet,
                    minSpread = 0f,
                    maxSpread = 8f,
                    isCrit = RollCrit(),
                    owner = base.gameObject,
                    muzzleName = muzzleString,
                    smartCollision = true,
                    procChainMask = default(ProcChainMask),
                    procCoefficient = ProcCoeficient,
                    radius = 0.75f,
                    sniper = false,
                    stopperMask = LayerIndex.CommonMasks.bullet,
                    weapon = null,
                    tracerEffectPrefab = tracerEffectPrefab,
                    spreadPitchScale = 1f,
                    spreadYawScale = 1f,
                    queryTriggerInteraction = QueryTriggerInteraction.UseGlobal,
                    hitEffectPrefab = FirePistol2.hitEffectPrefab
                }.Fire();
            }
        }
    }
}
