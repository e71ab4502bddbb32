/*
 * Implements a card that rolls one of five outcomes on the authority client. The rolled outcome
 * picks the activation effect and sound, and it reuses the behaviour of the Bust, Snake Eyes,
 * Coins and Swords cards, or all of them together. The roll and the gold cost are computed in
 * OnEnter and sent through OnSerialize, so the server runs the same branch in OnActivate. The
 * Snake outcome changes the passive manager's roulette on enter. The other outcomes act on
 * activation. Each helper checks either the server or the authority itself, so the helpers can be
 * called from any instance.
 */
using EntityStates;
using UnityEngine.Networking;
using UnityEngine;
using RoR2;
using HouseMod.SkillStates.House.TheGame;

namespace HouseMod.SkillStates.House.Cards
{
    class Joker : BaseCardSkill
    {
        /// <summary>
        /// Starts at 7, which is outside the 0–4 range. Until a roll or a deserialized value
        /// replaces it, both switches fall to their default branch and log an error.
        /// </summary>
        private int result = 7;

        private static float selfDamagePercent = 0.35f;
        private static float healthToDamage = 1f;
        private static float radius = 9f;
        /// <summary>
        /// Number of roulette slots the Snake outcome overwrites.
        /// </summary>
        private static int numberOfBullets = 2;
        public static float goldCostFraction = 0.4f;

        private int calculatedCost;
        public override void OnEnter()
        {
            cardTypeActivationVFX = Modules.Assets.NegativeCardActivation;
            cardSweepVFX = Modules.Assets.CardSweepNegative;

            base.OnEnter();
            if (isAuthority)
            {
                // Next(5) returns 0 to 4, one value per case in the switches below.
                result = passiveManager.random.Next(5);
                calculatedCost = Mathf.FloorToInt(characterBody.master.money * goldCostFraction);
            }
            // This switch picks the activation visuals and sound, which the base activation uses.
            // Snake runs here because it edits the roulette on enter instead of on activation.
            switch (result)
            {
                default: Debug.LogError("[HouseError] Joker didn't roll for a result OnEnter"); break;
                case 0:
                    cardActivationVFX = HouseMod.Modules.Assets.VFXcardBust;
                    cardActivationSFX = "HouseCard_Bust";
                    break;
                case 1:
                    cardActivationVFX = HouseMod.Modules.Assets.VFXcardSnakeEyes;
                    cardActivationSFX = "HouseCard_SnakeEyes";
                    Snake();
                    break;
                case 2:
                    cardActivationVFX = HouseMod.Modules.Assets.VFXcardCoins;
                    cardActivationSFX = "HouseCard_Coins";
                    break;
                case 3:
                    cardActivationVFX = HouseMod.Modules.Assets.VFXcardSwords;
                    cardActivationSFX = "";
                    break;
                case 4:
                    cardActivationVFX = HouseMod.Modules.Assets.VFXcardBust;
                    cardActivationSFX = "HouseCard_Joker";
                    Snake();
                    break;
            }
        }

        public override void OnActivate()
        {
            base.OnActivate();
            // The Joker sound plays on every instance, whatever the roll.
            Util.PlaySound("HouseCard_Joker", gameObject);
            if (isAuthority)
            {
                EffectManager.SpawnEffect(HouseMod.Modules.Assets.VFXcardJoker,
                    new EffectData
                    {
                        origin = characterBody.footPosition,
                        rootObject = characterBody.gameObject,
                        rotation = characterDirection.targetTransform.rotation,
                        scale = 1f
                    }, true);
            }
            // Outcome 1 does nothing here because its effect already ran in OnEnter. Outcome 2
            // only deducts gold and fires no blast, unlike the Coins card.
            switch (result)
            {
                default: Debug.LogError("[HouseError] Joker didn't roll for a result OnActivate"); break;
                case 0: Bust(); break;
                case 1: break; //Snake OnEnter
                case 2: Coins(); break;
                case 3: Swords(); break;
                // Outcome 4 spawns the extra effects, then applies the self-damage and blast, the
                // gold loss and the combat shrine in that order. Its Snake effect already ran in
                // OnEnter.
                case 4: All(); Bust(); Coins(); Swords(); break; //Snake OnEnter
            }
        }

