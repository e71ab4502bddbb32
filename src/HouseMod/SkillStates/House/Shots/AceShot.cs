/*
 * Fires one heavy charged shot. Entering starts the charge animation and a charge sound whose
 * playing ID is kept. OnShoot stops that sound, then on the authority spawns the Ace beam effect
 * and fires a single spreadless hitscan bullet. Exiting stops the sound again, which covers
 * leaving the state before the shot.
 */
using EntityStates;
using EntityStates.Commando.CommandoWeapon;
using HouseMod.Modules;
using HouseMod.SkillStates.House.TheGame;
using RoR2;
using RoR2.Projectile;
using UnityEngine;
using UnityEngine.Networking;
namespace HouseMod.SkillStates.House.Shots
{
    internal class AceShot : BaseShotSkill
    {
        private uint chargesoundID = 0;
        public static GameObject tracerEffectPrefab = LegacyResourcesAPI.Load<GameObject>("prefabs/effects/tracers/TracerGolem");
        public static float BaseDamage = 25f;
        public static float ProcCoeficient = 5f;
        public static float range = 9999f;
        public static float recoil = 6f;
        public override void OnEnter()
        {
            shootMuzzleVFX = FirePistol2.muzzleEffectPrefab;
            shootMuzzleSFX = "HouseShot_Ace";
            animationString = "ShootGun";
            baseDuration = 4.2f;
            baseFireTime = 3.27f;

            base.OnEnter();
            PlayAnimation("Gesture, Override Full", "ShootCharged", "Shoot.playbackRate", duration, 0f);
            // The ID is kept because OnShoot and OnExit both stop the sound through
            // AkSoundEngine.StopPlayingID.
            chargesoundID = Util.PlaySound("HouseShot_AceCharge", base.gameObject);
        }
        public override void OnExit()
        {
            base.OnExit();
            AkSoundEngine.StopPlayingID(chargesoundID);
        }
        public override void OnShoot()
        {
            AkSoundEngine.StopPlayingID(chargesoundID);
            if (isAuthority)
            {
                Ray aimRay = GetAimRay();
                // With recoil 6, the four recoil arguments are -6, -12, -3 and 3, six times the
                // standard shot's kick.
                AddRecoil(-1f * recoil, -2f * recoil, -0.5f * recoil, 0.5f * recoil);
                EffectManager.SpawnEffect(Assets.VFXshotAce, new EffectData
                {
                    origin = aimRay.origin,
                    rotation = Quaternion.LookRotation(aimRay.direction, Vector3.up),
                    scale = 1f
                }, true);

                // Damage is 25 × damageStat × potency with no falloff and 9999 range, so it hits
                // the same at any distance. The 5-unit radius is much wider than the other
                // bullets' 0.75, and the empty stopperMask lets the bullet carry on past what it
                // hits. A proc coefficient of 5 scales its on-hit effects fivefold.
                new BulletAttack
                {
                    bulletCount = 1,
                    aimVector = aimRay.direction,
                    origin = aimRay.origin,
                    damage = BaseDamage * damageStat * potency,
                    damageColorIndex = DamageColorIndex.Default,
                    damageType = DamageType.Generic,
                    falloffModel = BulletAttack.FalloffModel.None,
                    maxDistance = range,
                    force = 800f,
                    hitMask = LayerIndex.CommonMasks.bullet,
                    minSpread = 0f,
                    maxSpread = 0f,
                    isCrit = RollCrit(),
                    owner = base.gameObject,
                    muzzleName = muzzleString,
                    smartCollision = true,
                    procChainMask = default(ProcChainMask),
                    procCoefficient = ProcCoeficient,
                    radius = 5f,
                    sniper = false,
                    stopperMask = default(LayerMask),
                    weapon = null,
                    tracerEffectPrefab = tracerEffectPrefab,
                    spreadPitchScale = 0f,
                    spreadYawScale = 0f,
                    queryTriggerInteraction = QueryTriggerInteraction.UseGlobal,
                    hitEffectPrefab = FirePistol2.hitEffectPrefab
                }.Fire();
            }
        }
    }
}
