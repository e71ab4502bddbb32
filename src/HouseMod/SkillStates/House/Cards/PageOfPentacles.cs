/*
 * Implements a card that spends Ante stacks to summon temporary allied minions, on the server
 * only. The number of stacks spent decides what appears. A full 15 stacks spawns a random survivor
 * under AI control. Zero stacks spawns one lunar exploder. Any count in between spawns a lunar
 * golem at 10 or more stacks, plus exploders paid for with the rest. Every minion receives
 * HealthDecay items so that it dies off over time. SpawnMonster finds a nearby ground position,
 * then creates and networks each minion as a minion of the user's master.
 */
using EntityStates;
using UnityEngine.Networking;
using UnityEngine;
using HouseMod.SkillStates.House.TheGame;
using RoR2;
using System;
using R2API;
using R2API.Networking.Interfaces;

namespace HouseMod.SkillStates.House.Cards
{
    class PageOfPentacles : BaseCardSkill
    {
        /// <summary>
        /// The stack count needed for the survivor outcome. It also caps how many stacks the card
        /// reads.
        /// </summary>
        public static int AnteCostMax = 15;
        /// <summary>
        /// The stack count that buys a golem. A quarter of it, which is 2 by integer division, is
        /// the price of one exploder.
        /// </summary>
        public static int AnteCostGolem = 10;
        public static int SurvivorDuration = 60;
        public static int GolemDuration = 45;
        public static int ExploderDuration = 25;

        public override void OnEnter()
        {
            cardTypeActivationVFX = Modules.Assets.PositiveCardActivation;
            cardSweepVFX = Modules.Assets.CardSweepPositive;
            base.OnEnter();

            cardActivationVFX = HouseMod.Modules.Assets.VFXcardHearts;
            cardActivationSFX = "HouseCard_Heart";
        }
        public override void OnActivate()
        {
            base.OnActivate();
            if (NetworkServer.active)
            {
                int currentStackOfAnte = base.characterBody.GetBuffCount(Modules.Buffs.Ante);
                int anteCost = Mathf.Min(currentStackOfAnte, AnteCostMax);
                Modules.Buffs.RemoveStacksOfAnte(base.characterBody, AnteCostMax);

                // The survivor branch is taken only when the capped count equals the maximum
                // exactly. The survivor is picked at random from every SurvivorCatalog entry,
                // using the passive manager's random source.
                if (anteCost == AnteCostMax)
                {
                    GameObject bodyObject = SurvivorCatalog.survivorDefs[passiveManager.random.Next(SurvivorCatalog.survivorDefs.Length)].bodyPrefab;
                    CharacterBody survivorBody = bodyObject.GetComponent<CharacterBody>();
                    if (survivorBody == null)
                    {
                        Debug.LogError("Error 1");
                        return;
                    }
                    MasterCatalog.MasterIndex masterIndex = MasterCatalog.FindAiMasterIndexForBody(survivorBody.bodyIndex);
                    GameObject masterPrefab = MasterCatalog.GetMasterPrefab(masterIndex);
                    if (masterPrefab == null)
                    {
                        Debug.LogError("Error 3");
                        return;
                    }
                    CharacterMaster cm = SpawnMonster(masterPrefab);
                    cm.inventory.GiveItemPermanent(RoR2Content.Items.HealthDecay, SurvivorDuration);
                }
                else if (anteCost == 0)
                {
                    CharacterMaster cm = SpawnMonster("LunarExploderMaster");
                    cm.inventory.GiveItemPermanent(RoR2Content.Items.HealthDecay, 10); //10s, as if you used the last yellow or any red ante
                }
                else
                {
                    // Counts of 11 to 14 are capped to 10 here, so every count from 10 upward is
                    // handled as the golem case.
                    anteCost = Mathf.Min(anteCost, AnteCostGolem);

                    if (anteCost == AnteCostGolem)
                    {
                        // The golem costs AnteCostGolem/4 = 2 stacks, so 10 stacks leave 8 for
                        // exploders.
                        anteCost -= Mathf.FloorToInt(AnteCostGolem / 4);

                        CharacterMaster cm = SpawnMonster("LunarGolemMaster");
                        cm.inventory.GiveItemPermanent(RoR2Content.Items.HealthDecay, GolemDuration);
                    }
                    // Both divisions by AnteCostGolem / 4 are integer divisions, giving 2. With 8
                    // stacks this makes 4 exploders and 0 leftovers. With 5 stacks it makes 2
                    // exploders and 1 leftover, and the leftover adds a third exploder to the
                    // loop.
                    int exploderCount = Mathf.FloorToInt(anteCost / (AnteCostGolem / 4));
                    int leftovers = anteCost % Mathf.CeilToInt(AnteCostGolem / 4);

                    for (int i = 0; i < exploderCount + (leftovers > 0 ? 1 : 0); i++)
                    {
                        // Only the extra leftover exploder, at index exploderCount, gets a shorter
                        // life: leftovers × (25/2 = 12). With 1 leftover that is 12, or 17 after
                        // the added 5.
                        int timeAmount = i == exploderCount ? leftovers * Mathf.CeilToInt(ExploderDuration / (AnteCostGolem / 4)) : ExploderDuration;
                        // With 1 stack there are no full exploders, so the single leftover
                        // exploder gets the full 25 rather than 12.
                        timeAmount = exploderCount == 0 ? ExploderDuration : timeAmount;
                        CharacterMaster cm = SpawnMonster("LunarExploderMaster");
                        cm.inventory.GiveItemPermanent(RoR2Content.Items.HealthDecay, timeAmount + 5); //additional 5 seconds to be sure, no reason
                    }
                }
            }
        }

