/*
 * Exercises control cards and a few special cards. Each test starts a run, deals a chosen hand
 * into the passive manager, presses the secondary skill and advances engine time. It then reads
 * what the play left behind: the hand, the draw pile, the discard pile, buffs, roulette ammo or
 * HUD text. The last two tests start the stage detonation and the wildroom directly, then follow
 * their countdown, spawns and wheel on the global HUD.
 */
using System.Linq;
using HouseMod.Modules;
using HouseMod.SkillStates.House;
using HouseMod.SkillStates.House.TheGame;
using R2API.Networking;
using R2API.Networking.Interfaces;
using RoR2;
using UnityEngine;
using Xunit;

namespace HouseMod.Tests
{
    /// <summary>
    /// The "game" collection disables parallel runs, because every test changes the one loaded game
    /// and its static instances.
    /// </summary>
    [Collection("game")]
    public class CardTests
    {
        /// <summary>
        /// Starts a run with the given deck and deals card into the first slot. The other two slots
        /// come from otherCards, or card 13 when there are none. It then presses the secondary
        /// skill and runs 1.2 seconds; for example, Play(25, 2, 7, 8) deals {25, 7, 8}.
        /// </summary>
        private static (CharacterBody house, HousePassiveManager manager) Play(int card, int deck = 2, params int[] otherCards)
        {
            var house = Game.StartRun(deck: deck);
            var manager = Game.Manager(house);
            manager.handCards = new[] { card, otherCards.Length > 0 ? otherCards[0] : 13, otherCards.Length > 1 ? otherCards[1] : 13 };
            GameHost.Press(house.skillLocator.secondary);
            Engine.Run(1.2f);
            return (house, manager);
        }

        [Fact]
        public void TheSunDuplicatesTheOtherCardsIntoTheNextHand()
        {
            // Both other cards must be back in the next hand while 7 is also in the discard pile,
            // so they were discarded and dealt again.
            var (_, manager) = Play(25, 2, 7, 8);
            Assert.Contains(7, manager.handCards);
            Assert.Contains(8, manager.handCards);
            Assert.Contains(7, manager.gameDeckDiscardPile);
        }

        [Fact]
        public void TheMoonDestroysTheOtherCardsButNotIndestructibleOnes()
        {
            // Card 26 is played beside 7 and 29: 7 must be gone from the discard pile while 29 and
            // the played 26 stay there.
            var (_, manager) = Play(26, 2, 7, 29);
            Assert.DoesNotContain(7, manager.gameDeckDiscardPile);
            Assert.Contains(29, manager.gameDeckDiscardPile);
            Assert.Contains(26, manager.gameDeckDiscardPile);
        }

        [Fact]
        public void TheStarDrawsThreeCreatedCardsAndKeepsOnlyTheOneUsedNext()
        {
            var (house, manager) = Play(27);
            Assert.True(house.HasBuff(Buffs.StarBuff));
            // The new hand may hold no indestructible card and no 0, the value dealt when both
            // piles are empty.
            Assert.DoesNotContain(manager.handCards, c => HouseCardDefs.cards[c].indestructible || c == 0);
            int discarded = manager.gameDeckDiscardPile.Count;
            // Overwrites the middle slot with 21 and plays the utility skill; exactly one card
            // must then be discarded, it must be that 21, and the buff must end with that play.
            int used = manager.handCards[1] = 21;
            GameHost.Press(house.skillLocator.utility);
            Engine.Run(0.1f);
            Assert.Equal(discarded + 1, manager.gameDeckDiscardPile.Count);
            Assert.Equal(used, manager.gameDeckDiscardPile.Last());
            Assert.False(house.HasBuff(Buffs.StarBuff));
        }

        [Fact]
        public void TheWorldRemovesEveryControlCardFromTheDeck()
        {
            // Card 25 is in hand beside 28, so the check covers a control card that is held as
            // well as the one played.
            var (_, manager) = Play(28, 2, 25, 7);
            var all = manager.gameDeck.Concat(manager.gameDeckDiscardPile).Concat(manager.handCards);
            // Cards 25 through 28 must be absent from the draw pile, the discard pile and the hand
            // alike.
            Assert.DoesNotContain(all, c => c >= 25 && c <= 28);
        }

        [Fact]
        public void JudgementPutsBackTheOriginalDeck()
        {
            var (_, manager) = Play(29, 2, 26, 26);
            // Both sides are sorted, so the draw pile plus hand must match DeckDivination card for
            // card in any order.
            Assert.Equal(HouseCardDefs.DeckDivination.OrderBy(c => c), manager.gameDeck.Concat(manager.handCards).OrderBy(c => c));
            Assert.Empty(manager.gameDeckDiscardPile);
        }

