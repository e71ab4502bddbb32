/*
 * Fires nothing. The shot plays only the blank muzzle flash and sound, and on the authority it
 * applies recoil.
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
    internal class BlankShot : BaseShotSkill
    {
        public static GameObject tracerEffectPrefab = LegacyResourcesAPI.Load<GameObject>("prefabs/effects/tracers/TracerGolem");
        public static float BaseDamage = 7.5f;
        public static float ProcCoeficient = 2f;
        public static float range = 256f;
        public static float recoil = 2f;
        public override void OnEnter()
        {
            shootMuzzleVFX = FirePistol2.muzzleEffectPrefab;
            shootMuzzleSFX = "HouseShot_Blank";
            animationString = "ShootGun";
            base.OnEnter();
        }
        public override void OnShoot()
        {
            if (isAuthority)
            {
                // With recoil 2, the recoil arguments come to -2, -4, -1 and 1.
                AddRecoil(-1f * recoil, -2f * recoil, -0.5f * recoil, 0.5f * recoil);
            }
        }
    }
}