        /// <summary>
        /// Spawns the Snake Eyes, Coins and Swords card effects, all attached to the body, so
        /// outcome 4 shows every card. Only the authority client spawns them.
        /// </summary>
        private void All()
        {
            if (isAuthority)
            {
                EffectManager.SpawnEffect(HouseMod.Modules.Assets.VFXcardSnakeEyes,
                    new EffectData
                    {
                        origin = characterBody.footPosition,
                        rootObject = characterBody.gameObject,
                        rotation = characterDirection.targetTransform.rotation,
                        scale = 1f
                    }, true);
                EffectManager.SpawnEffect(HouseMod.Modules.Assets.VFXcardCoins,
                    new EffectData
                    {
                        origin = characterBody.footPosition,
                        rootObject = characterBody.gameObject,
                        rotation = characterDirection.targetTransform.rotation,
                        scale = 1f
                    }, true);
                EffectManager.SpawnEffect(HouseMod.Modules.Assets.VFXcardSwords,
                    new EffectData
                    {
                        origin = characterBody.footPosition,
                        rootObject = characterBody.gameObject,
                        rotation = characterDirection.targetTransform.rotation,
                        scale = 1f
                    }, true);
            }
        }
        /// <summary>
        /// Server-side self-damage of 35% of combined health, followed by an authority-side blast
        /// equal to full health over a 9-unit radius. The values and the split between server and
        /// authority are the same as in the Bust card.
        /// </summary>
        private void Bust()
        {
            if (NetworkServer.active)
            {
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
            if (isAuthority)
            {
                EffectManager.SpawnEffect(HouseMod.Modules.Assets.VFXcardBustBurst,
                    new EffectData
                    {
                        origin = characterBody.footPosition,
                        rotation = characterDirection.targetTransform.rotation,
                        scale = 1f
                    }, true);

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
                blastAttack.radius = radius;
                blastAttack.teamIndex = TeamComponent.GetObjectTeam(base.gameObject);
                blastAttack.Fire();
            }
        }
        /// <summary>
        /// Marks Snake as the priority shot and loads Snake into the slots that roulleteOrder[1]
        /// and roulleteOrder[0] point to. It then shuffles the order and refreshes the HUD for
        /// player-controlled bodies only.
        /// </summary>
        private void Snake()
        {
            if (isAuthority)
            {
                passiveManager.roulletePriorityShot = (int)HouseShotDefs.ShotEnum.Snake;
                // Counts down from numberOfBullets. With 2, it writes the slots at order indices 1
                // and then 0. It writes before the shuffle, so the Snake shots land wherever those
                // slots end up in the new order.
                for (int i = numberOfBullets; i > 0; i--)
                {
                    passiveManager.roulleteAmmo[passiveManager.roulleteOrder[i - 1]] = (int)HouseShotDefs.ShotEnum.Snake;
                }
                passiveManager.Shuffle(passiveManager.roulleteOrder);
                if (base.characterBody.isPlayerControlled)
                {
                    HouseHUDManager.instance.UpdateAmmo(passiveManager.roulletePriorityShot, passiveManager.roulleteAmmo);
                }
            }
        }
        /// <summary>
        /// Server-only gold deduction that uses the serialized calculatedCost. The result is
        /// clamped at 0 as in the Coins card.
        /// </summary>
        private void Coins()
        {
            if (NetworkServer.active)
            {
                CharacterMaster characterMaster = characterBody.master;
                characterMaster.money = (uint)Mathf.Max(0f, (float)characterMaster.money - calculatedCost);
            }
        }
        /// <summary>
        /// Starts a combat shrine event through the passive manager's director. It stops with a log
        /// if there is no director or no suitable monster card.
        /// </summary>
        private void Swords()
        {
            if (NetworkServer.active)
            {
                CombatDirector activeCombatDirector = passiveManager.combatDirector;
                if (activeCombatDirector == null)
                {
                    Debug.LogError("[HouseError] CombatDirector could not be found");
                    return;
                }
                // The credit value is 80 × entryDifficultyCoefficient × 1.5. At a coefficient of 2
                // that gives 240 credits.
                DirectorCard directorCard = activeCombatDirector.SelectMonsterCardForCombatShrine(80f * Stage.instance.entryDifficultyCoefficient * 1.5f);
                if (directorCard == null)
                {
                    Debug.Log("[HouseError] Could not find appropriate spawn card for Combat Shrine");
                    return;
                }

                activeCombatDirector.CombatShrineActivation(base.GetComponent<Interactor>(), 80f * Stage.instance.entryDifficultyCoefficient * 1.5f, directorCard);
                EffectManager.SpawnEffect(LegacyResourcesAPI.Load<GameObject>("Prefabs/Effects/ShrineUseEffect"), new EffectData
                {
                    origin = transform.position,
                    rotation = Quaternion.identity,
                    scale = 1f,
                    color = Color.red
                }, transmit: true);
            }
        }
        /// <summary>
        /// Writes the rolled result and then the cost. OnDeserialize must read them in the same
        /// order.
        /// </summary>
        public override void OnSerialize(NetworkWriter writer)
        {
            base.OnSerialize(writer);
            writer.Write(result);
            writer.Write(calculatedCost);
        }

        public override void OnDeserialize(NetworkReader reader)
        {
            base.OnDeserialize(reader);
            result = reader.ReadInt32();
            calculatedCost = reader.ReadInt32();
        }
    }
}
