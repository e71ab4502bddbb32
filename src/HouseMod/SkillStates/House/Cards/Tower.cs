/*
 * Makes the Tower the negative card: it sets negative activation and sweep effects, and when
 * activated on the server it rolls one punishment. In single-player, or when the
 * TowerInMultiplayer option is off, a player-controlled caster gets a hostile spawn or a stage
 * detonation. Otherwise the caster alone gets a polymorph, long debuffs or death. Each spawn
 * follows one pattern: the director places a throwaway helper object to find a ground position,
 * the helper is destroyed, and a monster master is instantiated there, given a team and items,
 * network-spawned and then asked to spawn its body.
 */
using HouseMod.SkillStates.House.TheGame;
using R2API.Networking.Interfaces;
using RoR2;
using RoR2.Networking;
using System;
using UnityEngine;
using UnityEngine.Networking;

namespace HouseMod.SkillStates.House.Cards
{
    class Tower : BaseCardSkill
    {
        public override void OnEnter()
        {
            // The type effects are set before base.OnEnter, and the card's own effect and sound
            // after it. This is the same order the other cards use.
            cardTypeActivationVFX = Modules.Assets.NegativeCardActivation;
            cardSweepVFX = Modules.Assets.CardSweepNegative;
            base.OnEnter();
            cardActivationVFX = Modules.Assets.VFXcardTower;
            cardActivationSFX = "HouseCard_Tower";

        }

        public override void OnActivate()
        {
            base.OnActivate();
            // The effects below spawn networked objects or change bodies and buffs, so they run
            // only where a server is active. Elsewhere only base.OnActivate runs.
            if (NetworkServer.active)
            {
                // The condition reads as (option off OR at most one connection) AND
                // player-controlled. Example: with the option on and three connections, the
                // multiplayer list is used. With the option off and three connections, a player
                // caster gets the single-player list. A caster that isn't player-controlled always
                // gets the multiplayer list.
                if (((!Modules.Config.TowerInMultiplayer.Value) || NetworkServer.connections.Count <= 1) && characterBody.isPlayerControlled)
                    SingleplayerEffects();
                else
                    MultiplayerEffects();

            }
        }

        /// <summary>
        /// Length is not an effect; it counts the five entries above it and bounds the draw. A new
        /// effect goes before Length and needs its own case in the switch.
        /// </summary>
        private enum singleplayerEffectList
        {
            TheWorm,
            Mitchel,
            StageDetonator,
            Neighbourhood,
            VoidSwarm,
            Length,
        }

        private void SingleplayerEffects()
        {
            // Next is given 5, so the draw is meant to land on 0 to 4, with one case each. Any
            // other value only logs an error, and no effect happens.
            switch (passiveManager.random.Next((int)singleplayerEffectList.Length))
            {
                default:
                    Debug.LogError("[HouseError] Tower result was ouside the bounds of the list");
                    break;
                case (int)singleplayerEffectList.TheWorm:
                    TheWorm();
                    break;
                case (int)singleplayerEffectList.Mitchel:
                    Mitchel();
                    break;
                case (int)singleplayerEffectList.StageDetonator:
                    StageDetonator();
                    break;
                case (int)singleplayerEffectList.Neighbourhood:
                    TheNeighbourhood();
                    break;
                case (int)singleplayerEffectList.VoidSwarm:
                    VoidSwarm();
                    break;
            }
        }

