/*
 * Builds the fixed table of every card and the int lists that make up each deck. The cards array
 * is filled once, by a static initializer that loads each sprite from Assets.mainAssetBundle,
 * reads colors from Config and creates one skill-state object per card, so the bundle and the
 * config must be ready before this class is first touched. A card is known by its position in
 * cards, and the numbers in the deck lists below match those positions, repeated to give copies.
 * AddCardDef appends new cards at the end, so existing positions never shift.
 */
using System.Collections.Generic;
using System;
using RoR2;
using HouseMod.SkillStates.House;
using HouseMod.SkillStates.House.Cards;
using EntityStates;
using HouseMod.Modules;
using UnityEngine;
using HouseMod.SkillStates.House.Shots;

namespace HouseMod.SkillStates.House.TheGame
{
    /// <summary>
    /// Every member is static, so there is one copy for the whole program; a change to cards or
    /// houseDecks is seen by every reader that reads the field again.
    /// </summary>
    class HouseCardDefs
    {
        /// <summary>
        /// Every card name and description below is prefix plus a fixed upper-case suffix, such as
        /// prefix + "BUST_NAME". Static initializers run top to bottom, so this field must stay
        /// above cards. If it came after, prefix would still be null while cards is built, and null
        /// + "BUST_NAME" gives just "BUST_NAME". Reassigning it later does not rename cards that
        /// already exist.
        /// </summary>
        public static string prefix = Main.DEVELOPER_PREFIX + "_HOUSE_";

