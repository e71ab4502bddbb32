/*
 * Builds the mod's projectile prefabs from the asset bundle and queues them for the content pack.
 * CreateProjectile clones a bundle prefab and adds the controller, damage, mover and team
 * components. The other methods configure the clone as an explosive shot or as one of two homing
 * card missiles. Needs Assets.PopulateAssets to have run first.
 */
using R2API;
using RoR2;
using RoR2.Projectile;
using UnityEngine;

namespace HouseMod.Modules
{
    internal static class Projectiles
    {
        internal static GameObject ExplosiveShotPrefab;
        internal static GameObject PositiveCardMissilePrefab;
        internal static GameObject NeutralCardMissilePrefab;

        internal static void RegisterProjectiles()
        {
            ExplosiveShotPrefab = CreateProjectile("HouseExplosiveShot");
            ProjectileImpactExplosion explosion = ExplosiveShotPrefab.AddComponent<ProjectileImpactExplosion>();
            explosion.blastRadius = 8f;
            explosion.blastDamageCoefficient = 1f;
            // No falloff, so every target within the 8 unit radius takes the full coefficient.
            explosion.falloffModel = BlastAttack.FalloffModel.None;
            ExplosiveShotPrefab.GetComponent<ProjectileSimple>().desiredForwardSpeed = 120f;

            PositiveCardMissilePrefab = CreateCardMissile("HousePositiveCardMissile");
            NeutralCardMissilePrefab = CreateCardMissile("HouseNeutralCardMissile");
        }

        private static GameObject CreateCardMissile(string projectileName)
        {
            GameObject missile = CreateProjectile(projectileName);
            // The target finder picks a target, the steer component turns toward it, and the
            // single-target impact ends the projectile on its first hit.
            missile.AddComponent<ProjectileSingleTargetImpact>();
            missile.AddComponent<ProjectileTargetComponent>();
            missile.AddComponent<ProjectileDirectionalTargetFinder>();
            missile.AddComponent<ProjectileSteerTowardTarget>();
            missile.GetComponent<ProjectileSimple>().desiredForwardSpeed = 50f;
            return missile;
        }

        private static GameObject CreateProjectile(string projectileName)
        {
            // The clone is registered for networking; its ghost must be an asset named like the
            // projectile plus Ghost.
            GameObject projectile = Assets.mainAssetBundle.LoadAsset<GameObject>(projectileName).InstantiateClone(projectileName, true);
            projectile.AddComponent<ProjectileController>().ghostPrefab = Assets.mainAssetBundle.LoadAsset<GameObject>(projectileName + "Ghost");
            projectile.AddComponent<ProjectileDamage>();
            projectile.AddComponent<ProjectileSimple>();
            projectile.AddComponent<TeamFilter>();
            ContentPacks.projectilePrefabs.Add(projectile);
            return projectile;
        }
    }
}