        void TheWorm()
        {
            // The spawn card carries only a hull size, the ground node graph and the helper
            // prefab. The director uses it to place the helper 25 to 50 units from the caster, and
            // the helper serves only as a position probe.
            var instanceData = ScriptableObject.CreateInstance<SpawnCard>();
            // We need to change some of the card's probs so this thing spawns properly
            instanceData.hullSize = HullClassification.Human;
            instanceData.nodeGraphType = RoR2.Navigation.MapNodeGroup.GraphType.Ground;
            instanceData.prefab = LegacyResourcesAPI.Load<GameObject>("SpawnCards/HelperPrefab");
            GameObject instance = DirectorCore.instance.TrySpawnObject(new DirectorSpawnRequest(instanceData, new DirectorPlacementRule
            {
                placementMode = DirectorPlacementRule.PlacementMode.Approximate,
                minDistance = 25f,
                maxDistance = 50f,
                position = characterBody.transform.position,
            }, RoR2Application.rng));



            // If the director found no spot, instance is null and the worm appears at the caster's
            // feet. Otherwise the helper is destroyed right after its position is read.
            var SpawnPosition = instance ? instance.transform.position : characterBody.footPosition; //give it somewhere to spawn
            if (instance)
                Destroy(instance);
            else
                Debug.LogWarning("[HouseError] could not find suitable Location for Tower Monster");


            GameObject monsterMaster = MasterCatalog.FindMasterPrefab("ElectricWormMaster");
            GameObject monster = UnityEngine.Object.Instantiate<GameObject>(monsterMaster, SpawnPosition, Quaternion.identity);
            CharacterMaster monsterCharMaster = monster.GetComponent<CharacterMaster>();
            // A caster on the Player team makes a Monster-team worm; a caster on any other team
            // makes it Neutral.
            monsterCharMaster.teamIndex = base.teamComponent.teamIndex == TeamIndex.Player ? TeamIndex.Monster : TeamIndex.Neutral; //make sure this things on the monsters side
            monsterCharMaster.inventory.SetEquipmentIndex(RoR2Content.Equipment.AffixPoison.equipmentIndex);         //give it the affix poison
            monsterCharMaster.inventory.GiveItemPermanent(RoR2Content.Items.InvadingDoppelganger);                  //give it doppleganger
            monsterCharMaster.inventory.GiveItemPermanent(RoR2Content.Items.CutHp, 5);                              //five stage item mult
            monsterCharMaster.inventory.GiveItemPermanent(RoR2Content.Items.BoostDamage, 10 * 3);
            monsterCharMaster.isBoss = true;
            // The master is configured first, then network-spawned, and only then asked to create
            // its body at the probed position. This way the body is created after the team and
            // inventory above are set.
            NetworkServer.Spawn(monster);                                                                           //summon the monster
            monsterCharMaster.SpawnBody(SpawnPosition, Quaternion.identity);                                        //spawn the body at the location

        }