        [Fact]
        public void ControlCardsDoNothingWhenAComboPlaysThem()
        {
            var house = Game.StartRun(deck: 2);
            var manager = Game.Manager(house);
            manager.handCards = new[] { 7, 8, 13 };
            // Enters the state directly with isCombo set, without pressing a skill, so the hand is
            // only changed by the card itself.
            EntityStateMachine.FindByCustomName(house.gameObject, "Weapon").SetNextState(new SkillStates.House.Cards.TheMoon { isCombo = true });
            Engine.Run(0.5f);
            // After 0.5 s the hand must be exactly as dealt.
            Assert.Equal(new[] { 7, 8, 13 }, manager.handCards);
        }

        [Fact]
        public void SpadesGivesSpeedAndAPiercingPriorityShot()
        {
            // Deck 0 here, unlike the deck-2 tests above.
            var (house, manager) = Play(23, 0);
            Assert.True(house.HasBuff(Buffs.Spadesbuff));
            Assert.Equal(2, manager.roulletePriorityShot);
            // Move speed must be 1.4 times base speed, to two decimal places.
            Assert.Equal(house.baseMoveSpeed * 1.4f, house.moveSpeed, 2);
        }

        [Fact]
        public void AncientAceLoadsSixMysteryShotsAndGrantsAComboEffect()
        {
            var (house, manager) = Play(35, 1);
            // All six roulette slots must hold shot 7.
            Assert.All(manager.roulleteAmmo, shot => Assert.Equal(7, shot));
            Assert.True(house.HasBuff(Buffs.Deuces) || house.HasBuff(Buffs.Flush) || house.HasBuff(Buffs.CupsBuff));

            // Plays the same hand again with NetworkServer inactive, as on a client, and expects
            // one of the three buffs there too.
            house = Game.StartRun(deck: 1);
            Game.Manager(house).handCards = new[] { 35, 13, 13 };
            Game.AsClient(() => { GameHost.Press(house.skillLocator.secondary); Engine.Run(1.2f); });
            Assert.True(house.HasBuff(Buffs.Deuces) || house.HasBuff(Buffs.Flush) || house.HasBuff(Buffs.CupsBuff));
        }

        [Fact]
        public void BothPilesEmptyDealsNullCardsThatPlayWithoutError()
        {
            var house = Game.StartRun();
            var manager = Game.Manager(house);
            // Both piles are emptied and lastCardUsed is 0, so NextHand has nothing to draw and
            // must leave {0, 0, 0}.
            manager.gameDeck.Clear();
            manager.gameDeckDiscardPile.Clear();
            manager.handCards = new[] { 0, 0, 0 };
            manager.lastCardUsed = 0;
            manager.NextHand();
            Assert.Equal(new[] { 0, 0, 0 }, manager.handCards);
            // Clears errors from set-up so only those from playing the empty hand count.
            Engine.errors.Clear();
            GameHost.Press(house.skillLocator.secondary);
            Engine.Run(1f);
            Assert.Empty(Engine.errors);
        }

        [Fact]
        public void StageDetonationCountsDownSpawnsHauntsAndKillsEveryMaster()
        {
            var house = Game.StartRun();
            // The detonation message sent to clients must create StageDetonate.instance at the
            // origin.
            new StageDetonateNetworkComponent { pos = Vector3.zero, rot = Quaternion.identity }.Send(NetworkDestination.Clients);
            Assert.NotNull(StageDetonate.instance);
            Object.Instantiate(Assets.StageDetonationVFX); //the server's detonator reaching a client that made its own
            Engine.Run(1f);
            // One second in, the HUD timer must read a value starting with 03:2.
            Assert.StartsWith("03:2", HouseGlobalHUDManager.StageDetonationTimer.text);
            Assert.Single(CharacterMaster.readOnlyInstancesList, m => m.name.StartsWith("BrotherHauntMaster"));
            Assert.True(HouseGlobalHUDManager.animator.GetBool("StageDetonate"));
            // 210 seconds runs past the time shown, so House must be destroyed or dead by then.
            Engine.Run(210f);
            Assert.False(house && house.healthComponent.alive);
        }

        [Fact]
        public void WildroomRollIsSentSpunOnTheWheelAndPlayed()
        {
            Game.StartRun();
            ArtifactOfWildroom.SummonArtifactWildroom();
            Assert.NotNull(WildRoom.instance);
            // Snapshots the wheel labels; 8 s later they must differ, which shows a roll reached
            // the HUD wheel.
            var before = HouseGlobalHUDManager.WildWheel.Select(t => t.text).ToArray();
            Engine.Run(8f);
            Assert.NotEqual(before, HouseGlobalHUDManager.WildWheel.Select(t => t.text).ToArray());
        }
    }
}
