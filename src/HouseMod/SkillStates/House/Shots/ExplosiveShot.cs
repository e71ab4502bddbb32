/*
 * Fires one explosive projectile from the authority instead of a hitscan bullet, after light
 * recoil.
 */
using EntityStates;
using EntityStates.Commando.CommandoWeapon;
using HouseMod.SkillStates.House.TheGame;
using HouseMod.Modules;
using RoR2;
using RoR2.Projectile;
using UnityEngine;
using UnityEngine.Networking;

namespace HouseMod.SkillStates.House.Shots
{
    internal class ExplosiveShot : BaseShotSkill
    {
        public static float BaseDamage = 5f;
        public static float recoil = 1f;
        public override void OnEnter()
        {
            shootMuzzleVFX = FirePistol2.muzzleEffectPrefab;
            shootMuzzleSFX = "HouseShot_Explosive";
            animationString = "ShootGun";
            base.OnEnter();
        }
        public override void OnShoot()
        {
            if (isAuthority)
            {
                Ray aimRay = GetAimRay();
                AddRecoil(-1f * recoil, -2f * recoil, -0.5f * recoil, 0.5f * recoil);
                
                // Damage is characterBody.damage × 5 × potency, with 2500 force and speed 80 set
                // here. MysteryShot also falls back to this same ExplosiveShotPrefab.
                FireProjectileInfo fireProjectileInfo = default(FireProjectileInfo);
                fireProjectileInfo.position = aimRay.origin;
                fireProjectileInfo.rotation = Quaternion.LookRotation(aimRay.direction);
                // Crit is rolled once here and carried by the projectile info.
                fireProjectileInfo.crit = characterBody.RollCrit();
                fireProjectileInfo.damage = characterBody.damage * BaseDamage * potency;
                fireProjectileInfo.damageColorIndex = DamageColorIndex.Default;
                fireProjectileInfo.owner = base.gameObject;
                fireProjectileInfo.procChainMask = default(ProcChainMask);
                fireProjectileInfo.force = 2500f;
                fireProjectileInfo.speedOverride = 80f;
                fireProjectileInfo.projectilePrefab = Projectiles.ExplosiveShotPrefab;
                ProjectileManager.instance.FireProjectile(fireProjectileInfo);
            }
        }
    }
}
