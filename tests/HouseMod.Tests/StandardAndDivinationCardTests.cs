/*
 * Checks card effects by writing a card index into a hand slot and pressing that slot's skill,
 * with hand slots 0, 1 and 2 mapped to the secondary, utility and special skills. Many cards spend
 * the Ante buff, so card 34, which grants six Ante, is played first to fund the card under test.
 * PlayThreeOfAKind plays a chosen three-card hand at once to build more Ante. Summons are counted
 * through masters owned by House's master that still have a body.
 */
using System.Linq;
using HouseMod.Modules;
using HouseMod.SkillStates.House.Cards;
using HouseMod.SkillStates.House.TheGame;
using RoR2;
using UnityEngine;
using Xunit;

namespace HouseMod.Tests
{
    [Collection("game")]
    public class StandardAndDivinationCardTests
    {
        private static GenericSkill Slot(CharacterBody house, int slot) =>
            new[] { house.skillLocator.secondary, house.skillLocator.utility, house.skillLocator.special }[slot];

        /// <summary>Puts the card in that hand slot, plays it and lets it end.</summary>
        private static void Play(CharacterBody house, int slot, int card)
        {
            Game.Manager(house).handCards[slot] = card;
            GameHost.Press(Slot(house, slot));
            Engine.Run(1.2f);
        }

        /// <summary>Plays Three of a Kind from that slot, with the given hand dealt after it.</summary>
        private static void PlayThreeOfAKind(CharacterBody house, int slot, params int[] nextHand)
        {
            var manager = Game.Manager(house);
            manager.handCards[slot] = 20;
            GameHost.Press(Slot(house, slot));
            // The short run lets Three of a Kind start from its slot before the hand is replaced;
            // the replacement hand is then played at once.
            Engine.Run(0.1f);
            manager.handCards = nextHand;
            Engine.Run(1.2f);
        }

        private static int MinionCount(CharacterBody house, string masterName) =>
            CharacterMaster.readOnlyInstancesList.Count(m => m.minionOwnership.ownerMaster == house.master && m.name.StartsWith(masterName) && m.GetBody());

        [Fact]
        public void ThreeOfAKindDrawsAndPlaysTheNextHandAtOnce()
        {
            var house = Game.StartRun(deck: 1);
            var manager = Game.Manager(house);
            // Three copies of card 34 give 3 × 6 = 18 Ante, and all three copies land in the
            // discard pile.
            PlayThreeOfAKind(house, 0, 34, 34, 34);
            Assert.Equal(18, house.GetBuffCount(Buffs.Ante));
            Assert.Equal(3, manager.gameDeckDiscardPile.Count(c => c == 34));
            Assert.DoesNotContain(34, manager.handCards);
        }

        [Fact]
        public void DeucesPlaysTheCardTwiceAndFlushAlsoPlaysTheOtherPositiveAndNeutralCards()
        {
            var house = Game.StartRun(deck: 2);
            var manager = Game.Manager(house);
            // Deuces plays the chosen card twice, and Flush also plays the hand's other positive
            // and neutral cards.
            house.AddTimedBuff(Buffs.Deuces, 10f);
            house.AddTimedBuff(Buffs.Flush, 10f);
            house.healthComponent.health = 1f;
            float full = house.healthComponent.fullHealth;
            manager.handCards = new[] { 34, 21, 8 };
            GameHost.Press(house.skillLocator.secondary);
            Engine.Run(1.5f);
            // Twelve is card 34's six Ante taken twice; the health range is one Hearts heal of
            // half of full health, with five points of slack.
            Assert.Equal(12, house.GetBuffCount(Buffs.Ante));
            Assert.InRange(house.healthComponent.health, 1f + 0.5f * full, 6f + 0.5f * full);
        }

        [Fact]
        public void ClubsLoadsThreePositiveShotsAndAnExplosivePriorityShot()
        {
            var house = Game.StartRun();
            var manager = Game.Manager(house);
            Play(house, 0, 22);
            // Priority shot 4 is Explosive Shot.
            Assert.Equal(4, manager.roulletePriorityShot);
            Assert.InRange(manager.roulleteAmmo.Count(s => HouseShotDefs.positiveShots.Contains(s)), 3, 5);
            Assert.All(manager.roulleteAmmo, s => Assert.Contains(s, HouseShotDefs.positiveShots.Append(1)));
        }

