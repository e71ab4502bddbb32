/*
 * Plays a timed three-outcome gamble. On entry the authority rolls a result from 0 to 2, which
 * other instances receive through OnSerialize and OnDeserialize, and the result picks the
 * animation. FixedUpdate fires two one-time checks as the state ages: the first at 3 seconds and
 * the second at 5. Outcome 0 empties the master's money at the first shot. Outcome 2 turns the
 * master's money into damage against bodies on every other team at the second shot, and may drop a
 * random item whose tier rises with the money held. The server holds Entangle and
 * HiddenInvincibility on the caster from entry until exit.
 */
using EntityStates;
using HouseMod.Modules;
using HouseMod.SkillStates.House.TheGame;
using RoR2;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Networking;

namespace HouseMod.SkillStates.House.Cards
{
    internal class Cashout : BaseCardSkill
    {
        /// <summary>
        /// Starts outside 0 to 2, so until the authority's roll arrives an instance plays the fail
        /// animation and a blank sound on both shots.
        /// </summary>
        private int result = 7;

        private static string muzzleString = "Muzzle";
        /// <summary>
        /// Damage per unit of money on the winning shot: 300 money deals 300 × 6 = 1800 damage to
        /// each target.
        /// </summary>
        public static float goldToDamageRatio = 6f;
        /// <summary>
        /// Seconds of fixedAge at which each shot fires; the hasFired flags keep each shot to one
        /// run even though FixedUpdate keeps passing the time check.
        /// </summary>
        private float fireTime1 = 3f;
        private bool hasFired1 = false;
        private float fireTime2 = 5f;
        private bool hasFired2 = false;

        public override void OnEnter()
        {
            // These two are set before base.OnEnter so they are already in place when the base
            // class runs; the fields below are assigned after the base has finished.
            cardTypeActivationVFX = Assets.RandomCardActivation;
            cardSweepVFX = Assets.CardSweepRandom;
            base.OnEnter();
            cardActivationVFX = null;
            cardActivationSFX = "HouseCard_Jack";
            duration = 6.6f;
            // Set far above the 6.6 second duration and the 5 second second shot.
            activationTime = 999f;

            // Buffs are added only on the server; OnExit removes them under the same check, so
            // adding and removing stay paired.
            if (NetworkServer.active)
            {
                characterBody.AddBuff(RoR2Content.Buffs.Entangle);
                characterBody.AddBuff(RoR2Content.Buffs.HiddenInvincibility);
            }
                if (isAuthority)
            {
                // Next(3) yields 0, 1 or 2. Only the authority rolls; other instances get the
                // value through OnDeserialize.
                result = passiveManager.random.Next(3);//33% chance each to go off, because you should risk an 'actual' random
                
                Util.PlaySound(cardActivationSFX, gameObject);
            }
            // Outcome 1 plays the full animation; 0, 2 and an unrolled value play the fail
            // animation.
            switch (result)
            {
                case 1:
                    PlayAnimation("FullBody, Override", "RussianRouletteFull");
                    break;
                default:
                    PlayAnimation("FullBody, Override", "RussianRouletteFail");
                    break;
            }
        }

        public override void OnExit()
        {
            if (NetworkServer.active)
            {
                characterBody.RemoveBuff(RoR2Content.Buffs.Entangle);
                characterBody.RemoveBuff(RoR2Content.Buffs.HiddenInvincibility);
                // Once the permanent invincibility stack is removed, a 1 second timed stack keeps
                // the caster protected briefly after the state ends.
                characterBody.AddTimedBuff(RoR2Content.Buffs.HiddenInvincibility.buffIndex, 1f);
            }

            base.OnExit();
        }

        public override void FixedUpdate()
        {
            // Both checks run every tick; Shot1 and Shot2 return early after their first call, so
            // each fires once.
            if (fixedAge >= fireTime1)
            {
                Shot1();
            }
            if (fixedAge >= fireTime2)
            {
                Shot2();
            }
            base.FixedUpdate();
        }

        private void Shot1()
        {
            if (hasFired1) { return; }
            hasFired1 = true;

            // Outcome 0 loses: the sounds play on every instance, but the money is zeroed only on
            // the server.
            if (result == 0)
            {
                Util.PlaySound("HouseCard_Coins", gameObject);
                Util.PlaySound("HouseShot_Snake", gameObject);
                if (NetworkServer.active)
                {
                    characterBody.master.money = 0;
                }
            }
            else
            {
                Util.PlaySound("HouseShot_None", gameObject);
            }
        }

