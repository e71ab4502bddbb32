/*
 * Registers the player-facing text for the House character with R2API's LanguageAPI, pairing each
 * token key with its display string. A single static AddTokens call builds the strings one after
 * another and passes each to LanguageAPI.Add. Most keys share one prefix, while the artifact keys
 * stand alone. Many descriptions embed numbers read from static fields on the skill-state classes
 * imported above, often scaling fractions into percentages, so the text reflects those fields as
 * they are at the moment AddTokens runs. Styling is done with rich-text style and color tags
 * inside the strings.
 */
using HouseMod.SkillStates.House;
using HouseMod.SkillStates.House.Cards;
using HouseMod.SkillStates.House.Shots;
using HouseMod.SkillStates.House.TheGame;
using R2API;
using System;

using static HouseMod.Modules.Tokens;

namespace HouseMod.Modules
{
    /// <summary>
    /// Handles everything that changes in-game text
    /// </summary>
    internal static class Tokens
    {
        /// <summary>
        /// Builds every string eagerly and registers it once, so any later change to the static
        /// fields it reads (damage, durations, Ante costs) will not show up in the text unless this
        /// runs again. Numbers are turned into text with float or int ToString() without a format,
        /// which follows the current culture, so a fractional value may appear with a comma as its
        /// decimal separator.
        /// </summary>
        internal static void AddTokens()
        {
            // Every key below except the two artifact keys is this prefix plus a suffix, so
            // anything that looks text up must use the joined form, for example
            // "VALRODOR_HOUSE_BODY_NAME".
            string prefix = "VALRODOR_HOUSE_";

            string desc = "The House is a mad gambler, who relies on his luck to push through tough situations, high risk, high reward.<color=#CCD3E0>" + Environment.NewLine +
                Environment.NewLine;
            desc += "< ! > His trusty firearm, a 6 shooter revolver called ''roulette'' has a wide range of powerful and dangerous ammo availiable for it, and it fires loaded ammo in a random order, so be carefull when firing, else you'll waste a Buck shot at range, take self-damage, or otherwise botch your shot due to rng." + Environment.NewLine + Environment.NewLine;
            desc += "< ! > The House's cards grant him a very large range of abilities, some good, some bad, some a bit of both, and others neither, while a few do something Random... if you want to try your luck." + Environment.NewLine +
                Environment.NewLine;
            desc += "< ! > As The House uses a deck of cards, each card is only in the deck so many times, and when you run out, you reshuffle, so the more cards you discard, the higher the likelyhood of getting a card you have not seen yet, and you're guaranteed to see each card in the deck per shuffle (assuming you didn't shuffle early)." + Environment.NewLine +
                Environment.NewLine;
            desc += "< ! > Each card slot has a cooldown, so it may not be a good idea to always be spamming through cards, as while it can earn you gold, it can also leave you wide open, so cycle wisely" + Environment.NewLine + Environment.NewLine;

            // Outro text for a successful run, registered under BODY_OUTRO_FLAVOR further down.
            string flavorText = "..and so he left, rolling higher than ever";

            // Outro text for a failed run, registered under BODY_OUTRO_FAILURE; the run of spaces
            // inside the literal is kept as written and shows as a visible pause in the line.
            string flavorTextFail = "..and so you didn't play The House...                ...The House played you";

            // Each gap between lines of dialogue is two Environment.NewLine values, which leaves a
            // blank line between speakers; the final line has no trailing newline.
            string lore =
                "So, what was a guy like you even doing on the Contact Light anyhows?" + Environment.NewLine + Environment.NewLine +
                "Me? Well, I lost my playing cards right here on this hellscape, they ended up being recovered by their crew, boy was I down on my luck that day" + Environment.NewLine + Environment.NewLine +
                "So? I mean, who cares right? What's so special about some damn playing cards? 'you pullin' my leg aint'cha?" + Environment.NewLine + Environment.NewLine +
                "These aren't just playing cards, they came with this gun as a set. You see, the cards have strange properties, and summon bullets in the gun, as well as al-" + Environment.NewLine + Environment.NewLine +
                "Yeah right, I'm sure they do pall, I think you've spent a little too much time in the void" + Environment.NewLine + Environment.NewLine +
                "I can prove it... see?" + Environment.NewLine + Environment.NewLine +
                "... well I'll be!" + Environment.NewLine + Environment.NewLine +
                "The cards seem to have immense power, and wield strange effects, and no matter how hard I try, I can never draw more until I use one" + Environment.NewLine + Environment.NewLine +
                "How does that all work then?" + Environment.NewLine + Environment.NewLine +
                "I'm a gambler, not a scientist, all I know is that I can't let anyone get a hold of these artifacts, they'd be too dangerous in the hands of someone less... experienced, with lady luck" + Environment.NewLine + Environment.NewLine +
                "Heh, you speak as if you'd met 'er" + Environment.NewLine + Environment.NewLine +
                "Well, I had a run in with her" + Environment.NewLine + Environment.NewLine +
                "Say what now?" + Environment.NewLine + Environment.NewLine +
                "She runs a casino in the void, god only knows how she gets patrons down there, all I can tell you is that they definitely do NOT like said patrons walking out with more than what they went in with, slot machine nearly killed me" + Environment.NewLine + Environment.NewLine +
                "Woah woah Woah! Easy there, slow down now, a casino in the void? a slot machine nearly killed you?... take it thats where you got those artifacts, eh?" + Environment.NewLine + Environment.NewLine +
                "Well, if it weren't for my first prize being these artifacts, I might not have pulled so much from that slot machine, turned the damn thing into a money printer, the host was not so pleased, got myself kicked out, been being chased that same slot machine ever since" + Environment.NewLine + Environment.NewLine +
                "Speakin' o' slot machines, a new one just got installed in the ships entertainment lobby, folks've been sayin' the damn things livin' or sumin', crazy b-" + Environment.NewLine + Environment.NewLine +
                "..They installed what now?!";

            // Core body tokens: display name, description, subtitle and lore all hang off the
            // BODY_ part of the key.
            LanguageAPI.Add(prefix + "BODY_NAME", "House");
            LanguageAPI.Add(prefix + "BODY_DESCRIPTION", "");
            LanguageAPI.Add(prefix + "BODY_SUBTITLE", "The Mad Gambler");
            LanguageAPI.Add(prefix + "BODY_LORE", lore);

            // The success and failure outros are two separate keys, so each ending can be edited
            // without touching the other.
            LanguageAPI.Add(prefix + "BODY_OUTRO_FLAVOR", flavorText);
            LanguageAPI.Add(prefix + "BODY_OUTRO_FAILURE", flavorTextFail);

            // The default and mastery skin names are separate tokens, so a skin can be renamed
            // here without changing the skin definitions that reference the keys.
            LanguageAPI.Add(prefix + "BODY_DEFAULT_SKIN_NAME", "House");
            LanguageAPI.Add(prefix + "BODY_MASTERY_SKIN_NAME", "Mansion");

            //achievements
            LanguageAPI.Add(prefix + "BODY_MASTERYUNLOCKABLE_ACHIEVEMENT_NAME", "House: Mastery");
            // The mastery and grand mastery unlockables each register an achievement name, an
            // achievement description and an unlockable name; the two groups differ only in the
            // key word (MASTERY or TYPHOON) and in the difficulty named in the text.
            LanguageAPI.Add(prefix + "BODY_MASTERYUNLOCKABLE_ACHIEVEMENT_DESC", "As House, beat the game or obliterate on Monsoon.");
            LanguageAPI.Add(prefix + "BODY_MASTERYUNLOCKABLE_UNLOCKABLE_NAME", "House: Mastery");

            LanguageAPI.Add(prefix + "BODY_TYPHOONUNLOCKABLE_ACHIEVEMENT_NAME", "House: Grand Mastery");
            LanguageAPI.Add(prefix + "BODY_TYPHOONUNLOCKABLE_ACHIEVEMENT_DESC", "As House, beat the game or obliterate on Typhoon.");
            LanguageAPI.Add(prefix + "BODY_TYPHOONUNLOCKABLE_UNLOCKABLE_NAME", "House: Grand Mastery");

            // The passive's description states the card loop in words: after a card is used, its
            // slot goes on cooldown, the hand is discarded and three new cards are drawn.
            LanguageAPI.Add(prefix + "PASSIVE_NAME", "The Game");
            LanguageAPI.Add(prefix + "PASSIVE_DESCRIPTION", "Instead of <style=cIsUtility>Skills</style>, The House uses <style=cIsUtility>Cards</style>, each card has a unique effect. Once a card is used, its slot goes on cooldown, you discard your hand, and draw 3 new cards.");
            // cKeywordName styles the word "Note" as the keyword header, and the rest of the
            // string is the keyword body.
            LanguageAPI.Add(prefix + "PASSIVE_KEYWORD", "<style=cKeywordName>Note</style>Cards, bullets, and their effects can be seen in the Info/Cards Tab");

            // Each deck entry resets desc with '=' before appending with '+=', so no text from an
            // earlier description carries into the next one. Dropping the reset would chain every
            // previous description into this one.
            LanguageAPI.Add(prefix + "STANDARDSPREAD_NAME", "Deck: Standard Spread");
            desc = "A simplified deck, designed to be easy to use." + Environment.NewLine;
            desc += "<style=cSub>[Check the Cards tab to see the cards in this deck]</style>";
            LanguageAPI.Add(prefix + "STANDARDSPREAD_DESCRIPTION", desc);

            // Same two-line pattern as the Standard Spread deck: one short sentence, a newline,
            // then the shared cSub hint pointing at the Cards tab.
            LanguageAPI.Add(prefix + "FULLHOUSE_NAME", "Deck: Full House");
            desc = "The classic House experience." + Environment.NewLine;
            desc += "<style=cSub>[Check the Cards tab to see the cards in this deck]</style>";
            LanguageAPI.Add(prefix + "FULLHOUSE_DESCRIPTION", desc);

            LanguageAPI.Add(prefix + "DIVINATION_NAME", "Deck: Divination");
            desc = "A complex deck that allows you to control the card composition." + Environment.NewLine;
            desc += "<style=cSub>[Check the Cards tab to see the cards in this deck]</style>";
            LanguageAPI.Add(prefix + "DIVINATION_DESCRIPTION", desc);

            // Describes the default firing mode: a random loaded shot, and nothing at all once the
            // cylinder is empty.
            LanguageAPI.Add(prefix + "BULLETARTSEMPTY_NAME", "BulletArts: Empty");
            desc = "Fire a loaded Shot at random." + Environment.NewLine;
            desc += "When you have no shots left: do nothing.";
            LanguageAPI.Add(prefix + "BULLETARTSEMPTY_DESCRIPTION", desc);

            LanguageAPI.Add(prefix + "BULLETARTSQUICKDRAW_NAME", "BulletArts: Quickdraw");
            // The odds text is "1/" followed by chanceToFire as written, so a value of 4 would
            // read "1/4 chance". The field is treated as a denominator here, not as a percentage.
            desc = "Rapidly fire <style=cIsUtility>Standard Shots</style>, 1/" + BulletArtsQuickdraw.chanceToFire.ToString() +
                " chance to fire a loaded shot at random" + Environment.NewLine;
            // Both percentages are derived as (1 - field) * 100. A speedModifier of 0.75 gives (1
            // - 0.75) * 100 = 25, read as "25% faster", and a potency of 0.6 gives 40, read as
            // "40% less damage". A field above 1 would produce a negative number in the text.
            desc += "<style=cIsUtility>Fires " + ((1f - BulletArtsQuickdraw.speedModifier) * 100f).ToString() +
                "% faster</style>, but <style=cArtifact>all shots deal " +
                ((1f - BulletArtsQuickdraw.potency) * 100f).ToString() + "% less damage</style>." + Environment.NewLine;
            desc += "When you have no shots left: do nothing.";
            LanguageAPI.Add(prefix + "BULLETARTSQUICKDRAW_DESCRIPTION", desc);

            LanguageAPI.Add(prefix + "RELOADSTANDARD_NAME", "ReloadArts: Standard");
            // Both reload descriptions open with the same sentence, and the chance values and
            // card-colour mapping are written straight into the text rather than read from any
            // field.
            desc = "Playing any card reloads roulette." + Environment.NewLine;
            desc += "50%/25% chance to gain 1/2 random special ammo based on the type of card used (red = Piercing/Buck/Explosive," +
                " Purple = Blank/Snake, Grey/Green = any of the previous)";
            desc += Environment.NewLine + "<style=cSub>[Check the Cards tab to see the Shots and their effects]</style>";
            LanguageAPI.Add(prefix + "RELOADSTANDARD_DESCRIPTION", desc);

            LanguageAPI.Add(prefix + "RELOADALLIN_NAME", "ReloadArts: All-In");
            // The 0-6 range and the Snake fill-in are literal text.
            desc = "Playing any card reloads roulette." + Environment.NewLine;
            desc += "Load 0-6 Piercing/Buck/Explosive shots, <style=cArtifact>all remaining shots are Snake</style>.";
            desc += Environment.NewLine + "<style=cSub>[Check the Cards tab to see the Shots and their effects]</style>";
            LanguageAPI.Add(prefix + "RELOADALLIN_DESCRIPTION", desc);

            LanguageAPI.Add(prefix + "CARDARTSHOP_NAME", "CardArts: Hop");
            // This description has no numbers and no style tags, only plain text.
            desc = "Playing any card: while in the air: will boost you forwards.";
            LanguageAPI.Add(prefix + "CARDARTSHOP_DESCRIPTION", desc);

            LanguageAPI.Add(prefix + "CARDARTSSWEEP_NAME", "CardArts: Sweep");
            // Sweep values come from BaseCardSkill and are multiplied by 100. A SweepDamage of 1.5
            // would read "150% damage", and a SweepShield of 0.05 would read "5% of your max
            // health" of barrier for each enemy hit.
            desc = "Playing any card: swipes the card forward, dealing <style=cIsDamage>" + (100f * BaseCardSkill.SweepDamage).ToString() +
                "% damage</style> to enemies in melee range and <style=cIsUtility>gain barrier equal to " + (100f * BaseCardSkill.SweepShield).ToString()
                + "% of your max health</style> per enemy hit.";
            LanguageAPI.Add(prefix + "CARDARTSSWEEP_DESCRIPTION", desc);

            LanguageAPI.Add(prefix + "SHUFFLEART_NAME", "ShuffleArts: Ouroboros");
            // A one-sentence description held in desc; nothing is appended to it.
            desc = "Whenever you run out of cards: reshuffle the deck back into the draw pile.";
            LanguageAPI.Add(prefix + "SHUFFLEART_DESCRIPTION", desc);

            LanguageAPI.Add(prefix + "STANDARDSHOT_NAME", "Standard Shot");
            // Each shot description multiplies that shot class's BaseDamage by 100, so a
            // BaseDamage of 1 reads "100% damage".
            LanguageAPI.Add(prefix + "STANDARDSHOT_DESCRIPTION", "Fire a standard bullet for <style=cIsDamage>" + (100f * StandardShot.BaseDamage).ToString() + "% damage</style>.");

            LanguageAPI.Add(prefix + "PIERCINGSHOT_NAME", "Piercing Shot");
            LanguageAPI.Add(prefix + "PIERCINGSHOT_DESCRIPTION", "Fire a special shot that pierces through targets for <style=cIsDamage>" + (100f * PiercingShot.BaseDamage).ToString() + "% damage</style> each");

            LanguageAPI.Add(prefix + "BUCKSHOT_NAME", "Buck Shot");
            // The text shows damage per pellet and pellet count separately. A BaseDamage of 0.6
            // with a Count of 8 reads "60% x 8 damage", not a combined total.
            LanguageAPI.Add(prefix + "BUCKSHOT_DESCRIPTION", "Fire a shotgun blast for <style=cIsDamage>" + (100f * BuckShot.BaseDamage).ToString() + "% x " + BuckShot.Count.ToString() + " damage</style>.");

            LanguageAPI.Add(prefix + "EXPLOSIVESHOT_NAME", "Explosive Shot");
            LanguageAPI.Add(prefix + "EXPLOSIVESHOT_DESCRIPTION", "Fire an explosive projectile that deals <style=cIsDamage>" + (100f * ExplosiveShot.BaseDamage).ToString() + "% damage</style> in an AoE.");

            LanguageAPI.Add(prefix + "SNAKESHOT_NAME", "Snake Shot");
            // SnakeShot.SelfDamagePercent is a fraction of max health, so 0.1 reads "10% of your
            // max health as damage". The extra parentheses around the product do not change the
            // result.
            LanguageAPI.Add(prefix + "SNAKESHOT_DESCRIPTION", "Attempt to fire a shot, <style=cSub>fail</style>, and proceed to take <style=cDeath>" + ((100f * SnakeShot.SelfDamagePercent).ToString()) + "% of your max health as damage</style>");

            LanguageAPI.Add(prefix + "BLANKSHOT_NAME", "Blank Shot");
            // Has no numeric fields; the Blank Shot text is entirely literal.
            LanguageAPI.Add(prefix + "BLANKSHOT_DESCRIPTION", "Attempt to fire a shot, <style=cSub>fail</style>, and proceed to look stupid lel.");

            LanguageAPI.Add(prefix + "MYSTERYSHOT_NAME", "Mystery Shot");
            LanguageAPI.Add(prefix + "MYSTERYSHOT_DESCRIPTION", "Fire a completely random projectile, it really could be anything.");

            LanguageAPI.Add(prefix + "ACESHOT_NAME", "Ace Shot");
            // Both the Ace Shot description and the Ace of Spades card below read
            // AceShot.BaseDamage, so the two texts always show the same number.
            LanguageAPI.Add(prefix + "ACESHOT_DESCRIPTION", "Charge a giant shot that deals <style=cIsDamage>" + (100f * AceShot.BaseDamage).ToString() + "% damage</style> to all enemies before you, striking from all ranges, and even through walls");

            LanguageAPI.Add(prefix + "7CLUBS_NAME", "7 of Clubs");
            // The suit cards (7 of Clubs, 7 of Spades, the plain Clubs and Spades, Knight of
            // Swords) close with the same "Guarantees your next bullet" line, naming the shot type
            // each card forces.
            LanguageAPI.Add(prefix + "7CLUBS_DESCRIPTION", "Load <style=cIsUtility>3 Mystery Shots</style> into roulette." + Environment.NewLine + "Additionally, <style=cIsUtility>Guarantees</style> your next bullet will be an Explosive Shot.");

            LanguageAPI.Add(prefix + "7SPADES_NAME", "7 of Spades");
            // SevenOfSpades.buffDuration is shown as raw seconds with no scaling. The plain Spades
            // card further down reads the same field, so both descriptions show the same duration.
            LanguageAPI.Add(prefix + "7SPADES_DESCRIPTION", "Gain <style=cIsUtility>Increased Movement Speed</style> as well as <style=cIsUtility>2 completely random buffs</style> for " + SevenOfSpades.buffDuration.ToString() + " seconds" + Environment.NewLine + "Additionally, <style=cIsUtility>Guarantees</style> your next bullet will be a Piercing Shot.");

            LanguageAPI.Add(prefix + "7DIAMONDS_NAME", "7 of Diamonds");
            LanguageAPI.Add(prefix + "7DIAMONDS_DESCRIPTION", "<style=cShrine>Gain Gold</style> <style=cSub>(scales with chest costs)</style>.");

            LanguageAPI.Add(prefix + "7HEARTS_NAME", "7 of Hearts");
            // The 50% heal and 50% barrier are literal text and are not read from a field.
            LanguageAPI.Add(prefix + "7HEARTS_DESCRIPTION", "<style=cIsHealing>Heal for 50% of your max HP</style> and <style=cIsUtility>Gain up to 50% Barrier</style> depending on current HP.");

            LanguageAPI.Add(prefix + "JACKPOT_NAME", "Jackpot");
            // The 20% chance and the "double the effect" wording are literal text, not derived
            // from any field.
            LanguageAPI.Add(prefix + "JACKPOT_DESCRIPTION", "Randomly activates the effects of ''7 of Clubs'', ''7 of Diamonds'', ''7 of Hearts'', or ''7 of Spades'' with double the effect, 20% chance to <style=cIsUtility>activate all at once</style>.");

            LanguageAPI.Add(prefix + "52_NAME", "Pick-Up 52");
            // Names the Pick-Up 52 effect without any numbers; its damage is described only as
            // varying.
            LanguageAPI.Add(prefix + "52_DESCRIPTION", "Throws all remaining cards into the air and shuffles everything back into the draw pile, each card homes in on enemies and <style=cIsDamage>deals varying amounts of Damage</style>.");

            LanguageAPI.Add(prefix + "SNAKE_NAME", "Snake Eyes");
            // The Snake Eyes description is the only one that introduces the 'Ante' stack. The
            // same wording about armor, movement and attack speed is repeated in the Up the Ante!
            // text.
            LanguageAPI.Add(prefix + "SNAKE_DESCRIPTION", "<style=cArtifact>Loads 2 Snake Shots</style> into roulette." + Environment.NewLine + "Additionally, <style=cIsUtility>Guarantees</style> your next bullet will be a Snake Shot." + Environment.NewLine + "<style=cIsUtility>Grants 1 stack of 'Ante'</style> each stack of 'Ante' reduces armor, and increases movement and attack speed");

            LanguageAPI.Add(prefix + "BUST_NAME", "Bust");
            // Both numbers come from Bust and are multiplied by 100. A selfDamagePercent of 0.25
            // and a healthToDamage of 3 would read "25% of your max health as damage" and "deal
            // 300% of your max health".
            LanguageAPI.Add(prefix + "BUST_DESCRIPTION", "Instantly take <style=cDeath>" + ((100f * Bust.selfDamagePercent).ToString()) + "% of your max health as damage</style>, and <style=cIsDamage>deal " + ((100f * Bust.healthToDamage).ToString()) + "% of your max health</style> as damage to nearby enemies.");

            LanguageAPI.Add(prefix + "SWORDS_NAME", "10 of Swords");
            LanguageAPI.Add(prefix + "SWORDS_DESCRIPTION", "Summon powerful enemies around yourself.");

            LanguageAPI.Add(prefix + "COINS_NAME", "5 of coins");
            // goldCostFraction is the share of current gold lost, and goldToDamageRatio scales
            // that lost amount into damage. A fraction of 0.5 and a ratio of 2 read "Lose 50%" and
            // "deal 200% of the gold lost".
            LanguageAPI.Add(prefix + "COINS_DESCRIPTION", "<style=cArtifact>Lose " + ((100f * Coins.goldCostFraction).ToString()) + "% your current gold</style> and <style=cIsDamage>deal " + ((100f * Coins.goldToDamageRatio).ToString()) + "% of the gold lost as damage</style> to nearby enemies.");

            LanguageAPI.Add(prefix + "TOWER_NAME", "The Tower");
            // The Tower's text is keywords only. The trailing [Indestructible] tag is the same
            // marker that The Sun and The Moon texts say they cannot affect.
            LanguageAPI.Add(prefix + "TOWER_DESCRIPTION", "<style=cArtifact>Crisis</style>, <style=cDeath>Destruction</style>, <style=cArtifact>Catastrophe</style>, <style=cDeath>Losses</style>, <style=cArtifact>Obstacles</style>, <style=cDeath>Volatile</style>." + Environment.NewLine + "<style=cIsUtility>[Indestructible]</style> ");

            LanguageAPI.Add(prefix + "JOKER_NAME", "Joker");
            // The 20% all-at-once chance is literal text, and so is the note that The Tower is
            // excluded.
            LanguageAPI.Add(prefix + "JOKER_DESCRIPTION", "Activates a random other <style=cArtifact>Purple Card Effect</style>, 20% chance to activate <style=cArtifact>all of them at once</style>." + Environment.NewLine + "<style=cSub>(Cannot Activate Tower.)</style>");

            // The court card keys use a 7 prefix (7JACK, 7QUEEN, 7KING, 7ACE) even though the
            // display names are Jack, Queen, King and Ace. Lookups have to use the key as written.
            LanguageAPI.Add(prefix + "7JACK_NAME", "Jack of Diamonds");
            LanguageAPI.Add(prefix + "7JACK_DESCRIPTION", "Load 6 standard shots." + Environment.NewLine + "If grounded: slides forward.");

            LanguageAPI.Add(prefix + "7QUEEN_NAME", "Queen of Hearts");
            LanguageAPI.Add(prefix + "7QUEEN_DESCRIPTION", "Temporarily <style=cIsUtility>buffs 2 random stats</style>, but <style=cArtifact>debuffs 2 random other stats</style>.");

            LanguageAPI.Add(prefix + "7KING_NAME", "King of Clubs");
            LanguageAPI.Add(prefix + "7KING_DESCRIPTION", "Loads an Explosive, Piercing, Buck, Snake, Bank, and Mystery Shot.");

            LanguageAPI.Add(prefix + "7ACE_NAME", "Ace of Spades");
            // The damage number comes from AceShot.BaseDamage, the same field as the Ace Shot
            // text.
            LanguageAPI.Add(prefix + "7ACE_DESCRIPTION", "Loads nothing but 1 unique shot that deals <style=cIsDamage>" + (100f * AceShot.BaseDamage).ToString() + "% damage</style> after a long delay.");

            LanguageAPI.Add(prefix + "WILDCARD_NAME", "Wildcard");
            LanguageAPI.Add(prefix + "WILDCARD_DESCRIPTION", "Does something unpredictable. could be good, could be bad, could be neither... maybe both?" + Environment.NewLine + "<style=cIsUtility>[Indestructible]</style>");

            // Every chance in the Russian Roulette text (1/6, 4/6, 1/6) and the notes on item
            // rarity and multiplayer are literal text.
            LanguageAPI.Add(prefix + "RROULETTE_NAME", "Russian Roulette");
            LanguageAPI.Add(prefix + "RROULETTE_DESCRIPTION", "1/6 chance <style=cDeath>to die</style>, 4/6 chance to do nothing and grant maximum stacks of 'Ante', 1/6 chance to <style=cIsDamage>kill everything on the map</style>, <style=cIsUtility>grant items</style> and <style=cIsUtility>revive all dead players</style>." + Environment.NewLine + "<style=cSub>(The rarity and amount of items received increases with number of stages cleared)</style>" + Environment.NewLine + "<style=cSub>(Cannot gain Legendary Items in Multiplayer)</style>" + Environment.NewLine + "<style=cIsUtility>[Indestructible]</style>");

            LanguageAPI.Add(prefix + "FORTUNE_NAME", "Wheel of Fortune");
            // The 50/50 odds are written into the string and are not read from any field.
            LanguageAPI.Add(prefix + "FORTUNE_DESCRIPTION", "50% chance to <style=cShrine>double current gold</style>, 50% chance to <style=cArtifact>lose all gold</style> and <style=cIsUtility>roll for a random item</style> based on gold lost.");

            LanguageAPI.Add(prefix + "THREEOFAKIND_NAME", "Three of a Kind");
            LanguageAPI.Add(prefix + "THREEOFAKIND_DESCRIPTION", "Draw and <style=cIsUtility>play the entire next hand</style> all at once.");

            // The G-prefixed keys (Clubs, Spades, Hearts, Jack) are the plainer versions of the
            // 7-suit cards. Clubs reuses the Explosive Shot guarantee line word for word.
            LanguageAPI.Add(prefix + "GCLUBS_NAME", "Clubs");
            LanguageAPI.Add(prefix + "GCLUBS_DESCRIPTION", "Load <style=cIsUtility>3 random Positive Shots</style> into roulette." + Environment.NewLine + "Additionally, <style=cIsUtility>Guarantees</style> your next bullet will be an Explosive Shot.");

            LanguageAPI.Add(prefix + "GSPADES_NAME", "Spades");
            // Reads SevenOfSpades.buffDuration rather than a field of its own, so changing that
            // field changes both Spades descriptions.
            LanguageAPI.Add(prefix + "GSPADES_DESCRIPTION", "Gain <style=cIsUtility> Increased Movement Speed</style> for " + SevenOfSpades.buffDuration.ToString() + " seconds" + Environment.NewLine + "Additionally, <style=cIsUtility>Guarantees</style> your next bullet will be a Piercing Shot.");

            LanguageAPI.Add(prefix + "GHEARTS_NAME", "Hearts");
            LanguageAPI.Add(prefix + "GHEARTS_DESCRIPTION", "<style=cIsHealing>Heal for 50% of your max HP</style>");

            LanguageAPI.Add(prefix + "GJACK_NAME", "Jack");
            // A literal "Does nothing." is the entire Jack description.
            LanguageAPI.Add(prefix + "GJACK_DESCRIPTION", "Does nothing.");

            LanguageAPI.Add(prefix + "CRAZYCARD_NAME", "Crazycard");
            LanguageAPI.Add(prefix + "CRAZYCARD_DESCRIPTION", "Activates another Standard Spread card at random.");

            LanguageAPI.Add(prefix + "CASHOUT_NAME", "Cashout");
            // The three 1/3 outcomes and the note that they scale with money risked are literal
            // text.
            LanguageAPI.Add(prefix + "CASHOUT_DESCRIPTION", "1/3 chance to <style=cArtifact>lose all money</style>, 1/3 chance to do nothing, 1/3 chance to <style=cIsDamage>damage every enemy on the map</style> and <style=cIsUtility>grant a temporary item</style>." + Environment.NewLine + "<style=cSub>(Damage and item rarity scale with money risked)</style>");

            LanguageAPI.Add(prefix + "THESUN_NAME", "The Sun");
            // The tarot cards that follow close with the same cSub note that their effect cannot
            // be triggered by other cards. The Sun and The Moon also note that they skip
            // Indestructible cards.
            LanguageAPI.Add(prefix + "THESUN_DESCRIPTION", "<style=cIsUtility>Creates a duplicate of each other card in the hand</style> and draws them into the next hand." + Environment.NewLine + "<style=cSub>(Does not work on 'Indestructible' cards)</style>." + Environment.NewLine + "<style=cSub>(This effect cannot be triggered by other cards)</style>.");

            LanguageAPI.Add(prefix + "THEMOON_NAME", "The Moon");
            LanguageAPI.Add(prefix + "THEMOON_DESCRIPTION", "<style=cIsUtility>Destroys each other card in the hand</style>, removing them from the deck." + Environment.NewLine + "<style=cSub>(Does not work on 'Indestructible' cards)</style>." + Environment.NewLine + "<style=cSub>(This effect cannot be triggered by other cards)</style>.");

            LanguageAPI.Add(prefix + "THESTAR_NAME", "The Star");
            // The Star's text also notes that it cannot create Indestructible cards, along with
            // the shared note that other cards cannot trigger it.
            LanguageAPI.Add(prefix + "THESTAR_DESCRIPTION", "<style=cIsUtility>Creates three random cards and draws them immediately</style>, the card you use will be kept, <style=cArtifact>the other two will be destroyed.</style>" + Environment.NewLine + "<style=cSub>(Cannot create 'Indestructible' cards)</style>." + Environment.NewLine + "<style=cSub>(This effect cannot be triggered by other cards)</style>.");

            LanguageAPI.Add(prefix + "THEWORLD_NAME", "The World");
            // Lists The World itself among the cards it removes.
            LanguageAPI.Add(prefix + "THEWORLD_DESCRIPTION", "<style=cIsUtility>Destroys all 'The Sun', 'The Moon', 'The Star' and 'The World' cards</style> from the draw pile, hand, and discard pile, removing them from the deck." + Environment.NewLine + "<style=cSub>(This effect cannot be triggered by other cards)</style>.");

            LanguageAPI.Add(prefix + "JUDGEMENT_NAME", "Judgement");
            // Judgement carries both the shared tarot note and the [Indestructible] tag, so it is
            // described as immune to The Moon and The Sun.
            LanguageAPI.Add(prefix + "JUDGEMENT_DESCRIPTION", "<style=cIsUtility>Completely replaces the deck with the original version</style>, undoing any changes that have been made to it. <style=cSub>(as if you had respawned, or changed stage)</style>" + Environment.NewLine + "<style=cSub>(This effect cannot be triggered by other cards)</style>." + Environment.NewLine + "<style=cIsUtility>[Indestructible]</style>");

            LanguageAPI.Add(prefix + "KINGOFWANDS_NAME", "King of Wands");
            // The healing maximum is (healFraction + healPerAnte * AnteCostMax) * 100. With
            // healFraction 0.2, healPerAnte 0.1 and AnteCostMax 5 it is (0.2 + 0.5) * 100 = 70,
            // read as "up to 70% healing". The text states the cap, reached only when the full
            // Ante cost is spent.
            LanguageAPI.Add(prefix + "KINGOFWANDS_DESCRIPTION", "<style=cIsUtility>Consumes up to " + KingOfWands.AnteCostMax.ToString() + " stacks of 'Ante'</style>, and <style=cIsHealing>provides up to " + (((KingOfWands.healFraction + (KingOfWands.healPerAnte * (KingOfWands.AnteCostMax))) * 100f).ToString()) + "% healing</style> depending on how much 'Ante' was spent." + Environment.NewLine + "<style=cIsHealing>All controlled allies are healed for half the amount</style>.");

            LanguageAPI.Add(prefix + "QUEENOFCUPS_NAME", "Queen of Cups");
            // The longest duration is buffDuration * (AnteCostMax + 1). With buffDuration 2 and
            // AnteCostMax 4 that is 2 * 5 = 10 seconds. The +1 counts a base step on top of one
            // step per Ante spent.
            LanguageAPI.Add(prefix + "QUEENOFCUPS_DESCRIPTION", "<style=cIsUtility>Consumes up to " + QueenOfCups.AnteCostMax.ToString() + " stacks of 'Ante'</style>, and provides a buff that allows House to <style=cIsUtility>fire loaded shots without expending them</style>." + Environment.NewLine + "This buff lasts for up to " + ((QueenOfCups.buffDuration * (QueenOfCups.AnteCostMax + 1)).ToString()) + " seconds, depending on how much 'Ante' is spent.");

            LanguageAPI.Add(prefix + "KNIGHTOFSWORDS_NAME", "Knight of Swords");
            // Only AnteCostMax is read from KnightOfSwords. The round count is described as equal
            // to the Ante spent, with no separate field shown.
            LanguageAPI.Add(prefix + "KNIGHTOFSWORDS_DESCRIPTION", "<style=cIsUtility>Consumes up to " + KnightOfSwords.AnteCostMax.ToString() + " stacks of 'Ante'</style>, and <style=cIsUtility>loads a number of positive rounds</style> equal to the amount of 'Ante' spent." + Environment.NewLine + "Additionally, <style=cIsUtility>Guarantees</style> your next bullet will be an Explosive Shot.");

            LanguageAPI.Add(prefix + "PAGEOFPENTACLES_NAME", "Page of Pentacles");
            // PageOfPentacles.AnteCostMax appears twice, as the consumption cap and as the
            // threshold for the survivor summon, so both numbers always match.
            LanguageAPI.Add(prefix + "PAGEOFPENTACLES_DESCRIPTION", "<style=cIsUtility>Consumes up to " + PageOfPentacles.AnteCostMax.ToString() + " stacks of 'Ante'</style>, and summons Lunar Chimeras to fight for you, the more 'Ante' you spend, the greater the summoned force will be." + Environment.NewLine + "At " + PageOfPentacles.AnteCostMax.ToString() + " stacks spent, this card will summon a random survivor instead");

            LanguageAPI.Add(prefix + "ANTEUP_NAME", "Up the Ante!");
            // AnteUp.Stacks is concatenated without an explicit ToString; C# string concatenation
            // converts it implicitly, so the output is the same as calling ToString.
            LanguageAPI.Add(prefix + "ANTEUP_DESCRIPTION", "<style=cIsUtility>Grants " + AnteUp.Stacks + " stacks of 'Ante'</style>." + Environment.NewLine + "Each stack of Ante reduces armor, and increases movement and attack speed");

            LanguageAPI.Add(prefix + "ANCIENTACE_NAME", "Ancient Ace");
            // The three effect names and their descriptions are literal lines joined with
            // Environment.NewLine, ending in the [Indestructible] tag.
            LanguageAPI.Add(prefix + "ANCIENTACE_DESCRIPTION", "Load <style=cIsUtility>6 Mystery Shots</style> into roulette." + Environment.NewLine + "Additionally, <style=cIsUtility>Grant one of the following effects</style>." + Environment.NewLine + "<style=cIsUtility>Dueces</style>: Every card you play, plays twice" + Environment.NewLine + "<style=cIsUtility>Flush</style>: Every time you play a card, play the rest of your hand (skipping negative and random cards)" + Environment.NewLine + "<style=cIsUtility>Cups</style>: Firing Roulette no longer costs Ammo" + Environment.NewLine + "<style=cIsUtility>[Indestructible]</style>");

            // These two artifact keys do not use the prefix, so lookups must use exactly
            // "ARTIFACT_OF_WILDROOM_NAME" and "ARTIFACT_OF_WILDROOM_DESCRIPTION".
            LanguageAPI.Add("ARTIFACT_OF_WILDROOM_NAME", "Artifact of Wildroom");
            LanguageAPI.Add("ARTIFACT_OF_WILDROOM_DESCRIPTION", "Summon a Wildroom at the start of every stage." + Environment.NewLine + "Wildroom can no longer remove itself, and now effects non-House players.");

            // The last token registered. Its description is literal flavour text with no style
            // tags or numbers.
            LanguageAPI.Add(prefix + "NULL_NAME", "Null");
            LanguageAPI.Add(prefix + "NULL_DESCRIPTION", "Does nothing, doesn't even reload." + Environment.NewLine + "You did it, you destroyed it all, you reduced it down to nothing, and now nothing is all that is left... are you happy..?");
        }
    }
}