        [Fact]
        public void CrazycardPlaysAnotherStandardSpreadCard()
        {
            var house = Game.StartRun();
            var weapon = EntityStateMachine.FindByCustomName(house.gameObject, "Weapon");
            Game.Manager(house).handCards[0] = 24;
            GameHost.Press(house.skillLocator.secondary);
            // Steps up to 200 times until the Weapon machine runs a card state flagged as a combo,
            // which is the card Crazycard plays.
            for (int i = 0; i < 200 && !(weapon.state is BaseCardSkill card && card.isCombo); i++) Engine.Step();
            var played = Assert.IsAssignableFrom<BaseCardSkill>(weapon.state);
            Assert.True(played.isCombo);
            // The played state's type must match a card in the abbreviated Standard Spread list.
            Assert.Contains(HouseCardDefs.AbreviateStandard, c => HouseCardDefs.cards[c].skillstate.GetType() == played.GetType());
        }

        [Fact]
        public void KingOfWandsSpendsFourAnteHealsSeventyPercentAndAlliesHalf()
        {
            var house = Game.StartRun(deck: 2);
            // Card 33, played with no Ante, summons the single ally that this test heals.
            Play(house, 0, 33);
            var ally = CharacterMaster.readOnlyInstancesList.Single(m => m.minionOwnership.ownerMaster == house.master).GetBody();
            // Card 34 gives six Ante, and King of Wands (card 30) spends four of them, leaving
            // two.
            Play(house, 1, 34);
            house.healthComponent.health = 1f;
            ally.healthComponent.health = 1f;
            Play(house, 2, 30);
            Assert.Equal(2, house.GetBuffCount(Buffs.Ante));
            Assert.InRange(house.healthComponent.health, 1f + 0.7f * house.healthComponent.fullHealth, 5f + 0.7f * house.healthComponent.fullHealth);
            // The ally heals half as much as House: 35 percent of its full health against House's
            // 70.
            Assert.InRange(ally.healthComponent.health, 1f + 0.35f * ally.healthComponent.fullHealth, 5f + 0.35f * ally.healthComponent.fullHealth);
        }

        [Fact]
        public void AnteCardsSpendOnlyTheAnteTheBodyHas()
        {
            var house = Game.StartRun(deck: 2);
            // Card 8 leaves one Ante.
            Play(house, 0, 8);
            Assert.Equal(1, house.GetBuffCount(Buffs.Ante));
            house.healthComponent.health = 1f;
            // With one Ante instead of four, card 30 spends it down to 0 and heals 40 percent of
            // full health rather than 70.
            Play(house, 1, 30);
            Assert.Equal(0, house.GetBuffCount(Buffs.Ante));
            Assert.InRange(house.healthComponent.health, 1f + 0.4f * house.healthComponent.fullHealth, 5f + 0.4f * house.healthComponent.fullHealth);
            // Card 32 with no Ante still gives the Cups buff, but the buff ends within 3.7 seconds
            // of the press (1.2 + 2.5).
            Play(house, 2, 32);
            Assert.True(house.HasBuff(Buffs.CupsBuff));
            Engine.Run(2.5f);
            Assert.False(house.HasBuff(Buffs.CupsBuff));
        }

        [Fact]
        public void KnightOfSwordsSpendsAnteOnPositiveShotsAndAnExplosivePriorityShot()
        {
            var house = Game.StartRun(deck: 2);
            var manager = Game.Manager(house);
            Play(house, 0, 34);
            // Knight of Swords, card 31, spends four of the six Ante.
            Play(house, 1, 31);
            Assert.Equal(2, house.GetBuffCount(Buffs.Ante));
            Assert.Equal(4, manager.roulletePriorityShot);
            // Only the first four slots are checked for positive shots.
            Assert.All(manager.roulleteAmmo.Take(4), s => Assert.Contains(s, HouseShotDefs.positiveShots));
        }

        [Fact]
        public void QueenOfCupsSpendsAnteForFifteenSecondsOfFiringWithoutUsingAmmo()
        {
            var house = Game.StartRun(deck: 2);
            var manager = Game.Manager(house);
            Play(house, 0, 34);
            // Queen of Cups, card 32, spends four of the six Ante.
            Play(house, 1, 32);
            Assert.Equal(2, house.GetBuffCount(Buffs.Ante));
            var ammo = manager.roulleteAmmo.ToArray();
            GameHost.Press(house.skillLocator.primary);
            Engine.Run(0.5f);
            // Firing under the buff neither moves the cylinder position nor empties a slot.
            Assert.Equal(0, manager.roulleteOrderPosition);
            Assert.Equal(ammo, manager.roulleteAmmo);
            // At 14.7 seconds after the press (1.2 + 0.5 + 13) the buff still runs, and a second
            // later it is gone, which brackets its fifteen seconds.
            Engine.Run(13f);
            Assert.True(house.HasBuff(Buffs.CupsBuff));
            Engine.Run(1f);
            Assert.False(house.HasBuff(Buffs.CupsBuff));
        }