        /// <summary>
        /// Position in this array is the card's number: 0 NullCard, 1-4 the four sevens, 5 Jackpot,
        /// 6 PickUp52, 7-12 Bust, Snake, Coins, Swords, Tower, Joker, 13-16 Jack, Ace, King, Queen,
        /// 17-20 RussianRoullete, Wildcard, WheelOfFortune, ThreeOfAKind, 21-23 Hearts, Clubs,
        /// Spades, 24 Crazycard, 25-29 TheSun, TheMoon, TheStar, TheWorld, Judgement, 30-33
        /// KingOfWands, KnightOfSwords, QueenOfCups, PageOfPentacles, 34 AnteUp, 35 AncientAce, 36
        /// Cashout. Inserting or reordering an entry shifts every later number, and with it every
        /// deck list below.
        /// </summary>
        public static HouseCard[] cards = new HouseCard[]
        {
        new HouseCard
            {
                // Entry 0 is the only one marked etherial, and one of two with exhaust; the other
                // is TheWorld at 28. Six entries set indestructible: Tower, RussianRoullete,
                // Wildcard, TheWorld, Judgement and AncientAce. Region headings set nothing.
                // Hearts, Clubs and Spades (21-23) sit under RANDOMCARDS but are typed Positive
                // and reuse the icons of 1, 3 and 4. The five control cards take CardColorControl
                // yet are typed Neutral. Color is a struct, so each entry keeps the Config value
                // read at build time, and a later config change does not reach it.
                cardArt = Assets.mainAssetBundle.LoadAsset<Sprite>("NullCardArt"),
                cardIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("NullCardIcon"),
                type = HouseCard.CardType.None,
                color = Config.CardColorNegative.Value,
                name = prefix + "NULL_NAME",
                description = prefix + "NULL_DESCRIPTION",
                skillstate = new NullCard(),
                etherial = true,
                exhaust = true
            },

        #region POSITIVECARDS

        new HouseCard
            {
                cardArt = Assets.mainAssetBundle.LoadAsset<Sprite>("PCardHeartsArt"),
                cardIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("PCardHeartsIcon"),
                type = HouseCard.CardType.Positive,
                color = Config.CardColorPositive.Value,
                name = prefix + "7HEARTS_NAME",
                description = prefix + "7HEARTS_DESCRIPTION",
                skillstate = new SevenOfHearts()
            },
            new HouseCard
            {
            cardArt = Assets.mainAssetBundle.LoadAsset<Sprite>("PCardDiamondsArt"),
            cardIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("PCardDiamondsIcon"),
            type = HouseCard.CardType.Positive,
            color = Config.CardColorPositive.Value,
            name = prefix + "7DIAMONDS_NAME",
            description = prefix + "7DIAMONDS_DESCRIPTION",
            skillstate = new SevenOfDiamonds()
            },
            new HouseCard
            {
            cardArt = Assets.mainAssetBundle.LoadAsset<Sprite>("PCardClubsArt"),
            cardIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("PCardClubsIcon"),
            type = HouseCard.CardType.Positive,
            color = Config.CardColorPositive.Value,
            name = prefix + "7CLUBS_NAME",
            description = prefix + "7CLUBS_DESCRIPTION",
            skillstate = new SevenOfClubs()
            },
            new HouseCard
            {
            cardArt = Assets.mainAssetBundle.LoadAsset<Sprite>("PCardSpadesArt"),
            cardIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("PCardSpadesIcon"),
            type = HouseCard.CardType.Positive,
            color = Config.CardColorPositive.Value,
            name = prefix + "7SPADES_NAME",
            description = prefix + "7SPADES_DESCRIPTION",
            skillstate = new SevenOfSpades()
            }, 
            new HouseCard
            {
            cardArt = Assets.mainAssetBundle.LoadAsset<Sprite>("PCardJackpotArt"),
            cardIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("PCardJackpotIcon"),
            type = HouseCard.CardType.Positive,
            color = Config.CardColorPositive.Value,
            name = prefix + "JACKPOT_NAME",
            description = prefix + "JACKPOT_DESCRIPTION",
            skillstate = new Jackpot()
            },
            new HouseCard
            {
            cardArt = Assets.mainAssetBundle.LoadAsset<Sprite>("PCard52Art"),
            cardIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("PCard52Icon"),
            type = HouseCard.CardType.Positive,
            color = Config.CardColorPositive.Value,
            name = prefix + "52_NAME",
            description = prefix + "52_DESCRIPTION",
            skillstate = new PickUp52()
            },
        #endregion

        #region NEGATIVECARDS

            new HouseCard
            {
            cardArt = Assets.mainAssetBundle.LoadAsset<Sprite>("BCardBustArt"),
            cardIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("BCardBustIcon"),
            type = HouseCard.CardType.Negative,
            color = Config.CardColorNegative.Value,
            name = prefix + "BUST_NAME",
            description = prefix + "BUST_DESCRIPTION",
            skillstate = new Bust()
            },
            new HouseCard
            {
            cardArt = Assets.mainAssetBundle.LoadAsset<Sprite>("BCardSnakeEyesArt"),
            cardIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("BCardSnakeEyesIcon"),
            type = HouseCard.CardType.Negative,
            color = Config.CardColorNegative.Value,
            name = prefix + "SNAKE_NAME",
            description = prefix + "SNAKE_DESCRIPTION",
            skillstate = new Snake()
            },
            new HouseCard
            {
            cardArt = Assets.mainAssetBundle.LoadAsset<Sprite>("BCardCoinsArt"),
            cardIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("BCardCoinsIcon"),
            type = HouseCard.CardType.Negative,
            color = Config.CardColorNegative.Value,
            name = prefix + "COINS_NAME",
            description = prefix + "COINS_DESCRIPTION",
            skillstate = new Coins()
            },
            new HouseCard
            {
            cardArt = Assets.mainAssetBundle.LoadAsset<Sprite>("BCardSwordsArt"),
            cardIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("BCardSwordsIcon"),
            type = HouseCard.CardType.Negative,
            color = Config.CardColorNegative.Value,
            name = prefix + "SWORDS_NAME",
            description = prefix + "SWORDS_DESCRIPTION",
            skillstate = new Swords()
            },
            new HouseCard
            {
            cardArt = Assets.mainAssetBundle.LoadAsset<Sprite>("BCardTowerArt"),
            cardIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("BCardTowerIcon"),
            type = HouseCard.CardType.Negative,
            color = Config.CardColorNegative.Value,
            name = prefix + "TOWER_NAME",
            description = prefix + "TOWER_DESCRIPTION",
            skillstate = new Tower(),
            indestructible = true
            },
            new HouseCard
            {
            cardArt = Assets.mainAssetBundle.LoadAsset<Sprite>("BCardJokerArt"),
            cardIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("BCardJokerIcon"),
            type = HouseCard.CardType.Negative,
            color = Config.CardColorNegative.Value,
            name = prefix + "JOKER_NAME",
            description = prefix + "JOKER_DESCRIPTION",
            skillstate = new Joker()
            },

        #endregion

        #region NEUTRALCARDS

            new HouseCard
            {
            cardArt = Assets.mainAssetBundle.LoadAsset<Sprite>("NCardJackArt"),
            cardIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("NCardJackIcon"),
            type = HouseCard.CardType.Neutral,
            color = Config.CardColorNeutral.Value,
            name = prefix + "7JACK_NAME",
            description = prefix + "7JACK_DESCRIPTION",
            skillstate = new Jack()
            },
            new HouseCard
            {
            cardArt = Assets.mainAssetBundle.LoadAsset<Sprite>("NCardAceArt"),
            cardIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("NCardAceIcon"),
            type = HouseCard.CardType.Neutral,
            color = Config.CardColorNeutral.Value,
            name = prefix + "7ACE_NAME",
            description = prefix + "7ACE_DESCRIPTION",
            skillstate = new Ace()
            },
            new HouseCard
            {
            cardArt = Assets.mainAssetBundle.LoadAsset<Sprite>("NCardKingArt"),
            cardIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("NCardKingIcon"),
            type = HouseCard.CardType.Neutral,
            color = Config.CardColorNeutral.Value,
            name = prefix + "7KING_NAME",
            description = prefix + "7KING_DESCRIPTION",
            skillstate = new King()
            },
            new HouseCard
            {
            cardArt = Assets.mainAssetBundle.LoadAsset<Sprite>("NCardQueenArt"),
            cardIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("NCardQueenIcon"),
            type = HouseCard.CardType.Neutral,
            color = Config.CardColorNeutral.Value,
            name = prefix + "7QUEEN_NAME",
            description = prefix + "7QUEEN_DESCRIPTION",
            skillstate = new Queen()
            },
        #endregion

        #region RANDOMCARDS
            new HouseCard
            {
            cardArt = Assets.mainAssetBundle.LoadAsset<Sprite>("RCardRouletteArt"),
            cardIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("RCardRouletteIcon"),
            type = HouseCard.CardType.Random,
            color = Config.CardColorRandom.Value,
            name = prefix + "RROULETTE_NAME",
            description = prefix + "RROULETTE_DESCRIPTION",
            skillstate = new RussianRoullete(),
            indestructible = true
            },
            new HouseCard
            {
            cardArt = Assets.mainAssetBundle.LoadAsset<Sprite>("RCardWildcardArt"),
            cardIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("RCardWildcardIcon"),
            type = HouseCard.CardType.Random,
            color = Config.CardColorRandom.Value,
            name = prefix + "WILDCARD_NAME",
            description = prefix + "WILDCARD_DESCRIPTION",
            skillstate = new Wildcard(),
            indestructible = true
            },
            new HouseCard
            {
            cardArt = Assets.mainAssetBundle.LoadAsset<Sprite>("RCardFortuneArt"),
            cardIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("RCardFortuneIcon"),
            type = HouseCard.CardType.Random,
            color = Config.CardColorRandom.Value,
            name = prefix + "FORTUNE_NAME",
            description = prefix + "FORTUNE_DESCRIPTION",
            skillstate = new WheelOfFortune()
            },
            new HouseCard
            {
            cardArt = Assets.mainAssetBundle.LoadAsset<Sprite>("RCardTOAKArt"),
            cardIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("RCardTOAKIcon"),
            type = HouseCard.CardType.Random,
            color = Config.CardColorRandom.Value,
            name = prefix + "THREEOFAKIND_NAME",
            description = prefix + "THREEOFAKIND_DESCRIPTION",
            skillstate = new ThreeOfAKind()
            },
            new HouseCard
            {
                cardArt = Assets.mainAssetBundle.LoadAsset<Sprite>("PCardRegHeartsArt"),
                cardIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("PCardHeartsIcon"),
                type = HouseCard.CardType.Positive,
                color = Config.CardColorPositive.Value,
                name = prefix + "GHEARTS_NAME",
                description = prefix + "GHEARTS_DESCRIPTION",
                skillstate = new Hearts()
            },
            new HouseCard
            {
            cardArt = Assets.mainAssetBundle.LoadAsset<Sprite>("PCardRegClubsArt"),
            cardIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("PCardClubsIcon"),
            type = HouseCard.CardType.Positive,
            color = Config.CardColorPositive.Value,
            name = prefix + "GCLUBS_NAME",
            description = prefix + "GCLUBS_DESCRIPTION",
            skillstate = new Clubs()
            },
            new HouseCard
            {
            cardArt = Assets.mainAssetBundle.LoadAsset<Sprite>("PCardRegSpadesArt"),
            cardIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("PCardSpadesIcon"),
            type = HouseCard.CardType.Positive,
            color = Config.CardColorPositive.Value,
            name = prefix + "GSPADES_NAME",
            description = prefix + "GSPADES_DESCRIPTION",
            skillstate = new Spades()
            },
            new HouseCard
            {
            cardArt = Assets.mainAssetBundle.LoadAsset<Sprite>("RCardCrazycardArt"),
            cardIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("RCardCrazycardIcon"),
            type = HouseCard.CardType.Random,
            color = Config.CardColorRandom.Value,
            name = prefix + "CRAZYCARD_NAME",
            description = prefix + "CRAZYCARD_DESCRIPTION",
            skillstate = new Crazycard()
            },
        #endregion

        #region CONTROLCARDS
            new HouseCard
            {
            cardArt = Assets.mainAssetBundle.LoadAsset<Sprite>("CCardTheSun"),
            cardIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("CCardSunIcon"),
            type = HouseCard.CardType.Neutral,
            color = Config.CardColorControl.Value,
            name = prefix + "THESUN_NAME",
            description = prefix + "THESUN_DESCRIPTION",
            skillstate = new TheSun()
            },
            new HouseCard
            {
            cardArt = Assets.mainAssetBundle.LoadAsset<Sprite>("CCardTheMoon"),
            cardIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("CCardMoonIcon"),
            type = HouseCard.CardType.Neutral,
            color = Config.CardColorControl.Value,
            name = prefix + "THEMOON_NAME",
            description = prefix + "THEMOON_DESCRIPTION",
            skillstate = new TheMoon()
            },
            new HouseCard
            {
            cardArt = Assets.mainAssetBundle.LoadAsset<Sprite>("CCardTheStar"),
            cardIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("CCardStarIcon"),
            type = HouseCard.CardType.Neutral,
            color = Config.CardColorControl.Value,
            name = prefix + "THESTAR_NAME",
            description = prefix + "THESTAR_DESCRIPTION",
            skillstate = new TheStar()
            },
            new HouseCard
            {
            cardArt = Assets.mainAssetBundle.LoadAsset<Sprite>("CCardTheWorld"),
            cardIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("CCardWorldIcon"),
            type = HouseCard.CardType.Neutral,
            color = Config.CardColorControl.Value,
            name = prefix + "THEWORLD_NAME",
            description = prefix + "THEWORLD_DESCRIPTION",
            skillstate = new TheWorld(),
            exhaust = true,
            indestructible = true
            },
            new HouseCard
            {
            cardArt = Assets.mainAssetBundle.LoadAsset<Sprite>("CCardJudgement"),
            cardIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("CCardJudgementIcon"),
            type = HouseCard.CardType.Neutral,
            color = Config.CardColorControl.Value,
            name = prefix + "JUDGEMENT_NAME",
            description = prefix + "JUDGEMENT_DESCRIPTION",
            skillstate = new Judgement(),
            indestructible = true
            },
        #endregion

        #region TROTSCARDS
            new HouseCard
            {
            cardArt = Assets.mainAssetBundle.LoadAsset<Sprite>("PTKingOfWandsArt"),
            cardIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("PTCardKingOfWandsIcon"),
            type = HouseCard.CardType.Positive,
            color = Config.CardColorPositive.Value,
            name = prefix + "KINGOFWANDS_NAME",
            description = prefix + "KINGOFWANDS_DESCRIPTION",
            skillstate = new KingOfWands()
            },
            new HouseCard
            {
            cardArt = Assets.mainAssetBundle.LoadAsset<Sprite>("PTKnightOfSwordsArt"),
            cardIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("PTCardKnightOfSwordsIcon"),
            type = HouseCard.CardType.Positive,
            color = Config.CardColorPositive.Value,
            name = prefix + "KNIGHTOFSWORDS_NAME",
            description = prefix + "KNIGHTOFSWORDS_DESCRIPTION",
            skillstate = new KnightOfSwords()
            },
            new HouseCard
            {
            cardArt = Assets.mainAssetBundle.LoadAsset<Sprite>("PTQueenOfCupsArt"),
            cardIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("PTCardQueenOfCupsIcon"),
            type = HouseCard.CardType.Positive,
            color = Config.CardColorPositive.Value,
            name = prefix + "QUEENOFCUPS_NAME",
            description = prefix + "QUEENOFCUPS_DESCRIPTION",
            skillstate = new QueenOfCups()
            },
            new HouseCard
            {
            cardArt = Assets.mainAssetBundle.LoadAsset<Sprite>("PTPageOfPentaclesArt"),
            cardIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("PTCardPageOfPentaclesIcon"),
            type = HouseCard.CardType.Positive,
            color = Config.CardColorPositive.Value,
            name = prefix + "PAGEOFPENTACLES_NAME",
            description = prefix + "PAGEOFPENTACLES_DESCRIPTION",
            skillstate = new PageOfPentacles()
            },
            #endregion

        #region NUTRALCARDS (XPACK)
            new HouseCard
            {
            cardArt = Assets.mainAssetBundle.LoadAsset<Sprite>("RCardAnteUp"),
            cardIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("RCardAnteUpIcon"),
            type = HouseCard.CardType.Random,
            color = Config.CardColorRandom.Value,
            name = prefix + "ANTEUP_NAME",
            description = prefix + "ANTEUP_DESCRIPTION",
            skillstate = new AnteUp()
            },
            new HouseCard
            {
            cardArt = Assets.mainAssetBundle.LoadAsset<Sprite>("PCardAncientAce"),
            cardIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("PCardAncientAceIcon"),
            type = HouseCard.CardType.Positive,
            color = Config.CardColorPositive.Value,
            name = prefix + "ANCIENTACE_NAME",
            description = prefix + "ANCIENTACE_DESCRIPTION",
            skillstate = new AncientAce(),
            indestructible = true
            },
            new HouseCard
            {
            cardArt = Assets.mainAssetBundle.LoadAsset<Sprite>("RCardCashout"),
            cardIcon = Assets.mainAssetBundle.LoadAsset<Sprite>("RCardCashoutIcon"),
            type = HouseCard.CardType.Random,
            color = Config.CardColorRandom.Value,
            name = prefix + "CASHOUT_NAME",
            description = prefix + "CASHOUT_DESCRIPTION",
            skillstate = new Cashout()

        #endregion
        }
        };


