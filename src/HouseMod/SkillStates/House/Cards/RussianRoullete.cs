/*
 * A Russian-roulette card that roots the character and makes it invulnerable, then fires two timed
 * shots. The roll decides the outcome: 0 kills the user at the first shot, 5 kills every other
 * team and grants items at the second, and any other value gives Ante stacks. The roll is made on
 * the authority and copied to other instances through OnSerialize/OnDeserialize. FixedUpdate
 * drives the two shots, and each shot runs once because of its fired flag. OnExit undoes the buffs
 * that OnEnter added.
 */
using System.Runtime.CompilerServices;
using System;
using System.Collections.ObjectModel;
using RoR2;
using UnityEngine;
using EntityStates.Commando.CommandoWeapon;
using HouseMod.SkillStates.House.TheGame;
using HouseMod.Modules;
using UnityEngine.UI;
using OrographicGambitBaseMod.Modules.Components;
using UnityEngine.Networking;

namespace HouseMod.SkillStates.House.Cards
{
    internal class RussianRoullete : BaseCardSkill
    {
        /// <summary>
        /// Roll outcome. The starting value 7 matches no special case, so an instance that never
        /// receives a roll plays the fail animation and both shots are blanks.
        /// </summary>
        private int result = 7;
        /// <summary>
        /// Seconds after entry at which Shot1 fires. The paired flag stops it from repeating on
        /// later ticks.
        /// </summary>
        private float fireTime1 = 3f;
        private bool hasFired1 = false;
        /// <summary>
        /// Seconds after entry at which Shot2 fires, inside the 6.6-second duration set in OnEnter.
        /// </summary>
        private float fireTime2 = 5f;
        private bool hasFired2 = false;
        private static string muzzleString = "Muzzle";

        public override void OnEnter()
        {
            cardTypeActivationVFX = HouseMod.Modules.Assets.RandomCardActivation;
            cardSweepVFX = HouseMod.Modules.Assets.CardSweepRandom;

            base.OnEnter();
			// Cleared after base.OnEnter, so the base class's generic activation effect is not
			// used for this card.
			cardActivationVFX = null;
            cardActivationSFX = "HouseCard_Jack";
            this.duration = 6.6f;
            // Set far beyond the 6.6-second duration. This card's effects come from the timed
            // shots in FixedUpdate instead.
            this.activationTime = 999f;

            // Buffs are changed only on the server. OnExit removes these same two, so the counts
            // stay balanced.
            if (NetworkServer.active)
            {
                base.characterBody.AddBuff(RoR2Content.Buffs.Entangle);
                base.characterBody.AddBuff(RoR2Content.Buffs.HiddenInvincibility);
            }

            if (base.isAuthority)
            {
				if (HouseMod.Modules.Auspicious.IsAuspiciousEnabled)
				{
					// With Auspicious enabled the outcome is fixed: 5, the full win, for an
					// auspicious player, otherwise 0, death.
					result = HouseMod.Modules.Auspicious.isLocalPlayerAuspicious ? 5 : 0;
				}
				else
				{
					// Next(6) returns 0 to 5. Only 0 (death) and 5 (win) are special cases, and 1
					// to 4 are blanks.
					result = passiveManager.random.Next(6);//1/6 chance.
				}

                Util.PlaySound(this.cardActivationSFX, base.gameObject);
            }

            

            // Runs on every instance. Non-authority instances branch on the value received in
            // OnDeserialize.
            switch (result)
            {
                case 0:
                    PlayAnimation("FullBody, Override", "RussianRouletteDeath", "", 1f);
                    break;

				case 5:
					PlayAnimation("FullBody, Override", "RussianRouletteFull", "", 1f);
					break;


                default:
                    PlayAnimation("FullBody, Override", "RussianRouletteFail", "", 1f);
                    break;
            }
        }

        public override void OnExit()
        {
            if (NetworkServer.active)
            {
                base.characterBody.RemoveBuff(RoR2Content.Buffs.Entangle);
                base.characterBody.RemoveBuff(RoR2Content.Buffs.HiddenInvincibility);
                // A one-second invulnerability is applied after the permanent stack is removed.
                base.characterBody.AddTimedBuff(RoR2Content.Buffs.HiddenInvincibility, 1f);
            }
            base.OnExit();
        }