        /// <summary>
        /// Looks up a master prefab by name and spawns it through the overload below.
        /// </summary>
        private CharacterMaster SpawnMonster(string masterPrefabString)
        {
            return SpawnMonster(MasterCatalog.FindMasterPrefab(masterPrefabString));
        }

        /// <summary>
        /// Creates a temporary ground spawn card for a human-sized hull and asks the director to
        /// place its helper prefab 5 to 25 units from the user. The position chosen is the one the
        /// minion spawns at.
        /// </summary>
        private CharacterMaster SpawnMonster(GameObject masterPrefab)
        {
            SpawnCard spawnCard = ScriptableObject.CreateInstance<SpawnCard>();
            spawnCard.hullSize = HullClassification.Human;
            spawnCard.nodeGraphType = RoR2.Navigation.MapNodeGroup.GraphType.Ground;
            spawnCard.prefab = LegacyResourcesAPI.Load<GameObject>("SpawnCards/HelperPrefab");

            GameObject placeholder = DirectorCore.instance.TrySpawnObject(new DirectorSpawnRequest(
                spawnCard,
                new DirectorPlacementRule
                {
                    placementMode = DirectorPlacementRule.PlacementMode.Approximate,
                    minDistance = 5f,
                    maxDistance = 25f,
                    position = base.characterBody.transform.position
                },
                RoR2Application.rng
            ));

            // If placement fails, the minion spawns at the user's feet instead. The placeholder
            // and the spawn card are destroyed in either case, because they only served to find
            // the position.
            Vector3 spawnPos = placeholder ? placeholder.transform.position : (base.characterBody.footPosition);
            UnityEngine.Object.Destroy(placeholder);
            UnityEngine.Object.Destroy(spawnCard);

            GameObject minion = UnityEngine.Object.Instantiate(masterPrefab, spawnPos, Quaternion.identity);
            CharacterMaster component = minion.GetComponent<CharacterMaster>();
            component.teamIndex = base.characterBody.teamComponent.teamIndex;
            // Team and owner are set before NetworkServer.Spawn, so the values are in place when
            // the master is networked. The body is spawned only after the master exists on the
            // network.
            component.minionOwnership.SetOwner(characterBody.master);
            NetworkServer.Spawn(minion);
            component.SpawnBody(spawnPos, Quaternion.identity);
            return component;
        }
    }
}
