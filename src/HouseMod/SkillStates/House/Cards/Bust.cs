/*
 * Implements a self-harming card that wounds its user and then releases a blast around them. The
 * server applies the self-damage, because health is server-owned. The client with authority spawns
 * the burst effect and fires the blast. OnEnter sets the negative-card visuals before calling the
 * base class and the Bust-specific effect and sound after it.
 */
using EntityStates;
using UnityEngine.Networking;
using RoR2;
using UnityEngine;
using HouseMod.SkillStates.House.TheGame;

namespace HouseMod.SkillStates.House.Cards
{
    class Bust : BaseCardSkill
    {
        /// <summary>
        /// Share of fullCombinedHealth taken from the user as self-damage. At 0.35 and 400 combined
        /// health, the user takes 140.
        /// </summary>
        public static float selfDamagePercent = 0.35f;
        /// <summary>
        /// Multiplier on fullHealth that gives the blast's base damage. It is 1 here, so the blast
        /// deals the user's full health.
        /// </summary>
        public static float healthToDamage = 1f;
        private static float radius = 9f;
        public override void OnEnter()
        {
            cardTypeActivationVFX = Modules.Assets.NegativeCardActivation;
            cardSweepVFX = Modules.Assets.CardSweepNegative;
            base.OnEnter();

            cardActivationVFX = HouseMod.Modules.Assets.VFXcardBust;
            cardActivationSFX = "HouseCard_Bust";
        }
        public override void OnActivate()
        {
            base.OnActivate();

            if (NetworkServer.active)
            {
                // The self-damage scales with fullCombinedHealth while the blast scales with
                // fullHealth, so the two figures can differ when the user has shield.
                float damageToEmit = selfDamagePercent * base.healthComponent.fullCombinedHealth;
                base.healthComponent.TakeDamage(new DamageInfo
                {
                    damage = damageToEmit,
                    position = base.characterBody.corePosition,
                    attacker = base.gameObject,
                    damageType = DamageType.BypassArmor | DamageType.BleedOnHit,
                    damageColorIndex = DamageColorIndex.SuperBleed
                });
            }
            // The blast is fired on the authority client rather than on the server. It reads the
            // health values as they are on that client.
            if (isAuthority)
            {
                EffectManager.SpawnEffect(Modules.Assets.VFXcardBustBurst,
                    new EffectData
                    {
                        origin = characterBody.footPosition,
                        rotation = characterDirection.targetTransform.rotation,
                        scale = 1f
                    }, true);

                // The blast uses no falloff and no force, so every target within the radius takes
                // the full base damage and is not knocked back.
                BlastAttack blastAttack = new BlastAttack
                {
                    attacker = base.gameObject,
                    baseDamage = base.healthComponent.fullHealth * healthToDamage,
                    baseForce = 0,
                    bonusForce = new Vector3(0, 0, 0),
                    crit = Util.CheckRoll(base.characterBody.crit, base.characterBody.master),
                    damageColorIndex = DamageColorIndex.Default,
                    damageType = DamageType.BypassArmor | DamageType.BleedOnHit,
                    falloffModel = BlastAttack.FalloffModel.None,
                    inflictor = null,
                    position = base.characterBody.transform.position
                };
                blastAttack.procChainMask = default(ProcChainMask);
                blastAttack.procCoefficient = 1f;
                // Radius of 9 units. It is the same value the Joker's Bust outcome uses.
                blastAttack.radius = radius;
                blastAttack.teamIndex = TeamComponent.GetObjectTeam(base.gameObject);
                blastAttack.Fire();
            }
        }
    }
}
