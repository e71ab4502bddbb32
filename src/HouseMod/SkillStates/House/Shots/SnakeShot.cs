/*
 * Costs health instead of firing anything. The authority applies recoil, and the server deals
 * damage to the shooter's own body.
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
    internal class SnakeShot : BaseShotSkill
    {
        public static GameObject tracerEffectPrefab = LegacyResourcesAPI.Load<GameObject>("Prefabs/Effects/Tracers/TracerGoldGat");
        public static float SelfDamagePercent = 0.2f;
        public static float recoil = 3f;
        public override void OnEnter()
        {
            shootMuzzleVFX = FirePistol2.muzzleEffectPrefab;
            shootMuzzleSFX = "HouseShot_Snake";
            animationString = "ShootGun";
            base.OnEnter();
        }
        public override void OnShoot()
        {
            if (isAuthority)
            {
                AddRecoil(-1f * recoil, -2f * recoil, -0.5f * recoil, 0.5f * recoil);
            }
            if (NetworkServer.active)
            {
                // 20% of full combined health, scaled by potency and bypassing armor and block:
                // 500 full combined health at potency 1 costs 100.
                float damage = SelfDamagePercent * healthComponent.fullCombinedHealth;
                healthComponent.TakeDamage(new DamageInfo
                {
                    damage = damage * potency,
                    position = characterBody.corePosition,
                    attacker = base.gameObject,
                    damageType = (DamageType.BypassArmor | DamageType.BypassBlock),
                    damageColorIndex = DamageColorIndex.DeathMark
                });
            }
        }
    }
}