        /// <summary>
        /// Follows the same probe-and-spawn pattern as TheWorm, but with a Golem-sized hull and a
        /// much wider range of 50 to 5000 units. This spawn gets two CutHp stacks, no equipment and
        /// no boss flag.
        /// </summary>
        void Mitchel()
        {
            var instanceData = ScriptableObject.CreateInstance<SpawnCard>();
            // We need to change some of the card's probs so this thing spawns properly
            instanceData.hullSize = HullClassification.Golem;
            instanceData.nodeGraphType = RoR2.Navigation.MapNodeGroup.GraphType.Ground;
            instanceData.prefab = LegacyResourcesAPI.Load<GameObject>("SpawnCards/HelperPrefab");
            GameObject instance = DirectorCore.instance.TrySpawnObject(new DirectorSpawnRequest(instanceData, new DirectorPlacementRule
            {
                placementMode = DirectorPlacementRule.PlacementMode.Approximate,
                minDistance = 50f,
                maxDistance = 5000f,
                position = characterBody.transform.position,
            }, RoR2Application.rng));



            var SpawnPosition = instance ? instance.transform.position : characterBody.footPosition; //give it somewhere to spawn
            if (instance)
                Destroy(instance);
            else
                Debug.LogWarning("[HouseError] could not find suitable Location for Tower Monster");


            GameObject monsterMaster = MasterCatalog.FindMasterPrefab("BrotherHurtMaster");
            GameObject monster = UnityEngine.Object.Instantiate<GameObject>(monsterMaster, SpawnPosition, Quaternion.identity);
            CharacterMaster monsterCharMaster = monster.GetComponent<CharacterMaster>();
            monsterCharMaster.teamIndex = base.teamComponent.teamIndex == TeamIndex.Player ? TeamIndex.Monster : TeamIndex.Neutral; //make sure this things on the monsters side
            monsterCharMaster.inventory.GiveItemPermanent(RoR2Content.Items.InvadingDoppelganger);                  //give it doppleganger
            monsterCharMaster.inventory.GiveItemPermanent(RoR2Content.Items.CutHp, 2);                              //two stage item mult
            NetworkServer.Spawn(monster);                                                                           //summon the monster
            monsterCharMaster.SpawnBody(SpawnPosition, Quaternion.identity);                                        //spawn the body at the location

        }
        void TheNeighbourhood()
        {
            // The caster's permanent item total is read once, before the loop, and each of the
            // five spawns gets that many random items. Example: a caster holding 12 stacks yields
            // five monsters with 12 each, 60 in all.
            var itemCount = characterBody.master.inventory.permanentItemStacks.GetTotalItemStacks();
            // Each pass builds its own spawn card and probe. The five monsters therefore land at
            // separately chosen spots 50 to 5000 units away, and each falls back to the caster's
            // feet if its probe fails.
            for (int i = 5; i > 0; i--)
            {
                var instanceData = ScriptableObject.CreateInstance<SpawnCard>();
                // We need to change some of the card's probs so this thing spawns properly
                instanceData.hullSize = HullClassification.Human;
                instanceData.nodeGraphType = RoR2.Navigation.MapNodeGroup.GraphType.Ground;
                instanceData.prefab = LegacyResourcesAPI.Load<GameObject>("SpawnCards/HelperPrefab");
                GameObject instance = DirectorCore.instance.TrySpawnObject(new DirectorSpawnRequest(instanceData, new DirectorPlacementRule
                {
                    placementMode = DirectorPlacementRule.PlacementMode.Approximate,
                    minDistance = 50f,
                    maxDistance = 5000f,
                    position = characterBody.transform.position,
                }, RoR2Application.rng));



                var SpawnPosition = instance ? instance.transform.position : characterBody.footPosition; //give it somewhere to spawn
                if (instance)
                    Destroy(instance);
                else
                    Debug.LogWarning("[HouseError] could not find suitable Location for Tower Monster");

                GameObject monsterMaster = MasterCatalog.FindMasterPrefab("HouseMonsterMaster");
                GameObject monster = UnityEngine.Object.Instantiate<GameObject>(monsterMaster, SpawnPosition, Quaternion.identity);
                CharacterMaster monsterCharMaster = monster.GetComponent<CharacterMaster>();
                monsterCharMaster.teamIndex = base.teamComponent.teamIndex == TeamIndex.Player ? TeamIndex.Monster : TeamIndex.Neutral; //make sure this things on the monsters side
                monsterCharMaster.inventory.GiveItemPermanent(RoR2Content.Items.InvadingDoppelganger);                  //give it doppleganger
                monsterCharMaster.inventory.GiveRandomItems(itemCount, true, true);
                monsterCharMaster.isBoss = true;
                NetworkServer.Spawn(monster);                                                                           //summon the monster
                monsterCharMaster.SpawnBody(SpawnPosition, Quaternion.identity);                                        //spawn the body at the location
            }
        }
        void StageDetonator()
        {
            // While no StageDetonate instance exists, a message carrying this state's position and
            // rotation is sent to clients. If one already exists, the roll becomes TheWorm, so a
            // repeat roll spawns the worm instead of sending the message again.
            if (!StageDetonate.instance)
                new StageDetonateNetworkComponent { pos = this.transform.position, rot = this.transform.rotation }.Send(R2API.Networking.NetworkDestination.Clients);
            else
                TheWorm();
        }

