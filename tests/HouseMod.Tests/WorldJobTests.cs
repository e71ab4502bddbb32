/*
 * Integration tests that run the mod inside a simulated game host. Each test starts a run through
 * Game.StartRun, drives it with network messages, buffs, skill presses, IL manipulators or scene
 * changes, advances simulated time with Engine.Step or Engine.Run, and then asserts on HUD text,
 * buffs, scene or damage. The xUnit collection keeps these tests from running in parallel, since
 * they share static HUD managers, run state and plugin flags. Tests that change a global flag put
 * it back in a finally block so later tests start clean.
 */
using System.Linq;
using HouseMod.Modules;
using HouseMod.SkillStates.House;
using HouseMod.SkillStates.House.TheGame;
using Mono.Cecil;
using Mono.Cecil.Cil;
using MonoMod.Cil;
using R2API.Networking;
using R2API.Networking.Interfaces;
using RoR2;
using UnityEngine;
using Xunit;

namespace HouseMod.Tests
{
    [Collection("game")]
    public class WorldJobTests
    {
        /// <summary>
        /// Sends a wildroom message to clients carrying a fixed roll index, so each test chooses
        /// which wheel outcome is played.
        /// </summary>
        private static void SpinWildroom(int roll) => new WildRoomNetworkComponent { WildRoomRoll = roll }.Send(NetworkDestination.Clients);

        [Fact]
        public void WildroomSpinsTheReceivedRollAndPlaysItTwoSecondsLater()
        {
            // The wildroom needs one engine step after being summoned before its madness level
            // shows on the HUD.
            Game.StartRun();
            ArtifactOfWildroom.SummonArtifactWildroom();
            Engine.Step();
            Assert.Equal("2", HouseGlobalHUDManager.WildMadnessLevel.text);

            // Roll 0 appears on the wheel at once, but its effect is delayed: the level is still 2
            // at 1.5 seconds and becomes 3 by 2.2 seconds.
            SpinWildroom(0);
            Assert.Equal("Increase Madness", HouseGlobalHUDManager.WildWheel[2].text);
            Engine.Run(1.5f);
            Assert.Equal("2", HouseGlobalHUDManager.WildMadnessLevel.text);
            Engine.Run(0.7f);
            Assert.Equal("3", HouseGlobalHUDManager.WildMadnessLevel.text);
        }

        [Fact]
        public void MadnessDownWaitsForFiveRollsThenEndsTheWildroomAtZero()
        {
            Game.StartRun();
            ArtifactOfWildroom.SummonArtifactWildroom();
            Engine.Step();
            SpinWildroom(1);
            Assert.Equal("Increase Madness", HouseGlobalHUDManager.WildWheel[2].text);
            // Four more rolls of 5 are sent without advancing time, which brings the wildroom's
            // received rolls to five.
            for (int i = 0; i < 4; i++) SpinWildroom(5);
            // Each of the two rolls gets 2.1 seconds, enough to pass the delay before it plays.
            // Starting from level 2, this ends at 0, and the wildroom instance is then gone.
            for (int i = 0; i < 2; i++)
            {
                SpinWildroom(1);
                Engine.Run(2.1f);
            }
            Assert.Equal("0", HouseGlobalHUDManager.WildMadnessLevel.text);
            Assert.False(WildRoom.instance);
        }

        [Fact]
        public void EveryWildroomEffectPlaysWithoutError()
        {
            // Rolls 0 to 23 are each played in a fresh run with two enemies, so effects that act
            // on enemies have targets.
            for (int roll = 0; roll < 24; roll++)
            {
                if (roll == 18) continue; //the end of the list, not an effect
                Game.StartRun(enemies: 2);
                ArtifactOfWildroom.SummonArtifactWildroom();
                Engine.Step();
                // Five warm-up rolls come first, matching the roll count the madness-down test
                // waits for. Errors are cleared just before the roll under test, so only that
                // roll's errors are counted.
                for (int i = 0; i < 5; i++) SpinWildroom(5);
                Engine.errors.Clear();
                SpinWildroom(roll);
                Engine.Run(2.5f);
                Assert.Empty(Engine.errors);
            }
        }

