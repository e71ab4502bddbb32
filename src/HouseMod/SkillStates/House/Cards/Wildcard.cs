/*
 * Runs one of many random effects when the card activates. In OnEnter the authority rolls an
 * effect category from 0 to 2 and a bottled-effect index from 0 to 3. Both values are synced
 * through OnSerialize and OnDeserialize, so OnActivate dispatches the same branch on each
 * instance. Category 0 runs on the server only: it buffs, harms or heals random bodies, summons a
 * random creature, or transforms the caster. Category 1 runs on the authority only: it rebuilds
 * the deck, fills the cylinder with one shot type, or queues a random card combo. Category 2
 * spawns the wild room, changes stage, warps or fires an equipment action.
 */
using EntityStates;
using HouseMod.Modules;
using HouseMod.SkillStates.House.TheGame;
using OrographicGambitBaseMod.Modules;
using OrographicGambitBaseMod.Modules.Components;
using R2API.Networking.Interfaces;
using RoR2;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Networking;

namespace HouseMod.SkillStates.House.Cards
{
    internal class Wildcard : BaseCardSkill
    {
        /// <summary>
        /// Entries follow the order BottledEffects matches against EffectrollBottle; the four named
        /// entries line up with the Next(4) roll in OnEnter.
        /// </summary>
        private enum BottledEffectsList
        {
            Wildroom,
            RandomStage,
            Warp,
            BottledChaos,
            Length
        }
        /// <summary>
        /// Both rolls start outside their ranges, so an instance that never received them falls
        /// into the default branches, which log or post a failure message.
        /// </summary>
        private int EffectTypeRoll = 7;
        private int EffectrollBottle = 999;

        /// <summary>
        /// Builds the pool RandomStage picks from by looking up each scene by name; each call makes
        /// a new array.
        /// </summary>
        public static SceneDef[] ValidScenes()
        {
            return new SceneDef[]
            {
                SceneCatalog.GetSceneDefFromSceneName("ancientloft"),
                SceneCatalog.GetSceneDefFromSceneName("arena"),
                SceneCatalog.GetSceneDefFromSceneName("blackbeach"),
                SceneCatalog.GetSceneDefFromSceneName("blackbeach2"),
                SceneCatalog.GetSceneDefFromSceneName("dampcavesimple"),
                SceneCatalog.GetSceneDefFromSceneName("foggyswamp"),
                SceneCatalog.GetSceneDefFromSceneName("frozenwall"),
                SceneCatalog.GetSceneDefFromSceneName("golemplains"),
                SceneCatalog.GetSceneDefFromSceneName("golemplains2"),
                SceneCatalog.GetSceneDefFromSceneName("goolake"),
                SceneCatalog.GetSceneDefFromSceneName("rootjungle"),
                SceneCatalog.GetSceneDefFromSceneName("shipgraveyard"),
                SceneCatalog.GetSceneDefFromSceneName("skymeadow"),
                SceneCatalog.GetSceneDefFromSceneName("snowyforest"),
                SceneCatalog.GetSceneDefFromSceneName("sulfurpools"),
                SceneCatalog.GetSceneDefFromSceneName("wispgraveyard"),

                SceneCatalog.GetSceneDefFromSceneName("artifactworld"),
                SceneCatalog.GetSceneDefFromSceneName("bazaar"),
                SceneCatalog.GetSceneDefFromSceneName("goldshores"),
            };
        }

        public override void OnEnter()
        {
            // Set before base.OnEnter so the base class sees them; the activation visual and sound
            // are assigned afterward.
            cardTypeActivationVFX = Assets.RandomCardActivation;
            cardSweepVFX = Assets.CardSweepRandom;
            base.OnEnter();
            cardActivationVFX = Assets.VFXcardWildCard;
            cardActivationSFX = "HouseCard_Wildcard";

            // Only the authority rolls; OnSerialize carries both values to the other instances.
            if (isAuthority)
            {
                EffectTypeRoll = passiveManager.random.Next(3);
                EffectrollBottle = passiveManager.random.Next(4); //wildroom is 0% base chance, need to manually roll it
                // On April Fools the rolls are overridden to the bottled branch with index 0.
                if (Seasons.isAprilFools)
                {
                    EffectTypeRoll = 2;//always do bottled effects, these are actually unique and will always work
                    EffectrollBottle = 0;//wildroom
                }
            }
        }