        public override void FixedUpdate()
        {
            // Both checks run every tick once their time has passed. The fired flags inside Shot1
            // and Shot2 make each shot happen only once.
            if (base.fixedAge >= this.fireTime1)
            {
                Shot1();
            }

            if (base.fixedAge >= this.fireTime2)
            {
                Shot2();
            }
            base.FixedUpdate();
        }

        private void Shot1()
        {
            if (!this.hasFired1)
            {
                this.hasFired1 = true;
                // Only roll 0 is lethal. The sound plays on every instance, the muzzle flash only
                // on the authority, and the kill only on the server.
                if (result == 0)
                {
                    // Flags the death on the shared passive manager so other code can tell this
                    // death from an ordinary one.
                    passiveManager.RussianRouletteDeath = true;
                    Util.PlaySound("HouseShot_Piercing", base.gameObject);
                    if (base.isAuthority)
                    {
                        EffectManager.SimpleMuzzleFlash(FirePistol2.muzzleEffectPrefab, base.gameObject, muzzleString, false);
                    }
                    if (NetworkServer.active)
                    {
                        this.healthComponent.Suicide(base.gameObject, null, new DamageTypeCombo());
                    }
                }
				else
				{
					Util.PlaySound("HouseShot_None", base.gameObject);
				}
            }
		}

