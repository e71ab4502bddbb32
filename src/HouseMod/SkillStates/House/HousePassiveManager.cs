/*
 * Runs the character's card and revolver-cylinder passive, on the character's own object. Awake
 * adds a CombatDirector and records the run's difficulty-scaled cost. After a short delay,
 * FixedUpdate calls Initialise, which picks the deck and the load and card arts from the skill
 * loadout, deals the first hand, loads the cylinder and, for the local player, hooks up
 * HouseHUDManager. Playing a card goes through GetCardFromSlot, which reloads the cylinder by card
 * type, and NextHand and DiscardHand move card ids between the hand, gameDeck and the discard
 * pile. Shots leave the cylinder in shuffled order, and queued card missiles are released one
 * every 0.12 seconds.
 */
using HouseMod.Modules;
using System;
using System.Collections.Generic;
using System.Linq;
using NS_KingKombatArena;
using RoR2;
using RoR2.Projectile;
using HouseMod.SkillStates.House.TheGame;
using UnityEngine;

namespace HouseMod.SkillStates.House
{
    class HousePassiveManager : MonoBehaviour
    {
        public bool Initialised = false;
        /// <summary>
        /// Seconds before Initialise does its work, counted down in FixedUpdate.
        /// </summary>
        public float InitTime = 0.5f;

        public int roulletePriorityShot = 0;                //Set this to a shot index to override the roullete system, resets to shot index 0 after firing

        /// <summary>
        /// Each value is a HouseShotDefs.shots index, and 0 marks a spent slot.
        /// </summary>
        public int[] roulleteAmmo = { 1, 1, 1, 1, 1, 1 };   //Shot indexes for the roullete slot

        /// <summary>
        /// A permutation of 0 to 5 giving the order in which cylinder slots fire; it is reshuffled
        /// on every reload.
        /// </summary>
        public int[] roulleteOrder = { 0, 1, 2, 3, 4, 5 };  //Index order for the roullete slots

        /// <summary>
        /// Above 5 the cylinder is empty, and GetShotFromCylinder falls back to shot 0.
        /// </summary>
        public int roulleteOrderPosition = 0;               //The currently active slot

        /// <summary>
        /// HouseCardDefs.cards indexes of the three cards in hand; 0 fills an empty slot.
        /// </summary>
        public int[] handCards = new int[3];

        public int lastCardUsed = -1;                       //Last index in the hand that was used

        public int LoadArt = 0;

        public int CardArt = 0;

        public CharacterBody characterBody;

        public System.Random random = new System.Random();

        /// <summary>
        /// Set in Initialise. It is true only for a player-controlled body with effective
        /// authority, and every HUD call depends on it.
        /// </summary>
        public bool isAuthority;

        public float costScaler = 1;

        public bool RussianRouletteDeath = false;

        /// <summary>
        /// The run's difficulty-scaled cost for 1, captured in Awake.
        /// </summary>
        int startDifficultyScaledCost = 1;

        /// <summary>
        /// The draw pile; cards are taken from the end of the list.
        /// </summary>
        public List<int> gameDeck;

        public List<int> gameDeckDiscardPile = new List<int>();

        public float MissileInterval = 0;

        public int MissileCount = 0;

        public CombatDirector combatDirector;

        public static bool isKKAInstalled;

        private void Awake()
        {
            Auspicious.Init();
            characterBody = GetComponent<CharacterBody>();

            // Awake on the new CombatDirector is deferred until the object is active again, so
            // moneyWaveIntervals is already assigned when it runs.
            gameObject.SetActive(false);
            combatDirector = this.gameObject.AddComponent<CombatDirector>();
            combatDirector.moneyWaveIntervals = new RangeFloat[1];
            gameObject.SetActive(true);

            startDifficultyScaledCost = Run.instance.GetDifficultyScaledCost(1);
        }

        public int GetDifficultyScaledCost(int input)
        {
            // Uses the cost captured at spawn: input 3 with a captured cost of 2 gives 6. Later
            // difficulty increases do not change the result.
            return Mathf.FloorToInt(input * startDifficultyScaledCost);
        }