        public override void OnActivate()
        {
            base.OnActivate();
            // Dispatches on the synced category roll; each branch makes its own server or
            // authority check inside.
            switch (EffectTypeRoll)
            {
                default:
                    Debug.LogError("[HouseError] Wildcard didn't roll for EffectType?");
                    break;
                case 0:
                    TrueRandom();
                    break;
                case 1:
                    HouseSpecific();
                    break;
                case 2:
                    BottledEffects();
                    break;
            }
        }

        private void TrueRandom()
        {
            // Server only, since the branches spawn objects, deal damage and change the caster's
            // body.
            if (NetworkServer.active)
            {
                System.Random random = passiveManager.random;
                switch (random.Next(3))
                {
                    default:
                        Chat.AddMessage("WildMagicTrueRandomFailed");
                        break;
                    case 0:
                        RandomTargetEffect(random);
                        break;
                    case 1:
                        RandomSummonEffect(random);
                        break;
                    case 2:
                        RandomTransformEffect(random);
                        break;
                }
            }
        }//units on the field are affected, or new units are spawned in. yeah it can be broken

        /// <summary>
        /// effectedTargets carries the running count across recursive calls; the first call starts
        /// it at 0.
        /// </summary>
        private void RandomTargetEffect(System.Random random, int effectedTargets = 0)
        {
            bool effectFunctioned = false;
            List<HurtBox> targetList = new List<HurtBox>();
            // Picks a group with equal chance. The first is the caster alone, which also adds 5 to
            // the count. The second is each non-player body on the player team, kept with a 1 in 2
            // chance. The third is each monster, lunar and void body, each kept with a 1 in 2
            // chance.
            switch (random.Next(3))
            {
                default:
                    Chat.AddMessage("RandomTargetEffectFailed");
                    break;
                case 0:
                    targetList.Add(characterBody.mainHurtBox);
                    effectedTargets += 5;
                    break;
                case 1:
                    ReadOnlyCollection<TeamComponent> teamMembers = TeamComponent.GetTeamMembers(TeamIndex.Player);
                    foreach (TeamComponent teamComponent in teamMembers)
                    {
                        if (!teamComponent.body.isPlayerControlled && random.Next(2) == 0)
                        {
                            targetList.Add(teamComponent.body.mainHurtBox);
                        }
                    }
                    break;
                case 2:
                    ReadOnlyCollection<TeamComponent> monster = TeamComponent.GetTeamMembers(TeamIndex.Monster);
                    ReadOnlyCollection<TeamComponent> lunar = TeamComponent.GetTeamMembers(TeamIndex.Lunar);
                    ReadOnlyCollection<TeamComponent> voidTeam = TeamComponent.GetTeamMembers(TeamIndex.Void);
                    foreach (TeamComponent component in monster)
                    {
                        if (random.Next(2) == 0)
                        {
                            targetList.Add(component.body.mainHurtBox);
                        }
                    }
                    foreach (TeamComponent component in lunar)
                    {
                        if (random.Next(2) == 0)
                        {
                            targetList.Add(component.body.mainHurtBox);
                        }
                    }
                    foreach (TeamComponent component in voidTeam)
                    {
                        if (random.Next(2) == 0)
                        {
                            targetList.Add(component.body.mainHurtBox);
                        }
                    }
                    break;
            }
            // In the caster-only group the caster ends up listed twice. An empty list gains only
            // the caster and so holds one entry.
            if (targetList.Count < 2) { targetList.Add(characterBody.mainHurtBox); }//there is ALWAYS a least 2 targets, to ensure buffing and debuffing doesn't cancel out completely


            // 0 heals, 1 damages, and 2 does neither, leaving only the buff rolls to make the
            // effect count.
            int rolledEffect = random.Next(3);
            // 0 to 10 times the caster's damage. With damageStat 12 and a roll of 4 the amount is
            // 48, used as either the heal or the damage.
            float dmgInt = random.Next(11) * damageStat;
            DamageInfo dmgInfo = new DamageInfo
            {
                damage = dmgInt,
                attacker = gameObject,
                inflictor = gameObject,
                crit = false,
                damageType = DamageTypeCombo.Generic,
                damageColorIndex = DamageColorIndex.Default,
                procCoefficient = 0f
            };

            // Half the time, 1 to 5 buff definitions are drawn from the whole catalog, duplicates
            // allowed, and every target gets all of them.
            bool buffDurationGrantedBuff = random.Next(2) == 0;
            List<BuffDef> buffList = new List<BuffDef>();
            if (buffDurationGrantedBuff)
            {
                int r = random.Next(5) + 1;//grant 1-5 random buffs.
                for (int i = 0; i < r; i++)
                {
                    buffList.Add(BuffCatalog.buffDefs[random.Next(BuffCatalog.buffDefs.Length)]);
                }
            }

            // Half the time, each of five stat pairs rolls once: a third for the buff, a third for
            // the debuff, a third for neither, with 0 to 99 stacks. A stack roll of 0 adds
            // nothing.
            bool buffDurationStackBuffs = random.Next(2) == 0;
            int greenArmorUp = 0;
            int yellowArmorDown = 0;
            int greenAS = 0;
            int yellowAS = 0;
            int greenDMG = 0;
            int yellowDMG = 0;
            int greenMS = 0;
            int yellowMS = 0;
            int greenREGEN = 0;
            int yellowREGEN = 0;
            if (buffDurationStackBuffs)
            {
                switch (random.Next(3)) // spread 3 available stacks through the stat options randomly, this is where there's some cool lucky helpful synergies
                {
                    case 0:
                        greenArmorUp = random.Next(100);
                        break;
                    case 1:
                        yellowArmorDown = random.Next(100);
                        break;
                }
                switch (random.Next(3))
                {
                    case 0:
                        greenAS = random.Next(100);
                        break;
                    case 1:
                        yellowAS = random.Next(100);
                        break;
                }
                switch (random.Next(3))
                {
                    case 0:
                        greenDMG = random.Next(100);
                        break;
                    case 1:
                        yellowDMG = random.Next(100);
                        break;
                }
                switch (random.Next(3))
                {
                    case 0:
                        greenMS = random.Next(100);
                        break;
                    case 1:
                        yellowMS = random.Next(100);
                        break;
                }
                switch (random.Next(3))
                {
                    case 0:
                        greenREGEN = random.Next(100);
                        break;
                    case 1:
                        yellowREGEN = random.Next(100);
                        break;
                }
            }//im using the current house cards as the template because i like them, and these are way easier to buff than debuff

            // 10 to 69 seconds, shared by every timed buff in this call.
            float buffDuration = random.Next(60) + 10;
            foreach (HurtBox hurtBox in targetList)
            {
                // This local shadows the field, so inside the loop characterBody is the target's
                // body, not the caster's.
                CharacterBody characterBody = hurtBox.healthComponent.body;
                // Every list entry counts, including a duplicate of the caster.
                effectedTargets++;
                EffectManager.SpawnEffect(Assets.VFXcardWildCard, new EffectData()
                {
                    origin = characterBody.footPosition,
                    rootObject = characterBody.gameObject,
                    rotation = characterBody.transform.rotation,
                    scale = 1f
                }, transmit: true);

                switch (rolledEffect)
                {
                    case 0:
                        hurtBox.healthComponent.Heal(dmgInt,new ProcChainMask());
                        effectFunctioned = true;
                        break;
                    case 1:
                        dmgInfo.position = hurtBox.transform.position;
                        hurtBox.healthComponent.TakeDamage(dmgInfo);
                        effectFunctioned = true;
                        break;
                }

                if (buffDurationGrantedBuff)
                {
                    foreach (BuffDef buff in buffList)
                    {
                        characterBody.AddTimedBuff(buff, buffDuration);
                        effectFunctioned = true;
                    }
                }

                if (buffDurationStackBuffs)
                {
                    // Debuffs go only to targets on a different team from the caster, or to the
                    // caster itself; the buffs below go to every target.
                    effectFunctioned = true;
                    //debuff
                    if (hurtBox.teamIndex != teamComponent.teamIndex || hurtBox.healthComponent == healthComponent)//ENSURES SELF INFLICT DEBUFF
                    {
                        
                        if (yellowArmorDown > 0)
                        {
                            AddStackedTimedBuff(characterBody, Buffs.ArmorDown, buffDuration, yellowArmorDown);
                        }
                        if (yellowAS > 0)
                        {
                            AddStackedTimedBuff(characterBody, Buffs.ASDown, buffDuration, yellowAS);
                        }
                        if (yellowDMG > 0)
                        {
                            AddStackedTimedBuff(characterBody, Buffs.DamageDown, buffDuration, yellowDMG);
                        }
                        if (yellowMS > 0)
                        {
                            AddStackedTimedBuff(characterBody, Buffs.MSDown, buffDuration, yellowMS);
                        }
                        if (yellowREGEN > 0)
                        {
                            AddStackedTimedBuff(characterBody, Buffs.RegenDown, buffDuration, yellowREGEN);
                        }
                    }
                    //buff
                    if (greenArmorUp > 0)
                    {
                        AddStackedTimedBuff(characterBody, Buffs.ArmorUp, buffDuration, greenArmorUp);
                    }
                    if (greenAS > 0)
                    {
                        AddStackedTimedBuff(characterBody, Buffs.ASUp, buffDuration, greenAS);
                    }
                    if (greenDMG > 0)
                    {
                        AddStackedTimedBuff(characterBody, Buffs.DamageUp, buffDuration, greenDMG);
                    }
                    if (greenMS > 0)
                    {
                        AddStackedTimedBuff(characterBody, Buffs.MSUp, buffDuration, greenMS);
                    }
                    if (greenREGEN > 0)
                    {
                        AddStackedTimedBuff(characterBody, Buffs.RegenUp, buffDuration, greenREGEN);
                    }
                }
            }

            // Recurses until something was applied and more than 5 entries have been counted. If
            // nothing applied, the count restarts at 0. Example: the caster-only pick counts 5 + 2
            // = 7, so it stops there if an effect applied. A roll of 2 with no buff rolls rerolls
            // from 0.
            if (!effectFunctioned || effectedTargets <= 5)
            {
                RandomTargetEffect(random, effectFunctioned ? effectedTargets : 0);
            }
        }//keeps rolling until more than 5 targets have been affected, or rerolls fresh if nothing happened