        [Fact]
        public void WildroomsTemporaryArtifactNeverEnablesABannedOne()
        {
            Game.StartRun();
            // Command and Sacrifice are switched on before the wildroom exists, so the
            // temporary-artifact effect starts from a run that already has artifacts enabled.
            foreach (var artifact in new[] { RoR2Content.Artifacts.Command, RoR2Content.Artifacts.Sacrifice })
                RunArtifactManager.instance.SetArtifactEnabledServer(artifact, true);
            ArtifactOfWildroom.SummonArtifactWildroom();
            Engine.Step();
            for (int i = 0; i < 5; i++) SpinWildroom(5);
            // Thirty plays of roll 8 give the temporary-artifact effect many chances to pick from
            // the artifact list.
            for (int i = 0; i < 30; i++)
            {
                SpinWildroom(8);
                Engine.Run(2.1f);
            }
            var banned = new[] { RoR2Content.Artifacts.Glass, RoR2Content.Artifacts.ShadowClone, RoR2Content.Artifacts.TeamDeath };
            // The assertion passes only if none of the three listed artifacts is enabled after all
            // thirty plays.
            Assert.DoesNotContain(banned, RunArtifactManager.instance.IsArtifactEnabled);
        }

        [Fact]
        public void WildroomAmbryMovesTheRunToTheArtifactWorldWithHousesHud()
        {
            Game.StartRun(enemies: 2);
            ArtifactOfWildroom.SummonArtifactWildroom();
            Engine.Step();
            // A monster is captured before the roll, so the test can later check that the stage
            // change destroyed it. A destroyed Unity object compares as false.
            var enemy = CharacterBody.instancesList.First(b => b.teamComponent.teamIndex == TeamIndex.Monster);
            SpinWildroom(19);
            Engine.Run(3f);
            Assert.Equal("artifactworld", Stage.instance.sceneDef.cachedName);
            Assert.False(enemy);
            var hand = Game.Manager(GameHost.player.GetBody()).handCards;
            // After the move, the HUD's first card tooltip must match the first card in the
            // player's hand, which shows the HUD was rebuilt for the new scene.
            Assert.Equal(HouseCardDefs.cards[hand[0]].name, HouseHUDManager.CardTooltips[0].tooltipName);
        }

        [Fact]
        public void ArtifactOfWildroomSummonsAnImmutableWildroomOnEachStage()
        {
            Game.StartRun();
            // The artifact is enabled globally and switched off in finally; otherwise every later
            // stage in this collection would spawn a wildroom.
            RunArtifactManager.instance.SetArtifactEnabledServer(ArtifactOfWildroom.artifactOfWildroom, true);
            try
            {
                GameHost.StartStage(SceneCatalog.GetSceneDefFromSceneName("blackbeach"));
                Assert.True(WildRoom.instance && WildRoom.instance.immutable);
                GameHost.StartStage(SceneCatalog.GetSceneDefFromSceneName("snowyforest"));
                Assert.True(WildRoom.instance && WildRoom.instance.immutable);
            }
            finally
            {
                RunArtifactManager.instance.SetArtifactEnabledServer(ArtifactOfWildroom.artifactOfWildroom, false);
            }
        }

        [Fact]
        public void StatHookAppliesSpadesAnteAndTabulaRasa()
        {
            var house = Game.StartRun();
            house.AddTimedBuff(Buffs.Spadesbuff, 10f);
            // Spadesbuff alone multiplies move speed by 1.4; the comparison uses three decimal
            // places.
            Assert.Equal(house.baseMoveSpeed * 1.4f, house.moveSpeed, 3);
            house.ClearTimedBuffs(Buffs.Spadesbuff);
            // Four Ante stacks together give 1.2 times move speed, +0.2 attack speed and 5 less
            // armor.
            for (int i = 0; i < 4; i++) house.AddTimedBuff(Buffs.Ante, 60f);
            Assert.Equal(house.baseMoveSpeed * 1.2f, house.moveSpeed, 3);
            Assert.Equal(house.baseAttackSpeed + 0.2f, house.attackSpeed, 3);
            Assert.Equal(house.baseArmor - 5f, house.armor);
            house.AddTimedBuff(Buffs.DamageUp, 10f);
            // Tabula Rasa is added while DamageUp and the 60-second Ante stacks are still active.
            // Damage and move speed then read exactly their base values, so it cancels those
            // bonuses.
            house.AddTimedBuff(Buffs.TabulaRasa, 10f);
            Assert.Equal(house.baseDamage, house.damage);
            Assert.Equal(house.baseMoveSpeed, house.moveSpeed);
        }