        /// <summary>
        /// Appends one card after the last one and returns its position, which is the number to use
        /// for that card in a deck list. With the 37 built-in cards, the first call returns 37 and
        /// the next returns 38. Existing positions never move, so the deck lists stay valid. A null
        /// argument is stored as it is, with no check.
        /// </summary>
        public static int AddCardDef(HouseCard CardDef)
        {
            // The length before growing is the first free position.
            int index = cards.Length;
            // Array.Resize makes a new array one element longer, copies the old items into it and
            // points cards at it. Code that still holds the old array keeps its old length and
            // never sees the new card. Each call copies the whole array.
            Array.Resize(ref cards, index + 1);
            cards[index] = CardDef;

            // Callers should keep this number; it is the card's position in cards from now on.
            return index;
        }

        /// <summary>
        /// Each HouseDeckDef pairs a SkillDef with one int list of card positions. The list starts
        /// empty, and nothing in this class adds to it.
        /// </summary>
        public static List<HouseDeckDef> houseDecks = new List<HouseDeckDef>();

        #region GOLIAATHDECK
        /// <summary>
        /// Holds 22 entries: four each of 21, 22 and 23 (Hearts, Clubs, Spades) and of 7 (Bust),
        /// one 12 (Joker), three 13 (Jack), one 24 (Crazycard) and one 36 (Cashout). Repeats give
        /// copies: if every entry had the same odds, 21 would come up 4 times in 22, about 18
        /// percent. The uneven spacing is layout only.
        /// </summary>
        public static int[] DeckStandardSpread = new int[] {21, 21, 21, 21,                22, 22, 22, 22,                23, 23, 23, 23,
                                                                                                       7, 7, 7, 7,             12, 13, 13, 13,
                                                                                                                                24, 36
                                                            };