        private void RandomSummonEffect(System.Random random)
        {
            // Any AI master prefab in the catalog can be picked.
            GameObject masterPrefab = MasterCatalog.aiMasterPrefabs[random.Next(MasterCatalog.aiMasterPrefabs.Length)].gameObject;
            GameObject summon = UnityEngine.Object.Instantiate(masterPrefab, base.transform.position, Quaternion.identity);
            CharacterMaster masterComp = summon.GetComponent<CharacterMaster>();
            masterComp.teamIndex = (TeamIndex)random.Next(5);//0-neutral, 1-player, 2-monster, 3-lunar, 4-void

            // The summon always gets a random equipment and, half the time, 1 to 10 random items,
            // all set before it is spawned.
            masterComp.inventory.SetEquipmentIndex(EquipmentCatalog.equipmentDefs[random.Next(EquipmentCatalog.equipmentDefs.Length)].equipmentIndex, false);
            if (random.Next(2) == 0)
            {
                int r = random.Next(10) + 1;//add 1-10 items
                for (int i = 0; i < r; i++)
                {
                    masterComp.inventory.GiveItemPermanent(ItemCatalog.allItemDefs[random.Next(ItemCatalog.allItemDefs.Length)].itemIndex, 1);
                }
            }

            // The master is spawned on the network before its body, which appears 5 units in front
            // of the caster.
            NetworkServer.Spawn(summon);
            masterComp.SpawnBody(base.transform.position + (characterBody.transform.forward * 5f), Quaternion.identity);
            CharacterBody summonBody = masterComp.GetBody();

            // Each of five stat pairs has a one-third chance of 1 to 100 permanent buff stacks,
            // one-third of debuff stacks, and one-third of nothing.
            switch (random.Next(3))
            {
                case 0:
                    AddStackedBuff(summonBody, Buffs.ArmorUp, random.Next(100) + 1);
                    break;
                case 1:
                    AddStackedBuff(summonBody, Buffs.ArmorDown, random.Next(100) + 1);
                    break;
            }
            switch (random.Next(3))
            {
                case 0:
                    AddStackedBuff(summonBody, Buffs.ASUp, random.Next(100) + 1);
                    break;
                case 1:
                    AddStackedBuff(summonBody, Buffs.ASDown, random.Next(100) + 1);
                    break;
            }
            switch (random.Next(3))
            {
                case 0:
                    AddStackedBuff(summonBody, Buffs.DamageUp, random.Next(100) + 1);
                    break;
                case 1:
                    AddStackedBuff(summonBody, Buffs.DamageDown, random.Next(100) + 1);
                    break;
            }
            switch (random.Next(3))
            {
                case 0:
                    AddStackedBuff(summonBody, Buffs.MSUp, random.Next(100) + 1);
                    break;
                case 1:
                    AddStackedBuff(summonBody, Buffs.MSDown, random.Next(100) + 1);
                    break;
            }
            switch (random.Next(3))
            {
                case 0:
                    AddStackedBuff(summonBody, Buffs.RegenUp, random.Next(100) + 1);
                    break;
                case 1:
                    AddStackedBuff(summonBody, Buffs.RegenDown, random.Next(100) + 1);
                    break;
            }
        }//spawns a random creature with random items and buffs.