        [Fact]
        public void PageOfPentaclesSpendsAnteOnLunarExploders()
        {
            var house = Game.StartRun(deck: 2);
            Play(house, 0, 34);
            // Six Ante buy three Lunar Exploders, and one more Ante buys one more.
            Play(house, 1, 33);
            Assert.Equal(0, house.GetBuffCount(Buffs.Ante));
            Assert.Equal(3, MinionCount(house, "LunarExploderMaster"));
            house.AddBuff(Buffs.Ante);
            Play(house, 2, 33);
            Assert.Equal(4, MinionCount(house, "LunarExploderMaster"));
            // Every summoned minion must be on the player's team.
            Assert.All(CharacterMaster.readOnlyInstancesList.Where(m => m.minionOwnership.ownerMaster == house.master), m => Assert.Equal(TeamIndex.Player, m.GetBody().teamComponent.teamIndex));
        }

        [Fact]
        public void PageOfPentaclesSummonsAGolemFromTenAnteAndASurvivorAtFifteen()
        {
            var house = Game.StartRun(deck: 2);
            // Twelve Ante from the two copies of card 34 reach the ten that the next card 33 needs
            // for a Lunar Golem.
            PlayThreeOfAKind(house, 0, 34, 34, 33);
            Assert.Equal(1, MinionCount(house, "LunarGolemMaster"));
            Assert.Equal(4, MinionCount(house, "LunarExploderMaster"));
            // Eighteen more Ante, capped at 20, fund a survivor summon from the next card 33,
            // which leaves three Ante.
            PlayThreeOfAKind(house, 1, 34, 34, 34);
            Play(house, 2, 33);
            Assert.Equal(3, house.GetBuffCount(Buffs.Ante));
            var survivorBodies = SurvivorCatalog.survivorDefs.Select(s => s.bodyPrefab).ToList();
            // Exactly one minion uses a registered survivor's body.
            Assert.Single(CharacterMaster.readOnlyInstancesList, m => m.minionOwnership.ownerMaster == house.master && survivorBodies.Contains(m.bodyPrefab));
        }

        [Fact]
        public void UpTheAnteGrantsSixAnteUpToTwenty()
        {
            var house = Game.StartRun(deck: 2);
            Play(house, 0, 34);
            Assert.Equal(6, house.GetBuffCount(Buffs.Ante));
            PlayThreeOfAKind(house, 1, 34, 34, 34);
            // Six plus eighteen would be 24, and the cap holds the count at 20.
            Assert.Equal(20, house.GetBuffCount(Buffs.Ante));
        }

        [Fact]
        public void CashoutLosesTheGoldDoesNothingOrDamagesEveryEnemyAndGivesAnItem()
        {
            var house = Game.StartRun(enemies: 2);
            house.master.GiveMoney(100);
            var enemies = CharacterBody.instancesList.Where(b => b.teamComponent.teamIndex == TeamIndex.Monster).ToList();
            // Cashout, card 36, entangles House, and the root is gone 7.2 seconds after the press
            // (1.2 + 6).
            Play(house, 0, 36);
            Assert.True(house.HasBuff(RoR2Content.Buffs.Entangle));
            Engine.Run(6f);
            Assert.False(house.HasBuff(RoR2Content.Buffs.Entangle));
            // A destroyed enemy tests false and is counted as hurt, so a kill still counts.
            int hurt = enemies.Count(e => !e || e.healthComponent.health < e.healthComponent.fullHealth);
            int items = house.inventory.AllItems().Sum(i => i.Value);
            // With gold left the outcome is not fixed here, so both allowed results are accepted.
            if (house.master.money == 0) Assert.Equal((0, 0), (hurt, items));
            else Assert.True((hurt, items) == (0, 0) || (hurt, items) == (2, 1), $"{hurt} enemies hurt, {items} items");
        }

        [Fact]
        public void CashoutsGoldShotDealsSixTimesTheGoldToEveryEnemy()
        {
            var house = Game.StartRun(enemies: 0);
            var golem = GameHost.SpawnMonster("GolemMaster", new Vector3(0, 0, 10f)).GetBody().healthComponent;
            // Each roll returns one less than its number of sides, the top face of a zero-based
            // roll, which fixes Cashout's outcome for this play.
            Game.Manager(house).random = new LoadedDice(sides => sides - 1);
            house.master.GiveMoney(20);
            Play(house, 0, 36);
            Engine.Run(4f);
            // Damage taken must equal the 20 gold times the ratio, short by at most one point.
            Assert.InRange(golem.fullHealth - golem.health, 20 * Cashout.goldToDamageRatio - 1f, 20 * Cashout.goldToDamageRatio);
        }
    }
}
