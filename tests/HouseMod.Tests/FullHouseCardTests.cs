/*
 * Plays each deck-1 card and checks its trace on health, barrier, gold, roulette ammo, buffs,
 * fired projectiles, monsters and position. Start begins a deck-1 run with a set number of
 * Lemurians in front. Deal puts the card first and 13 in the other two slots, and Play presses the
 * secondary skill and runs engine time. Splitting these lets a test change health, gold or the
 * manager's dice between dealing and playing. Random cards are checked by counting which of their
 * possible outcomes happened, or are forced with LoadedDice. Several tests scan the debug log
 * written during a play for errors.
 */
using System.Linq;
using HouseMod.Modules;
using HouseMod.SkillStates.House;
using RoR2;
using RoR2.Projectile;
using UnityEngine;
using Xunit;

namespace HouseMod.Tests
{
    /// <summary>
    /// Runs one at a time with the rest of the "game" collection, since every test changes the
    /// shared game.
    /// </summary>
    [Collection("game")]
    public class FullHouseCardTests
    {
        /// <summary>
        /// Only overwrites the hand, so it can deal to any body: a freshly started House, one
        /// entering a new stage, or an AI House.
        /// </summary>
        private static (CharacterBody house, HousePassiveManager manager) Deal(CharacterBody house, int card)
        {
            var manager = Game.Manager(house);
            manager.handCards = new[] { card, 13, 13 };
            return (house, manager);
        }

        /// <summary>
        /// enemies sets how many Lemurians StartRun places in front; 0 leaves the field empty for
        /// tests that spawn their own target or count monsters.
        /// </summary>
        private static (CharacterBody house, HousePassiveManager manager) Start(int card, int enemies = 1) => Deal(Game.StartRun(deck: 1, enemies: enemies), card);

        /// <summary>
        /// Presses the secondary skill, which plays the first slot, then runs 1.2 s unless the card
        /// needs longer to finish.
        /// </summary>
        private static void Play(CharacterBody house, float seconds = 1.2f)
        {
            GameHost.Press(house.skillLocator.secondary);
            Engine.Run(seconds);
        }

        /// <summary>
        /// Spawns a golem on the z axis at the given distance; damage dealt is read from its health
        /// component.
        /// </summary>
        private static HealthComponent Golem(float distance) => GameHost.SpawnMonster("GolemMaster", new Vector3(0, 0, distance)).GetBody().healthComponent;

        /// <summary>
        /// logged is the log size before the play, so only lines added since then are checked for
        /// an [Error] prefix.
        /// </summary>
        private static void AssertNoErrorLoggedSince(int logged) => Assert.DoesNotContain(Debug.log.Skip(logged), line => line.StartsWith("[Error]"));

        [Fact]
        public void SevenOfHeartsHealsHalfAndGivesBarrierByTheHealthItHad()
        {
            var (house, _) = Start(1);
            var health = house.healthComponent;
            // Starting at 40% of full health, healing half of full health lands near 90%. The
            // barrier is half of the 40% it had, about 20%.
            health.health = 0.4f * health.fullHealth;
            Play(house, 0.5f);
            Assert.InRange(health.health, 0.9f * health.fullHealth, 0.92f * health.fullHealth);
            Assert.InRange(health.barrier, 0.19f * health.fullHealth, 0.2f * health.fullHealth);
        }

        [Fact]
        public void SevenOfDiamondsGivesGoldScaledByTheDifficultyAtSpawn()
        {
            Game.StartRun(deck: 1);
            // Moving to a new stage raises the entry difficulty coefficient above 1, so the gold
            // check below can tell scaled from unscaled.
            GameHost.StartStage(SceneCatalog.GetSceneDefFromSceneName("blackbeach"));
            Engine.Run(0.6f);
            var (house, _) = Deal(GameHost.player.GetBody(), 2);
            Play(house);
            // Gold is 15 × coefficient^1.25, truncated to uint: a coefficient of 2 gives 15 ×
            // 2.378 ≈ 35.68, so 35.
            Assert.Equal((uint)(15 * Mathf.Pow(Stage.instance.entryDifficultyCoefficient, 1.25f)), house.master.money);
            Assert.True(house.master.money > 15);
        }