        void Start()
        {
            // Difficulty coefficient raised to 1.25; a coefficient of 2 gives about 2.38.
            costScaler = Mathf.Pow(Run.instance.difficultyCoefficient, 1.25f);
            RussianRouletteDeath = false;
        }

        private void OnDestroy()
        {
            // Only the local player's passive turned the custom HUD on, so only that one gives the
            // default HUD back.
            if(isAuthority)
            {
                HouseHUDManager.instance.DisableHUD();
            }
        }

        private void FixedUpdate()
        {
            Initialise();
            CardMissiles();
            if (isKKAInstalled)
            {
                KKAupdate();
            }
        }

        void CardMissiles()
        {
            // Missiles fire one every 0.12 s. The first one fires on the next tick if
            // MissileInterval is already at or below zero.
            if (MissileCount > 0)
            {
                MissileInterval -= Time.fixedDeltaTime;
                if (MissileInterval <= 0)
                {
                    MissileInterval = 0.12f;
                    // The count drops on every copy of the character, but only the copy with
                    // authority spawns the projectile.
                    MissileCount--;

                    if (Util.HasEffectiveAuthority(characterBody.networkIdentity))
                    {
                        FireProjectileInfo fireProjectileInfo = new FireProjectileInfo
                        {
                            position = characterBody.corePosition,
                            rotation = Quaternion.LookRotation(Vector3.up + UnityEngine.Random.insideUnitSphere * 0.3f),
                            crit = characterBody.RollCrit(),
                            damageColorIndex = DamageColorIndex.Default,
                            owner = base.gameObject,
                            procChainMask = default(ProcChainMask),
                            force = 0f,
                            useFuseOverride = false,
                            useSpeedOverride = false
                        };

                        // Even odds: a positive missile at 0.7x damage or a neutral missile at
                        // 2.5x damage.
                        switch (random.Next(2))
                        {
                            case 0:
                                fireProjectileInfo.projectilePrefab = Projectiles.PositiveCardMissilePrefab;
                                fireProjectileInfo.damage = characterBody.damage * 0.7f;
                                break;
                            case 1:
                                fireProjectileInfo.projectilePrefab = Projectiles.NeutralCardMissilePrefab;
                                fireProjectileInfo.damage = characterBody.damage * 2.5f;
                                break;
                        }

                        ProjectileManager.instance.FireProjectile(fireProjectileInfo);
                    }
                } 
            }
        }

        public BaseShotSkill GetShotFromCylinder()
        {
            // A priority shot takes precedence over the cylinder and is used up by this one shot.
            if (roulletePriorityShot != 0)
            {
                int priorityShot = roulletePriorityShot;
                // Cleared before the HUD update, so the HUD goes back to the plain priority dot.
                roulletePriorityShot = 0;
                if (isAuthority)//UI
                {
                    HouseHUDManager.instance.UpdateAmmo(roulletePriorityShot, roulleteAmmo);
                }
                return (BaseShotSkill)Activator.CreateInstance(HouseShotDefs.shots[priorityShot].skillstate.GetType());
            }
            else if (roulleteOrderPosition > 5)
            {
                // Once all six slots have fired, shot 0 is returned until the next reload.
                return (BaseShotSkill)Activator.CreateInstance(HouseShotDefs.shots[0].skillstate.GetType());
            }
            int ammoIndex = roulleteAmmo[roulleteOrder[roulleteOrderPosition]];

            // With CupsBuff, a random slot from those not yet fired is read without being spent,
            // and the position does not advance. At position 4, it reads order entry 4 or 5.
            if (characterBody.HasBuff(Buffs.CupsBuff))
            {
                ammoIndex = roulleteAmmo[roulleteOrder[random.Next(roulleteOrderPosition, 6)]];
            }
            else
            {
                ammoIndex = roulleteAmmo[roulleteOrder[roulleteOrderPosition]];
                // Spends the slot by zeroing it and moving to the next; the sixth shot moves the
                // position to 6.
                roulleteAmmo[roulleteOrder[roulleteOrderPosition]] = 0;
                roulleteOrderPosition++;
            }
            if (isAuthority)
            {
                HouseHUDManager.instance.UpdateAmmo(roulletePriorityShot, roulleteAmmo);
            }

            // Each shot gets a new state object of the def's type instead of sharing the stored
            // instance.
            return (BaseShotSkill) Activator.CreateInstance(HouseShotDefs.shots[ammoIndex].skillstate.GetType());
        }

