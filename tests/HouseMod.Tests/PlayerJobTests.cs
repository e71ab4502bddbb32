/*
 * Drives a started run through player inputs and checks how House's passive manager, HUD, cards
 * and shots respond. Helpers start a run and fetch the manager, press a skill and step the engine,
 * and record the server's damage reports for one attacker while an action runs. Shot tests then
 * compare each hit with a coefficient times the attacker's damage. The manager's cylinder fields
 * (roulleteAmmo, roulleteOrder, roulleteOrderPosition, roulletePriorityShot) and hand are written
 * directly before a press to pick which shot or card runs. Static config and HUD state live on
 * across the tests of the shared "game" collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EntityStates;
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
        /// <summary>
        /// By default the deck, primary, reload and card art choices are all zero and one enemy is
        /// spawned; the manager is returned alongside the body.
        /// </summary>
        private static (CharacterBody house, HousePassiveManager manager) Start(int deck = 0, int primary = 0, int reload = 0, int cardArt = 0, int enemies = 1)
        {
            var house = Game.StartRun(deck, primary, reload, cardArt, enemies);
            return (house, Game.Manager(house));
        }

        /// <summary>
        /// Fire and the error test read the state running on the body's machine named Weapon.
        /// </summary>
        private static EntityStateMachine Weapon(CharacterBody body) => EntityStateMachine.FindByCustomName(body.gameObject, "Weapon");

        /// <summary>Presses the primary; returns the state it started on the weapon machine.</summary>
        private static EntityState Fire(CharacterBody body)
        {
            // One engine step after the press lets the skill set its state on the Weapon machine
            // before it is read.
            GameHost.Press(body.skillLocator.primary);
            Engine.Step();
            return Weapon(body).state;
        }

        /// <summary>Puts the card in the first slot and plays it.</summary>
        private static void PlayCard(CharacterBody house, int card, float seconds = 1.2f)
        {
            // Hand slot 0 belongs to the secondary skill, so pressing the secondary plays this
            // card.
            Game.Manager(house).handCards[0] = card;
            GameHost.Press(house.skillLocator.secondary);
            Engine.Run(seconds);
        }

        /// <summary>The hits the body deals while the action runs, as the server reports them.</summary>
        private static List<DamageReport> Hits(CharacterBody attacker, Action action)
        {
            var hits = new List<DamageReport>();
            // The delegate is kept in a variable so the same instance can be removed from the
            // static event afterwards.
            Action<DamageReport> record = hits.Add;
            GlobalEventManager.onServerDamageDealt += record;
            // Unsubscribing in finally keeps a failed action from leaving the handler on the
            // static event for later tests.
            try { action(); } finally { GlobalEventManager.onServerDamageDealt -= record; }
            // Only hits whose attacker is this body are kept, so a shot's damage to its own
            // shooter still counts while other bodies' damage is dropped.
            return hits.Where(h => h.attackerBody == attacker).ToList();
        }

        /// <summary>
        /// Each hit must equal the coefficient times the attacker's current damage to three decimal
        /// places; a coefficient of 5 with a damage of 12 expects 60.
        /// </summary>
        private static void AllHitFor(float coefficient, CharacterBody attacker, List<DamageReport> hits) =>
            Assert.All(hits, h => Assert.Equal(coefficient * attacker.damage, h.damageInfo.damage, 3));

        /// <summary>
        /// ToArray spawns a golem at every position, since Last on the lazy Select alone could
        /// evaluate only the final one; the last spawned body is returned.
        /// </summary>
        private static CharacterBody SpawnGolems(params Vector3[] places) =>
            places.Select(p => GameHost.SpawnMonster("GolemMaster", p).GetBody()).ToArray().Last();

        /// <summary>House with a cylinder of one shot kind fires once at golems (with a full barrier and no crit, so every hit lands on a living body).</summary>
        private static (CharacterBody house, List<DamageReport> hits) FireShot(int shot, float seconds, params Vector3[] golems)
        {
            var (house, manager) = Start(enemies: 0);
            house.baseCrit = 0f;
            house.RecalculateStats();
            foreach (var p in golems) { var golem = SpawnGolems(p).healthComponent; golem.AddBarrier(golem.fullBarrier); }
            // All six slots hold the same shot, so whichever slot the shuffled order picks first
            // fires that kind.
            manager.roulleteAmmo = Enumerable.Repeat(shot, 6).ToArray();
            return (house, Hits(house, () => { GameHost.Press(house.skillLocator.primary); Engine.Run(seconds); }));
        }

        [Fact]
        public void ConfigEntriesAreBoundWithDefaultsAndTheirChangesTakeEffect()
        {
            Start();
            // Nineteen entries are bound; the defaults checked are Alpha1 for the first card slot
            // and -260 for the hotbar's X position.
            Assert.Equal(19, HousePlugin.instance.Config.Entries.Count);
            Assert.Equal((KeyCode.Alpha1, -260f), (Config.CardSlot1.Value.MainKey, Config.hudPositionX.Value));

            // Writing a comma-separated list of buff names to the spades filter rebuilds
            // filteredBuffs from it at once.
            Config.spadesFilterConfig.Value = "bdArmorBoost,bdCloak";
            Assert.Equal(new[] { "bdArmorBoost", "bdCloak" }, SevenOfSpades.filteredBuffs.Select(b => b.name).OrderBy(n => n));
            // Restoring the default filter brings its buff names back, two of which are checked.
            Config.spadesFilterConfig.Value = Config.spadesDefaultFilter;
            Assert.Contains("bdVoidFogStrong", SevenOfSpades.filteredBuffsStrings);
            Assert.Contains("bdBlinded", SevenOfSpades.filteredBuffsStrings);

            // Config values outlive this test, so each changed value is written back after its
            // check.
            var negative = Config.CardColorNegative.Value;
            // Changing the negative card color recolors every negative card definition
            // immediately.
            Config.CardColorNegative.Value = Color.blue;
            Assert.All(HouseCardDefs.cards.Where(c => c.type == HouseCard.CardType.Negative), c => Assert.Equal(Color.blue, c.color));
            Config.CardColorNegative.Value = negative;

            // Y and scale changes move the hotbar and scale the crosshair live, while X keeps its
            // default of -260.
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
            // The options menu shows the House icon and holds 18 options, one fewer than the 19
            // config entries, and every option must wrap one of those entries.
            Assert.Equal("HouseIcon", RiskOfOptions.ModSettingsManager.modIcon.name);
            Assert.Equal(18, RiskOfOptions.ModSettingsManager.options.Count);
            Assert.All(RiskOfOptions.ModSettingsManager.options, o => Assert.Contains(o.Entry, HousePlugin.instance.Config.Entries.Values));
        }

        [Fact]
        public void TokensBuildTheDescriptionsFromTheStaticNumbers()
        {
            Game.Load();
            // A token that resolves to itself has no language string, so every card name and every
            // shot name except the first must resolve to different text.
            Assert.All(HouseCardDefs.cards.Select(c => c.name).Concat(HouseShotDefs.shots.Skip(1).Select(s => s.name)), t => Assert.NotEqual(t, Language.GetString(t)));
            // The description numbers come from static values: 500 percent for Standard Shot, 130
            // percent times 16 pellets for Buck Shot and 700 percent for the sweep.
            Assert.Contains("500% damage", Language.GetString("VALRODOR_HOUSE_STANDARDSHOT_DESCRIPTION"));
            Assert.Contains("130% x 16 damage", Language.GetString("VALRODOR_HOUSE_BUCKSHOT_DESCRIPTION"));
            Assert.Contains("700% damage", Language.GetString("VALRODOR_HOUSE_CARDARTSSWEEP_DESCRIPTION"));
        }

        [Fact]
        public void ItemDisplaysHoldTheRulesWhosePrefabsExistAndLogTheMissingOnes()
        {
            Game.Load();
            // The item display rule set is read from the CharacterModel found among the body
            // prefab's children.
            var rules = Game.House.bodyPrefab.GetComponentInChildren<CharacterModel>().itemDisplayRuleSet;
            Assert.Equal("idrsHouse", rules.name);
            var keys = rules.keyAssetRuleGroups.Select(g => g.keyAsset).ToList();
            // Keys are checked from the base game's content and from each of the three expansions'
            // content.
            Assert.Contains(RoR2Content.Items.Syringe, keys);
            Assert.Contains(DLC1Content.Equipment.EliteVoidEquipment, keys);
            Assert.Contains(DLC2Content.Items.DelayedDamage, keys);
            Assert.Contains(DLC3Content.Items.CookedSteak, keys);
            // Meteor's display prefab is null, so its rule is left out and the loader logs the
            // item's display name instead.
            Assert.DoesNotContain(RoR2Content.Equipment.Meteor, keys);
            Assert.Contains(Debug.log, l => l.Contains("the given prefab for ['Glowing Meteorite'] was null"));
        }

        [Fact]
        public void CharacterSelectShowsTheCardsPanelOnlyForHouseAndLightsAHoveredIcon()
        {
            Game.Load();
            var select = GameHost.OpenCharacterSelect(Game.House);
            // 0.2 seconds lets the select screen build House's overview panel before it is read.
            Engine.Run(0.2f);
            Assert.Equal(("Cards", true), (HouseLoadoutOverview.OverviewButton.text, HouseLoadoutOverview.OverviewPanel.activeSelf));
            var locator = HouseLoadoutOverview.OverviewPanel.GetComponent<ChildLocator>();
            // Icons are counted through the TooltipComponents under each group's named child, so
            // an icon without a tooltip would not be counted.
            var counts = new[] { "Shots", "StandardSpread", "FullHouse", "Tarot" }.Select(g => locator.FindChild(g).GetComponentsInChildren<TooltipComponent>().Length);
            Assert.Equal(new[] { 8, 8, 20, 16 }, counts);
            var icon = locator.FindChild("Shots").GetChild(0);
            Assert.Equal("Standard Shot", icon.GetComponent<TooltipProvider>().titleText);

            // The icon's first child is its highlight frame, whose alpha becomes 1 while the
            // pointer is over the icon and returns to 0 when it leaves.
            var frame = icon.GetChild(0).GetComponent<Image>();
            ((IPointerEnterHandler)icon.GetComponent<LoadoutButton>()).OnPointerEnter(new PointerEventData());
            Assert.Equal(1f, frame.color.a);
            ((IPointerExitHandler)icon.GetComponent<LoadoutButton>()).OnPointerExit(new PointerEventData());
            Assert.Equal(0f, frame.color.a);

            // Switching to another survivor must restore the button's own text and hide the panel.
            select.SelectSurvivor(RoR2Content.Survivors.Commando);
            Engine.Step();
            Assert.Equal(("Overview", false), (HouseLoadoutOverview.OverviewButton.text, HouseLoadoutOverview.OverviewPanel.activeSelf));
            // The select screen is destroyed so it does not linger in the shared game for later
            // tests.
            UnityEngine.Object.Destroy(select.gameObject);
        }

        [Fact]
        public void HotbarShowsTheHandTheDrawPileCooldownsKeysAndEquipment()
        {
            var (house, manager) = Start();
            // A zero scale on defualtUI hides it while House's own hotbar is shown.
            Assert.Equal(Vector3.zero, HouseHUDManager.defualtUI.localScale);
            Assert.Equal(new[] { "M1", "M2", "Shift", "R" }, HouseHUDManager.HotbarKeys.Take(4).Select(t => t.text));
            house.inventory.SetEquipmentIndex(RoR2Content.Equipment.Meteor.equipmentIndex);
            manager.handCards[1] = 21; //Hearts
            // Playing from the utility slot draws a new hand and starts a cooldown on that slot
            // only.
            GameHost.Press(house.skillLocator.utility);
            Engine.Run(1.2f);

            for (int i = 0; i < 3; i++)
            {
                var card = HouseCardDefs.cards[manager.handCards[i]];
                // Hotbar icons are offset by one from hand slots, so hand card i shows at icon i+1
                // while its art shows at CardArts[i].
                Assert.Equal((card.cardArt, card.cardIcon), (HouseHUDManager.CardArts[i].sprite, HouseHUDManager.HotbarIcons[i + 1].sprite));
                Assert.Equal(Language.GetString(card.name), HouseHUDManager.CardTooltips[i].GetComponent<TooltipProvider>().titleText);
            }
            Assert.Equal(manager.gameDeck.Count.ToString(), HouseHUDManager.DrawPile.text);
            // Only the third cooldown text, which belongs to the utility slot, shows a rounded 5
            // seconds, and that slot's icon is greyed.
            Assert.Equal(new[] { "", "", "5", "", "" }, HouseHUDManager.HotbarCooldown.Select(t => t.text));
            Assert.Equal(Color.grey, HouseHUDManager.HotbarIcons[2].color);
            // Tooltip index 4 belongs to the equipment slot and carries the Meteor's name token.
            Assert.Equal(RoR2Content.Equipment.Meteor.nameToken, HouseHUDManager.HotbarTooltips[4].tooltipName);
        }

        [Fact]
        public void CylinderCrosshairShowsTheLoadedShotsAndALargerPriorityShot()
        {
            var (house, manager) = Start();
            PlayCard(house, 23); //Spades: the next shot is Piercing
            // Each crosshair ammo marker takes the color of the shot loaded in the matching
            // cylinder slot.
            Assert.Equal(manager.roulleteAmmo.Select(s => HouseShotDefs.shots[s].color), HouseHUDManager.ShotAmmo.Select(s => s.color));
            // The PrioityShot marker takes Piercing's color and is drawn at 1.25 times its normal
            // size.
            Assert.Equal((HouseShotDefs.shots[2].color, 1.25f), (HouseHUDManager.PrioityShot.color, HouseHUDManager.PrioityShot.transform.localScale.x));

            // The first shot fired is the priority shot, which uses no slot; the second uses the
            // first slot of the shuffled order, and only then does that slot's marker turn clear.
            Fire(house);
            // 0.7 seconds lets the first shot's state end before the next press.
            Engine.Run(0.7f);
            Fire(house);
            Assert.Equal(1f, HouseHUDManager.PrioityShot.transform.localScale.x);
            Assert.Equal(Color.clear, HouseHUDManager.ShotAmmo[manager.roulleteOrder[0]].color);
        }

        [Fact]
        public void GlobalHudShowsSixWheelTextsAndTheMadnessLevel()
        {
            Start();
            // All six wheel texts are filled once the run starts.
            Assert.Equal(6, HouseGlobalHUDManager.WildWheel.Count(t => t.text != ""));
            // Summoning the Wildroom artifact puts its name in wheel text 2 and sets the madness
            // level text to 2.
            ArtifactOfWildroom.SummonArtifactWildroom();
            Engine.Step();
            Assert.Equal(("Wildroom", "2"), (HouseGlobalHUDManager.WildWheel[2].text, HouseGlobalHUDManager.WildMadnessLevel.text));
        }

        [Fact]
        public void BulletArtsEmptyFiresTheCylinderInItsShuffledOrderThenEmptyShots()
        {
            var (house, manager) = Start();
            var ammo = manager.roulleteAmmo = new[] { 1, 2, 3, 4, 5, 6 };
            // A copy of the shuffled order is taken, so later changes to the manager's order do
            // not move the expectations.
            var order = manager.roulleteOrder.ToArray();
            for (int i = 0; i < 7; i++)
            {
                // Arguments are evaluated left to right, so the expected shot is read before Fire
                // runs, while its slot is still loaded. If the order begins with 4, the first
                // press expects ammo[4], which is 5 (Snake Shot); the seventh press expects
                // shots[0], the empty shot.
                Assert.IsType(HouseShotDefs.shots[i < 6 ? ammo[order[i]] : 0].skillstate.GetType(), Fire(house));
                Engine.Run(0.7f);
            }
            // Every fired slot is emptied to 0, and the position stops at 6, the cylinder's size,
            // even after the extra seventh press.
            Assert.Equal(new int[6], manager.roulleteAmmo);
            Assert.Equal(6, manager.roulleteOrderPosition);
        }

        [Fact]
        public void PriorityShotFiresFirstAndCupsFiresARemainingSlotWithoutUsingItUp()
        {
            var (house, manager) = Start();
            manager.roulleteAmmo = new[] { 1, 1, 1, 1, 1, 1 };
            // Priority shot 6 is a Blank Shot and must fire before any loaded slot.
            manager.roulletePriorityShot = 6;
            Assert.IsType<BlankShot>(Fire(house));
            // Firing the priority shot clears it to 0 without moving the cylinder position.
            Assert.Equal((0, 0), (manager.roulletePriorityShot, manager.roulleteOrderPosition));
            Engine.Run(0.7f);

            manager.roulleteAmmo = new[] { 3, 3, 3, 3, 3, 3 };
            // Position 3 leaves three loaded slots for the Cups buff to fire from.
            manager.roulleteOrderPosition = 3;
            // Under the Cups buff the shot fires from a remaining slot but neither empties it nor
            // advances the position.
            house.AddTimedBuff(Buffs.CupsBuff, 3f);
            Assert.IsType<BuckShot>(Fire(house));
            Assert.Equal(new[] { 3, 3, 3, 3, 3, 3 }, manager.roulleteAmmo);
            Assert.Equal(3, manager.roulleteOrderPosition);
        }

        [Fact]
        public void QuickdrawFiresWeakerFasterStandardShotsOrALoadedShot()
        {
            // Primary choice 1 is Quickdraw.
            var (house, manager) = Start(primary: 1);
            manager.roulleteAmmo = new[] { 2, 2, 2, 2, 2, 2 };
            var shot = Assert.IsAssignableFrom<BaseShotSkill>(Fire(house));
            // Quickdraw scales potency to 0.45 and shortens the base duration; rounding to four
            // places absorbs float error.
            Assert.Equal((0.45f, 0.24f), (shot.potency, (float)Math.Round(shot.baseDuration, 4)));
            // Either outcome passes: a standard shot leaves the cylinder at position 0, and a
            // loaded Piercing shot moves it to 1.
            Assert.True(shot is StandardShot && manager.roulleteOrderPosition == 0 || shot is PiercingShot && manager.roulleteOrderPosition == 1);
        }

        [Fact]
        public void QuickdrawAlwaysFiresThePriorityShotAndEmptyShotsOnceTheCylinderIsSpent()
        {
            var (house, manager) = Start(primary: 1);
            // Priority 3 is Buck Shot, which Quickdraw fires instead of its own standard shot.
            manager.roulletePriorityShot = 3;
            Assert.IsType<BuckShot>(Fire(house));
            // 0.3 seconds lets the Buck Shot end before the next press.
            Engine.Run(0.3f);
            // Position 6 marks the cylinder as spent.
            manager.roulleteOrderPosition = 6;
            Assert.IsType<EmptyShot>(Fire(house));
        }

        [Fact]
        public void StandardShotHitsOnlyTheFirstEnemyInLineFor500Percent()
        {
            // The golems stand 10 and 20 units ahead on the firing line, and the single hit must
            // land on the nearer one.
            var (house, hits) = FireShot(1, 0.3f, new Vector3(0, 0, 10), new Vector3(0, 0, 20));
            Assert.Equal(10f, Assert.Single(hits).victimBody.transform.position.z);
            AllHitFor(5f, house, hits);
        }

        [Fact]
        public void PiercingShotHitsEveryEnemyInLineFor750Percent()
        {
            // Both golems being hit shows that the shot carries on past the first one.
            var (house, hits) = FireShot(2, 0.3f, new Vector3(0, 0, 10), new Vector3(0, 0, 20));
            Assert.Equal(2, hits.Select(h => h.victimBody).Distinct().Count());
            AllHitFor(7.5f, house, hits);
        }

        [Fact]
        public void BuckShotFiresSixteenPelletsOf130Percent()
        {
            // All sixteen pellets must hit the one golem 10 units ahead.
            var (house, hits) = FireShot(3, 0.3f, new Vector3(0, 0, 10));
            Assert.Equal(16, hits.Count);
            AllHitFor(1.3f, house, hits);
        }

        [Fact]
        public void ExplosiveShotHurtsEveryEnemyInTheBlastFor500Percent()
        {
            // The second golem stands 4 units to the side at the same range, off the firing line,
            // so only the blast can reach it.
            var (house, hits) = FireShot(4, 0.5f, new Vector3(0, 0, 10), new Vector3(4, 0, 10));
            Assert.Equal(2, hits.Select(h => h.victimBody).Distinct().Count());
            AllHitFor(5f, house, hits);
        }

        [Fact]
        public void SnakeShotDealsAFifthOfHousesMaxHealthToHouse()
        {
            // Hits are filtered by attacker, so House's damage to itself is the one hit counted;
            // the expected 20 percent is of full health plus shield.
            var (house, hits) = FireShot(5, 0.3f, new Vector3(0, 0, 10));
            Assert.Equal(house, Assert.Single(hits).victimBody);
            Assert.Equal(0.2f * house.healthComponent.fullCombinedHealth, hits[0].damageInfo.damage, 3);
        }

        [Fact]
        public void MysteryShotFiresARandomProjectileFor450Percent()
        {
            var (house, hits) = FireShot(7, 0.5f, new Vector3(0, 0, 10));
            // The projectile picked at random must be a name from the projectile catalog.
            Assert.Contains(ProjectileManager.instance.fired.Last(), ProjectileCatalog.projectilePrefabs.Select(p => p.name));
            Assert.NotEmpty(hits);
            AllHitFor(4.5f, house, hits);
        }

        [Fact]
        public void AceShotChargesThenHitsEveryEnemyBeforeHouseFor2500Percent()
        {
            // With golems at 10 and 60 units, no damage may land during the 3.1 second charge.
            var (house, early) = FireShot(8, 3.1f, new Vector3(0, 0, 10), new Vector3(0, 0, 60));
            Assert.Empty(early);
            // The next 0.4 seconds must bring exactly one hit on each golem, the far one included.
            var hits = Hits(house, () => Engine.Run(0.4f));
            Assert.Equal(2, hits.Count);
            AllHitFor(25f, house, hits);
        }

        [Fact]
        public void AiControlledHouseFiresAtThirtyPercentPotency()
        {
            var (player, _) = Start(enemies: 0);
            var ai = GameHost.SpawnMonster("HouseMonsterMaster", new Vector3(0, 0, 10)).GetBody();
            Engine.Run(0.6f);
            Game.Manager(ai).roulleteAmmo = new[] { 1, 1, 1, 1, 1, 1 };
            // Aiming along -z from the AI at z 10 is what lets its single hit land on the player.
            ai.inputBank.aimDirection = Vector3.back;
            var hits = Hits(ai, () => { GameHost.Press(ai.skillLocator.primary); Engine.Run(0.2f); });
            Assert.Equal(player, Assert.Single(hits).victimBody);
            // AI potency scales Standard Shot's coefficient of 5 by 0.3, so each hit is 1.5 times
            // the AI's damage.
            AllHitFor(0.3f * 5f, ai, hits);
        }

        [Fact]
        public void ConfigKeyPlaysTheCardOfItsSlotThroughHouseMain()
        {
            var (house, manager) = Start();
            // Low health leaves room to see the Hearts heal of half of full health.
            house.healthComponent.health = 10f;
            manager.handCards[1] = 21; //Hearts
            int drawn = manager.gameDeck.Count;
            // The second card slot's key plays hand slot 1, the utility slot's card, without the
            // skill itself being pressed.
            Input.Press(Config.CardSlot2.Value.MainKey);
            Engine.Run(1.2f);

            Assert.True(house.healthComponent.health >= 10f + 0.5f * house.healthComponent.fullHealth);
            // Three fewer cards in the draw pile means a new hand of three was drawn.
            Assert.Equal(drawn - 3, manager.gameDeck.Count);
            Assert.InRange(house.skillLocator.utility.cooldownRemaining, 4f, 6f);
            // The secondary and special skills keep their single stock, so only the utility slot
            // was used.
            Assert.Equal((1, 1), (house.skillLocator.secondary.stock, house.skillLocator.special.stock));
        }

        [Fact]
        public void DiscardKeepsNoEtherialOrUsedExhaustCardAndAnEmptyDrawPileReshufflesTheDiscardPile()
        {
            var (house, manager) = Start();
            manager.gameDeck.Clear();
            manager.gameDeckDiscardPile.Clear();
            manager.gameDeckDiscardPile.AddRange(new[] { 22, 23 });
            manager.handCards = new[] { 0, 0, 21 }; //Null is etherial and exhaust: the used one and the other one both go
            // Playing a Null from slot 0 discards the hand: both Nulls are removed for good and
            // Hearts joins 22 and 23 in the discard pile. With the draw pile empty, those three
            // are reshuffled and drawn as the new hand, which leaves both piles empty.
            PlayCard(house, 0);
            Assert.Equal(new[] { 21, 22, 23 }, manager.handCards.OrderBy(c => c));
            Assert.Empty(manager.gameDeck.Concat(manager.gameDeckDiscardPile));
        }

        /// <summary>House with a spent cylinder plays Hearts, a positive card, and reloads with the chosen reload art.</summary>
        private static int[] ReloadByPlayingHearts(int reload)
        {
            var (house, manager) = Start(reload: reload);
            manager.roulleteAmmo = new int[6];
            // Position 6 with every slot empty is a spent cylinder.
            manager.roulleteOrderPosition = 6;
            PlayCard(house, 21);
            // The reload must also reset the cylinder position to 0.
            Assert.Equal(0, manager.roulleteOrderPosition);
            return manager.roulleteAmmo;
        }

        [Fact]
        public void ReloadStandardLoadsSixStandardShotsWithAtMostTwoFromThePositivePool()
        {
            var ammo = ReloadByPlayingHearts(0);
            Assert.True(ammo.Count(s => s == 1) >= 4);
            Assert.All(ammo.Where(s => s != 1), s => Assert.Contains(s, HouseShotDefs.positiveShots));
        }

        [Fact]
        public void ReloadAllInLoadsSnakeShotsWithUpToFivePositiveOnes()
        {
            var ammo = ReloadByPlayingHearts(1);
            // Shot 5 is Snake Shot, and every other slot must hold a positive shot.
            Assert.Contains(5, ammo);
            Assert.All(ammo.Where(s => s != 5), s => Assert.Contains(s, HouseShotDefs.positiveShots));
        }

        [Fact]
        public void HopBoostsACardPlayedInTheAirForwards()
        {
            var (house, _) = Start(cardArt: 0);
            house.transform.position = new Vector3(0, 0, -20f); //facing the world's origin
            house.characterMotor.velocity = new Vector3(0, 10f, 5f);
            house.characterMotor.isGrounded = false;
            // Card art 0 is the hop: a card played in the air within 0.45 seconds must push
            // forward speed past 20 from the starting 5.
            PlayCard(house, 21, 0.45f);
            Assert.True(house.characterMotor.velocity.z > 20f);
        }

        [Fact]
        public void SweepHitsTheEnemiesInMeleeFor700PercentAndGivesBarrierPerEnemyHit()
        {
            var (house, _) = Start(cardArt: 1, enemies: 0);
            // Two golems stand 3 units ahead and 1 unit to either side; the third, 12 units ahead,
            // must be out of the sweep's reach.
            SpawnGolems(new Vector3(-1, 0, 3), new Vector3(1, 0, 3), new Vector3(0, 0, 12));
            var hits = Hits(house, () => PlayCard(house, 21, 0.45f));
            Assert.Equal(2, hits.Count);
            AllHitFor(7f, house, hits);
            // The barrier is 15 percent of full combined health per enemy hit, so two hits at 110
            // full health give 33; the range allows up to one point of barrier decay.
            float barrier = 2 * 0.15f * house.healthComponent.fullCombinedHealth;
            Assert.InRange(house.healthComponent.barrier, barrier - 1f, barrier);
        }

        [Fact]
        public void HouseStatesOnABodyWithoutThePassiveManagerLogAndReturnToMain()
        {
            Start();
            // The run's Lemurian enemy carries no House passive manager.
            var lemurian = CharacterBody.instancesList.First(b => b.name.StartsWith("LemurianBody"));
            // Only log lines written after this count are searched, so earlier messages do not
            // count.
            int logged = Debug.log.Count;
            Weapon(lemurian).SetNextState(new BulletArtsEmpty());
            Engine.Step();
            Weapon(lemurian).SetNextState(new UseCard());
            // Two fixed steps let the card state start and give up.
            Engine.Run(2 * Time.fixedDeltaTime);
            Assert.Equal(2, Debug.log.Skip(logged).Count(l => l.Contains("[HouseError] UseCard could not find passiveManager")));
            // Both states must fall back to the machine's main state.
            Assert.True(Weapon(lemurian).IsInMainState());
        }

        [Fact]
        public void PassiveManagerLogsAndFallsBackWhenTheSkillLocatorIsMissingOrTheArtsAreUnknown()
        {
            Start(deck: 1, reload: 1, cardArt: 1, enemies: 0);
            var noLocator = GameHost.SpawnMonster("HouseMonsterMaster", new Vector3(-5, 0, 10)).GetBody();
            // Removing the skill locator leaves this body's manager nothing to read its loadout
            // from.
            UnityEngine.Object.Destroy(noLocator.skillLocator);
            var unknownArts = GameHost.SpawnMonster("HouseMonsterMaster", new Vector3(5, 0, 10)).GetBody();
            var unknown = ScriptableObject.CreateInstance<RoR2.Skills.SkillDef>();
            unknown.skillNameToken = "UNKNOWN_SKILL_NAME";
            // Skills at indexes 2 and 3 are overridden with a def whose name token the manager
            // does not know.
            foreach (int i in new[] { 2, 3 }) unknownArts.skillLocator.allSkills[i].SetSkillOverride(unknownArts, unknown, GenericSkill.SkillOverridePriority.Upgrade);
            int logged = Debug.log.Count;
            // 0.6 seconds lets both new managers set up and log.
            Engine.Run(0.6f);

            var log = string.Join("\n", Debug.log.Skip(logged));
            foreach (var missing in new[] { "SkillLocator", "ReloadArt", "CardArt" }) Assert.Contains("[HouseError] HousePassiveManager was unable to find " + missing, log);
            // Without a locator the deck falls back to the Standard Spread; the draw pile plus the
            // three cards in hand equals its length.
            Assert.Equal(HouseCardDefs.DeckStandardSpread.Length, Game.Manager(noLocator).gameDeck.Count + 3);
            var manager = Game.Manager(unknownArts);
            // The unknown-arts body still builds a 51-card deck, but both its arts fall back to 0.
            Assert.Equal((51, 0, 0), (manager.gameDeck.Count + 3, manager.LoadArt, manager.CardArt));
            // Reload art 0 loads at least four Standard Shots.
            Assert.True(manager.roulleteAmmo.Count(s => s == 1) >= 4);
        }
    }
}