        void VoidSwarm()
        {
            // Thirty infestors are placed one by one, each with its own probe anywhere from 0 to
            // 5000 units out. Afterwards, a single boss crab with a BeetleQueen-sized hull is
            // placed the same way.
            for (int i = 30; i > 0; i--)
            {

                var instanceData = ScriptableObject.CreateInstance<SpawnCard>();
                // We need to change some of the card's probs so this thing spawns properly
                instanceData.hullSize = HullClassification.Human;
                instanceData.nodeGraphType = RoR2.Navigation.MapNodeGroup.GraphType.Ground;
                instanceData.prefab = LegacyResourcesAPI.Load<GameObject>("SpawnCards/HelperPrefab");
                GameObject instance = DirectorCore.instance.TrySpawnObject(new DirectorSpawnRequest(instanceData, new DirectorPlacementRule
                {
                    placementMode = DirectorPlacementRule.PlacementMode.Approximate,
                    minDistance = 0f,
                    maxDistance = 5000f,
                    position = characterBody.transform.position,
                }, RoR2Application.rng));



                var SpawnPosition = instance ? instance.transform.position : characterBody.footPosition; //give it somewhere to spawn
                // Each spawn point, whether probed or the fallback, is raised 20 units, so the
                // monster starts above the found node rather than on it.
                SpawnPosition += new Vector3(0f, 20f, 0f);
                if (instance)
                    Destroy(instance);
                else
                    Debug.LogWarning("[HouseError] could not find suitable Location for Tower Monster");

                GameObject monsterMaster = MasterCatalog.FindMasterPrefab("VoidInfestorMaster");
                GameObject monster = UnityEngine.Object.Instantiate<GameObject>(monsterMaster, SpawnPosition, Quaternion.identity);
                CharacterMaster monsterCharMaster = monster.GetComponent<CharacterMaster>();
                // Unlike the other spawns, the team here is Void no matter which team the caster
                // is on.
                monsterCharMaster.teamIndex = TeamIndex.Void; //make sure this thing is on the void team
                monsterCharMaster.inventory.SetEquipmentIndex(RoR2Content.Equipment.AffixRed.equipmentIndex);         //give it the affix red
                monsterCharMaster.inventory.GiveItemPermanent(RoR2Content.Items.InvadingDoppelganger);                  //give it doppleganger
                NetworkServer.Spawn(monster);                                                                           //summon the monster
                monsterCharMaster.SpawnBody(SpawnPosition, Quaternion.identity);                                        //spawn the body at the location
            }

            //spawn the crab now

            var instanceData2 = ScriptableObject.CreateInstance<SpawnCard>();
            // We need to change some of the card's probs so this thing spawns properly
            instanceData2.hullSize = HullClassification.BeetleQueen;
            instanceData2.nodeGraphType = RoR2.Navigation.MapNodeGroup.GraphType.Ground;
            instanceData2.prefab = LegacyResourcesAPI.Load<GameObject>("SpawnCards/HelperPrefab");
            GameObject instance2 = DirectorCore.instance.TrySpawnObject(new DirectorSpawnRequest(instanceData2, new DirectorPlacementRule
            {
                placementMode = DirectorPlacementRule.PlacementMode.Approximate,
                minDistance = 0f,
                maxDistance = 5000f,
                position = characterBody.transform.position,
            }, RoR2Application.rng));



            var SpawnPosition2 = instance2 ? instance2.transform.position : characterBody.footPosition; //give it somewhere to spawn
            // The crab's point gets the same 20-unit lift as the infestors.
            SpawnPosition2 += new Vector3(0f, 20f, 0f);
            if (instance2)
                Destroy(instance2);
            else
                Debug.LogWarning("[HouseError] could not find suitable Location for Tower Monster");

            GameObject monsterMaster2 = MasterCatalog.FindMasterPrefab("MiniVoidRaidCrabMasterBase");
            GameObject monster2 = UnityEngine.Object.Instantiate<GameObject>(monsterMaster2, SpawnPosition2, Quaternion.identity);
            CharacterMaster monsterCharMaster2 = monster2.GetComponent<CharacterMaster>();
            monsterCharMaster2.teamIndex = TeamIndex.Void; //make sure this thing is on the void team
            // A newly added Inventory component is assigned to the master before any equipment or
            // items are given, so the calls below go to this new component.
            monsterCharMaster2.inventory = monster2.AddComponent<Inventory>(); //set up its inventory
            monsterCharMaster2.inventory.SetEquipmentIndex(RoR2Content.Equipment.AffixWhite.equipmentIndex);         //give it the affix white
            monsterCharMaster2.inventory.GiveItemPermanent(RoR2Content.Items.InvadingDoppelganger);                  //give it doppleganger
            monsterCharMaster2.isBoss = true;
            NetworkServer.Spawn(monster2);                                                                           //summon the monster
            monsterCharMaster2.SpawnBody(SpawnPosition2, Quaternion.identity);                                        //spawn the body at the location
            
        }