        [Fact]
        public void SelfDamageHookBranchesPastTheHealthCheckWhereItFindsIt()
        {
            // Builds a six-instruction body: a float local, this, a call to fullCombinedHealth,
            // times 0.9, then a blt.un to a ret. A second, empty context shows what happens when
            // the pattern is absent.
            Game.Load();
            var module = ModuleDefinition.CreateModule("Game", ModuleKind.Dll);
            var healthComponent = new TypeReference("RoR2", "HealthComponent", module, module);
            var getter = new MethodReference("get_fullCombinedHealth", module.TypeSystem.Single, healthComponent) { HasThis = true };
            var il = new ILContext();
            il.Instrs.AddRange(new[] { Instruction.Create(OpCodes.Ldloc, new VariableDefinition(module.TypeSystem.Single)), Instruction.Create(OpCodes.Ldarg_0),
                Instruction.Create(OpCodes.Call, getter), Instruction.Create(OpCodes.Ldc_R4, 0.9f), Instruction.Create(OpCodes.Mul), Instruction.Create(OpCodes.Blt_Un, Instruction.Create(OpCodes.Ret)) });
            var untouched = new ILContext();

            // Every IL manipulator registered on HealthComponent is applied to both contexts.
            foreach (var manipulator in IL.RoR2.HealthComponent.manipulators) { manipulator(il); manipulator(untouched); }

            // Where the pattern is found, the body grows from 6 to 10 instructions and now begins
            // with ldarg.0. The empty body is left unchanged instead of failing.
            Assert.Equal(10, il.Instrs.Count);
            Assert.Equal(OpCodes.Ldarg_0, il.Instrs[0].OpCode);
            Assert.Empty(untouched.Instrs);
        }

        [Fact]
        public void DeathRagdollsHouseAndRemovesTheBodyAfterFourSeconds()
        {
            var house = Game.StartRun();
            var model = house.GetComponent<ModelLocator>().modelTransform;
            // The ragdoll is active within 0.1 seconds. The body still exists at 3.6 seconds and
            // is removed by 4.6 seconds.
            house.healthComponent.Suicide();
            Engine.Run(0.1f);
            Assert.True(model.GetComponent<RagdollController>().ragdolling);
            Engine.Run(3.5f);
            Assert.True(house);
            Engine.Run(1f);
            Assert.False(house);
        }

        [Fact]
        public void RussianRouletteDeathPlaysItsAnimationInsteadOfTheRagdoll()
        {
            var house = Game.StartRun();
            var model = house.GetComponent<ModelLocator>().modelTransform;
            // The flag must be set before the kill so the death path plays the roulette animation
            // and skips the ragdoll.
            Game.Manager(house).RussianRouletteDeath = true;
            house.healthComponent.Suicide();
            Engine.Run(0.1f);
            Assert.False(model.GetComponent<RagdollController>().ragdolling);
            Assert.Contains("House2RRDeath", model.GetComponent<Animator>().playing.Values);
        }

        [Fact]
        public void EachScepterPickedUpAddsAnAncientAceToTheDrawPile()
        {
            var house = Game.StartRun();
            var manager = Game.Manager(house);
            // The count of card 35 is taken first, because the starting deck may already hold
            // some.
            int aces = manager.gameDeck.Count(c => c == 35);
            house.inventory.GiveItemPermanent(AncientScepter.ItemBase<AncientScepter.AncientScepterItem>.instance.ItemDef, 2);
            Assert.Equal(aces + 2, manager.gameDeck.Count(c => c == 35));
            // Holding the scepter also renames the special skill.
            Assert.Equal("ShuffleArts: Ouroboros", Language.GetString(house.skillLocator.special.skillNameToken));
        }

        [Fact]
        public void EmotePlaysEmoteWeaponOnTheWeaponLayerAndBufferEmptyAfter()
        {
            var house = Game.StartRun();
            var animator = house.GetComponent<ModelLocator>().modelTransform.GetComponent<Animator>();
            // Exactly one BoneMapper must exist on the body, so the emote is bound to a single
            // skeleton.
            Assert.Single(house.GetComponentsInChildren<BoneMapper>());
            EmotesAPI.CustomEmotesAPI.PlayAnimation("Dance", house);
            // Layer 8 of the animator plays EmoteWeapon during an emote and returns to BufferEmpty
            // once the emote is set to none.
            Assert.Equal("EmoteWeapon", animator.playing[8]);
            EmotesAPI.CustomEmotesAPI.PlayAnimation("none", house);
            Assert.Equal("BufferEmpty", animator.playing[8]);
        }

