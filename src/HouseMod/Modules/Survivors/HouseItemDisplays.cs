/*
 * Registers where each expansion item and equipment display sits on the House model, by turning
 * per-item placement lists into item display rules. The two setup methods make one
 * CreateItemDisplaySafe call per entry. That helper checks the key asset and the loaded display
 * prefab, copies each IDRPlacementInfo into an ItemDisplayRule that shares the one prefab, and
 * appends the resulting key-asset group to the shared itemDisplayRules list. Because groups are
 * only appended, calling a setup method twice adds its groups twice. A null asset or prefab logs
 * an error and skips just that entry, so the remaining calls still run. SkinRendererInfos is a
 * separate helper that derives a renderer array with its first two materials replaced.
 */
using AK.Wwise;
using RoR2;
using RoR2.Skills;
using UnityEngine;
using UnityEngine.AddressableAssets;
using System.Collections.Generic;
using System;
using static RoR2.RoR2Content.Survivors;
using R2API;
using RoR2.Mecanim;
using RoR2.UI;
using EntityStates;
using UnityEngine.Networking;
using TMPro;
using static UnityEngine.UI.GridLayoutGroup;

namespace HouseMod.Modules.Survivors
{
    public static partial class House
    {
        #region ItemDisplays
        /// <summary>
        /// Appends one display group per DLC2Content item or equipment, in the order the calls
        /// appear. An entry whose asset or prefab comes back null is logged and left out, and the
        /// calls after it still run. An ArgumentException inside the helper propagates out and
        /// stops the calls that follow.
        /// </summary>
        internal static void SetUpSOTSDisplays()
        {
            // Bolstering Lantern hangs from the Hat child. Its scale is 0.5527 on x and y but
            // 0.5503 on z, so the prefab is squashed slightly along its local z axis.
            CreateItemDisplaySafe("Bolstering Lantern", DLC2Content.Items.AttackSpeedPerNearbyAllyOrEnemy, ItemDisplays.LoadDisplay("DisplayRageCrystal"), new IDRPlacementInfo[] {
                new IDRPlacementInfo
                {
                    // boneName is copied into the rule's childName, so this string has to match a
                    // child name on the model exactly as written.
                    boneName = "Hat",
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    localPos = new Vector3(0.1524F, 0.02579F, -0.066946F),
                    localAngles = new Vector3(3.0102687F, 17.311588F, 0.38775638F),
                    localScale = new Vector3(0.5527F, 0.5527F, 0.55025953F)
                }
            });

            // Only the x angle is non-zero here, which tilts the prefab about 2.86 degrees around
            // its local x axis on the Chest child.
            CreateItemDisplaySafe("War Bonds", DLC2Content.Items.BarrageOnBoss, ItemDisplays.LoadDisplay("DisplayTreasuryDividends"), new IDRPlacementInfo[] {
                new IDRPlacementInfo
                {
                    boneName = "Chest",
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    localPos = new Vector3(-0.04367F, -0.1207F, 0.13537F),
                    localAngles = new Vector3(2.8567023F, 0F, 0F),
                    localScale = new Vector3(0.55532354F, 0.53822124F, 0.53822124F)
                }
            });

            // The x and y offsets of 1E-05 and -6E-05 are negligible, so Growth Nectar is
            // effectively moved only along the child's local z axis, by 0.1445.
            CreateItemDisplaySafe("Growth Nectar", DLC2Content.Items.BoostAllStats, ItemDisplays.LoadDisplay("DisplayGrowthNectar"), new IDRPlacementInfo[] {
                new IDRPlacementInfo
                {
                    boneName = "Cylinder3",
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    localPos = new Vector3(1E-05F, -6E-05F, 0.1444512F),
                    localAngles = new Vector3(0F, 0F, 0F),
                    localScale = new Vector3(0.24051624F, 0.24051624F, 0.24051624F)
                }
            });

            // The z scale of 0.1117 is about 3.14 times the x and y scale of 0.0355, so this
            // display is stretched along its local z axis. Only the y angle turns it, by about
            // 32.6 degrees.
            CreateItemDisplaySafe("WarpedEcho", DLC2Content.Items.DelayedDamage, ItemDisplays.LoadDisplay("DisplayDelayedDamage"), new IDRPlacementInfo[] {
                new IDRPlacementInfo
                {
                    boneName = "Head",
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    localPos = new Vector3(0.03608F, 0.09057F, 0.092379968F),
                    localAngles = new Vector3(0f, 32.60594f, 0f),
                    localScale = new Vector3(0.035528F, 0.035528F, 0.11168284F)
                }
            });

            // Euler angles are in degrees and wrap at 360. The x angle of 270.43 is the same turn
            // as -89.57, and the z angle of 179.99991 is effectively a half turn.
            CreateItemDisplaySafe("Chance Doll", DLC2Content.Items.ExtraShrineItem, ItemDisplays.LoadDisplay("DisplayChanceDoll"), new IDRPlacementInfo[] {
                new IDRPlacementInfo
                {
                    boneName = "Cylinder2",
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    localPos = new Vector3(-0.00758F, -0.00003F, -0.13709F),
                    localAngles = new Vector3(270.42892F, 7.1183544F, 179.99991F),
                    localScale = new Vector3(0.06933F, 0.06933F, 0.06933F)
                }
            });

            // An x angle of 349.46 is the same as -10.54 degrees. Together with the y and z turns,
            // it sets the orientation of the beads on the RightForearm child.
            CreateItemDisplaySafe("Prayer Beads", DLC2Content.Items.ExtraStatsOnLevelUp, ItemDisplays.LoadDisplay("DisplayPrayerBeads"), new IDRPlacementInfo[] {
                new IDRPlacementInfo
                {
                    boneName = "RightForearm",
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    localPos = new Vector3(0.00387F, 0.2567F, 0.005198386F),
                    localAngles = new Vector3(349.4644F, 112.2793F, 180.138F),
                    localScale = new Vector3(0.42519F, 0.42519F, 0.42519F)
                }
            });

            // Chronic Expansion uses three different scale factors (0.0421, 0.0678 and 0.0521), so
            // its proportions differ from the prefab's own. The 180 degree z turn flips it
            // relative to Cylinder1.
            CreateItemDisplaySafe("Chronic Expansion", DLC2Content.Items.IncreaseDamageOnMultiKill, ItemDisplays.LoadDisplay("DisplayIncreaseDamageOnMultiKill"), new IDRPlacementInfo[] {
                new IDRPlacementInfo
                {
                    boneName = "Cylinder1",
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    localPos = new Vector3(-0.00014F, -0.00144F, -0.00853F),
                    localAngles = new Vector3(0F, 0F, 180F),
                    localScale = new Vector3(0.04214F, 0.06784F, 0.05209F)
                }
            });

            // A 90 degree z turn rotates the display a quarter turn around the local z axis of
            // Cylinder2.
            CreateItemDisplaySafe("Luminous Shot", DLC2Content.Items.IncreasePrimaryDamage, ItemDisplays.LoadDisplay("DisplayIncreasePrimaryDamage"), new IDRPlacementInfo[] {
                new IDRPlacementInfo
                {
                    boneName = "Cylinder2",
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    localPos = new Vector3(0.00306F, -0.058677F, 0.05605F),
                    localAngles = new Vector3(0F, 0F, 90F),
                    localScale = new Vector3(0.25084F, 0.25084F, 0.25084F)
                }
            });

            // A uniform scale above 1 (about 1.106) draws this display slightly larger than the
            // prefab's authored size.
            CreateItemDisplaySafe("Sonorous Whispoers", DLC2Content.Items.ItemDropChanceOnKill, ItemDisplays.LoadDisplay("DisplaySonorousEcho"), new IDRPlacementInfo[] {
                new IDRPlacementInfo
                {
                    boneName = "Cylinder1",
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    localPos = new Vector3(-0.013007F, -0.00951F, 0.19779F),
                    localAngles = new Vector3(272.7656F, 346.1366F, -0.00001F),
                    localScale = new Vector3(1.1058354F, 1.1058354F, 1.1058354F)
                }
            });

            CreateItemDisplaySafe("Breaching Fin", DLC2Content.Items.KnockBackHitEnemies, ItemDisplays.LoadDisplay("DisplayKnockbackFin"), new IDRPlacementInfo[] {
                new IDRPlacementInfo
                {
                    boneName = "RightShoulder",
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    localPos = new Vector3(0.03327F, 0.25858F, -0.024020F),
                    localAngles = new Vector3(6.2259F, 257.2183F, 32.80368F),
                    localScale = new Vector3(0.51693F, 0.51693F, 0.51693F)
                }
            });

            // Sale Star and Longstanding Solitude keep unit scale with x and z offsets above 0.9
            // units. Every other offset in this method stays under about 0.26.
            CreateItemDisplaySafe("Sale Star", DLC2Content.Items.LowerPricedChests, ItemDisplays.LoadDisplay("DisplayLowerPricedChests"), new IDRPlacementInfo[] {
                new IDRPlacementInfo
                {
                    boneName = "Cylinder3",
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    localPos = new Vector3(0.914180F, 0.3859F, -1.454932F),
                    localAngles = new Vector3(276.20593F, 180F, 180F),
                    localScale = new Vector3(1F, 1F, 1F)
                }
            });

            // Zero angles keep the prefab's own orientation relative to the LeftHand child.
            CreateItemDisplaySafe("Runic Lens", DLC2Content.Items.MeteorAttackOnHighDamage, ItemDisplays.LoadDisplay("DisplayMeteorAttackOnHighDamage"), new IDRPlacementInfo[] {
                new IDRPlacementInfo
                {
                    boneName = "LeftHand",
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    localPos = new Vector3(0.00633F, -0.04542F, 0.00014F),
                    localAngles = new Vector3(0F, 0F, 0F),
                    localScale = new Vector3(0.53545F, 0.53545F, 0.53545F)
                }
            });

            CreateItemDisplaySafe("Longstanding Solitude", DLC2Content.Items.OnLevelUpFreeUnlock, ItemDisplays.LoadDisplay("DisplayOnLevelUpFreeUnlock"), new IDRPlacementInfo[] {
                new IDRPlacementInfo
                {
                    boneName = "Cylinder1",
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    localPos = new Vector3(-0.96049F, -0.00001F, -1.36003F),
                    localAngles = new Vector3(0F, 0F, 0F),
                    localScale = new Vector3(1F, 1F, 1F)
                }
            });

            // The 90 degree x angle turns the display a quarter turn around the local x axis of
            // Cylinder2. The zero x offset leaves it centred on that axis.
            CreateItemDisplaySafe("Electric Bomerang", DLC2Content.Items.StunAndPierce, ItemDisplays.LoadDisplay("DisplayElectricBoomerang"), new IDRPlacementInfo[] {
                new IDRPlacementInfo
                {
                    boneName = "Cylinder2",
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    localPos = new Vector3(0, -0.00003F, 0.05766058F),
                    localAngles = new Vector3(90F, 0F, 0F),
                    localScale = new Vector3(0.34231F, 0.34231F, 0.34231F)
                }
            });

            CreateItemDisplaySafe("Unstable Transporter", DLC2Content.Items.TeleportOnLowHealth, ItemDisplays.LoadDisplay("DisplayTeleportOnLowHealth"), new IDRPlacementInfo[] {
                new IDRPlacementInfo
                {
                    boneName = "Hat",
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    localPos = new Vector3(0.15115F, -0.07638F, 0.03280F),
                    localAngles = new Vector3(0F, 62.83714F, 0F),
                    localScale = new Vector3(0.58958F, 0.58958F, 0.58958F)
                }
            });

            // The z angle of 269.27 equals -90.73 degrees. The unequal scale (0.2546, 0.3701 and
            // 0.2368) stretches Noxious Thorn most along its local y axis.
            CreateItemDisplaySafe("Noxious Thorn", DLC2Content.Items.TriggerEnemyDebuffs, ItemDisplays.LoadDisplay("DisplayNoxiousThorn"), new IDRPlacementInfo[] {
                new IDRPlacementInfo
                {
                    boneName = "Cylinder2",
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    localPos = new Vector3(0.01503F, -0.00510F, 0.00001F),
                    localAngles = new Vector3(0F, 0F, 269.2677F),
                    localScale = new Vector3(0.25461F, 0.37005F, 0.23682F)
                }
            });

            // Equipment entries go through the same helper. The key asset here is an equipment
            // definition rather than an item, which the helper accepts because its itemDef
            // parameter takes any UnityEngine.Object.
            CreateItemDisplaySafe("Aurelionite's Blessing", DLC2Content.Equipment.EliteAurelioniteEquipment, ItemDisplays.LoadDisplay("DisplayEliteAurelioniteEquipment"), new IDRPlacementInfo[] {
                new IDRPlacementInfo
                {
                    boneName = "Head",
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    localPos = new Vector3(-0.00001F, 0.06479F, 0.15343F),
                    localAngles = new Vector3(0F, 0F, 0F),
                    localScale = new Vector3(0.63174F, 0.66704F, 0.66704F)
                }
            });

            // A scale of 0.01394 is far below the other entries, so this prefab is drawn at under
            // 1.4 percent of its authored size.
            CreateItemDisplaySafe("His Spiteful Boon", DLC2Content.Equipment.EliteBeadEquipment, ItemDisplays.LoadDisplay("DisplayEliteBeadSpike"), new IDRPlacementInfo[] {
                new IDRPlacementInfo
                {
                    boneName = "Head",
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    localPos = new Vector3(0F, 0.18651F, 0F),
                    localAngles = new Vector3(0F, 0F, 0F),
                    localScale = new Vector3(0.01394F, 0.01394F, 0.01394F)
                }
            });

            CreateItemDisplaySafe("Seed of Life", DLC2Content.Equipment.HealAndRevive, ItemDisplays.LoadDisplay("DisplayHealAndRevive"), new IDRPlacementInfo[] {
                new IDRPlacementInfo
                {
                    boneName = "Hat",
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    localPos = new Vector3(0.09255F, -0.03305F, -0.1285F),
                    localAngles = new Vector3(0F, 54.71447F, 180F),
                    localScale = new Vector3(0.40294F, 0.40294F, 0.40294F)
                }
            });
        }

