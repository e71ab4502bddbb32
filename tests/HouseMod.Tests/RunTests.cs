/*
 * Covers the basic loop of a run. Spawning House builds the deck, deals a hand, loads the cylinder
 * and shows the hotbar. Firing spends the next slot in the shuffled order. Playing a card runs it,
 * draws a new hand and cools that slot, and the Queen of Hearts stat buffs change their stat.
 */
using System.Linq;
using HouseMod.Modules;
using HouseMod.SkillStates.House;
using HouseMod.SkillStates.House.TheGame;
using RoR2;
using UnityEngine;
using Xunit;

namespace HouseMod.Tests
{
    [Collection("game")]
    public class RunTests
    {
        [Fact]
        public void SpawnBuildsTheChosenDeckDrawsAHandAndLoadsTheCylinder()
        {
            var house = Game.StartRun(deck: 1);
            var manager = Game.Manager(house);
            Assert.True(manager.Initialised);
            // Deck 1 holds 51 cards, three of which are already in the hand.
            Assert.Equal(51, manager.gameDeck.Count + 3);
            // Card 0, the Null card, must not be in the starting hand.
            Assert.DoesNotContain(0, manager.handCards);
            Assert.All(manager.roulleteAmmo, shot => Assert.NotEqual(0, shot));
            Assert.Equal(1f, HouseHUDManager.HouseHotbar.localScale.x);
        }

        [Fact]
        public void FiringThePrimaryEmptiesTheNextSlotAndHurtsTheEnemyInFront()
        {
            var house = Game.StartRun(enemies: 1);
            var manager = Game.Manager(house);
            manager.roulleteAmmo = new[] { 1, 1, 1, 1, 1, 1 };
            var enemy = CharacterBody.instancesList.First(b => b != house);
            // The first entry of the shuffled order is the slot that the first shot empties.
            int slot = manager.roulleteOrder[0];

            GameHost.Press(house.skillLocator.primary);
            Engine.Run(0.2f);

            Assert.Equal(0, manager.roulleteAmmo[slot]);
            Assert.Equal(1, manager.roulleteOrderPosition);
            Assert.True(enemy.healthComponent.health < enemy.healthComponent.fullHealth);
        }

        [Fact]
        public void PlayingACardRunsItDrawsANewHandAndCoolsTheSlotDown()
        {
            var house = Game.StartRun();
            var manager = Game.Manager(house);
            house.healthComponent.health = 10f;
            manager.handCards[0] = 21; //Hearts
            int drawn = manager.gameDeck.Count;

            GameHost.Press(house.skillLocator.secondary);
            Engine.Run(1f);

            // Hearts heals half of full health, and the upper bound allows five points of slack.
            Assert.InRange(house.healthComponent.health, 10f + 0.5f * house.healthComponent.fullHealth, 15f + 0.5f * house.healthComponent.fullHealth);
            Assert.Equal(drawn - 3, manager.gameDeck.Count);
            Assert.Contains(21, manager.gameDeckDiscardPile);
            // Slot 0 belongs to the secondary skill, so its cooldown is the one checked.
            Assert.InRange(house.skillLocator.secondary.cooldownRemaining, 4f, 6f);
        }

        [Fact]
        public void QueenOfHeartsStatBuffsChangeTheirStat()
        {
            var house = Game.StartRun();
            float armor = house.armor, damage = house.damage;
            house.AddTimedBuff(Buffs.ArmorUp, 10f);
            house.AddTimedBuff(Buffs.DamageDown, 10f);
            Assert.Equal(armor + 1, house.armor);
            Assert.True(house.damage < damage);
        }
    }
}