        private void Shot2()
        {
            if (!this.hasFired2)
            {
                this.hasFired2 = true;
                // Roll 5 is the win. Any other roll reaching here, including 0, takes the blank
                // branch below.
                if (result == 5)
                {
					// With the tinnitus option on, a VolumeController fades game sound and music
					// out within 0.3 s and back in between 1.5 s and 3.5 s.
					if (HouseMod.Modules.Config.russianRouletteTinitusEffect.Value)
					{
						Util.PlaySound("HouseCard_RussianRoulette", base.gameObject);
						VolumeController vc = base.gameObject.AddComponent<VolumeController>();
						vc.fadeOutStartTime = 0f;
						vc.fadeOutEndTime = 0.3f;
						vc.fadeInStartTime = 1.5f;
						vc.fadeInEndTime = 3.5f;
						vc.fadeSFX = true;
						vc.fadeMSX = true;
					}
					else
					{
						Util.PlaySound("HouseCard_RussianRouletteALT", base.gameObject);
					}

					if (base.isAuthority)
                    {
						//Local Player Effects
						EffectManager.SimpleMuzzleFlash(FirePistol2.muzzleEffectPrefab, base.gameObject, muzzleString, false);

						EffectManager.SpawnEffect(Assets.VFXcardRussianRouletteExplosion, new EffectData
						{
							origin = base.characterBody.footPosition,
							rootObject = base.characterBody.gameObject,
							rotation = base.characterDirection.targetTransform.rotation,
							scale = 1f
						}, true);
					}

					// All damage, item grants and revives run on the server only.
					if (NetworkServer.active)
                    {
						DamageInfo info = new DamageInfo
						{
							attacker = base.gameObject,
							damage = 0f,
							procCoefficient = 0f,
							force = Vector3.zero,
							crit = false,
							damageColorIndex = DamageColorIndex.Default,
							damageType = (DamageType)262210,
							inflictor = null,
							position = transform.position,
							procChainMask = new ProcChainMask(),
						};

						//Damage all enemies.
						for (TeamIndex i = (TeamIndex)(-10); i < (TeamIndex)20; i++)
						{
							// Every team index from -10 to 19 is scanned, skipping only the user's
							// own team.
							if (i != this.GetTeam())
							{
								ReadOnlyCollection<TeamComponent> team = TeamComponent.GetTeamMembers(i);
								// The loop walks backward, so if a kill removes that member from
								// the list, the indices still to visit are unchanged.
								for (int j = team.Count - 1; j >= 0; j--)
								{
									TeamComponent teamComponent = team[j];
									CharacterBody victimBody = teamComponent.gameObject.GetComponent<CharacterBody>();
									if (victimBody && victimBody.healthComponent)
									{
										//Damage
										info.damage = victimBody.healthComponent.fullCombinedHealth * 1.5f;
										info.position = victimBody.corePosition;
										victimBody.healthComponent.TakeDamage(info);

										//Suicide victim. It has the side-effect of disabling equipment procs, because vanilla likes to be annoying.
										if (victimBody && victimBody.healthComponent)
										{
											victimBody.healthComponent.Suicide(base.gameObject, null, new DamageTypeCombo());
										}
									}
								}
							}
						}

						Inventory inventory = base.characterBody.master.inventory;
						// Example: after 4 cleared stages this is 5.
						int currentStageVal = Run.instance.stageClearCount + 1;
						int maxItemsPerTier = (NetworkServer.connections.Count <= 1) ? (3) : (2);//Number of items to give. Lower in multiplayer to prevent sharing.

						// Counts per tier are capped by maxItemsPerTier, and tiers 2 and 3 start
						// three and six stages later. With a value of 5 in single player this
						// gives {3, 2, -1}. A negative count makes the inner loop run zero times.
						int[] tierQuantities = new int[3]{Mathf.Min(currentStageVal, maxItemsPerTier), Mathf.Min(currentStageVal - 3, maxItemsPerTier) ,Mathf.Min(currentStageVal - 6, maxItemsPerTier)};

						for (int i = 0; i < 3; i++)
						{
							for (int q = 0; q < tierQuantities[i]; q++)
							{
								ItemIndex itemToGive = ItemIndex.None;
								switch (i + 1)
								{
									case 1:
										itemToGive =
											ItemCatalog.tier1ItemList[this.passiveManager.random.Next(ItemCatalog.tier1ItemList.Count)];
										break;
									case 2:
										itemToGive =
											ItemCatalog.tier2ItemList[this.passiveManager.random.Next(ItemCatalog.tier2ItemList.Count)];
										break;
									case 3:
										itemToGive =
											ItemCatalog.tier3ItemList[this.passiveManager.random.Next(ItemCatalog.tier3ItemList.Count)];
										break;
								}
								if (itemToGive != ItemIndex.None)
								{
									UniquePickup grantedPickup = new UniquePickup();
									grantedPickup.pickupIndex = PickupCatalog.FindPickupIndex(itemToGive);
									// The item goes straight into the inventory, and the pickup
									// message only announces it.
									inventory.GiveItemPermanent(itemToGive, 1);
									GenericPickupController.SendPickupMessage(base.characterBody.master, grantedPickup);
								}
							}
						}

						//Drop a random tier 3 item
						ItemIndex targetItem = ItemCatalog.tier3ItemList[(this.passiveManager.random.Next(ItemCatalog.tier3ItemList.Count))];
						UniquePickup droppedPickup = new UniquePickup
						{
							pickupIndex = PickupCatalog.FindPickupIndex(targetItem)
						};
						droppedPickup.decayValue = 1f;
						// Launched upward at 5 units per second from the user's centre.
						PickupDropletController.CreatePickupDroplet(droppedPickup, base.characterBody.corePosition, new Vector3(0f, 5f, 0f), false, false);

						ReviveDeadTeammates();
					}
				}
				else
				{
					Util.PlaySound("HouseShot_None", base.gameObject);
					if (NetworkServer.active)
                    {
                        // Twenty calls, each giving a 60-second Ante stack. The third argument
                        // caps the buff at 20 stacks.
                        for (int i = 0; i < 20; i++)
                        {
                            base.characterBody.AddTimedBuff(HouseMod.Modules.Buffs.Ante, 60f, 20);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// On the server, every connected player whose master is dead with no lives left is
        /// respawned.
        /// </summary>
        private void ReviveDeadTeammates()
        {
            if (NetworkServer.active)
            {
                foreach (PlayerCharacterMasterController playerCharacterMasterController in PlayerCharacterMasterController.instances)
                {
                    if (playerCharacterMasterController.isConnected)
                    {
                        CharacterMaster characterMaster = playerCharacterMasterController.networkUser.master;
                        Debug.Log("Test2");
                        if (characterMaster && characterMaster.IsDeadAndOutOfLivesServer())
                        {
                            //Respawn at this character's feet
                            characterMaster.deathFootPosition = base.characterBody.footPosition;
                            characterMaster.RespawnExtraLife();
                            characterMaster.inventory.RemoveItemPermanent(RoR2Content.Items.ExtraLifeConsumed, 1);
                        }
                    }
                }
            }
        }

        public override void OnActivate()
        {
            base.OnActivate();
        }

        public override void CardSweepEnter()
        {
        }

        public override void OnSerialize(NetworkWriter writer)
        {
            base.OnSerialize(writer);
            // The roll is written after the base state, and OnDeserialize reads it back in the
            // same order.
            writer.Write(result);
        }

        public override void OnDeserialize(NetworkReader reader)
        {
            base.OnDeserialize(reader);
            result = reader.ReadInt32();
        }
    }
}
