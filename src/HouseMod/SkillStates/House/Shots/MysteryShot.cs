/*
 * Fires one projectile picked at random from the game's whole ProjectileCatalog. It uses this
 * shot's aim and damage and is fired from the authority after recoil.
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
    internal class MysteryShot : BaseShotSkill
    {
        /// <summary>
        /// Names of prefabs this shot refuses. It must be assigned before the first shot, since the
        /// loop below enumerates it.
        /// </summary>
        public static string[] filteredProjectiles;
        public static GameObject tracerEffectPrefab = LegacyResourcesAPI.Load<GameObject>("Prefabs/Effects/Tracers/TracerGoldGat");
        public static float BaseDamage = 4.5f;
        public static float ProcCoeficient = 1f;
        public static float recoil = 3f;
        public override void OnEnter()
        {
            shootMuzzleVFX = FirePistol2.muzzleEffectPrefab;
            shootMuzzleSFX = "HouseShot_Mystery";
            animationString = "ShootGun";
            base.OnEnter();
        }
        public override void OnShoot()
        {
            if (isAuthority)
            {
                Ray aimRay = GetAimRay();
                AddRecoil(-1f * recoil, -2f * recoil, -0.5f * recoil, 0.5f * recoil);
                
                System.Random random = new System.Random();
                FireProjectileInfo randomProjectileInfo = default(FireProjectileInfo);
                randomProjectileInfo.position = aimRay.origin;
                randomProjectileInfo.rotation = Quaternion.LookRotation(aimRay.direction);
                randomProjectileInfo.crit = characterBody.RollCrit();
                // Damage is characterBody.damage × 4.5 × potency whichever prefab is chosen.
                randomProjectileInfo.damage = characterBody.damage * BaseDamage * potency;
                randomProjectileInfo.damageColorIndex = DamageColorIndex.Default;
                randomProjectileInfo.owner = base.gameObject;
                randomProjectileInfo.procChainMask = default(ProcChainMask);
                // With both override flags false, the chosen prefab keeps its own fuse and speed.
                randomProjectileInfo.useFuseOverride = false;
                randomProjectileInfo.useSpeedOverride = false;

                GameObject prefab = ProjectileCatalog.projectilePrefabs[random.Next(ProjectileCatalog.projectilePrefabs.Length)];
                
                
                // A filtered pick is replaced by the explosive-shot prefab rather than rerolled,
                // so every filtered pick fires an explosive shot.
                foreach (string projectile in filteredProjectiles)
                {
                    if (prefab.name == projectile)
                    {
                        Debug.Log("[HouseMessage] MysteryShot skipped: ''"+prefab.name+"'' due to filters");
                        prefab = Projectiles.ExplosiveShotPrefab;
                    }
                }

                Debug.Log("[HouseMessage] MysteryShot is firing a: ''" + prefab.name + "''");

                randomProjectileInfo.projectilePrefab = prefab;
                ProjectileManager.instance.FireProjectile(randomProjectileInfo);
            }
        }
    }
}
