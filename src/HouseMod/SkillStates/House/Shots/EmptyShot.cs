/*
 * A dry-fire shot: it plays only the empty sound and gun animation, with no muzzle effect. OnShoot
 * does nothing, so it deals no damage and has no recoil.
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
    internal class EmptyShot : BaseShotSkill
    {
        public static float BaseDamage = 5f;
        public static float ProcCoeficient = 1f;
        public override void OnEnter()
        {
            shootMuzzleVFX = null;
            shootMuzzleSFX = "HouseShot_None";
            animationString = "ShootGun";
            base.OnEnter();
        }
        public override void OnShoot() { }
    }
}