        /// <summary>
        /// Lists each distinct value of DeckStandardSpread once, in order of first appearance: 8
        /// values for 22 entries. When a card number is added to or removed from the spread, this
        /// list needs the same change to keep matching it.
        /// </summary>
        public static int[] AbreviateStandard = new int[] {21, 22, 23, 7, 12, 13, 24, 36};
        /// <summary>
        /// Holds 51 entries covering every position from 1 to 20: four each of 1-4 and of 7-9
        /// (Bust, Snake, Coins), one each of 5 and 6, two of 10 (Swords), one each of 11 and 12,
        /// three each of 13-16, one each of 17 and 18, two of 19 (WheelOfFortune) and one of 20.
        /// Totals: 16 + 2 + 12 + 2 + 2 + 12 + 2 + 2 + 1 = 51.
        /// </summary>
        public static int[] DeckFullHouse = new int[] {     1, 1, 1, 1,         2, 2, 2, 2,         3, 3, 3, 3,         4, 4, 4, 4,
                                                            5, 6,
                                                            7, 7, 7, 7,         8, 8, 8, 8,         9, 9, 9, 9,         10, 10, 
                                                            11,
                                                            12,
                                                            13, 13, 13,         14, 14, 14,         15, 15, 15,         16, 16, 16,
                                                            17,
                                                            18,
                                                            19, 19,
                                                            20
                                                            };