        public BaseCardSkill GetCardFromSlot(int slotNo)
        {
            // Records which slot was played, for DiscardHand to use. The cylinder is reloaded by
            // the card's type before the card state is created; the hand is not redrawn here.
            lastCardUsed = slotNo;

            Reload(HouseCardDefs.cards[handCards[slotNo]].type);

            return (BaseCardSkill)Activator.CreateInstance(HouseCardDefs.cards[handCards[slotNo]].skillstate.GetType());
        }

        /// <summary>
        /// slotNo is used only as the animation suffix, and "3" is mapped to "Default".
        /// </summary>
        public void NextHand(String slotNo = "Default")
        {
            DiscardHand();

            for (int iterator = 0; iterator < 3; iterator++)
            {
                // If both piles are empty, the slot gets card 0 and the next slot is tried.
                if (gameDeckDiscardPile.Count == 0 && gameDeck.Count == 0)
                {
                    handCards[iterator] = 0;
                    continue;
                }
                // If the draw pile is empty but the discard pile is not, the discard pile is
                // shuffled back in first.
                if (gameDeck.Count <= 0)
                {
                    reshuffle();
                }
                    
                handCards[iterator] = gameDeck[gameDeck.Count - 1];
                gameDeck.RemoveAt(gameDeck.Count - 1);
            }

            if(slotNo == "3") { slotNo = "Default"; }

            if (isAuthority)
            {
                HouseHUDManager.instance.NewHand(handCards, slotNo);
            }
            lastCardUsed = -1;
        }

        public void DiscardHand()
        {
            for (int iterator = 0; iterator < 3; iterator++)
            {
                HouseCard card = HouseCardDefs.cards[handCards[iterator]];

                // The played card goes to the discard pile unless it exhausts. An unplayed card
                // goes there only if it is not ethereal and StarBuff is absent; otherwise it
                // leaves the cycle. With StarBuff, for example, every unplayed card is removed.
                if((!card.etherial && !characterBody.HasBuff(Buffs.StarBuff)) || iterator == lastCardUsed)
                {
                    if (!card.exhaust || iterator != lastCardUsed)
                    {
                        gameDeckDiscardPile.Add(handCards[iterator]);
                    }
                }
                
                handCards[iterator] = 0;
            }
        }

        void Reload(HouseCard.CardType type)
        {
            // LoadArt 0 is the standard load and 1 is all-in. Any other value logs an error and
            // resets gameDeck to the standard spread without loading the cylinder.
            switch (LoadArt)
            {
                case 0:
                    ReloadStandard(type);
                    break;
                case 1:
                    ReloadAllIn();
                    break;
                default:
                    Debug.LogError("[HouseError] HousePassiveManager was unable to find LoadArt");
                    gameDeck = HouseCardDefs.DeckStandardSpread.ToList();
                    break;
            }

            if (isAuthority)
            {
                HouseHUDManager.instance.Reload(roulletePriorityShot, roulleteAmmo);
            }
        }