        private void RandomTransformEffect(System.Random random)
        {
            // Uses the body prefab name of a random AI master.
            string bodyName = MasterCatalog.aiMasterPrefabs[random.Next(MasterCatalog.aiMasterPrefabs.Length)].bodyPrefab.name;
            Debug.Log("[HouseMessage] transforming to: " + bodyName);
            characterBody.master.TransformBody(bodyName);
            // Set after the transform, so the master's body prefab is the House prefab again while
            // the caster wears the other body.
            characterBody.master.bodyPrefab = Modules.Survivors.House.characterPrefab;

            // The component goes on the master's object, not the body, and is given the master it
            // works on.
            PolymorphBuffComponent pbc = characterBody.master.gameObject.AddComponent<PolymorphBuffComponent>();
            pbc.master = characterBody.master;
        }//changes class for a while, then the polymorph component handles returning

        private void HouseSpecific()//origin effects
        {
            // Authority only. These branches change the deck and ammo held by passiveManager, or
            // this state's cardCombo.
            if (isAuthority)
            {
                switch (passiveManager.random.Next(3))
                {
                    default:
                        Debug.LogError("[HouseError] Wildcard HouseSpecific failed to roll");
                        break;
                    case 0:
                        RandomizeDeck();
                        break;
                    case 1:
                        ShotsGoBrr();
                        break;
                    case 2:
                        RandomCardActivation();
                        break;
                }
            }
        }