        /// <summary>
        /// Lists the distinct values of DeckFullHouse, 1 to 20 in order, which is 20 values. Like
        /// the full list, it starts at 1, so position 0 (NullCard) does not appear.
        /// </summary>
        public static int[] AbreviateFull = new int[]
            {
            1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20
            };
        #endregion

        #region DIVINATIONDECK
        /// <summary>
        /// Holds 45 entries: four each of 30-33 (KingOfWands, KnightOfSwords, QueenOfCups,
        /// PageOfPentacles), one 6, four 13, three 14, four each of 7 and 8, one 20, three 34
        /// (AnteUp), three each of 25 and 26 (TheSun, TheMoon), and one each of 27, 28 and 29.
        /// Totals: 16 + 1 + 4 + 3 + 8 + 1 + 3 + 6 + 3 = 45. For example, 30 makes up 4 of the 45
        /// entries.
        /// </summary>
        public static int[] DeckDivination = new int[] {     30, 30, 30, 30,    31, 31, 31, 31,   32, 32, 32, 32,   33, 33, 33, 33,
                                                             6,13, 13, 13, 13,                        14, 14, 14,
                                                                                                                                    7, 7,7 ,7, 
                                                                                                                                    8, 8,8 ,8,
                                                             20,                34, 34, 34, 
                                                             25, 25, 25,        26, 26,26,                      27, 
                                                                                                                                    28,
                                                                                                                                    29
                                                            };
        /// <summary>
        /// Lists the 16 distinct values of DeckDivination in order of first appearance, not sorted.
        /// For example, 6 comes right after 33 because PickUp52 follows the four 33s in the deck
        /// list.
        /// </summary>
        public static int[] AbreviateDivine = new int[]
            {
            30, 31, 32, 33,
            6, 13, 14, 7, 8, 20, 34, 
            25, 26, 27, 28, 29
            };


        #endregion



    }
}