        /// <summary>
        /// Uses the same pattern with a 0 to 5000 unit range and a 20-unit lift. It spawns the
        /// construct master with meteor equipment, 10 AutoCastEquipment stacks and 150 BoostDamage
        /// stacks, and marks it as a boss.
        /// </summary>
        void TheTowerItself()
        {
            var instanceData = ScriptableObject.CreateInstance<SpawnCard>();
            // We need to change some of the card's probs so this thing spawns properly
            instanceData.hullSize = HullClassification.Human;
            instanceData.nodeGraphType = RoR2.Navigation.MapNodeGroup.GraphType.Ground;
            instanceData.prefab = LegacyResourcesAPI.Load<GameObject>("SpawnCards/HelperPrefab");
            GameObject instance = DirectorCore.instance.TrySpawnObject(new DirectorSpawnRequest(instanceData, new DirectorPlacementRule
            {
                placementMode = DirectorPlacementRule.PlacementMode.Approximate,
                minDistance = 0f,
                maxDistance = 5000f,
                position = characterBody.transform.position,
            }, RoR2Application.rng));



            var SpawnPosition = instance ? instance.transform.position : characterBody.footPosition; //give it somewhere to spawn
            SpawnPosition += new Vector3(0f, 20f, 0f);
            if (instance)
                Destroy(instance);
            else
                Debug.LogWarning("[HouseError] could not find suitable Location for Tower Monster");


            GameObject monsterMaster = MasterCatalog.FindMasterPrefab("MajorConstructMaster");
            GameObject monster = UnityEngine.Object.Instantiate<GameObject>(monsterMaster, SpawnPosition, Quaternion.identity);
            CharacterMaster monsterCharMaster = monster.GetComponent<CharacterMaster>();
            monsterCharMaster.teamIndex = base.teamComponent.teamIndex == TeamIndex.Player ? TeamIndex.Monster : TeamIndex.Neutral; //make sure this things on the monsters side
            monsterCharMaster.inventory.SetEquipmentIndex(RoR2Content.Equipment.Meteor.equipmentIndex);         //give it the meteor
            monsterCharMaster.inventory.GiveItemPermanent(RoR2Content.Items.InvadingDoppelganger);                  //give it doppleganger


            monsterCharMaster.inventory.GiveItemPermanent(RoR2Content.Items.AutoCastEquipment, 1 * 10);
            monsterCharMaster.inventory.GiveItemPermanent(RoR2Content.Items.BoostDamage, 5 * 30);

            monsterCharMaster.isBoss = true;
            // These two lines write to the CharacterBody on the master's body prefab, not to a
            // spawned body. They run before SpawnBody, so the body created next carries the "The
            // Tower" name token and an added EquipmentSlot.
            monsterCharMaster.bodyPrefab.GetComponent<CharacterBody>().baseNameToken = "The Tower";
            monsterCharMaster.bodyPrefab.GetComponent<CharacterBody>().equipmentSlot = monsterCharMaster.bodyPrefab.AddComponent<EquipmentSlot>();

            NetworkServer.Spawn(monster);                                                                           //summon the monster
            monsterCharMaster.SpawnBody(SpawnPosition, Quaternion.identity);                                        //spawn the body at the location
        }