        private void Shot2()
        {
            if (hasFired2) { return; }
            hasFired2 = true;

            if (result == 2)
            {
                // Money is read once, before any damage, and the same value drives the tier, the
                // damage and the item drop.
                uint mon = characterBody.master.money;
                // Each later check overwrites the earlier one, so the value is the last threshold
                // exceeded in the order 25, 50, 200 (difficulty-scaled), giving 0 for none up to
                // 3. The checks are strict, so money equal to a threshold does not count.
                int acesneedchanging = 0;
                if (mon > passiveManager.GetDifficultyScaledCost(25))
                {
                    acesneedchanging = 1;
                }
                if (mon > passiveManager.GetDifficultyScaledCost(50))
                {
                    acesneedchanging = 2;
                }
                if (mon > passiveManager.GetDifficultyScaledCost(200))
                {
                    acesneedchanging = 3;
                }

                // Tier 3 switches both the sound and, below, the visual effect to the explosion
                // variant.
                if(acesneedchanging < 3)
                {
                    Util.PlaySound("HouseShot_Ace", gameObject);
                }
                else
                {
                    Util.PlaySound("HouseCard_RussianRouletteALT", gameObject);
                }

                // Effects are spawned only by the authority, with transmit set, so other clients
                // get them over the network instead of spawning their own.
                if (isAuthority)
                {
                    EffectManager.SimpleMuzzleFlash(EntityStates.Commando.CommandoWeapon.FirePistol2.muzzleEffectPrefab, base.gameObject, Cashout.muzzleString, false);
                    if (acesneedchanging < 3)
                    {
                        Ray aimRay = GetAimRay();
                        
                        EffectManager.SpawnEffect(Modules.Assets.VFXshotAce, new EffectData
                        {
                            origin = aimRay.origin,
                            rotation = Quaternion.LookRotation(Vector3.up, Vector3.up),
                            scale = 1f
                        }, transmit: true);
                    }
                    else
                    {
                        EffectManager.SpawnEffect(Modules.Assets.VFXcardRussianRouletteExplosion, new EffectData
                        {
                            origin = characterBody.footPosition,
                            rootObject = characterBody.gameObject,
                            rotation = characterDirection.targetTransform.rotation,
                            scale = 1f
                        }, transmit: true);
                    }
                }
                if (NetworkServer.active)
                {
                    // Server only. The damage bypasses armor, block and one-shot protection, and
                    // has no force and no crit.
                    DamageInfo damageInfo = new DamageInfo
                    {
                        attacker = gameObject,
                        damage = mon * goldToDamageRatio,
                        force = Vector3.zero,
                        crit = false,
                        damageColorIndex = DamageColorIndex.Default,
                        damageType = DamageType.BypassArmor | DamageType.BypassBlock | DamageType.BypassOneShotProtection,
                        inflictor = null,
                        position = transform.position,
                        procCoefficient = 1,
                        procChainMask = default
                    };
                    // Walks the team indices from -10 to 19 and skips the caster's own, so allies
                    // are left alone and bodies on every other team in that range are hit.
                    for (int i = -10; i < 20; i++)
                    {
                        if (i != (int)GetTeam())
                        {
                            ReadOnlyCollection<TeamComponent> teamMembers = TeamComponent.GetTeamMembers((TeamIndex)i);
                            for (int j = teamMembers.Count - 1; j >= 0; j--)
                            {
                                TeamComponent teamComponent = teamMembers[j];
                                CharacterBody victimBody = teamComponent.gameObject.GetComponent<CharacterBody>();
                                // Team members without a CharacterBody or HealthComponent are
                                // skipped.
                                if (victimBody && victimBody.healthComponent)
                                {
                                    // One DamageInfo is reused, so the damage and position are set
                                    // again for each victim before TakeDamage.
                                    damageInfo.damage = mon * goldToDamageRatio;
                                    damageInfo.position = victimBody.corePosition;
                                    victimBody.healthComponent.TakeDamage(damageInfo);
                                }
                            }
                        }
                    }
                    Inventory inventory = characterBody.master.inventory;
                    // Tier 0 drops nothing. Tiers 1 to 3 pick a random entry from the tier 1, 2 or
                    // 3 item list. For example, money above the scaled 50 threshold but not the
                    // 200 one gives a tier 2 item.
                    if (acesneedchanging > 0 && inventory)
                    {
                        ItemIndex itemToGrant;
                        switch (acesneedchanging)
                        {
                            case 1:
                                itemToGrant = ItemCatalog.tier1ItemList[passiveManager.random.Next(ItemCatalog.tier1ItemList.Count)];
                                break;
                            case 2:
                                itemToGrant = ItemCatalog.tier2ItemList[passiveManager.random.Next(ItemCatalog.tier2ItemList.Count)];
                                break;
                            case 3:
                                itemToGrant = ItemCatalog.tier3ItemList[passiveManager.random.Next(ItemCatalog.tier3ItemList.Count)];
                                break;
                            default:
                                return;
                        }
                        UniquePickup uniquePickup = new UniquePickup
                        {
                            pickupIndex = PickupCatalog.FindPickupIndex(itemToGrant),
                            decayValue = 1f
                        };
                        // The droplet spawns at the caster's core with an upward velocity of 5.
                        PickupDropletController.CreatePickupDroplet(uniquePickup, characterBody.corePosition, new Vector3(0f, 5f, 0f), false, false);
                    }
                }
            }//the RussianRouletteIndex damage references these cashout shot on gold damage
            else
            {
                // Outcomes 0 and 1, and an unrolled value, play a blank at the second shot.
                Util.PlaySound("HouseShot_None", gameObject);
            }
        }

        public override void OnActivate()
        {
            base.OnActivate();
        }

        /// <summary>
        /// Overrides the base card sweep with an empty body, so nothing runs for it in this card.
        /// </summary>
        public override void CardSweepEnter()
        {
        }

        /// <summary>
        /// Only the result is synced, after the base data; writer and reader must keep the same
        /// order.
        /// </summary>
        public override void OnSerialize(NetworkWriter writer)
        {
            base.OnSerialize(writer);
            writer.Write(result);
        }
        public override void OnDeserialize(NetworkReader reader)
        {
            base.OnDeserialize(reader);
            result = reader.ReadInt32();
        }
    }
}
