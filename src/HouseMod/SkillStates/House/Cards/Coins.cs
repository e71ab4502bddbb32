/*
 * Implements a card that spends part of the user's gold to deal blast damage in proportion to the
 * gold spent. The authority client works out the cost in OnEnter and sends it through
 * OnSerialize/OnDeserialize. The server can then deduct the gold and fire the blast in OnActivate
 * using that same figure. The burst effect and the blast both run only on the server.
 */
using EntityStates;
using UnityEngine.Networking;
using RoR2;
using UnityEngine;
using HouseMod.SkillStates.House.TheGame;

namespace HouseMod.SkillStates.House.Cards
{
    class Coins : BaseCardSkill
    {
        public static float goldCostFraction = 0.4f;
        /// <summary>
        /// Damage dealt per unit of gold spent.
        /// </summary>
        public static float goldToDamageRatio = 4f;
        public static float radius = 14f;
        /// <summary>
        /// Gold to spend. Only the authority sets it, so every other instance depends on the
        /// deserialized copy.
        /// </summary>
        private int calculatedCost;
        public override void OnEnter()
        {
            cardTypeActivationVFX = Modules.Assets.NegativeCardActivation;
            cardSweepVFX = Modules.Assets.CardSweepNegative;
            base.OnEnter();
            cardActivationVFX = HouseMod.Modules.Assets.VFXcardCoins;
            cardActivationSFX = "HouseCard_Coins";
            if (isAuthority)
            {
                // Floors the cost at the moment the card starts. With 250 gold at a fraction of
                // 0.4, the cost is 100 and the blast deals 400.
                calculatedCost = Mathf.FloorToInt(characterBody.master.money * goldCostFraction);
            }
        }
        public override void OnActivate()
        {
            base.OnActivate();
            if (NetworkServer.active)
            {
                CharacterMaster characterMaster = characterBody.master;
                // The subtraction is done in float and clamped at 0 before the cast back to uint.
                // If the gold has dropped below the cost since OnEnter, the money becomes 0 rather
                // than wrapping around.
                characterMaster.money = (uint)Mathf.Max(0f, (float)characterMaster.money - calculatedCost);
                EffectManager.SpawnEffect(Modules.Assets.VFXcardCoinsBurst,
                    new EffectData
                    {
                        origin = characterBody.footPosition,
                        rotation = characterDirection.targetTransform.rotation,
                        scale = 1f
                    }, true);

                BlastAttack blastAttack = new BlastAttack
                {
                    attacker = base.gameObject,
                    baseDamage = calculatedCost * goldToDamageRatio,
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
                blastAttack.radius = radius;
                blastAttack.teamIndex = TeamComponent.GetObjectTeam(base.gameObject);
                blastAttack.Fire();
            }
        }
        /// <summary>
        /// The write order here must match the read order in OnDeserialize.
        /// </summary>
        public override void OnSerialize(NetworkWriter writer)
        {
            base.OnSerialize(writer);
            writer.Write(calculatedCost);
        }

        public override void OnDeserialize(NetworkReader reader)
        {
            base.OnDeserialize(reader);
            calculatedCost = reader.ReadInt32();
        }
    }
}