        void ReloadStandard(HouseCard.CardType type)
        {
            // Standard load: six default shots (index 1) in a new order. Half the time, one or two
            // random slots get a shot from the pool for the card's type, and both picks can land
            // on the same slot.
            roulleteOrderPosition = 0;
            Shuffle(roulleteOrder);
            roulleteAmmo = new int[] { 1, 1, 1, 1, 1, 1 };

            if (random.Next(2) == 0)
            {
                for (int iterator = random.Next(2) + 1; iterator > 0; iterator--)
                {
                    // Falls back to shot 1 when the type matches no case, so the slot stays
                    // default.
                    int[] savedPool = { 1 };
                    switch (type)
                    {
                        default:
                            Debug.LogWarning("[HouseError] PassiveManager was told that the card had no type.");
                            break;
                        case HouseCard.CardType.Positive:
                            savedPool = HouseShotDefs.positiveShots;
                            break;
                        case HouseCard.CardType.Negative:
                            savedPool = HouseShotDefs.negativeShots;
                            break;
                        case HouseCard.CardType.Neutral:
                            savedPool = HouseShotDefs.neutralShots;
                            break;
                        case HouseCard.CardType.Random:
                            savedPool = HouseShotDefs.randomShots;
                            break;
                    }

                    roulleteAmmo[random.Next(6)] = savedPool[random.Next(savedPool.Length)];
                }
            }
        }

        void ReloadAllIn()
        {
            roulleteOrderPosition = 0;
            Shuffle(roulleteOrder);
            // All-in load: every slot gets shot 5, then 0 to 5 slots are replaced with positive
            // shots.
            roulleteAmmo = new int[] { 5, 5, 5, 5, 5, 5};

            // Counts down from n to 1, so the slot at order entry 0 is never replaced. If Next(6)
            // returns 3, the slots at order entries 3, 2 and 1 are replaced. The second shuffle
            // then randomises which of them fire first.
            for (int iterator = random.Next(6); iterator > 0; iterator--)
            {
                roulleteAmmo[roulleteOrder[iterator]] = HouseShotDefs.positiveShots[random.Next(HouseShotDefs.positiveShots.Length)];
            }
            Shuffle(roulleteOrder);
        }

        /// <summary>
        /// Fisher-Yates shuffle in place: each position from the end swaps with a random index at
        /// or below it.
        /// </summary>
        public void Shuffle(List<int> array)
        {
            for (int i = array.Count - 1; i > 0; i--)
            {
                int rnd = random.Next(0, i + 1);

                int value = array[i];
                array[i] = array[rnd];
                array[rnd] = value;
            }
        }

        public void Shuffle(int[] array)
        {
            for (int i = array.Length - 1; i > 0; i--)
            {
                int rnd = random.Next(0, i + 1);

                int value = array[i];
                array[i] = array[rnd];
                array[rnd] = value;
            }
        }

        /// <summary>
        /// Moves the whole discard pile into the draw pile and shuffles it; gameDeck must already
        /// exist.
        /// </summary>
        public void reshuffle()
        {
            foreach (int slot in gameDeckDiscardPile)
            {
                gameDeck.Add(slot);
            }

            gameDeckDiscardPile.Clear();
            Shuffle(gameDeck);
        }