        /// <summary>
        /// Appends one display group per DLC3Content entry, with the same skip-on-null and
        /// stop-on-ArgumentException behaviour as the other setup method.
        /// </summary>
        internal static void SetUpACDisplays()
        {
            // Every angle here is above 180 and can be read as a negative turn; for example,
            // 323.22 is -36.78 degrees.
            CreateItemDisplaySafe("Eclipse Lite", DLC3Content.Items.BarrierOnCooldown, ItemDisplays.LoadDisplay("DisplayBarrierOnCooldown"), new IDRPlacementInfo[] {
                new IDRPlacementInfo
                {
                    boneName = "Pelvis",
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    localPos = new Vector3(0.15197f, 0.068322f, -0.13146f),
                    localAngles = new Vector3(323.22137f, 198.6255f, 198.44171f),
                    localScale = new Vector3(0.11537f, 0.11537f, 0.11537f)
                }
            });

            CreateItemDisplaySafe("Quick Fix", DLC3Content.Items.BonusHealthBoost, ItemDisplays.LoadDisplay("DisplayQuickFix"), new IDRPlacementInfo[] {
                new IDRPlacementInfo
                {
                    boneName = "Cylinder3",
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    localPos = new Vector3(0.0012f, 0.174349f, -0.012773f),
                    localAngles = new Vector3(0f, 0f, 0f),
                    localScale = new Vector3(0.08661f, 0.08661f, 0.08661f)
                }
            });

            // If LoadDisplay returns null for this key, the helper logs the entry by name and adds
            // no group for it.
            CreateItemDisplaySafe("Seared Steak", DLC3Content.Items.CookedSteak, ItemDisplays.LoadDisplay("DisplayCookedSteakCurved"), new IDRPlacementInfo[] {
                new IDRPlacementInfo
                {
                    boneName = "Cylinder3",
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    localPos = new Vector3(0.176598f, 0.024299f, -0.00142f),
                    localAngles = new Vector3(323.4095f, 87.268936f, 0f),
                    localScale = new Vector3(0.038039f, 0.038039f, 0.038039f)
                }
            });

            // Display keys in this method do not follow one pattern, as with
            // CritAtLowerElevationDisplay, which puts Display at the end. Each key is passed to
            // LoadDisplay exactly as written.
            CreateItemDisplaySafe("Hiker's Boots", DLC3Content.Items.CritAtLowerElevation, ItemDisplays.LoadDisplay("CritAtLowerElevationDisplay"), new IDRPlacementInfo[] {
                new IDRPlacementInfo
                {
                    boneName = "Hat",
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    localPos = new Vector3(0.09092f, 0.00776f, -0.14619f),
                    localAngles = new Vector3(0f, 149.6134f, 0f),
                    localScale = new Vector3(0.05758f, 0.05758f, 0.05758f)
                }
            });

            CreateItemDisplaySafe("Box of Dynamite", DLC3Content.Items.DronesDropDynamite, ItemDisplays.LoadDisplay("DronesDropDynamiteDisplay"), new IDRPlacementInfo[] {
                new IDRPlacementInfo
                {
                    boneName = "Hat",
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    localPos = new Vector3(-0.02106f, -0.08f, -0.2029f),
                    localAngles = new Vector3(0f, 0f, 308.6805f),
                    localScale = new Vector3(0.07404f, 0.07404f, 0.07404f)
                }
            });

            CreateItemDisplaySafe("Substandard Duplicator", DLC3Content.Items.Duplicator, ItemDisplays.LoadDisplay("DisplayDuplicator"), new IDRPlacementInfo[] {
                new IDRPlacementInfo
                {
                    boneName = "Hat",
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    localPos = new Vector3(-0.04321f, -0.0879f, -0.16228f),
                    localAngles = new Vector3(299.0446f, 288.4427f, 192.0342f),
                    localScale = new Vector3(0.07491f, 0.07491f, 0.07491f)
                }
            });

            CreateItemDisplaySafe("Functional Coupler", DLC3Content.Items.ExtraEquipment, ItemDisplays.LoadDisplay("DisplayExtraEquipment"), new IDRPlacementInfo[] {
                new IDRPlacementInfo
                {
                    boneName = "Cylinder1",
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    localPos = new Vector3(0.13293f, -0.00635f, -0.05835f),
                    localAngles = new Vector3(0.13128f, 23.4242f, 359.7172f),
                    localScale = new Vector3(0.31195f, 0.31195f, 0.31195f)
                }
            });

            // Faraday Spur is the only entry in either setup method with two placements, so the
            // helper builds a two-element rule array: one rule on RightFoot and one on LeftFoot,
            // both using the same prefab. Both feet share a scale of 0.5069 on x and 0.9002 on y
            // and z, while position and angles differ slightly between the sides.
            CreateItemDisplaySafe("Faraday Spur", DLC3Content.Items.JumpDamageStrike, ItemDisplays.LoadDisplay("DisplayJumpDamageStrike"), new IDRPlacementInfo[] {
                new IDRPlacementInfo
                {
                    boneName = "RightFoot",
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    localPos = new Vector3(-0.01159f, 0.05502f, 0.12658f),
                    localAngles = new Vector3(28.78248f, 178.1621f, 191.1108f),
                    localScale = new Vector3(0.50692f, 0.90017f, 0.90017f)
                },
                new IDRPlacementInfo
                {
                    boneName = "LeftFoot",
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    localPos = new Vector3(0.01354f, 0.04723f, 0.12448f),
                    localAngles = new Vector3(22.97441f, 181.7152f, 180.1886f),
                    localScale = new Vector3(0.50692f, 0.90017f, 0.90017f)
                }
            });

            // All-zero position and angles with unit scale put the prefab exactly at the Head
            // child's origin, in its own orientation and at its authored size.
            CreateItemDisplaySafe("Encrytped Cerebellum", DLC3Content.Items.PowerOrbSphere, ItemDisplays.LoadDisplay("DisplayPowerOrbSphere"), new IDRPlacementInfo[] {
                new IDRPlacementInfo
                {
                    boneName = "Head",
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    localPos = new Vector3(0f, 0f, 0f),
                    localAngles = new Vector3(0f, 0f, 0f),
                    localScale = new Vector3(1f, 1f, 1f)
                }
            });

            CreateItemDisplaySafe("Orphaned Core", DLC3Content.Items.PhysicsProjectile, ItemDisplays.LoadDisplay("PhysicsProjectileDisplay"), new IDRPlacementInfo[] {
                new IDRPlacementInfo
                {
                    boneName = "Hat",
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    localPos = new Vector3(-0.01471f, 0.13577f, -0.01244f),
                    localAngles = new Vector3(0f, 0f, 0f),
                    localScale = new Vector3(0.12271f, 0.12271f, 0.12271f)
                }
            });

            // Prison Matrix, Ocular Battery and Sentry Key share the same Cylinder2 offset, zero
            // angles and unit scale.
            CreateItemDisplaySafe("Prison Matrix", DLC3Content.Items.PowerCube, ItemDisplays.LoadDisplay("DisplayPowerCube"), new IDRPlacementInfo[] {
                new IDRPlacementInfo
                {
                    boneName = "Cylinder2",
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    localPos = new Vector3(-1.04024f, 0.53829f, -1.53404f),
                    localAngles = new Vector3(0f, 0f, 0f),
                    localScale = new Vector3(1f, 1f, 1f)
                }
            });

            CreateItemDisplaySafe("Ocular Battery", DLC3Content.Items.PowerOrbSphere, ItemDisplays.LoadDisplay("DisplayPowerOrbSphere"), new IDRPlacementInfo[] {
                new IDRPlacementInfo
                {
                    boneName = "Cylinder2",
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    localPos = new Vector3(-1.04024f, 0.53829f, -1.53404f),
                    localAngles = new Vector3(0f, 0f, 0f),
                    localScale = new Vector3(1f, 1f, 1f)
                }
            });

            CreateItemDisplaySafe("Sentry Key", DLC3Content.Items.PowerPyramid, ItemDisplays.LoadDisplay("DisplayPowerPyramid"), new IDRPlacementInfo[] {
                new IDRPlacementInfo
                {
                    boneName = "Cylinder2",
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    localPos = new Vector3(-1.04024f, 0.53829f, -1.53404f),
                    localAngles = new Vector3(0f, 0f, 0f),
                    localScale = new Vector3(1f, 1f, 1f)
                }
            });

            // A 180 degree z turn flips the display, and the negative y offset of -0.1781 moves it
            // below the Cylinder3 origin.
            CreateItemDisplaySafe("Networked Suffering", DLC3Content.Items.SharedSuffering, ItemDisplays.LoadDisplay("SharedSufferingDisplay"), new IDRPlacementInfo[] {
                new IDRPlacementInfo
                {
                    boneName = "Cylinder3",
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    localPos = new Vector3(0.00003f, -0.17811f, 0.00005f),
                    localAngles = new Vector3(0f, 0f, 180f),
                    localScale = new Vector3(0.15451f, 0.15451f, 0.15451f)
                }
            });

            CreateItemDisplaySafe("Kinetic Dampener", DLC3Content.Items.ShieldBooster, ItemDisplays.LoadDisplay("DisplayShieldBooster"), new IDRPlacementInfo[] {
                new IDRPlacementInfo
                {
                    boneName = "Cylinder1",
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    localPos = new Vector3(-0.00001f, -0.0001f, 0.25315f),
                    localAngles = new Vector3(0f, 90f, 90f),
                    localScale = new Vector3(0.21605f, 0.21605f, 0.21605f)
                }
            });

            // Faulty Conductor and Ultimate Meal are the two entries placed on the Roulette child.
            CreateItemDisplaySafe("Faulty Conductor", DLC3Content.Items.ShockDamageAura, ItemDisplays.LoadDisplay("ShockDamageAuraDisplay"), new IDRPlacementInfo[] {
                new IDRPlacementInfo
                {
                    boneName = "Roulette",
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    localPos = new Vector3(0f, 0.09197f, 0.26781f),
                    localAngles = new Vector3(90f, 0f, 0f),
                    localScale = new Vector3(0.21412f, 0.21412f, 0.21412f)
                }
            });

            // A 180 degree y turn, together with the negative z offset of -0.2389, places the
            // display on the opposite side of the Chest child from its forward axis and turns it
            // to face that way.
            CreateItemDisplaySafe("Collector's Compulsion", DLC3Content.Items.SpeedOnPickup, ItemDisplays.LoadDisplay("SpeedOnPickupDisplay"), new IDRPlacementInfo[] {
                new IDRPlacementInfo
                {
                    boneName = "Chest",
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    localPos = new Vector3(0f, -0.00738f, -0.23887f),
                    localAngles = new Vector3(0f, 180f, 0f),
                    localScale = new Vector3(0.24859f, 0.24859f, 0.24859f)
                }
            });

            CreateItemDisplaySafe("Hearty Stew", DLC3Content.Items.Stew, ItemDisplays.LoadDisplay("StewDisplay"), new IDRPlacementInfo[] {
                new IDRPlacementInfo
                {
                    boneName = "Cylinder3",
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    localPos = new Vector3(-0.17253f, 0.00165f, -0.00079f),
                    localAngles = new Vector3(0f, 0f, 90f),
                    localScale = new Vector3(0.04994f, 0.04994f, 0.04994f)
                }
            });

            CreateItemDisplaySafe("Ultimate Meal", DLC3Content.Items.UltimateMeal, ItemDisplays.LoadDisplay("UltimateMealDisplay"), new IDRPlacementInfo[] {
                new IDRPlacementInfo
                {
                    boneName = "Roulette",
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    localPos = new Vector3(0f, 0.07171f, 0.60013f),
                    localAngles = new Vector3(0f, 0f, 0f),
                    localScale = new Vector3(1f, 1f, 1f)
                }
            });

            // Sauteed Worms sits at the Cylinder3 origin, turned a quarter turn on x. Its y scale
            // of 0.1165 is about 1.72 times its x and z scale of 0.0678.
            CreateItemDisplaySafe("Sauteed Worms", DLC3Content.Items.WyrmOnHit, ItemDisplays.LoadDisplay("DisplayWyrmOnHit"), new IDRPlacementInfo[] {
                new IDRPlacementInfo
                {
                    boneName = "Cylinder3",
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    localPos = new Vector3(0f, 0f, 0f),
                    localAngles = new Vector3(90f, 0f, 0f),
                    localScale = new Vector3(0.0678f, 0.11649f, 0.0678f)
                }
            });

            // Parry is an equipment key under DLC3Content.Equipment and is passed to the same
            // helper as the items.
            CreateItemDisplaySafe("Deus Ex Machina", DLC3Content.Equipment.Parry, ItemDisplays.LoadDisplay("ParryDisplay"), new IDRPlacementInfo[] {
                new IDRPlacementInfo
                {
                    boneName = "Hat",
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    localPos = new Vector3(-0.15991f, -0.07445f, 0.00002f),
                    localAngles = new Vector3(0f, 282.678f, 0f),
                    localScale = new Vector3(0.38245f, 0.38245f, 0.38245f)
                }
            });
        }