        [Fact]
        public void SevenOfClubsLoadsThreeMysteryShotsAndAnExplosiveNext()
        {
            var (house, manager) = Start(3);
            Play(house);
            // At least three of the six slots must hold shot 7, and the next shot is forced to 4.
            Assert.True(manager.roulleteAmmo.Count(shot => shot == 7) >= 3);
            Assert.Equal(4, manager.roulletePriorityShot);
        }

        [Fact]
        public void SevenOfSpadesGivesSpeedAndRandomBuffsForTenSecondsAndAPiercingShotNext()
        {
            var (house, manager) = Start(4);
            Play(house);
            Assert.True(house.HasBuff(Buffs.Spadesbuff));
            // At least one more buff besides the speed buff must be active, and all of them must
            // have expired 10 s later.
            Assert.True(house.ActiveBuffs().Count() >= 2);
            Assert.Equal(2, manager.roulletePriorityShot);
            Engine.Run(10f);
            Assert.Empty(house.ActiveBuffs());
        }

        [Fact]
        public void JackpotPlaysOneSuitOrAllOfThem()
        {
            var (house, manager) = Start(5);
            Play(house);
            // Each suit is recognised by its trace: barrier, gold, all-mystery ammo with priority
            // shot 4, or the speed buff.
            bool hearts = house.healthComponent.barrier > 0, diamonds = house.master.money > 0;
            bool clubs = manager.roulletePriorityShot == 4 && manager.roulleteAmmo.All(shot => shot == 7), spades = house.HasBuff(Buffs.Spadesbuff);
            int played = new[] { hearts, diamonds, clubs, spades }.Count(suit => suit);
            // Exactly one or all four suits must have played.
            Assert.True(played == 1 || played == 4, $"{played} suits played");
        }

        [Fact]
        public void PickUp52ReshufflesEverythingAndFiresACardMissilePerCardLeftPlusThree()
        {
            var (house, manager) = Start(6);
            var enemy = CharacterBody.instancesList.First(b => b != house);
            // fired and left are read before the play. Afterwards the draw pile must hold 48,
            // since 48 + 3 = 51, and left + 3 missiles must have been fired.
            int fired = ProjectileManager.instance.fired.Count, left = manager.gameDeck.Count;
            Play(house, 8f);
            Assert.Empty(manager.gameDeckDiscardPile);
            Assert.Equal(51, manager.gameDeck.Count + 3);
            Assert.Equal(left + 3, ProjectileManager.instance.fired.Count - fired);
            // The missiles must also have killed or destroyed the Lemurian.
            Assert.False(enemy && enemy.healthComponent.alive);
        }

        [Fact]
        public void BustHurtsHouseByAThirdAndBlastsItsMaxHealthAround()
        {
            // No Lemurians; a golem 5 units ahead is the only target for the blast.
            var (house, _) = Start(7, enemies: 0);
            var enemy = Golem(5f);
            float full = house.healthComponent.fullHealth;
            Play(house, 0.5f);
            // House falls from full health to about two thirds. The golem must lose between
            // House's full health minus one and twice that.
            Assert.InRange(house.healthComponent.health, 0.65f * full, 0.67f * full);
            Assert.InRange(enemy.fullHealth - enemy.health, full - 1f, 2 * full);
        }

        [Fact]
        public void SnakeEyesLoadsTwoSnakeShotsASnakeNextAndAnAnte()
        {
            var (house, manager) = Start(8);
            Play(house);
            // At least two slots must hold shot 5, the next shot is 5 and one Ante stack is added.
            Assert.True(manager.roulleteAmmo.Count(shot => shot == 5) >= 2);
            Assert.Equal(5, manager.roulletePriorityShot);
            Assert.Equal(1, house.GetBuffCount(Buffs.Ante));
        }

        [Fact]
        public void FiveOfCoinsSpendsFortyPercentOfTheGoldAsFourTimesTheDamage()
        {
            var (house, _) = Start(9, enemies: 0);
            var enemy = Golem(10f);
            // With 100 gold, spending 40% leaves 60. Four times the 40 spent is 160 damage, so the
            // golem must lose between 159 and 320.
            house.master.GiveMoney(100);
            Play(house);
            Assert.Equal(60u, house.master.money);
            Assert.InRange(enemy.fullHealth - enemy.health, 159f, 320f);
        }

        [Fact]
        public void TenOfSwordsSummonsACombatShrineWave()
        {
            var (house, _) = Start(10, enemies: 0);
            Play(house);
            // The run starts with no monsters, so at least two on the monster team must come from
            // the play.
            Assert.True(TeamComponent.GetTeamMembers(TeamIndex.Monster).Count >= 2);
        }