        private void RandomizeDeck()
        {
            // The new deck holds 1 to 99 cards.
            int[] newDeck = new int[passiveManager.random.Next(99) + 1];//at least 1 card (50 is vanilla deck)
            // Half the time each card is rolled on its own; otherwise one card is rolled and fills
            // the whole deck. Next(1, Length - 1) yields 1 to Length - 2, so index 0 and the last
            // index are never chosen.
            if (passiveManager.random.Next(2) == 1)
            {
                Chat.AddMessage("<style=cIsHealing> You have been... Randomized</style>");
                for (int i = newDeck.Length - 1; i >= 0; i--)//truly random (all loss, no ace)
                {
                    newDeck[i] = passiveManager.random.Next(1, HouseCardDefs.cards.Length - 1);
                }
            }
            else
            {
                Chat.AddMessage("<style=cIsHealing> You have been... Synchronized</style>");
                int card = passiveManager.random.Next(1, HouseCardDefs.cards.Length - 1);//synchronized (all same)
                for (int i = newDeck.Length - 1; i >= 0; i--)
                {
                    newDeck[i] = card;
                }
            }

            // The hand is discarded and reshuffled before gameDeck is replaced, and NextHand then
            // draws from the new list.
            passiveManager.DiscardHand();
            passiveManager.reshuffle();
            passiveManager.gameDeck = newDeck.ToList<int>();
            passiveManager.NextHand("Default");
            EffectManager.SpawnEffect(
                LegacyResourcesAPI.Load<GameObject>("Prefabs/Effects/ShrineUseEffect"),
                new EffectData()
                {
                    origin = transform.position,
                    rotation = Quaternion.identity,
                    scale = 1f,
                    color = Color.red
                },
                transmit: true);
        }//lame effect that shuffles the deck