        /// <summary>
        /// Builds one display rule group for an item or equipment key and appends it to
        /// itemDisplayRules. itemDef is typed as UnityEngine.Object, so both item and equipment
        /// definitions fit as the group's keyAsset. Each placement becomes one rule that shares
        /// itemPrefab, so N placements give N rules in the same order.
        /// </summary>
        private static void CreateItemDisplaySafe(string name, UnityEngine.Object itemDef, GameObject itemPrefab, IDRPlacementInfo[] placementInfos)
        {
            // Only ArgumentException is caught below. Any other exception, such as one from a null
            // placementInfos array, passes straight through without the named log line.
            try
            {
                // Unity's overloaded == also treats a destroyed object as null. A null key is
                // logged and the method returns, so no group is added and later calls in the setup
                // methods still run.
                if (itemDef == null) 
                {
                    Debug.LogError("[House Error] the given itemDef for " + "['" + name + "']" + " was null");
                    return;
                }
                // A missing prefab is likewise logged and skipped, before any rule array is
                // allocated.
                if (itemPrefab == null) 
                {
                    Debug.LogError("[House Error] the given prefab for " + "['" + name + "']" + " was null");
                    return;
                }
                // The array length follows placementInfos. An empty placement array gives a group
                // with zero rules, and that group is still added.
                var rules = new ItemDisplayRule[placementInfos.Length];
                for (int i = 0; i < rules.Length; i++)
                {
                    // Each element is filled field by field in place. Every rule shares the single
                    // itemPrefab, so an entry with two placements shows the same prefab twice.
                    rules[i].followerPrefab = itemPrefab;
                    rules[i].ruleType = placementInfos[i].ruleType;
                    // The placement's boneName is stored as childName, the field the rule uses to
                    // name its attach point on the model.
                    rules[i].childName = placementInfos[i].boneName;
                    rules[i].localPos = placementInfos[i].localPos;
                    rules[i].localAngles = placementInfos[i].localAngles;
                    rules[i].localScale = placementInfos[i].localScale;
                }
                // The group pairs the key asset with its rules. Add only appends, so a key passed
                // twice gets two groups in the list.
                itemDisplayRules.Add(new ItemDisplayRuleSet.KeyAssetRuleGroup
                {
                    keyAsset = itemDef,
                    displayRuleGroup = new DisplayRuleGroup() { rules = rules }
                });
            } catch (ArgumentException e)
            {
                // The logged name identifies which entry failed. Rethrowing lets the failure reach
                // the caller, so the setup method stops at that entry.
                Debug.LogError("[House Error] Something went wrong when setting IDRs for " + "['" + name + "']");
                throw e;
            }
        }
       
