/*
 * Builds a lookup of item display prefabs keyed by lowercase name by scanning the Commando body's
 * display rule set, then serves those prefabs by name. PopulateDisplays must run before
 * LoadDisplay, which otherwise finds nothing and returns null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HouseMod.Modules
{
    static class ItemDisplays
    {
        /// <summary>
        /// Keys are lowercased prefab names, and the first prefab seen under a name is kept while
        /// later duplicates are ignored.
        /// </summary>
        private static Dictionary<string, GameObject> itemDisplayPrefabs = new Dictionary<string, GameObject>();

        internal static void PopulateDisplays()
        {
            var itemDisplayRuleSet = RoR2.LegacyResourcesAPI.Load<GameObject>("Prefabs/CharacterBodies/CommandoBody").GetComponent<RoR2.ModelLocator>().modelTransform.GetComponent<RoR2.CharacterModel>().itemDisplayRuleSet;

            var keyAssetRuleGroups = itemDisplayRuleSet.keyAssetRuleGroups;

            for (int i = 0; i < keyAssetRuleGroups.Length; i++)
            {
                var displayRuleGroup = keyAssetRuleGroups[i].displayRuleGroup;

                var rules = displayRuleGroup.rules;

                for (int j = 0; j < rules.Length; j++)
                {
                    var displayPrefab = rules[j].followerPrefab;

                    if (displayPrefab)
                    {
                        var name = displayPrefab.name?.ToLower();

                        if (!itemDisplayPrefabs.ContainsKey(name))
                        {
                            itemDisplayPrefabs[name] = displayPrefab;
                        }
                    }
                }
            }
        }

        internal static GameObject LoadDisplay(string name)
        {
            // Lookups lowercase the requested name, so matching ignores case, and a missing key or
            // a destroyed prefab both yield null.
            if (itemDisplayPrefabs.ContainsKey(name.ToLower()))
            {
                if (itemDisplayPrefabs[name.ToLower()]) return itemDisplayPrefabs[name.ToLower()];
            }

            return null;
        }
    }
}