        private void ShotsGoBrr()
        {
            int[] newAmmo = new int[6];
            // Next(Length - 1) gives 0 to Length - 2, so the last shot definition is never picked.
            // All six chambers and the priority shot get the same value.
            int prio = passiveManager.random.Next(HouseShotDefs.shots.Length - 1);
            for (int i = 5; i >= 0; i--)
            {
                newAmmo[i] = prio;
            }

            passiveManager.roulletePriorityShot = prio;
            passiveManager.roulleteAmmo = newAmmo;
            // The HUD is refreshed only for a player-controlled House.
            if(characterBody.isPlayerControlled) { HouseHUDManager.instance.UpdateAmmo(passiveManager.roulletePriorityShot, passiveManager.roulleteAmmo); }

            EffectManager.SpawnEffect(
                LegacyResourcesAPI.Load<GameObject>("Prefabs/Effects/ShrineUseEffect"),
                new EffectData()
                {
                    origin = transform.position,
                    rotation = Quaternion.identity,
                    scale = 1f,
                    color = Color.red
                },
                transmit: true);
            // Grants 60 seconds of CupsBuff and the warcry buff through the authority buff calls.
            characterBody.AddTimedBuffAuthority(Buffs.CupsBuff.buffIndex, 60f);
            characterBody.AddTimedBuffAuthority(RoR2Content.Buffs.TeamWarCry.buffIndex, 60f);
        }//ante_up + ready,set,go basically. could feel unbalancing with backup mag i guess

        private void RandomCardActivation()
        {
            // Replaces this state's cardCombo with 3 to 29 cards, since the upper bound of Next is
            // exclusive. Each card index runs from 1 to Length - 2.
            cardCombo = new int[passiveManager.random.Next(3, 30)];
            for (int i = cardCombo.Length - 1; i >= 0; i--)
            {
                cardCombo[i] = passiveManager.random.Next(1, HouseCardDefs.cards.Length - 1);
            }
        }//chooses 3-30 random activations and shoves em into a combo

        private void BottledEffects()
        {
            System.Random random = passiveManager.random;
            // The case labels cast the enum so they match the integer rolled in OnEnter.
            switch (EffectrollBottle)
            {
                default:
                    Chat.AddMessage("WildMagicBottledFail");
                    break;
                case (int)BottledEffectsList.Wildroom:
                    Wildroom();
                    break;
                case (int)BottledEffectsList.RandomStage:
                    RandomStage(random);
                    break;
                case (int)BottledEffectsList.Warp:
                    Warp(random);
                    break;
                case (int)BottledEffectsList.BottledChaos:
                    RandomEquipment(random);
                    break;
            }
        }