        void Initialise()
        {
            // Does its work only once, after InitTime has run out. If the skill locator is
            // missing, the standard spread deck is used and both arts keep their defaults.
            if (!Initialised)
            {
                InitTime -= Time.fixedDeltaTime;
                if (InitTime <= 0)
                {
                    SkillLocator skillLocator = characterBody.skillLocator;
                    if (!skillLocator)
                    {
                        Debug.LogError("[HouseError] HousePassiveManager was unable to find SkillLocator");
                        gameDeck = HouseCardDefs.DeckStandardSpread.ToList();
                    }
                    else
                    {
                        InitialiseDeck();
                        // The name token of allSkills[2] selects the load art, and that of
                        // allSkills[3] selects the card art. An unknown token is logged and leaves
                        // the current value.
                        switch (characterBody.skillLocator.allSkills[2].skillNameToken)
                        {
                            default:
                                Debug.LogError("[HouseError] HousePassiveManager was unable to find ReloadArt");
                                break;
                            case "VALRODOR_HOUSE_RELOADSTANDARD_NAME":
                                LoadArt = 0;
                                break;
                            case "VALRODOR_HOUSE_RELOADALLIN_NAME":
                                LoadArt = 1;
                                break;
                        }
                        switch (characterBody.skillLocator.allSkills[3].skillNameToken)
                        {
                            default:
                                Debug.LogError("[HouseError] HousePassiveManager was unable to find CardArt");
                                break;
                            case "VALRODOR_HOUSE_CARDARTSHOP_NAME":
                                CardArt = 0;
                                break;
                            case "VALRODOR_HOUSE_CARDARTSSWEEP_NAME":
                                CardArt = 1;
                                break;
                        }
                    }

                    Initialised = true;
                    // Shuffles before the first draw, and Reload with Positive loads the first
                    // cylinder. isAuthority is still false at this point, so the HUD calls inside
                    // NextHand and Reload are skipped, and the HUD is updated directly below.
                    Shuffle(gameDeck);
                    NextHand();
                    Reload(HouseCard.CardType.Positive);
                    isAuthority = Util.HasEffectiveAuthority(characterBody.networkIdentity) && characterBody.isPlayerControlled;
                    if (isAuthority)//UI
                    {
                        HouseHUDManager.passiveManager = this;
                        HouseHUDManager.instance.EnableHUD();
                        HouseHUDManager.instance.UpdatePrimaryIconAndHotkeys();
                        HouseHUDManager.instance.Reload(roulletePriorityShot, roulleteAmmo);
                        HouseHUDManager.instance.NewHand(handCards);
                    }
                }
            }
        }

        public void InitialiseDeck()
        {
            SkillLocator skillLocator = characterBody.skillLocator;
            if (!skillLocator)
            {
                Debug.LogError("[HouseError] HousePassiveManager was unable to find SkillLocator");
                gameDeck = HouseCardDefs.DeckStandardSpread.ToList();
            }
            else
            {
                // The deck is chosen by matching the skill def of allSkills[0] against houseDecks.
                // If nothing matches, gameDeck is left as it was.
                GenericSkill deckSkill = characterBody.skillLocator.allSkills[0];
                foreach (HouseDeckDef deckDef in HouseCardDefs.houseDecks)
                {
                    if (deckSkill.skillDef == deckDef.deckSkillDef)
                    {
                        gameDeck = deckDef.deckCards.ToList();
                        break;
                    }
                }

                if (HousePlugin.scepterInstalled)
                {
                    // Resetting the stored count makes every scepter the character already holds
                    // add cards to the new deck.
                    storedScepterStacks = 0;
                    HandleScepterCard();
                }
            }
        }

        void KKAupdate()
        {
            // Runs only when the hotbar exists. It hides the HUD in the arena waiting area while
            // that mode is active, and otherwise enables it on every fixed tick.
            if (isAuthority && HouseHUDManager.HouseHotbar)
            {
                if (KingKombatArenaMainPlugin.s_GAME_MODE_ACTIVE && KingKombatArenaMainPlugin.IsInWaitingArea(characterBody.gameObject))
                {
                    HouseHUDManager.instance.DisableHUD();
                }
                else
                {
                    HouseHUDManager.instance.EnableHUD();
                }
            }
        }

        /// <summary>
        /// Number of scepters already turned into cards in the current deck.
        /// </summary>
        private int storedScepterStacks = 0;
        public void HandleScepterCard()
        {
            if (gameDeck == null) return;

            int scepterCount = characterBody.inventory.GetItemCountPermanent(AncientScepter.ItemBase<AncientScepter.AncientScepterItem>.instance.ItemDef);
            // Only an increase adds cards: going from 1 stored to 3 held adds two copies of card
            // id 35 and reshuffles. Losing scepters removes no cards.
            if (scepterCount > storedScepterStacks)
            {
                int stacksToAdd = scepterCount - storedScepterStacks;
                storedScepterStacks = scepterCount;
                for (int i = 0; i < stacksToAdd; i++)
                {
                    gameDeck.Add(35);
                }
                Shuffle(gameDeck);
            }
        }
    }
}