        [Fact]
        public void TheTowerBringsADisasterInSinglePlayer()
        {
            var (house, _) = Start(11, enemies: 0);
            int logged = Debug.log.Count;
            Play(house);
            // Either a stage detonation exists or some master carries the InvadingDoppelganger
            // item.
            Assert.True(StageDetonate.instance || CharacterMaster.readOnlyInstancesList.Any(m => m.inventory.GetItemCount(RoR2Content.Items.InvadingDoppelganger) > 0));
            AssertNoErrorLoggedSince(logged);
        }

        [Fact]
        public void TheTowerPlayedByAnAIHouseBringsAMultiplayerDisasterOnItself()
        {
            Game.StartRun(enemies: 0);
            // An AI House spawns 10 units ahead. After it settles, its whole hand is set to 11, so
            // whichever slot it plays is that card.
            var master = GameHost.SpawnMonster("HouseMonsterMaster", new Vector3(0, 0, 10f));
            var body = master.GetBody();
            var health = body.healthComponent;
            Engine.Run(0.6f);
            Game.Manager(body).handCards = new[] { 11, 11, 11 };
            int logged = Debug.log.Count;
            Play(body, 0.5f);
            var now = master.GetBody();
            // health was read before the play, so a death shows even if the master now has a
            // different body.
            bool polymorphed = now && now != body, cursed = now && now.HasBuff(RoR2Content.Buffs.PermanentCurse);
            bool noHeal = now && now.HasBuff(RoR2Content.Buffs.HealingDisabled) && now.HasBuff(RoR2Content.Buffs.Weak);
            // Exactly one of four outcomes must hold: a new body, permanent curse, healing
            // disabled together with weak, or the original body dead.
            Assert.Equal(1, new[] { polymorphed, cursed, noHeal, !health.alive }.Count(effect => effect));
            AssertNoErrorLoggedSince(logged);
        }

        [Fact]
        public void JokerPlaysOnePurpleCardOrAllOfThem()
        {
            var (house, manager) = Start(12, enemies: 0);
            // The 100 gold lets a coins play show as 60 gold left.
            house.master.GiveMoney(100);
            Play(house);
            // Each card is recognised by its trace: health below 70%, priority shot 5, 60 gold or
            // any monster on the field.
            bool bust = house.healthComponent.health < 0.7f * house.healthComponent.fullHealth, snake = manager.roulletePriorityShot == 5;
            bool coins = house.master.money == 60, swords = TeamComponent.GetTeamMembers(TeamIndex.Monster).Count > 0;
            int played = new[] { bust, snake, coins, swords }.Count(card => card);
            // Exactly one or all four cards must have played.
            Assert.True(played == 1 || played == 4, $"{played} cards played");
        }

        [Fact]
        public void JackOfDiamondsLoadsSixStandardShotsAndSlidesOnTheGround()
        {
            var (house, manager) = Start(13);
            Play(house);
            // All six slots hold shot 1, and the body has moved 10 to 30 units along z.
            Assert.Equal(new[] { 1, 1, 1, 1, 1, 1 }, manager.roulleteAmmo);
            Assert.InRange(house.transform.position.z, 10f, 30f);
        }

        [Fact]
        public void JackOfDiamondsDoesNotSlideInTheAir()
        {
            // Uses the cardArt 1 variant and jumps first, so the card is played in the air; z must
            // stay at 0 to three decimals.
            var (house, _) = Deal(Game.StartRun(deck: 1, cardArt: 1), 13);
            house.characterMotor.Jump(1f, 20f);
            Play(house, 0.5f);
            Assert.Equal(0f, house.transform.position.z, 3);
        }

        [Fact]
        public void AceOfSpadesLeavesOnlyAnAceShot()
        {
            var (house, manager) = Start(14);
            Play(house);
            // new int[6] is six zeros, so every slot is emptied, and the next shot is 8.
            Assert.Equal(new int[6], manager.roulleteAmmo);
            Assert.Equal(8, manager.roulletePriorityShot);
        }

        [Fact]
        public void KingOfClubsLoadsOneOfEachSpecialShot()
        {
            var (house, manager) = Start(15);
            Play(house);
            // One each of shots 2 to 7, in that order.
            Assert.Equal(new[] { 2, 3, 4, 5, 6, 7 }, manager.roulleteAmmo);
        }