        private void RandomStage(System.Random random)
        {
            if (NetworkServer.active)
            {
                // With more than one network connection, the stage change is replaced by a
                // transformation.
                if (NetworkServer.connections.Count > 1)
                {
                    RandomTransformEffect(random);//gotta just do this cuz monster makes no sense
                }
                else
                {
                    SceneDef[] scenes = ValidScenes();
                    SceneDef scenedef = scenes[random.Next(scenes.Length)];
                    // A scene whose expansion is not enabled triggers a fresh roll by recursion.
                    if (scenedef.requiredExpansion && !Run.instance.IsExpansionEnabled(scenedef.requiredExpansion))
                    {
                        RandomStage(random);
                    }
                    else
                    {
                        // For the artifact world, 1 time in 25 only a chat message is added.
                        // Otherwise a trial artifact is set from the catalog, never its last
                        // entry. The stage advances in both cases.
                        if (scenedef == SceneCatalog.GetSceneDefFromSceneName("artifactworld"))
                        {
                            if (random.Next(25) == 0)
                            {
                                Chat.AddMessage(":)");
                            }
                            else
                            {
                                ArtifactTrialMissionController.trialArtifact = ArtifactCatalog.artifactDefs[random.Next(ArtifactCatalog.artifactDefs.Length - 1)];
                            }
                        }
                        Stage.instance.BeginAdvanceStage(scenedef);
                    }
                }
            }
        }//similar code to house, but skips the need for stages cleared or anything (this will punish players on stage 3+)

        private void Warp(System.Random random)
        {
            // Picks any ground node in the current scene with equal chance.
            RoR2.Navigation.NodeGraph.Node[] nodes = SceneInfo.instance.groundNodes.nodes;
            Vector3 position = nodes[random.Next(nodes.Length)].position;
            TeleportHelper.TeleportBody(characterBody, position, true);
            GameObject teleportEffectPrefab = Run.instance.GetTeleportEffectPrefab(characterBody.gameObject);
            if (teleportEffectPrefab)
            {
                EffectManager.SimpleEffect(teleportEffectPrefab, position, Quaternion.identity, transmit: true);
            }
        }//teleports to a directly random grounded node

        private void RandomEquipment(System.Random random)
        {
            // Runs the action of any equipment definition through the caster's equipment slot.
            characterBody.equipmentSlot.PerformEquipmentAction(EquipmentCatalog.equipmentDefs[random.Next(EquipmentCatalog.equipmentDefs.Length)]);
        }//fires a random equipment's effect without equipping it

        private void Wildroom()
        {
            Debug.Log("[HouseMessage] Wildroom Start");
            // Only one wild room is kept: the first call spawns it on the server, and later calls
            // raise its madness.
            if (!WildRoom.instance)
            {
                if (NetworkServer.active)
                {
                    var madness = UnityEngine.Object.Instantiate(Assets.WildRoomVFX, transform.position, transform.rotation);
                    NetworkServer.Spawn(madness);
                }
            }
            else
            {
                WildRoom.instance.MadnessUp();
            }

        }//spawns the wild room, or raises its madness if one already exists

        /// <summary>
        /// Writes the category and then the bottled index after the base data; OnDeserialize must
        /// read them in the same order.
        /// </summary>
        public override void OnSerialize(NetworkWriter writer)
        {
            base.OnSerialize(writer);
            writer.Write(EffectTypeRoll);
            writer.Write(EffectrollBottle);
        }
        public override void OnDeserialize(NetworkReader reader)
        {
            base.OnDeserialize(reader);
            EffectTypeRoll = reader.ReadInt32();
            EffectrollBottle = reader.ReadInt32();
        }

        /// <summary>
        /// Adds one timed stack per loop pass and passes 50 as AddTimedBuff's maximum stack count,
        /// so requests above 50 stacks go through that cap.
        /// </summary>
        private void AddStackedTimedBuff(CharacterBody characterBody, BuffDef buffDef, float duration, int stacks)
        {
            for (int i = 0; i < stacks; i++)
            {
                characterBody.AddTimedBuff(buffDef,duration, 50);
            }//im pretty sure this is the cleanest, one liners are stupid hard to write without long text or some static that trims the same number through the same buff(they can only be named differently to be a unique buffindex)
        }

        /// <summary>
        /// Adds one stack per pass with no duration, so this class never removes these stacks.
        /// </summary>
        private void AddStackedBuff(CharacterBody characterBody, BuffDef buffDef, int stacks)
        {
            for (int i = 0; i < stacks; i++)
            {
                characterBody.AddBuff(buffDef);//no duration makes it broken
            }
        }
    }//several stat/group changes
}