        /// <summary>
        /// Returns a new renderer array in which only the first two entries get new default
        /// materials; the passed-in array is not written to.
        /// </summary>
        private static CharacterModel.RendererInfo[] SkinRendererInfos(CharacterModel.RendererInfo[] defaultRenderers, Material[] materials)
        {
            // The new array has the same length as the defaults and is filled from them, so
            // entries past index 1 keep their original settings.
            CharacterModel.RendererInfo[] newRendererInfos = new CharacterModel.RendererInfo[defaultRenderers.Length];
            defaultRenderers.CopyTo(newRendererInfos, 0);

            // Both arrays need at least two entries, or these lines throw
            // IndexOutOfRangeException. With 3 renderers and 2 materials, entries 0 and 1 get
            // materials[0] and materials[1], and entry 2 keeps its default. Materials past index 1
            // are ignored.
            newRendererInfos[0].defaultMaterial = materials[0];
            newRendererInfos[1].defaultMaterial = materials[1];

            return newRendererInfos;
        }
        #endregion
    }

    /// <summary>
    /// Plain data for one display placement, holding the fields CreateItemDisplaySafe copies into
    /// an ItemDisplayRule. A default instance has a null boneName and zero vectors, including a
    /// zero scale.
    /// </summary>
    public struct IDRPlacementInfo
    {
        /// <summary>
        /// Copied into the rule's childName.
        /// </summary>
        public string boneName;
        public ItemDisplayRuleType ruleType;
        /// <summary>
        /// Position, Euler angles in degrees and scale are all relative to the named child.
        /// </summary>
        public Vector3 localPos;
        public Vector3 localAngles;
        public Vector3 localScale;
    }
}
