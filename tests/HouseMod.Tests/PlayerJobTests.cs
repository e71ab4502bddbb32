using System;
using System.Collections.Generic;
using System.Linq;
using BepInEx.Configuration;
using HouseMod.Modules;
using HouseMod.Modules.Components;
using HouseMod.SkillStates.House;
using HouseMod.SkillStates.House.Cards;
using HouseMod.SkillStates.House.Shots;
using HouseMod.SkillStates.House.TheGame;
using RoR2;
using RoR2.Projectile;
using RoR2.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace HouseMod.Tests
{
    [Collection("game")]
    public class PlayerJobTests
    {
        /// <summary>The damage the game deals while the action runs, as the server reports it.</summary>
        private static List<DamageReport> Hits(Action action)
        {
            var hits = new List<DamageReport>();
            Action<DamageReport> record = hits.Add;
            GlobalEventManager.onServerDamageDealt += record;
            try { action(); } finally { GlobalEventManager.onServerDamageDealt -= record; }
            return hits;
        }

        private static EntityStateMachine Weapon(CharacterBody body) => EntityStateMachine.FindByCustomName(body.gameObject, "Weapon");

        /// <summary>House with a cylinder of one shot kind fires once at golems (with a full barrier, so every hit lands on a living body).</summary>
        private static (CharacterBody house, List<DamageReport> hits) FireShot(int shot, float seconds, params Vector3[] golems)
        {
            var house = Game.StartRun(enemies: 0);
            foreach (var p in golems) { var golem = GameHost.SpawnMonster("GolemMaster", p).GetBody().healthComponent; golem.AddBarrier(golem.fullBarrier); }
            Game.Manager(house).roulleteAmmo = Enumerable.Repeat(shot, 6).ToArray();
            var hits = Hits(() => { GameHost.Press(house.skillLocator.primary); Engine.Run(seconds); });
            return (house, hits.Where(h => h.attackerBody == house).ToList());
        }

        [Fact]
        public void ConfigEntriesAreBoundWithDefaultsAndTheirChangesTakeEffect()
        {
            Game.StartRun();
            Assert.Equal(19, HousePlugin.instance.Config.Entries.Count);
            Assert.Equal(KeyCode.Alpha1, Config.CardSlot1.Value.MainKey);
            Assert.Equal(-260f, Config.hudPositionX.Value);

            Config.spadesFilterConfig.Value = "bdArmorBoost,bdCloak";
            Assert.Equal(new[] { "bdArmorBoost", "bdCloak" }, SevenOfSpades.filteredBuffs.Select(b => b.name).OrderBy(n => n));
            Config.spadesFilterConfig.Value = Config.spadesDefaultFilter;

            var negative = Config.CardColorNegative.Value;
            Config.CardColorNegative.Value = Color.blue;
            Assert.All(HouseCardDefs.cards.Where(c => c.type == HouseCard.CardType.Negative), c => Assert.Equal(Color.blue, c.color));
            Assert.All(HouseCardDefs.cards.Where(c => c.type == HouseCard.CardType.Positive), c => Assert.Equal(Config.CardColorPositive.Value, c.color));
            Config.CardColorNegative.Value = negative;

            Config.hudPositionY.Value = 50f;
            Config.crosshairScale.Value = 2f;
            Assert.Equal(new Vector2(-260f, 50f), HouseHUDManager.HouseHotbar.anchoredPosition);
            Assert.Equal(2f, HouseHUDManager.HouseCrosshair.localScale.x);
            Config.hudPositionY.Value = 5f;
            Config.crosshairScale.Value = 1f;
        }

        [Fact]
        public void RiskOfOptionsGetsTheModIconAndTheOptions()
        {
            Game.Load();
            Assert.Equal("HouseIcon", RiskOfOptions.ModSettingsManager.modIcon.name);
            var options = RiskOfOptions.ModSettingsManager.options;
            Assert.Equal(17, options.Count);
            Assert.All(options, o => Assert.Contains(o.Entry, HousePlugin.instance.Config.Entries.Values));
        }

        [Fact]
        public void TokensBuildTheDescriptionsFromTheStaticNumbers()
        {
            Game.Load();
            Assert.All(HouseCardDefs.cards.Select(c => c.name).Concat(HouseShotDefs.shots.Skip(1).Select(s => s.name)), t => Assert.NotEqual(t, Language.GetString(t)));
            Assert.Contains("500% damage", Language.GetString("VALRODOR_HOUSE_STANDARDSHOT_DESCRIPTION"));
            Assert.Contains("130% x 16 damage", Language.GetString("VALRODOR_HOUSE_BUCKSHOT_DESCRIPTION"));
            Assert.Contains("2500% damage", Language.GetString("VALRODOR_HOUSE_ACESHOT_DESCRIPTION"));
            Assert.Contains("700% damage", Language.GetString("VALRODOR_HOUSE_CARDARTSSWEEP_DESCRIPTION"));
            Assert.Contains("1/4 chance", Language.GetString("VALRODOR_HOUSE_BULLETARTSQUICKDRAW_DESCRIPTION"));
        }

        [Fact]
        public void ItemDisplaysHoldTheRulesWhosePrefabsExistAndLogTheMissingOnes()
        {
            Game.Load();
            var rules = Game.House.bodyPrefab.GetComponentInChildren<CharacterModel>().itemDisplayRuleSet;
            Assert.Equal("idrsHouse", rules.name);
            var keys = rules.keyAssetRuleGroups.Select(g => g.keyAsset).ToList();
            Assert.Contains(RoR2Content.Items.Syringe, keys);
            Assert.Contains(DLC1Content.Equipment.EliteVoidEquipment, keys);
            Assert.Contains(DLC2Content.Items.DelayedDamage, keys);
            Assert.Contains(DLC3Content.Items.CookedSteak, keys);
            Assert.DoesNotContain(RoR2Content.Equipment.Meteor, keys);
            Assert.Contains(Debug.log, l => l.Contains("the given prefab for ['Glowing Meteorite'] was null"));
            Assert.All(rules.keyAssetRuleGroups, g => Assert.All(g.displayRuleGroup.rules, r => Assert.NotNull(r.followerPrefab)));
        }

        [Fact]
        public void CharacterSelectShowsTheCardsPanelOnlyForHouseAndLightsAHoveredIcon()
        {
            Game.Load();
            var select = GameHost.OpenCharacterSelect(Game.House);
            Engine.Step();
            Assert.Equal("Cards", HouseLoadoutOverview.OverviewButton.text);
            Assert.True(HouseLoadoutOverview.OverviewPanel.activeSelf);
            var locator = HouseLoadoutOverview.OverviewPanel.GetComponent<ChildLocator>();
            var counts = new[] { "Shots", "StandardSpread", "FullHouse", "Tarot" }.Select(g => locator.FindChild(g).GetComponentsInChildren<TooltipComponent>().Length);
            Assert.Equal(new[] { 8, 8, 20, 16 }, counts);
            var icon = locator.FindChild("Shots").GetChild(0);
            Assert.Equal("Standard Shot", icon.GetComponent<TooltipProvider>().titleText);

            var frame = icon.GetChild(0).GetComponent<Image>();
            IPointerEnterHandler button = icon.GetComponent<LoadoutButton>();
            button.OnPointerEnter(new PointerEventData());
            Assert.Equal(1f, frame.color.a);
            ((IPointerExitHandler)button).OnPointerExit(new PointerEventData());
            Assert.Equal(0f, frame.color.a);

            select.SelectSurvivor(RoR2Content.Survivors.Commando);
            Engine.Step();
            Assert.Equal("Overview", HouseLoadoutOverview.OverviewButton.text);
            Assert.False(HouseLoadoutOverview.OverviewPanel.activeSelf);
            UnityEngine.Object.Destroy(select.gameObject);
        }

        [Fact]
        public void HotbarShowsTheHandTheDrawPileCooldownsKeysAndEquipment()
        {
            var house = Game.StartRun();
            var manager = Game.Manager(house);
            Assert.Equal(Vector3.zero, HouseHUDManager.defualtUI.localScale);
            Assert.Equal(new[] { "M1", "M2", "Shift", "R" }, HouseHUDManager.HotbarKeys.Take(4).Select(t => t.text));
            house.inventory.SetEquipmentIndex(RoR2Content.Equipment.Meteor.equipmentIndex);
            manager.handCards[1] = 21; //Hearts

            GameHost.Press(house.skillLocator.utility);
            Engine.Run(1.2f);

            for (int i = 0; i < 3; i++)
            {
                var card = HouseCardDefs.cards[manager.handCards[i]];
                Assert.Equal(card.cardArt, HouseHUDManager.CardArts[i].sprite);
                Assert.Equal(card.cardIcon, HouseHUDManager.HotbarIcons[i + 1].sprite);
                Assert.Equal(Language.GetString(card.name), HouseHUDManager.CardTooltips[i].GetComponent<TooltipProvider>().titleText);
            }
            Assert.Equal(manager.gameDeck.Count.ToString(), HouseHUDManager.DrawPile.text);
            Assert.Equal(new[] { "", "", "5", "", "" }, HouseHUDManager.HotbarCooldown.Select(t => t.text));
            Assert.Equal(Color.grey, HouseHUDManager.HotbarIcons[2].color);
            Assert.Equal(RoR2Content.Equipment.Meteor.nameToken, HouseHUDManager.HotbarTooltips[4].tooltipName);
        }

        [Fact]
        public void CylinderCrosshairShowsTheLoadedShotsAndALargerPriorityShot()
        {
            var house = Game.StartRun(deck: 0);
            var manager = Game.Manager(house);
            manager.handCards[0] = 23; //Spades: the next shot is Piercing
            GameHost.Press(house.skillLocator.secondary);
            Engine.Run(1.2f);

            Assert.Equal(Enumerable.Range(0, 6).Select(i => HouseShotDefs.shots[manager.roulleteAmmo[i]].color), HouseHUDManager.ShotAmmo.Select(s => s.color));
            Assert.Equal(HouseShotDefs.shots[2].color, HouseHUDManager.PrioityShot.color);
            Assert.Equal(1.25f, HouseHUDManager.PrioityShot.transform.localScale.x);

            GameHost.Press(house.skillLocator.primary);
            Engine.Run(0.7f);
            GameHost.Press(house.skillLocator.primary);
            Engine.Step();
            Assert.Equal(1f, HouseHUDManager.PrioityShot.transform.localScale.x);
            Assert.Equal(Color.clear, HouseHUDManager.ShotAmmo[manager.roulleteOrder[0]].color);
        }

        [Fact]
        public void GlobalHudShowsSixWheelTextsAndTheMadnessLevel()
        {
            Game.StartRun();
            Assert.Equal(6, HouseGlobalHUDManager.WildWheel.Length);
            Assert.All(HouseGlobalHUDManager.WildWheel, t => Assert.NotEqual("", t.text));
            ArtifactOfWildroom.SummonArtifactWildroom();
            Engine.Step();
            Assert.Equal("Wildroom", HouseGlobalHUDManager.WildWheel[2].text);
            Assert.Equal("2", HouseGlobalHUDManager.WildMadnessLevel.text);
        }

        [Fact]
        public void BulletArtsEmptyFiresTheCylinderInItsShuffledOrderThenEmptyShots()
        {
            var house = Game.StartRun();
            var manager = Game.Manager(house);
            var ammo = manager.roulleteAmmo = new[] { 1, 2, 3, 4, 5, 6 };
            var order = manager.roulleteOrder.ToArray();
            for (int i = 0; i < 7; i++)
            {
                int expected = i < 6 ? ammo[order[i]] : 0;
                GameHost.Press(house.skillLocator.primary);
                Engine.Step();
                Assert.IsType(HouseShotDefs.shots[expected].skillstate.GetType(), Weapon(house).state);
                Engine.Run(0.7f);
            }
            Assert.All(manager.roulleteAmmo, shot => Assert.Equal(0, shot));
            Assert.Equal(6, manager.roulleteOrderPosition);
        }

        [Fact]
        public void PriorityShotFiresFirstAndCupsFiresARemainingSlotWithoutUsingItUp()
        {
            var house = Game.StartRun();
            var manager = Game.Manager(house);
            manager.roulleteAmmo = new[] { 1, 1, 1, 1, 1, 1 };
            manager.roulletePriorityShot = 6;
            GameHost.Press(house.skillLocator.primary);
            Engine.Step();
            Assert.IsType<BlankShot>(Weapon(house).state);
            Assert.Equal(0, manager.roulletePriorityShot);
            Assert.Equal(0, manager.roulleteOrderPosition);
            Engine.Run(0.7f);

            manager.roulleteOrderPosition = 3;
            foreach (int i in new[] { 0, 1, 2 }) manager.roulleteAmmo[manager.roulleteOrder[i]] = 0;
            foreach (int i in new[] { 3, 4, 5 }) manager.roulleteAmmo[manager.roulleteOrder[i]] = 3;
            var loaded = manager.roulleteAmmo.ToArray();
            house.AddTimedBuff(Buffs.CupsBuff, 3f);
            GameHost.Press(house.skillLocator.primary);
            Engine.Step();
            Assert.IsType<BuckShot>(Weapon(house).state);
            Assert.Equal(loaded, manager.roulleteAmmo);
            Assert.Equal(3, manager.roulleteOrderPosition);
        }

        [Fact]
        public void QuickdrawFiresWeakerFasterStandardShotsOrALoadedShot()
        {
            var house = Game.StartRun(primary: 1);
            var manager = Game.Manager(house);
            manager.roulleteAmmo = new[] { 2, 2, 2, 2, 2, 2 };
            GameHost.Press(house.skillLocator.primary);
            Engine.Step();
            var shot = Assert.IsAssignableFrom<BaseShotSkill>(Weapon(house).state);
            Assert.Equal(0.45f, shot.potency);
            Assert.Equal(0.6f * 0.4f, shot.baseDuration, 4);
            Assert.True(shot is StandardShot && manager.roulleteOrderPosition == 0 || shot is PiercingShot && manager.roulleteOrderPosition == 1);
        }

        [Fact]
        public void QuickdrawAlwaysFiresThePriorityShotAndEmptyShotsOnceTheCylinderIsSpent()
        {
            var house = Game.StartRun(primary: 1);
            var manager = Game.Manager(house);
            manager.roulletePriorityShot = 3;
            GameHost.Press(house.skillLocator.primary);
            Engine.Step();
            Assert.IsType<BuckShot>(Weapon(house).state);
            Engine.Run(0.3f);

            manager.roulleteOrderPosition = 6;
            GameHost.Press(house.skillLocator.primary);
            Engine.Step();
            Assert.IsType<EmptyShot>(Weapon(house).state);
        }

        [Fact]
        public void StandardShotHitsOnlyTheFirstEnemyInLineFor500Percent()
        {
            var (house, hits) = FireShot(1, 0.3f, new Vector3(0, 0, 10), new Vector3(0, 0, 20));
            var hit = Assert.Single(hits);
            Assert.Equal(10f, hit.victimBody.transform.position.z);
            Assert.Equal(5f * house.damage, hit.damageInfo.damage, 3);
        }

        [Fact]
        public void PiercingShotHitsEveryEnemyInLineFor750Percent()
        {
            var (house, hits) = FireShot(2, 0.3f, new Vector3(0, 0, 10), new Vector3(0, 0, 20));
            Assert.Equal(2, hits.Select(h => h.victimBody).Distinct().Count());
            Assert.All(hits, h => Assert.Equal(7.5f * house.damage, h.damageInfo.damage, 3));
        }

        [Fact]
        public void BuckShotFiresSixteenPelletsOf130Percent()
        {
            var (house, hits) = FireShot(3, 0.3f, new Vector3(0, 0, 10));
            Assert.Equal(16, hits.Count);
            Assert.All(hits, h => Assert.Equal(1.3f * house.damage, h.damageInfo.damage, 3));
        }

        [Fact]
        public void ExplosiveShotHurtsEveryEnemyInTheBlastFor500Percent()
        {
            var (house, hits) = FireShot(4, 0.5f, new Vector3(0, 0, 10), new Vector3(4, 0, 10));
            Assert.Equal(2, hits.Select(h => h.victimBody).Distinct().Count());
            Assert.All(hits, h => Assert.Equal(5f * house.damage, h.damageInfo.damage, 3));
        }

        [Fact]
        public void SnakeShotDealsAFifthOfHousesMaxHealthToHouse()
        {
            var (house, hits) = FireShot(5, 0.3f, new Vector3(0, 0, 10));
            var hit = Assert.Single(hits);
            Assert.Equal(house, hit.victimBody);
            Assert.Equal(0.2f * house.healthComponent.fullCombinedHealth, hit.damageInfo.damage, 3);
        }

        [Fact]
        public void MysteryShotFiresARandomProjectileFor450Percent()
        {
            var (house, hits) = FireShot(7, 0.5f, new Vector3(0, 0, 10));
            Assert.Contains(ProjectileManager.instance.fired.Last(), ProjectileCatalog.projectilePrefabs.Select(p => p.name));
            Assert.All(hits, h => Assert.Equal(4.5f * house.damage, h.damageInfo.damage, 3));
            Assert.NotEmpty(hits);
        }

        [Fact]
        public void AceShotChargesThenHitsEveryEnemyBeforeHouseFor2500Percent()
        {
            var (house, early) = FireShot(8, 3.1f, new Vector3(0, 0, 10), new Vector3(0, 0, 60));
            Assert.Empty(early);
            var hits = Hits(() => Engine.Run(0.4f)).Where(h => h.attackerBody == house).ToList();
            Assert.Equal(2, hits.Count);
            Assert.All(hits, h => Assert.Equal(25f * house.damage, h.damageInfo.damage, 3));
        }

        [Fact]
        public void AiControlledHouseFiresAtThirtyPercentPotency()
        {
            var player = Game.StartRun(enemies: 0);
            var ai = GameHost.SpawnMonster("HouseMonsterMaster", new Vector3(0, 0, 10)).GetBody();
            Engine.Run(0.6f);
            Game.Manager(ai).roulleteAmmo = new[] { 1, 1, 1, 1, 1, 1 };
            ai.inputBank.aimDirection = Vector3.back;
            var hits = Hits(() => { GameHost.Press(ai.skillLocator.primary); Engine.Run(0.2f); });
            var hit = Assert.Single(hits, h => h.attackerBody == ai);
            Assert.Equal(player, hit.victimBody);
            Assert.Equal(0.3f * 5f * ai.damage, hit.damageInfo.damage, 3);
        }

        [Fact]
        public void ConfigKeyPlaysTheCardOfItsSlotThroughHouseMain()
        {
            var house = Game.StartRun();
            var manager = Game.Manager(house);
            house.healthComponent.health = 10f;
            manager.handCards[1] = 21; //Hearts
            int drawn = manager.gameDeck.Count;

            Input.Press(Config.CardSlot2.Value.MainKey);
            Engine.Run(1.2f);

            Assert.True(house.healthComponent.health >= 10f + 0.5f * house.healthComponent.fullHealth);
            Assert.Equal(drawn - 3, manager.gameDeck.Count);
            Assert.InRange(house.skillLocator.utility.cooldownRemaining, 4f, 6f);
            Assert.Equal(1, house.skillLocator.secondary.stock);
            Assert.Equal(1, house.skillLocator.special.stock);
        }

        [Fact]
        public void DiscardKeepsNoEtherialOrUsedExhaustCardAndAnEmptyDrawPileReshufflesTheDiscardPile()
        {
            var house = Game.StartRun();
            var manager = Game.Manager(house);
            manager.gameDeck.Clear();
            manager.gameDeckDiscardPile.Clear();
            manager.gameDeckDiscardPile.AddRange(new[] { 22, 23 });
            manager.handCards = new[] { 0, 0, 21 }; //Null is etherial and exhaust: the used one and the other one both go

            GameHost.Press(house.skillLocator.secondary);
            Engine.Run(1.2f);

            Assert.Equal(new[] { 21, 22, 23 }, manager.handCards.OrderBy(c => c));
            Assert.Empty(manager.gameDeck);
            Assert.Empty(manager.gameDeckDiscardPile);
        }

        [Fact]
        public void ReloadStandardLoadsSixStandardShotsWithAtMostTwoFromThePositivePool()
        {
            var house = Game.StartRun();
            var manager = Game.Manager(house);
            manager.roulleteAmmo = new int[6];
            manager.roulleteOrderPosition = 6;
            manager.handCards[0] = 21; //Hearts, a positive card
            GameHost.Press(house.skillLocator.secondary);
            Engine.Run(1.2f);

            Assert.Equal(0, manager.roulleteOrderPosition);
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, manager.roulleteOrder.OrderBy(i => i));
            Assert.True(manager.roulleteAmmo.Count(s => s == 1) >= 4);
            Assert.All(manager.roulleteAmmo.Where(s => s != 1), s => Assert.Contains(s, HouseShotDefs.positiveShots));
        }

        [Fact]
        public void ReloadAllInLoadsSnakeShotsWithUpToFivePositiveOnes()
        {
            var house = Game.StartRun(reload: 1);
            var manager = Game.Manager(house);
            manager.roulleteAmmo = new int[6];
            manager.roulleteOrderPosition = 6;
            manager.handCards[0] = 21;
            GameHost.Press(house.skillLocator.secondary);
            Engine.Run(1.2f);

            Assert.Equal(0, manager.roulleteOrderPosition);
            Assert.Contains(5, manager.roulleteAmmo);
            Assert.All(manager.roulleteAmmo.Where(s => s != 5), s => Assert.Contains(s, HouseShotDefs.positiveShots));
        }

        [Fact]
        public void HopBoostsACardPlayedInTheAirForwards()
        {
            var house = Game.StartRun(cardArt: 0);
            Game.Manager(house).handCards[0] = 21;
            house.characterMotor.velocity = new Vector3(0, 10f, 5f);
            house.characterMotor.isGrounded = false;
            GameHost.Press(house.skillLocator.secondary);
            Engine.Run(0.45f);
            Assert.True(house.characterMotor.velocity.z > 20f, "forward speed " + house.characterMotor.velocity.z);
        }

        [Fact]
        public void SweepHitsTheEnemiesInMeleeFor700PercentAndGivesBarrierPerEnemyHit()
        {
            var house = Game.StartRun(cardArt: 1, enemies: 0);
            GameHost.SpawnMonster("GolemMaster", new Vector3(-1, 0, 3));
            GameHost.SpawnMonster("GolemMaster", new Vector3(1, 0, 3));
            GameHost.SpawnMonster("GolemMaster", new Vector3(0, 0, 12));
            Game.Manager(house).handCards[0] = 21;
            var hits = Hits(() => { GameHost.Press(house.skillLocator.secondary); Engine.Run(0.45f); }).Where(h => h.attackerBody == house).ToList();

            Assert.Equal(2, hits.Count);
            Assert.All(hits, h => Assert.Equal(7f * house.damage, h.damageInfo.damage, 3));
            Assert.InRange(house.healthComponent.barrier, 2 * 0.15f * house.healthComponent.fullCombinedHealth - 1f, 2 * 0.15f * house.healthComponent.fullCombinedHealth);
        }

        [Fact]
        public void HouseStatesOnABodyWithoutThePassiveManagerLogAndReturnToMain()
        {
            Game.StartRun();
            var lemurian = CharacterBody.instancesList.First(b => b.name.StartsWith("LemurianBody"));
            int logged = Debug.log.Count;
            Weapon(lemurian).SetNextState(new BulletArtsEmpty());
            Engine.Step();
            Weapon(lemurian).SetNextState(new UseCard());
            Engine.Step();
            Engine.Step();
            Assert.Equal(2, Debug.log.Skip(logged).Count(l => l.Contains("[HouseError] UseCard could not find passiveManager")));
            Assert.True(Weapon(lemurian).IsInMainState());
        }

        [Fact]
        public void PassiveManagerLogsAndFallsBackWhenTheSkillLocatorIsMissingOrTheArtsAreUnknown()
        {
            Game.StartRun(deck: 1, reload: 1, cardArt: 1, enemies: 0);
            var noLocator = GameHost.SpawnMonster("HouseMonsterMaster", new Vector3(-5, 0, 10)).GetBody();
            UnityEngine.Object.Destroy(noLocator.skillLocator);
            var unknownArts = GameHost.SpawnMonster("HouseMonsterMaster", new Vector3(5, 0, 10)).GetBody();
            var unknown = ScriptableObject.CreateInstance<RoR2.Skills.SkillDef>();
            unknown.skillNameToken = "UNKNOWN_SKILL_NAME";
            foreach (int i in new[] { 2, 3 }) unknownArts.skillLocator.allSkills[i].SetSkillOverride(unknownArts, unknown, GenericSkill.SkillOverridePriority.Upgrade);
            int logged = Debug.log.Count;
            Engine.Run(0.6f);

            var log = Debug.log.Skip(logged).ToList();
            Assert.Contains(log, l => l.Contains("[HouseError] HousePassiveManager was unable to find SkillLocator"));
            Assert.Equal(HouseCardDefs.DeckStandardSpread.Length, Game.Manager(noLocator).gameDeck.Count + 3);
            Assert.Contains(log, l => l.Contains("[HouseError] HousePassiveManager was unable to find ReloadArt"));
            Assert.Contains(log, l => l.Contains("[HouseError] HousePassiveManager was unable to find CardArt"));
            var manager = Game.Manager(unknownArts);
            Assert.Equal(51, manager.gameDeck.Count + 3);
            Assert.Equal((0, 0), (manager.LoadArt, manager.CardArt));
            Assert.True(manager.roulleteAmmo.Count(s => s == 1) >= 4);
        }
    }
}