        [Fact]
        public void QueenOfHeartsRaisesTwoStatsAndLowersTwoOthersForTenSeconds()
        {
            var (house, _) = Start(16);
            Play(house);
            var up = new[] { Buffs.ArmorUp, Buffs.ASUp, Buffs.DamageUp, Buffs.MSUp, Buffs.RegenUp };
            var down = new[] { Buffs.ArmorDown, Buffs.ASDown, Buffs.DamageDown, Buffs.MSDown, Buffs.RegenDown };
            // Two raised and two lowered stats each get exactly 30 stacks.
            Assert.Equal(2, up.Count(b => house.GetBuffCount(b) == 30));
            Assert.Equal(2, down.Count(b => house.GetBuffCount(b) == 30));
            // Four of the five stats are affected, so no stat is both raised and lowered.
            Assert.Equal(4, Enumerable.Range(0, 5).Count(stat => house.HasBuff(up[stat]) || house.HasBuff(down[stat])));
            Engine.Run(10f);
            // After 10 s none of the ten buffs remain.
            Assert.DoesNotContain(up.Concat(down), house.HasBuff);
        }

        [Fact]
        public void RussianRouletteKillsHouseMaxesTheAnteOrKillsEveryEnemyForItems()
        {
            var (house, manager) = Start(17);
            var (health, enemy) = (house.healthComponent, CharacterBody.instancesList.First(b => b != house).healthComponent);
            Play(house, 7f);
            // Exactly one outcome must hold. House dies with RussianRouletteDeath set, House lives
            // with 20 Ante stacks, or the Lemurian dies and House gets two item entries.
            bool died = !health.alive && manager.RussianRouletteDeath;
            bool ante = health.alive && house.GetBuffCount(Buffs.Ante) == 20;
            bool won = !enemy.alive && house.master.inventory.AllItems().Count() == 2;
            Assert.Equal(1, new[] { died, ante, won }.Count(result => result));
        }

        [Fact]
        public void RussianRouletteWonOnTheFifthStageGivesThreeWhiteAndTwoGreenItems()
        {
            var (house, manager) = Start(17);
            // Every roll returns its highest face, and stageClearCount 4 puts the run on the fifth
            // stage.
            manager.random = new LoadedDice(sides => sides - 1);
            Run.instance.stageClearCount = 4;
            Play(house, 7f);
            // The top rolls pick the last item of each tier list, so the counts are read on those
            // two items.
            Assert.Equal(3, house.inventory.GetItemCount(ItemCatalog.tier1ItemList.Last()));
            Assert.Equal(2, house.inventory.GetItemCount(ItemCatalog.tier2ItemList.Last()));
        }

        [Fact]
        public void WildcardPlaysItsRandomEffectsWithoutError()
        {
            // Ten fresh runs, since each play picks random effects.
            for (int play = 0; play < 10; play++)
            {
                var (house, _) = Start(18);
                int logged = Debug.log.Count;
                Play(house, 2f);
                AssertNoErrorLoggedSince(logged);
            }
        }

        [Fact]
        public void WildcardsWildroomIsSpawnedByTheServerAlone()
        {
            var (house, manager) = Start(18);
            // Rolls return 2 on three-sided dice and 0 otherwise. Played with the server inactive,
            // no WildRoom may appear.
            manager.random = new LoadedDice(sides => sides == 3 ? 2 : 0);
            Game.AsClient(() => Play(house, 2f));
            Assert.False(SkillStates.House.WildRoom.instance);
            // Dealt again and, after 6 s, played on the server, the same dice must now create the
            // WildRoom.
            Deal(house, 18);
            Engine.Run(6f);
            Play(house, 2f);
            Assert.True(SkillStates.House.WildRoom.instance);
        }

        [Fact]
        public void WheelOfFortuneDoublesTheGoldOrTradesItForAnItem()
        {
            var (house, _) = Start(19);
            house.master.GiveMoney(100);
            // 2.5 s lets the outcome resolve. Either gold doubles to 200 with no items, or all
            // gold goes for exactly one tier-2 item.
            Play(house, 2.5f);
            var items = house.master.inventory.AllItems().Select(i => i.Key).ToList();
            bool doubled = house.master.money == 200 && items.Count == 0;
            bool lost = house.master.money == 0 && items.Count == 1 && ItemCatalog.tier2ItemList.Contains(items[0]);
            Assert.True(doubled || lost);
        }
    }
}
