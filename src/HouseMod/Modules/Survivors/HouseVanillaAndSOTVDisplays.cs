/*
 * Adds item display rules to House for one base-game item and one equipment, and for one Survivors
 * of the Void equipment, each through CreateItemDisplaySafe with a display prefab loaded by name.
 * Every placement parents its prefab to one named bone with no offset, no rotation and unit scale.
 */
using RoR2;
using UnityEngine;

namespace HouseMod.Modules.Survivors
{
    public static partial class House
    {
        internal static void SetUpVanillaDisplays()
        {
            // A ParentedPrefab rule attaches a copy of the display prefab to the given bone, so it
            // follows that bone's movement.
            CreateItemDisplaySafe("Soldier's Syringe", RoR2Content.Items.Syringe, ItemDisplays.LoadDisplay("DisplaySyringe"), new IDRPlacementInfo[] {
                new IDRPlacementInfo
                {
                    boneName = "Chest",
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    localPos = Vector3.zero,
                    localAngles = Vector3.zero,
                    localScale = Vector3.one
                }
            });

            CreateItemDisplaySafe("Glowing Meteorite", RoR2Content.Equipment.Meteor, ItemDisplays.LoadDisplay("DisplayMeteor"), new IDRPlacementInfo[] {
                new IDRPlacementInfo
                {
                    boneName = "Hat",
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    localPos = Vector3.zero,
                    localAngles = Vector3.zero,
                    localScale = Vector3.one
                }
            });
        }

        internal static void SetUpSOTVDisplays()
        {
            // The void elite display comes from the DLC1 content, so this is kept apart from the
            // base-game displays.
            CreateItemDisplaySafe("Void Affix", DLC1Content.Equipment.EliteVoidEquipment, ItemDisplays.LoadDisplay("DisplayAffixVoid"), new IDRPlacementInfo[] {
                new IDRPlacementInfo
                {
                    boneName = "Head",
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    localPos = Vector3.zero,
                    localAngles = Vector3.zero,
                    localScale = Vector3.one
                }
            });
        }
    }
}