        [Fact]
        public void KingKombatArenaWaitingAreaHidesTheHouseHud()
        {
            var house = Game.StartRun();
            // The arena game-mode flag is switched on so the HUD checks the waiting area, and it
            // is reset in finally.
            KingKombatArena.KingKombatArenaMainPlugin.s_GAME_MODE_ACTIVE = true;
            try
            {
                KingKombatArena.KingKombatArenaMainPlugin.waitingArea.Add(house.gameObject);
                Engine.Step();
                // An x scale of 0 hides the hotbar. After the player leaves the waiting area, the
                // scale returns to the configured hudScale.
                Assert.Equal(0f, HouseHUDManager.HouseHotbar.localScale.x);
                KingKombatArena.KingKombatArenaMainPlugin.waitingArea.Remove(house.gameObject);
                Engine.Step();
                Assert.Equal(Config.hudScale.Value, HouseHUDManager.HouseHotbar.localScale.x);
            }
            finally
            {
                KingKombatArena.KingKombatArenaMainPlugin.s_GAME_MODE_ACTIVE = false;
            }
        }

        [Fact]
        public void AnAuspiciousPlayerAlwaysWinsTheWholeJackpot()
        {
            // The check gives different answers for two neighbouring IDs.
            Assert.True(Auspicious.IsSteamIDAuspicious(76561198000000002));
            Assert.False(Auspicious.IsSteamIDAuspicious(76561198000000003));
            var house = Game.StartRun(deck: 1);
            var manager = Game.Manager(house);
            // Both flags are set at once and cleared in finally, before the assertions run, so a
            // failed assertion cannot leave them on.
            Auspicious.IsAuspiciousEnabled = Auspicious.isLocalPlayerAuspicious = true;
            try
            {
                // Card 5 is placed in the first hand slot, and the secondary skill plays it.
                manager.handCards[0] = 5;
                GameHost.Press(house.skillLocator.secondary);
                Engine.Run(0.5f);
            }
            finally
            {
                Auspicious.IsAuspiciousEnabled = Auspicious.isLocalPlayerAuspicious = false;
            }
            Assert.True(house.master.money > 0);
            Assert.True(house.HasBuff(Buffs.Spadesbuff));
            // The jackpot result shows up as money, the Spades buff and a roulette priority-shot
            // value of 4.
            Assert.Equal(4, manager.roulletePriorityShot);
        }

        [Fact]
        public void DoppelgangerFightsWithItsOwnDeckAtReducedPotency()
        {
            var house = Game.StartRun(enemies: 0);
            // The doppelganger spawns 8 units ahead and gets 0.6 seconds to initialise before its
            // manager is read.
            var doppelganger = GameHost.SpawnMonster("HouseMonsterMaster", new Vector3(0, 0, 8f)).GetBody();
            Engine.Run(0.6f);
            var manager = Game.Manager(doppelganger);
            // NotSame confirms that the doppelganger holds its own deck list rather than the
            // player's.
            Assert.NotSame(Game.Manager(house).gameDeck, manager.gameDeck);
            // The deck, hand and chambers are set to card 0 and ammo 1, so its attacks use a known
            // card.
            manager.gameDeck = manager.gameDeck.Select(card => 0).ToList();
            manager.handCards = new[] { 0, 0, 0 };
            manager.roulleteAmmo = new[] { 1, 1, 1, 1, 1, 1 };
            var hits = new System.Collections.Generic.List<float>();
            // Only damage dealt by the doppelganger is recorded. The handler is removed afterwards
            // so it cannot affect later tests.
            System.Action<DamageReport> record = report => { if (report.attackerBody == doppelganger) hits.Add(report.damageInfo.damage); };
            GlobalEventManager.onServerDamageDealt += record;
            Engine.Run(4f);
            GlobalEventManager.onServerDamageDealt -= record;
            Assert.NotEmpty(hits);
            // Every hit must land between 0.01 and 30% of a standard shot's damage, with a 0.01
            // tolerance at the top.
            Assert.All(hits, damage => Assert.InRange(damage, 0.01f, StandardShotDamage(doppelganger) * 0.3f + 0.01f));
        }

        /// <summary>
        /// Standard-shot damage is the shot's base coefficient times the body's current damage
        /// stat.
        /// </summary>
        private static float StandardShotDamage(CharacterBody body) => SkillStates.House.Shots.StandardShot.BaseDamage * body.damage;
    }
}