        /// <summary>
        /// As in the single-player list, Length is the count of effects (4) and serves as the bound
        /// for the draw.
        /// </summary>
        private enum multiplayerEffectList
        {
            Polymorph,
            NoHeal,
            Tonic,
            Death,
            Length
        }
        private void MultiplayerEffects()
        {
            // The draw is meant to land on 0 to 3, and each effect acts on the caster's own body
            // or master. A value outside that range only logs an error.
            switch (passiveManager.random.Next((int)multiplayerEffectList.Length))
            {
                default:
                    Debug.LogError("[HouseError] Tower result was ouside the bounds of the list");
                    break;
                case (int)multiplayerEffectList.Polymorph:
                    PermaPolymorph();
                    break;
                case (int)multiplayerEffectList.NoHeal:
                    PermaNoHeal();
                    break;
                case (int)multiplayerEffectList.Tonic:
                    TonicAfflictor();
                    break;
                case (int)multiplayerEffectList.Death:
                    TowerHappyFunTimes();
                    break;
            }
        }
        void PermaPolymorph()
        {
            string body;
            // Next(3) covers cases 0 to 2, choosing one of three bodies. The default branch
            // repeats case 0 so that body is definitely assigned before it is logged and used.
            switch (passiveManager.random.Next(3)){
                default:
                    body = "GipBody";
                    break; 
                case 0:
                    body = "GipBody";
                    break;
                case 1:
                    body = "LemurianBody";
                    break;
                case 2:
                    body = "HermitCrabBody";
                    break;
            }
            

            Debug.Log("[HouseMessage] transforming to: " + body);
            // TransformBody swaps the current body for the chosen one. bodyPrefab is then set back
            // to the House prefab, so any body the master spawns afterwards uses the House prefab
            // rather than the polymorph form.
            characterBody.master.TransformBody(body);

            //restore their core body
            characterBody.master.bodyPrefab = Modules.Survivors.House.characterPrefab;


            // The buff component is attached to the master's object, not to the body, and is given
            // that master and a 120-second duration.
            OrographicGambitBaseMod.Modules.Components.PolymorphBuffComponent polymorph = (characterBody.master.gameObject.AddComponent<OrographicGambitBaseMod.Modules.Components.PolymorphBuffComponent>()); //add the polymorphbuff
            polymorph.master = characterBody.master;
            polymorph.buffDuration = 120f;
        }

        void PermaNoHeal()
        {
            // Both buffs are timed at 120 seconds, so healing stays disabled and the Weak debuff
            // holds for two minutes.
            characterBody.AddTimedBuff(RoR2Content.Buffs.HealingDisabled, 120);
            characterBody.AddTimedBuff(RoR2Content.Buffs.Weak, 120);
        }
        void TonicAfflictor()
        {
            // Each AddTimedBuff call adds one stack, so these loops leave 120 PermanentCurse
            // stacks and 10 BeetleJuice stacks, all timed at 120 seconds.
            for (int i = 120; i > 0; i--)
            {
                characterBody.AddTimedBuff(RoR2Content.Buffs.PermanentCurse, 120);
            }
            for (int i = 10; i > 0; i--)
            {
                characterBody.AddTimedBuff(RoR2Content.Buffs.BeetleJuice, 120);
            }
        }
        void TowerHappyFunTimes()
        {
            // Without a health component there is nothing to kill, so the method logs an error and
            // returns without effect.
            if (!characterBody.healthComponent)
            {
                Debug.LogError("[HouseError] TowerHappyFunTimes could not find HealthComponent");
                return;
            }

            // The caster's own health component ends the body, with this state's gameObject passed
            // in as the killer.
            characterBody.healthComponent.Suicide(gameObject);

        }

        /// <summary>
        /// Both serialization overrides only call the base, so this card adds nothing of its own to
        /// the networked state.
        /// </summary>
        public override void OnSerialize(NetworkWriter writer)
        {
            base.OnSerialize(writer);
        }

        public override void OnDeserialize(NetworkReader reader)
        {
            base.OnDeserialize(reader);
        }
    }
}
