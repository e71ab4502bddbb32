/*
 * Runs a timed random-event loop on a single game object. The server periodically rolls an effect
 * index and broadcasts it to clients; each instance that receives it spins a HUD wheel to the
 * effect's name and, two seconds later, applies the effect. Rolling happens only where
 * NetworkServer.active, and most effect methods also do nothing off the server, so buffs, damage,
 * spawns, teleports and stage changes come from the server, while the wheel and the madness level
 * change wherever SetEffect is called. A madnessLevel counter shortens the gap between rolls as it
 * rises and destroys the object once it reaches zero or below. Init must run before anything else,
 * because it creates the shared System.Random and sets up the HUD, so FixedUpdate holds all other
 * work back until it has run. Most effects walk every team's members, either through DoEffectToAll
 * or an inline copy of its loop, filter player bodies through CheckIfHouse, and wrap each step in
 * try/catch so one failing body only logs a warning.
 */
using RoR2;
using R2API.Networking;
using R2API.Networking.Interfaces;
using System;
using UnityEngine;
using UnityEngine.Networking;
using RoR2.Navigation;
using System.Linq;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using UnityEngine.Events;
using EntityStates;
using HouseMod.Modules;
using UnityEngine.AddressableAssets;
using HouseMod.SkillStates.House;
using HouseMod.SkillStates.House.Cards;
using UnityEngine.UI;
using HouseMod.Modules.Components;
using OrographicGambitBaseMod.Modules.Components;

namespace HouseMod.SkillStates.House
{
    class WildRoom : MonoBehaviour
    {
        /// <summary>
        /// Set by Singleton in Awake to the first WildRoom created; a later duplicate removes
        /// itself instead of replacing this reference.
        /// </summary>
        public static WildRoom instance;

        /// <summary>
        /// True when Init found the current stage to be the artifactworld scene; it switches the
        /// Ambry effect between sending the run there and leaving it, and nothing else changes it
        /// after Init.
        /// </summary>
        private bool isInAmbry = false;

        /// <summary>
        /// Shared source for every random choice below; it stays null until Init runs, and
        /// FixedUpdate makes sure Init has run before any roll or effect can reach it.
        /// </summary>
        private System.Random random;

        /// <summary>
        /// Keeps one live instance: a second WildRoom logs a warning and destroys only this
        /// component, leaving its game object in place.
        /// </summary>
        private void Singleton()
        {
            if (WildRoom.instance != null)
            {
                Debug.LogWarning("[HouseError] Attempted to create a duplicate of WildRoom, there can only be one.");
                Destroy(this);
            }
            else
            {
                WildRoom.instance = this;
            }
        }

        /// <summary>
        /// Registers the singleton as soon as the component exists, well before the delayed Init in
        /// FixedUpdate.
        /// </summary>
        private void Awake()
        {
            this.Singleton();
        }

        /// <summary>
        /// One-time setup called from FixedUpdate once initDelay has run out: fills the wheel
        /// slots, plays the start sound, creates the random source, turns on the HUD's Wildroom
        /// animator flag, shows the madness level, raises it once, then records whether the stage
        /// is artifactworld. Because madnessLevel starts at 1, the display shows 1 for a moment and
        /// the room leaves Init at level 2.
        /// </summary>
        private void Init()
        {
            //HG moment
            for (int i = HouseGlobalHUDManager.WildWheel.Length - 1; i >= 0; i--)
            {
                // Passes i + 1, so with a wheel of five slots the calls run 5, 4, 3, 2, 1.
                HouseGlobalHUDManager.instance.WheelTextRandom(i + 1);
            }
            Util.PlaySound("House_WildRoomStart", gameObject);
            // Written after the random fill, so this slot always reads Wildroom at the start
            // whatever WheelTextRandom put there.
            HouseGlobalHUDManager.WildWheel[2].text = "Wildroom";

            random = new System.Random();

            HouseGlobalHUDManager.animator.SetBool("Wildroom", true);
            // The text is set before MadnessUp, so it first shows 1 and MadnessUp then updates it
            // to 2.
            HouseGlobalHUDManager.WildMadnessLevel.text = madnessLevel.ToString();
            MadnessUp();
            SceneDef ArtifactWorld = SceneCatalog.GetSceneDefFromSceneName("artifactworld");

            // Compares SceneDef references from the catalog against the running stage's
            // definition.
            if (Stage.instance.sceneDef == ArtifactWorld)
            {
                isInAmbry = true;
            }
        }

        /// <summary>
        /// Undoes the room's lasting side effects: clears the HUD's Wildroom flag if the animator
        /// still exists, puts the one tracked temporary artifact back to the enabled state it had
        /// before RandomArtifact turned it on, and plays the end sound. It also runs for a
        /// duplicate removed by Singleton, whose artifactDef is unset, so that step is skipped
        /// there.
        /// </summary>
        private void OnDestroy()
        {
            Debug.Log("[HouseMessage] Wildroom OnDestroy");
            if (HouseGlobalHUDManager.animator)
            {
                HouseGlobalHUDManager.animator.SetBool("Wildroom", false);
            }
            if (artifactDef)
            {
                // wasEnabled was read just before the artifact was switched on, so an artifact
                // that was already active before the roll stays active.
                RunArtifactManager.instance.SetArtifactEnabledServer(artifactDef, wasEnabled);
            }

            Util.PlaySound("House_WildRoomEnd", gameObject);
        }

        //inits here because it wouldnt do it otherwise??????????????
        public float initDelay = 0f;
        /// <summary>
        /// Gates FixedUpdate: until it is set, each tick only counts initDelay down and returns, so
        /// neither rolls nor effect timers run before Init.
        /// </summary>
        private bool hasInitialised = false;

        //CONFIGURABLE VARIABLES!!!!
        //Time between effects
        public static float effectCooldown = 10f;

        //Play around with this number if action gets too slow
        public static int effectVariance = 10;

        //CDR per Madness
        public static float MadnessCDR = 0.5f;


        //Timer between each effect
        private float timeToNextEffect = 5f;

        //Timer between starting effect and the effect happening
        private float effectTimer = 0f;

        //only used so that the timer before effects is the same for clients, and not constantly updated by server impulses
        public bool immutable = false;
        /// <summary>
        /// Starts true so nothing plays before the first SetEffect; SetEffect clears it and
        /// FixedUpdate sets it again right before PlayEffect, so each roll plays once.
        /// </summary>
        private bool effictFired = true;

        //stores the current networked Rolled effect, basically just so the index doesnt get overwritten in the few ms window before the effect start goes off
        private int rolledEffect = 999;

        /// <summary>
        /// Counts SetEffect calls on this instance; SetEffect uses it to turn a MadnessDown roll
        /// into MadnessUp during the first five rolls.
        /// </summary>
        private int numberOfEffectsRolled = 0;

        // Called roughly every frame/update
        private void FixedUpdate()
        {
            //calls the Init after the delay, hopefully assures network data gets fucking sent
            if (!hasInitialised)
            {
                // With the default initDelay of 0, the first tick takes it below zero and Init
                // runs at once.
                initDelay -= Time.fixedDeltaTime;

                if (initDelay <= 0)
                {
                    hasInitialised = true;
                    Init();
                }
                return;
            }

            //Everything is done server side and networked client side because value randomisation is the fucking worst
            if (NetworkServer.active)
            {
                //runs this chunk of code when wild madness has cooled down and it is time for another effect
                timeToNextEffect -= Time.fixedDeltaTime;
                // Only the server counts timeToNextEffect down, so only it decides when a roll
                // happens; the first roll comes about 5 seconds after Init.
                if (timeToNextEffect < 0)
                {
                    // Base gap in seconds is effectCooldown plus 0 to effectVariance - 1, so 10 to
                    // 19 with the defaults.
                    float baseAmmount = effectCooldown + random.Next(effectVariance);

                    // Simplifies to baseAmmount / (MadnessCDR * (madnessLevel - 1) + 1) + 2.1.
                    // With baseAmmount 14 and madnessLevel 3 the divisor is 0.5 * 2 + 1 = 2,
                    // giving 7 + 2.1 = 9.1 seconds; at level 1 the divisor is 1 and the gap is
                    // 16.1. The added 2.1 keeps every gap above the 2 second delay SetEffect sets,
                    // so a new roll does not arrive while the previous one is still waiting to
                    // play.
                    timeToNextEffect = baseAmmount - baseAmmount * (1 - 1 / (MadnessCDR * (madnessLevel - 1) + 1)) + 2.1f;
                    /*to quote chatGPT: Y = N - N * (1 - 1 / (M * (X - 1) + 1))
                        lol*/

                    int roll = random.Next(Auspicious.isAprilFools ? (int)WReffects.AprilLength : (int)WReffects.Length);
                    // The roll's upper bound is exclusive: normally 0 to 17, stopping before
                    // Length, while April Fools uses 0 to 23, which reaches Length (AutomaticLoss)
                    // and the five members after it. When immutable is set and madness is below 2,
                    // a MadnessDown roll (1) becomes MadnessUp (0), since lowering a level of 1
                    // would take it to 0 and destroy the room.
                    if(immutable && roll == 1 && madnessLevel < 2)
                    {
                        roll = 0;
                    }

                    //roll based effect in SetEffect()
                    new WildRoomNetworkComponent { WildRoomRoll = roll }.Send(NetworkDestination.Clients);
                }
            }

            //duration Timer for effect display until its enacted
            if (!effictFired)
            {
                // Runs on server and clients alike, counting down the 2 seconds SetEffect armed so
                // the effect lands after the wheel has spun.
                effectTimer -= Time.fixedDeltaTime;
                if (effectTimer < 0)
                {
                    effictFired = true;
                    // Plays the stored index rather than reading a message value again, so the
                    // effect shown on the wheel is the one applied.
                    PlayEffect(rolledEffect);
                }
            }
        }

        #region Effects
        /// <summary>
        /// Effect indices shared by the network roll, SetEffect and PlayEffect, so the order of the
        /// members is the numeric contract: MadnessUp is 0, MadnessDown 1, on up to BossSurprise at
        /// 17. Length (18) bounds the normal roll but is also a playable entry mapped to
        /// AutomaticLoss; Ambry through PermanentArtifact (19 to 23) can only come up under April
        /// Fools, whose roll is bounded by AprilLength (24). Inserting a member shifts every later
        /// index and changes which effects each mode can roll.
        /// </summary>
        private enum WReffects
        {
            MadnessUp,
            MadnessDown,
            RandomBuffs,
            RandomHeal,
            RandomDamage,
            RollAgain,
            Slap,
            Teleport,
            Artifact,
            VehicleMadness,
            HealingCores,
            Mitchels,
            HouseParty,
            TabulaRasa,
            Speed,
            ItemFrenzy,
            ItemFrenzyLunar,
            BossSurprise,
            Length,
            Ambry,
            SpaceProgram,
            HundredFreeItems,
            Polyp,
            PermanentArtifact,
            AprilLength,
        }

        /// <summary>
        /// Starts at 1 and becomes 2 in Init; each MadnessUp adds one, MadnessDown normally removes
        /// one, and a value of 0 or less destroys the room. Higher values shorten the server's roll
        /// interval through the formula in FixedUpdate.
        /// </summary>
        private int madnessLevel = 1;


        /// <summary>
        /// Takes a rolled index, spins the HUD wheel to that effect's label, stores the index,
        /// counts the roll and arms the 2 second timer that FixedUpdate uses to call PlayEffect. It
        /// changes no gameplay itself; the effect only happens once that timer runs out.
        /// </summary>
        public void SetEffect(int roll)
        {
            // :)
            if(numberOfEffectsRolled < 5 && roll == 1)
            {
                // During the first five rolls (count 0 to 4), MadnessDown is replaced by MadnessUp
                // on both the wheel and the stored index, so early rolls can't lower the level.
                roll = 0;
            }
            switch (roll)
            {
                case (int)WReffects.RandomBuffs:
                    HouseGlobalHUDManager.SpinTheWheel("Random Status");
                    break;
                case (int)WReffects.RandomHeal:
                    HouseGlobalHUDManager.SpinTheWheel("Heal All Random");
                    break;
                case (int)WReffects.RandomDamage:
                    HouseGlobalHUDManager.SpinTheWheel("Damage All Random");
                    break;
                case (int)WReffects.Teleport:
                    HouseGlobalHUDManager.SpinTheWheel("Warp");
                    break;
                case (int)WReffects.RollAgain:
                    HouseGlobalHUDManager.SpinTheWheel("ReRoll");
                    break;
                case (int)WReffects.MadnessUp:
                    HouseGlobalHUDManager.SpinTheWheel("Increase Madness");
                    break;
                case (int)WReffects.MadnessDown:
                    HouseGlobalHUDManager.SpinTheWheel("Decrease Madness");
                    break;
                case (int)WReffects.Slap:
                    HouseGlobalHUDManager.SpinTheWheel("Slap");
                    break;
                case (int)WReffects.Artifact:
                    HouseGlobalHUDManager.SpinTheWheel("Temporary Artifact");
                    break;
                case (int)WReffects.VehicleMadness:
                    HouseGlobalHUDManager.SpinTheWheel("Beep Beep");
                    break;
                case (int)WReffects.HealingCores:
                    HouseGlobalHUDManager.SpinTheWheel("Core Blimey!");
                    break;
                case (int)WReffects.Mitchels:
                    HouseGlobalHUDManager.SpinTheWheel("King's Haunt");
                    break;
                case (int)WReffects.HouseParty:
                    HouseGlobalHUDManager.SpinTheWheel("House Party!");
                    break;
                case (int)WReffects.TabulaRasa:
                    HouseGlobalHUDManager.SpinTheWheel("Tabula Rasa");
                    break;
                case (int)WReffects.Speed:
                    HouseGlobalHUDManager.SpinTheWheel("Gotta Go Fast");
                    break;
                case (int)WReffects.ItemFrenzy:
                    HouseGlobalHUDManager.SpinTheWheel("Free Stuff");
                    break;
                case (int)WReffects.ItemFrenzyLunar:
                    HouseGlobalHUDManager.SpinTheWheel("Lunar Stuff");
                    break;
                case (int)WReffects.BossSurprise:
                    HouseGlobalHUDManager.SpinTheWheel("Boss Surprise!");
                    break;
                // Length is the entry that April Fools rolls can reach; its label matches the
                // AutomaticLoss call in PlayEffect.
                case (int)WReffects.Length:
                    HouseGlobalHUDManager.SpinTheWheel("Automatic Loss");
                    break;
                // The label follows isInAmbry, matching GoToAmbry's choice between entering
                // artifactworld and calling EscapeAmbry.
                case (int)WReffects.Ambry: //go to ambry
                    HouseGlobalHUDManager.SpinTheWheel(isInAmbry ? "Escape Ambry" : "Go To Ambry");
                    break;
                case (int)WReffects.SpaceProgram:
                    HouseGlobalHUDManager.SpinTheWheel("Space Program");
                    break;
                case (int)WReffects.HundredFreeItems:
                    HouseGlobalHUDManager.SpinTheWheel("100 Free Items");
                    break;
                case (int)WReffects.Polyp:
                    HouseGlobalHUDManager.SpinTheWheel("Voidtouched Polyp");
                    break;
                case (int)WReffects.PermanentArtifact:
                    HouseGlobalHUDManager.SpinTheWheel("Permanent Artifact");
                    break;
                // An unknown index logs an error but is still stored and timed below, so
                // PlayEffect logs a second error instead of acting.
                default:
                    Debug.LogError("[HouseError] Wildroom networked roll was outside the list");
                    break;
            }
            rolledEffect = roll;
            numberOfEffectsRolled++;
            // Two seconds between the spin and the effect; this must stay below the 2.1 seconds
            // the server adds to every gap.
            effectTimer = 2;
            effictFired = false;
        }



        //roll based effect
        private void PlayEffect(int Effect)
        {
            // Maps each index to its effect method with the same cases as SetEffect, so both
            // switches have to change together. Most targets check NetworkServer.active
            // themselves; MadnessUp and MadnessDown don't, so the madness level and its HUD text
            // change on every instance that plays the roll.
            switch (Effect)
            {
                case (int)WReffects.MadnessUp:
                    MadnessUp();
                    break;
                case (int)WReffects.MadnessDown:
                    MadnessDown();
                    break;
                case (int)WReffects.RandomBuffs:
                    RandomBuffs();
                    break;
                case (int)WReffects.RandomHeal:
                    RandomHeals();
                    break;
                case (int)WReffects.RandomDamage:
                    RandomDamage();
                    break;
                case (int)WReffects.RollAgain:
                    ReRoll();
                    break;
                case (int)WReffects.Slap:
                    RandomSlap();
                    break;
                case (int)WReffects.Teleport:
                    Teleportation();
                    break;
                case (int)WReffects.Artifact:
                    RandomArtifact();
                    break;
                case (int)WReffects.VehicleMadness:
                    VehicleMadness();
                    break;
                case (int)WReffects.HealingCores:
                    HealingCores();
                    break;
                case (int)WReffects.Mitchels:
                    Mitchels();
                    break;
                case (int)WReffects.HouseParty:
                    HouseParty();
                    break;
                case (int)WReffects.TabulaRasa:
                    TabulaRasa();
                    break;
                case (int)WReffects.Speed:
                    SPEEED();
                    break;
                case (int)WReffects.ItemFrenzy:
                    ItemFrenzy();
                    break;
                case (int)WReffects.ItemFrenzyLunar:
                    ItemFrenzyLunar();
                    break;
                case (int)WReffects.BossSurprise:
                    BossSurprise();
                    break;
                case (int)WReffects.Length:
                    AutomaticLoss();
                    break;
                case (int)WReffects.Ambry: //go to ambry
                    GoToAmbry();
                    break;
                case (int)WReffects.SpaceProgram:
                    SpaceProgram();
                    break;
                case (int)WReffects.HundredFreeItems:
                    HundredFreeItems();
                    break;
                case (int)WReffects.Polyp:
                    VoidtouchedPolyp();
                    break;
                case (int)WReffects.PermanentArtifact:
                    PermanentArtifact();
                    break;
                default:
                    Debug.LogError("[HouseError] Wildroom networked roll was outside the list");
                    break;
            }
        }

        /// <summary>
        /// Also called once from Init; writes the new value to the HUD text.
        /// </summary>
        public void MadnessUp()
        {
            madnessLevel++;
            HouseGlobalHUDManager.WildMadnessLevel.text = madnessLevel.ToString();
        }

        private void MadnessDown()
        {
            // Subtracts 1 normally; on April Fools it subtracts -1, so the level rises by one
            // instead and the destroy check below is not reached.
            madnessLevel -= Auspicious.isAprilFools ? -1 : 1;
            HouseGlobalHUDManager.WildMadnessLevel.text = madnessLevel.ToString();
            //destroy component
            if (madnessLevel <= 0)
            {
                // Destroys the whole game object rather than only this component, which triggers
                // OnDestroy to restore any temporary artifact and clear the HUD flag.
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Shortens the server's wait so the next roll comes 0.75 seconds later instead of after
        /// the usual gap; clients never roll, so only the server's timer matters.
        /// </summary>
        private void ReRoll()
        {
            if (NetworkServer.active)
            {
                timeToNextEffect = 0.75f;
            }
        }

        /// <summary>
        /// Server-only pass over every team member through DoEffectToAll, handing each body to
        /// DoRandomBuff.
        /// </summary>
        private void RandomBuffs()
        {
            if (NetworkServer.active)
            {
                DoEffectToAll(DoRandomBuff);
            }
        }

        /// <summary>
        /// Targets non-player bodies always, and player bodies only when CheckIfHouse passes. Buff
        /// and VFX steps sit in separate try blocks, so a failed buff still shows the card effect.
        /// Always returns true; DoEffectToAll ignores the value.
        /// </summary>
        private bool DoRandomBuff(CharacterBody body)
        {
            if (body && (!body.isPlayerControlled || CheckIfHouse(body.baseNameToken)))
            {
                try
                {
                    // Draws a separate buff for each body, uniformly from BuffCatalog.buffDefs, so
                    // targets usually get different buffs.
                    BuffDef ranBuff = BuffCatalog.buffDefs[random.Next(BuffCatalog.buffDefs.Length)];
                    // Any buff listed in SevenOfSpades.filteredBuffs is swapped for TeamWarCry
                    // before the 10 second buff is applied.
                    if (SevenOfSpades.filteredBuffs.Contains(ranBuff))
                    {
                        ranBuff = RoR2Content.Buffs.TeamWarCry;
                    }
                    body.AddTimedBuff(ranBuff, 10);
                }
                catch
                {
                    Debug.LogWarning("[HouseError] RandomBuffs Failed to apply buff to target");
                }
                try
                {
                    Util.PlaySound("HouseCard_Wildcard", body.gameObject);
                    EffectManager.SpawnEffect(Assets.VFXcardWildCard, new EffectData
                    {
                        origin = body.footPosition,
                        rootObject = body.gameObject,
                        scale = 1
                    }, true);
                }
                catch
                {
                    Debug.LogWarning("[HouseError] RandomBuffs Failed to spawn VFX");
                }
            }
            return true;
        }

        /// <summary>
        /// Server-only; DoTabula runs on each team member.
        /// </summary>
        private void TabulaRasa()
        {
            if (NetworkServer.active)
            {
                DoEffectToAll(DoTabula);
            }
        }

        /// <summary>
        /// Same target filter as DoRandomBuff; gives 10 seconds of the mod's TabulaRasa buff
        /// together with InventoryDisable.
        /// </summary>
        private bool DoTabula(CharacterBody body)
        {
            if (body && (!body.isPlayerControlled || CheckIfHouse(body.baseNameToken)))
            {
                try
                {
                    body.AddTimedBuff(Buffs.TabulaRasa, 10);
                    body.AddTimedBuff(RoR2.DLC3Content.Buffs.InventoryDisable, 10);
                }
                catch
                {
                    Debug.LogWarning("[HouseError] TabulaRasa Failed to apply buff to target");
                }
                try
                {
                    Util.PlaySound("HouseCard_Wildcard", body.gameObject);
                    EffectManager.SpawnEffect(Assets.VFXcardWildCard, new EffectData
                    {
                        origin = body.footPosition,
                        rootObject = body.gameObject,
                        scale = 1
                    }, true);
                }
                catch
                {
                    Debug.LogWarning("[HouseError] TabulaRasa Failed to spawn VFX");
                }
            }
            return true;
        }

        /// <summary>
        /// Server-only; doSPEEED runs on each team member.
        /// </summary>
        private void SPEEED()
        {
            if (NetworkServer.active)
            {
                DoEffectToAll(doSPEEED);
            }
        }

        /// <summary>
        /// Same target filter as DoRandomBuff, with the same split between the buff step and the
        /// VFX step.
        /// </summary>
        private bool doSPEEED(CharacterBody body)
        {
            if (body && (!body.isPlayerControlled || CheckIfHouse(body.baseNameToken)))
            {
                try
                {
                    // Adds 300 separate 10 second stacks of MSUp, all applied in the same call so
                    // they run out at about the same time.
                    for (int i = 300; i > 0; i--)
                    {
                        body.AddTimedBuff(Buffs.MSUp, 10);
                    }
                }
                catch
                {
                    Debug.LogWarning("[HouseError] SPEEED Failed to apply buff to target");
                }
                try
                {
                    Util.PlaySound("HouseCard_Wildcard", body.gameObject);
                    EffectManager.SpawnEffect(Assets.VFXcardWildCard, new EffectData
                    {
                        origin = body.footPosition,
                        rootObject = body.gameObject,
                        scale = 1
                    }, true);
                }
                catch
                {
                    Debug.LogWarning("[HouseError] SPEEED Failed to spawn VFX");
                }
            }
            return true;
        }

        /// <summary>
        /// Server-only heal for every body with a health component on team indices -10 to 19,
        /// players included whatever CheckIfHouse says, since this loop has no player filter.
        /// Nested try blocks let a missing member, a missing body, a failed heal or a failed VFX
        /// each log its own warning without stopping the loop.
        /// </summary>
        private void RandomHeals()
        {
            if (NetworkServer.active)
            {
                //for all teams
                for (int t = -10; t < 20; t++)
                {
                    //get team members
                    ReadOnlyCollection<TeamComponent> members = TeamComponent.GetTeamMembers((TeamIndex)t);
                    //for all team members
                    for (int m = members.Count - 1; m >= 0; m--)
                    {
                        try
                        {
                            TeamComponent teamMember = members[m];
                            //if team member isnt null
                            if (teamMember && teamMember.gameObject)
                            {
                                //get their health component
                                try
                                {
                                    CharacterBody body = teamMember.gameObject.GetComponent<CharacterBody>();
                                    if (body && body.healthComponent)
                                    {
                                        // Heal 30 - 100%
                                        try
                                        {
                                            // random.Next(70) gives 0 to 69, so the fraction runs
                                            // from 0.30 to 0.99; a draw of 45 heals 0.75 of the
                                            // body's health through HealFraction. Each body draws
                                            // its own amount.
                                            float ran = (random.Next(70) + 30) / 100f;
                                            body.healthComponent.HealFraction(ran, default);
                                        }
                                        catch
                                        {
                                            Debug.LogWarning("[HouseError] RandomHeals Failed to Heal target");
                                        }
                                        // VFX
                                        try
                                        {
                                            Util.PlaySound("HouseCard_Heart", body.gameObject);
                                            EffectManager.SpawnEffect(Assets.VFXcardHearts, new EffectData
                                            {
                                                origin = body.footPosition,
                                                rootObject = body.gameObject,
                                                scale = 1
                                            }, true);
                                        }
                                        catch
                                        {
                                            Debug.LogWarning("[HouseError] RandomHeals Failed to spawn VFX");
                                        }
                                    }
                                }
                                catch
                                {
                                    Debug.LogWarning("[HouseError] RandomHeals Failed to find body");
                                }
                            }
                        }
                        catch
                        {
                            Debug.LogWarning("[HouseError] RandomHeals Failed to find target");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Server-only hit on non-player bodies, and on players when CheckIfHouse passes, worth a
        /// share of each target's full combined health. One DamageInfo is built once and reused,
        /// with damage and position overwritten for each target before TakeDamage.
        /// </summary>
        private void RandomDamage()
        {
            if (NetworkServer.active) {
                // Freeze2s freezes the target, BypassArmor skips armor reduction and NonLethal
                // stops the hit from killing; a zero proc coefficient and an empty proc chain keep
                // it from triggering on-hit items.
                DamageInfo damageInfo = new DamageInfo
                {
                    attacker = gameObject,
                    damage = 0,
                    force = Vector3.zero,
                    crit = false,
                    damageColorIndex = DamageColorIndex.Default,
                    damageType = DamageType.Freeze2s | DamageType.BypassArmor | DamageType.NonLethal,
                    inflictor = null,
                    position = Vector3.zero
                };
            damageInfo.procChainMask = default(ProcChainMask);
            damageInfo.procCoefficient = 0;
           
                //for all teams
                for (int t = -10; t < 20; t++)
                {
                    //get team members
                    ReadOnlyCollection<TeamComponent> members = TeamComponent.GetTeamMembers((TeamIndex)t);
                    //for all team members
                    for (int m = members.Count - 1; m >= 0; m--)
                    {
                        try
                        {
                            TeamComponent teamMember = members[m];
                            //if team member isnt null
                            if (teamMember && teamMember.gameObject)
                            {
                                //get their health component
                                try
                                {
                                    CharacterBody body = teamMember.gameObject.GetComponent<CharacterBody>();
                                    if (body && body.healthComponent && (!body.isPlayerControlled || CheckIfHouse(body.baseNameToken)))
                                    {
                                        // Damage 5 - 35%
                                        try
                                        {
                                            // random.Next(35) + 5 spans 5 to 39, so 0.05 to 0.39
                                            // of fullCombinedHealth; a target with 200 combined
                                            // health and a draw of 20 takes 0.25 * 200 = 50.
                                            float ran = (random.Next(35) + 5) / 100f;
                                            damageInfo.damage = body.healthComponent.fullCombinedHealth * ran;
                                        damageInfo.position = body.corePosition;
                                            body.healthComponent.TakeDamage(damageInfo);
                                        }
                                        catch
                                        {
                                            Debug.LogWarning("[HouseError] RandomDamage Failed to Damage target");
                                        }

                                        // VFX
                                        try
                                        {
                                            Util.PlaySound("HouseCard_Bust", body.gameObject);
                                            EffectManager.SpawnEffect(Assets.VFXcardBust, new EffectData
                                            {
                                                origin = body.footPosition,
                                                rootObject = body.gameObject,
                                                scale = 1
                                            }, true);
                                        }
                                        catch
                                        {
                                            Debug.LogWarning("[HouseError] RandomDamage Failed to spawn VFX");
                                        }
                                    }
                                }
                                catch
                                {
                                    Debug.LogWarning("[HouseError] RandomDamage Failed to find body");
                                }
                            }
                        }
                        catch
                        {
                            Debug.LogWarning("[HouseError] RandomDamage Failed to find target");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Server-only zero-damage knockback for the same targets as RandomDamage, with a random
        /// direction and strength for each target. The reused DamageInfo has no NonLethal flag, and
        /// its force and position are replaced for every target.
        /// </summary>
        private void RandomSlap() {
            if (NetworkServer.active) {
                DamageInfo damageInfo = new DamageInfo
                {
                    attacker = gameObject,
                    damage = 0,
                    force = Vector3.zero,
                    crit = false,
                    damageColorIndex = DamageColorIndex.Default,
                    damageType = DamageType.Freeze2s | DamageType.BypassArmor,
                    inflictor = null,
                    position = Vector3.zero
                };
            damageInfo.procChainMask = default(ProcChainMask);
            damageInfo.procCoefficient = 0;
            
                //for all teams
                for (int t = -10; t < 20; t++)
                {
                    //get team members
                    ReadOnlyCollection<TeamComponent> members = TeamComponent.GetTeamMembers((TeamIndex)t);
                    //for all team members
                    for (int m = members.Count - 1; m >= 0; m--)
                    {
                        try
                        {
                            TeamComponent teamMember = members[m];
                            //if team member isnt null
                            if (teamMember && teamMember.gameObject)
                            {
                                //get their health component
                                try
                                {
                                    CharacterBody body = teamMember.gameObject.GetComponent<CharacterBody>();
                                    if (body && body.healthComponent && (!body.isPlayerControlled || CheckIfHouse(body.baseNameToken)))
                                    {
                                        // Slappy 
                                        try
                                        {
                                            // Force magnitude is 0 to 4999, doubled to at most
                                            // 9998 for bodies whose CharacterMotor reports them
                                            // grounded.
                                            float ran = (random.Next(5000));
                                            if (body.characterMotor && body.characterMotor.isGrounded)
                                            {
                                                ran = ran * 2;
                                            }
                                            // x and z each range from -100 to 99 while y ranges
                                            // from -33 to 99, so directions lean upward.
                                            // Normalizing sets the length to 1, so only ran
                                            // decides the strength; an all-zero draw gives no
                                            // push.
                                            Vector3 direction = new Vector3(random.Next(200) - 100, random.Next(133) - 33, random.Next(200) - 100).normalized;
                                            damageInfo.force = direction * ran;
                                        damageInfo.position = body.corePosition;
                                            body.healthComponent.TakeDamage(damageInfo);
                                        }
                                        catch
                                        {
                                            Debug.LogWarning("[HouseError] RandomSlap Failed to Slap target");
                                        }

                                        // VFX
                                        try
                                        {
                                            Util.PlaySound("HouseCard_Wildcard", body.gameObject);
                                            EffectManager.SpawnEffect(Assets.VFXcardWildCard, new EffectData
                                            {
                                                origin = body.footPosition,
                                                rootObject = body.gameObject,
                                                scale = 1
                                            }, true);
                                        }
                                        catch
                                        {
                                            Debug.LogWarning("[HouseError] RandomSlap Failed to spawn VFX");
                                        }
                                    }
                                }
                                catch
                                {
                                    Debug.LogWarning("[HouseError] RandomSlap Failed to find body");
                                }
                            }
                        }
                        catch
                        {
                            Debug.LogWarning("[HouseError] RandomSlap Failed to find target");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Server-only; moves every non-player body, and players when CheckIfHouse passes, to a
        /// ground node chosen separately for each body, then plays the run's teleport effect at the
        /// destination when one exists. With an empty node array the index throws inside the
        /// per-body try, so each body just logs a warning.
        /// </summary>
        private void Teleportation()
        {
            if (!NetworkServer.active)
            {
                return;
            }
            //Try get navegraph nodes
            NodeGraph.Node[] nodes = SceneInfo.instance.groundNodes.nodes;

            //for all teams
            for (int t = -10; t < 20; t++)
            {
                //get team members
                ReadOnlyCollection<TeamComponent> members = TeamComponent.GetTeamMembers((TeamIndex)t);
                //for all team members
                for (int m = members.Count - 1; m >= 0; m--)
                {
                    try
                    {
                        TeamComponent teamMember = members[m];
                        //if team member isnt null
                        if (teamMember && teamMember.gameObject)
                        {
                            //get their character component
                            try
                            {
                                CharacterBody body = teamMember.gameObject.GetComponent<CharacterBody>();
                                if (body && (!body.isPlayerControlled || CheckIfHouse(body.baseNameToken)))
                                {
                                    try
                                    {
                                        Vector3 ranPos = nodes[random.Next(nodes.Length)].position;
                                        TeleportHelper.TeleportBody(body, ranPos, true);
                                        GameObject teleffect = Run.instance.GetTeleportEffectPrefab(body.gameObject);
                                        if (teleffect)
                                        {
                                            EffectManager.SimpleEffect(teleffect, ranPos, Quaternion.identity, true);
                                        }
                                    }
                                    catch
                                    {
                                        Debug.LogWarning("[HouseError] Teleportation Failed to Warp target");
                                    }
                                }
                            }
                            catch
                            {
                                Debug.LogWarning("[HouseError] Teleportation Failed to find body");
                            }
                        }
                    }
                    catch
                    {
                        Debug.LogWarning("[HouseError] Teleportation Failed to find target");
                    }
                }
            }
        }

        /// <summary>
        /// Server-only; turns eligible bodies into PotMobileBody or HaulerBody for a short time.
        /// Non-player bodies qualify only at full health, with combined health compared to the full
        /// value within 1e-9; player bodies that pass CheckIfHouse qualify at any health.
        /// </summary>
        private void VehicleMadness()
        {
            if (!NetworkServer.active)
            {
                return;
            }
            //for all teams
            for (int t = -10; t < 20; t++)
            {
                //get team members
                ReadOnlyCollection<TeamComponent> members = TeamComponent.GetTeamMembers((TeamIndex)t);
                //for all team members
                for (int m = members.Count - 1; m >= 0; m--)
                {
                    try
                    {
                        TeamComponent teamMember = members[m];
                        //if team member isnt null
                        if (teamMember && teamMember.gameObject)
                        {
                            //get their health component
                            try
                            {
                                CharacterBody body = teamMember.gameObject.GetComponent<CharacterBody>();
                                if (body && body.healthComponent && (!body.isPlayerControlled || CheckIfHouse(body.baseNameToken)))
                                {
                                    //100% health
                                    if (Math.Abs(body.healthComponent.combinedHealth - body.healthComponent.fullCombinedHealth) < 1e-9 || body.isPlayerControlled)
                                    {
                                        //Random 5 - 15 second Vroom vroom!
                                        try
                                        {
                                            // A coin flip picks one of the two vehicle bodies for
                                            // each target.
                                            string ranBody = (random.Next(2) == 0) ? "PotMobileBody" : "HaulerBody";
                                            // random.Next(5, 15) excludes 15, so the duration is 5
                                            // to 14 seconds; DoTransform skips drones and performs
                                            // the swap.
                                            DoTransform(body, ranBody, random.Next(5, 15));
                                        }
                                        catch
                                        {
                                            Debug.LogWarning("[HouseError] VehicleMadness Failed to transform target");
                                        }

                                        // VFX
                                        try
                                        {
                                            Util.PlaySound("HouseCard_Wildcard", body.gameObject);
                                            EffectManager.SpawnEffect(Assets.VFXcardWildCard, new EffectData
                                            {
                                                origin = body.footPosition,
                                                scale = 1
                                            }, true);
                                        }
                                        catch
                                        {
                                            Debug.LogWarning("[HouseError] VehicleMadness Failed to spawn VFX");
                                        }
                                    }
                                }
                            }
                            catch
                            {
                                Debug.LogWarning("[HouseError] VehicleMadness Failed to find body");
                            }
                        }
                    }
                    catch
                    {
                        Debug.LogWarning("[HouseError] VehicleMadness Failed to find target");
                    }
                }
            }
        }
        /// <summary>
        /// Server-only; turns bodies into ValrodorHouse for a random time, picking only non-player,
        /// non-drone bodies that are not bosses and are at full health. Player bodies never get
        /// past the outer check.
        /// </summary>
        private void HouseParty()
        {
            if (!NetworkServer.active)
            {
                return;
            }
            //for all teams
            for (int t = -10; t < 20; t++)
            {
                //get team members
                ReadOnlyCollection<TeamComponent> members = TeamComponent.GetTeamMembers((TeamIndex)t);
                //for all team members
                for (int m = members.Count - 1; m >= 0; m--)
                {
                    try
                    {
                        TeamComponent teamMember = members[m];
                        //if team member isnt null
                        if (teamMember && teamMember.gameObject)
                        {
                            //get their health component
                            try
                            {
                                CharacterBody body = teamMember.gameObject.GetComponent<CharacterBody>();
                                if (body && body.healthComponent && !body.isPlayerControlled && !body.IsDrone)
                                {
                                    //100% health and non champ
                                    if ((!body.isBoss && Math.Abs(body.healthComponent.combinedHealth - body.healthComponent.fullCombinedHealth) < 1e-9) || body.isPlayerControlled)
                                    {
                                        //Random 15 - 30 second Vroom vroom!
                                        try
                                        {
                                            // random.Next(15, 30) gives 15 to 29 seconds.
                                            DoTransform(body, "ValrodorHouse", random.Next(15, 30));
                                        }
                                        catch
                                        {
                                            Debug.LogWarning("[HouseError] HouseParty Failed to transform target");
                                        }

                                        // VFX
                                        try
                                        {
                                            Util.PlaySound("HouseCard_Wildcard", body.gameObject);
                                            EffectManager.SpawnEffect(Assets.VFXcardWildCard, new EffectData
                                            {
                                                origin = body.footPosition,
                                                scale = 1
                                            }, true);
                                        }
                                        catch
                                        {
                                            Debug.LogWarning("[HouseError] HouseParty Failed to spawn VFX");
                                        }
                                    }
                                }
                            }
                            catch
                            {
                                Debug.LogWarning("[HouseError] HouseParty Failed to find body");
                            }
                        }
                    }
                    catch
                    {
                        Debug.LogWarning("[HouseError] HouseParty Failed to find target");
                    }
                }
            }
        }

        /// <summary>
        /// Item chosen once per pass by the caller and read by the per-body callbacks, since
        /// DoEffectToAll's delegate only takes the body; every target in one pass gets the same
        /// item.
        /// </summary>
        ItemIndex rolledItem;

        /// <summary>
        /// Server-only; picks one lunar item and gives one temporary stack of it to each eligible
        /// body through DoItemFrenzy.
        /// </summary>
        private void ItemFrenzyLunar()
        {
            if (NetworkServer.active)
            {
                rolledItem = ItemCatalog.lunarItemList[random.Next(ItemCatalog.lunarItemList.Count)];

                DoEffectToAll(DoItemFrenzy);
            }
        }

        /// <summary>
        /// Server-only; picks one item from a random tier and gives it out through DoItemFrenzy.
        /// </summary>
        private void ItemFrenzy()
        {
            if (NetworkServer.active)
            {
                // Next(3) picks a tier evenly: 1 is tier 2, 2 is tier 3, and 0 falls through to
                // tier 1.
                switch(random.Next(3))
                {
                    case 1:
                        rolledItem = ItemCatalog.tier2ItemList[random.Next(ItemCatalog.tier2ItemList.Count)];
                        break;
                    case 2:
                        rolledItem = ItemCatalog.tier3ItemList[random.Next(ItemCatalog.tier3ItemList.Count)];
                        break;
                    default:
                        rolledItem = ItemCatalog.tier1ItemList[random.Next(ItemCatalog.tier1ItemList.Count)];
                        break;
                }

                DoEffectToAll(DoItemFrenzy);
            }
        }

        /// <summary>
        /// Needs an inventory and passes the usual player filter; adds one temporary stack of
        /// rolledItem, and a failure there still lets the VFX try run.
        /// </summary>
        private bool DoItemFrenzy(CharacterBody body)
        {
            if (body && body.inventory && (!body.isPlayerControlled || CheckIfHouse(body.baseNameToken)))
            {
                try
                {
                    body.inventory.GiveItemTemp(rolledItem, 1);
                }
                catch
                {
                    Debug.LogWarning("[HouseError] RandomBuffs Failed to apply buff to target");
                }
                try
                {
                    Util.PlaySound("HouseCard_Wildcard", body.gameObject);
                    EffectManager.SpawnEffect(Assets.VFXcardWildCard, new EffectData
                    {
                        origin = body.footPosition,
                        rootObject = body.gameObject,
                        scale = 1
                    }, true);
                }
                catch
                {
                    Debug.LogWarning("[HouseError] RandomBuffs Failed to spawn VFX");
                }
            }
            return true;
        }

        /// <summary>
        /// Server-only; spawns AffixEarthHealerMaster characters on the Neutral team at random
        /// ground nodes, each given one of three elite equipments.
        /// </summary>
        private void HealingCores()
        {
            if (NetworkServer.active)
            {
                NodeGraph.Node[] nodes = SceneInfo.instance.groundNodes.nodes;
                // Next(7, 23) excludes 23, so 7 to 22 are spawned; each one picks its own node.
                for (int i = random.Next(7, 23); i > 0; i--)
                {
                    //Pick a random place, you can get stuck in walls :clueless:
                    Vector3 placeToSpawn = nodes[random.Next(nodes.Length)].position;
                    // Raised 4 units above the chosen node.
                    placeToSpawn = placeToSpawn + new Vector3(0, 4, 0);

                    GameObject CoreMasterPrefab = MasterCatalog.FindMasterPrefab("AffixEarthHealerMaster");
                    GameObject CoreSummon = UnityEngine.Object.Instantiate(CoreMasterPrefab, placeToSpawn, Quaternion.identity);
                    CharacterMaster CoreMaster = CoreSummon.GetComponent<CharacterMaster>();
                    // Team and equipment are set on the master before NetworkServer.Spawn and
                    // SpawnBody, so the body is created with them.
                    CoreMaster.teamIndex = TeamIndex.Neutral;
                    // Next(3) yields 0 to 2, so one of the three cases always matches.
                    switch (random.Next(3))
                    {
                        case 0:
                            CoreMaster.inventory.SetEquipmentIndex(RoR2.RoR2Content.Equipment.AffixWhite.equipmentIndex, false);
                            break;
                        case 1:
                            CoreMaster.inventory.SetEquipmentIndex(RoR2.RoR2Content.Equipment.AffixPoison.equipmentIndex, false);
                            break;
                        case 2:
                            CoreMaster.inventory.SetEquipmentIndex(RoR2.DLC1Content.Elites.Earth.eliteEquipmentDef.equipmentIndex, false);
                            break;
                        default:
                            Debug.LogWarning("Wildroom healingcores OnDeath index out of range");
                            break;
                    }
                    // The master object is network-spawned first, then asked to create its body at
                    // the same raised position.
                    NetworkServer.Spawn(CoreSummon);
                    CoreMaster.SpawnBody(placeToSpawn, Quaternion.identity);
                }
            }
        }

        /// <summary>
        /// Server-only; spawns BrotherGlassMaster characters 7 units above random ground nodes,
        /// then network-spawns each master and its body.
        /// </summary>
        private void Mitchels()
        {
            if (NetworkServer.active)
            {
                NodeGraph.Node[] nodes = SceneInfo.instance.groundNodes.nodes;
                // Next(3, 8) gives 3 to 7 spawns.
                for (int i = random.Next(3, 8); i > 0; i--)
                {
                    //Pick a random place, you can get stuck in walls :clueless:
                    Vector3 placeToSpawn = nodes[random.Next(nodes.Length)].position;
                    placeToSpawn += new Vector3(0, 7, 0);

                    GameObject mitchellPrefab = MasterCatalog.FindMasterPrefab("BrotherGlassMaster");
                    GameObject mitchell = UnityEngine.Object.Instantiate(mitchellPrefab, placeToSpawn, Quaternion.identity);
                    CharacterMaster mitchellCharacterMaster = mitchell.GetComponent<CharacterMaster>();
                    // A separate coin flip for each spawn puts it on the Neutral or Lunar team.
                    mitchellCharacterMaster.teamIndex = random.Next(2) == 0 ? TeamIndex.Neutral : TeamIndex.Lunar;
                    // Next(10, 21) gives 10 to 20 HealthDecay stacks, the item the game uses to
                    // make a body lose health over time.
                    mitchellCharacterMaster.inventory.GiveItemPermanent(RoR2.RoR2Content.Items.HealthDecay, random.Next(10, 21));
                    NetworkServer.Spawn(mitchell);
                    mitchellCharacterMaster.SpawnBody(placeToSpawn, Quaternion.identity);
                }
            }
        }

        /// <summary>
        /// Server-only; spawns one boss 7 units above a random ground node.
        /// </summary>
        private void BossSurprise()
        {
            if (NetworkServer.active)
            {
                NodeGraph.Node[] nodes = SceneInfo.instance.groundNodes.nodes;
                Vector3 placeToSpawn = nodes[random.Next(nodes.Length)].position;
                placeToSpawn = placeToSpawn + new Vector3(0, 7, 0);

                string ranMaster;
                // Next(5) picks the master name: 0 falls to BrotherMaster, and 1 to 4 map to the
                // named cases.
                switch (random.Next(5))
                {
                    case 1:
                        ranMaster = "MiniVoidRaidCrabMasterPhase1";
                        break;
                    case 2:
                        ranMaster = "FalseSonBossMaster";
                        break;
                    case 3:
                        ranMaster = "SolusWingMaster";
                        break;
                    case 4:
                        ranMaster = "VultureHunterMaster";
                        break;
                    default:
                        ranMaster = "BrotherMaster";
                        break;
                }

                GameObject BossPrefab = MasterCatalog.FindMasterPrefab(ranMaster);
                GameObject BossMaster = UnityEngine.Object.Instantiate(BossPrefab, placeToSpawn, Quaternion.identity);
                CharacterMaster Boss = BossMaster.GetComponent<CharacterMaster>();
                Boss.teamIndex = random.Next(2) == 0 ? TeamIndex.Lunar : TeamIndex.Lunar;
                // Next(10, 30) gives 10 to 29 HealthDecay stacks, added before the master is
                // network-spawned and its body created.
                Boss.inventory.GiveItemPermanent(RoR2.RoR2Content.Items.HealthDecay, random.Next(10, 30));
                NetworkServer.Spawn(BossMaster);
                Boss.SpawnBody(placeToSpawn, Quaternion.identity);
            }
        }


        /// <summary>
        /// The one temporary artifact the room currently controls; RandomArtifact replaces it and
        /// OnDestroy restores it.
        /// </summary>
        ArtifactDef artifactDef;
        private string[] bannedArtifacts = { "" };
        /// <summary>
        /// Whether artifactDef was already enabled before the room turned it on, so restoring it
        /// leaves a previously active artifact on.
        /// </summary>
        bool wasEnabled = false;

        /// <summary>
        /// Server-only; restores the previous temporary artifact, then picks a random artifact from
        /// ArtifactCatalog, records its earlier state and enables it. Only one temporary artifact
        /// is tracked at a time.
        /// </summary>
        private void RandomArtifact()
        {
            if (NetworkServer.active)
            {
                // Restoring first keeps an earlier roll's artifact from staying on when a new one
                // is picked.
                if (artifactDef)
                {
                    RunArtifactManager.instance.SetArtifactEnabledServer(artifactDef, wasEnabled);
                }
                artifactDef = ArtifactCatalog.artifactDefs[random.Next(ArtifactCatalog.artifactDefs.Length)];

                // TeamDeath, ShadowClone and Glass are rerolled by calling the method again;
                // artifactDef is cleared first so the recursive call's restore step skips it,
                // since the room never enabled that pick.
                if(artifactDef == RoR2Content.Artifacts.TeamDeath || artifactDef == RoR2Content.Artifacts.ShadowClone || artifactDef == RoR2Content.Artifacts.Glass)
                {
                    artifactDef = null;
                    RandomArtifact();
                }
                else
                {
                    wasEnabled = RunArtifactManager.instance.IsArtifactEnabled(artifactDef);
                    RunArtifactManager.instance.SetArtifactEnabledServer(artifactDef, true);
                }
            }
        }
        //end game with a loss with achievements n stuff
        private void AutomaticLoss()
        {
            // Server-only; ends the run with the standard loss ending, reached through the Length
            // entry.
            if (NetworkServer.active)
            {
                Run.instance.BeginGameOver(RoR2Content.GameEndings.StandardLoss);
            }
        }

        /// <summary>
        /// Server-only; outside artifactworld it enables ArtifactOfWildroom, posts chat messages
        /// and advances to artifactworld; inside, it hands over to EscapeAmbry.
        /// </summary>
        private void GoToAmbry()
        {
            if (NetworkServer.active)
            {
                if (!isInAmbry)
                {
                    SceneDef artifactworld = SceneCatalog.GetSceneDefFromSceneName("artifactworld");

                    // Enabled before the stage change is requested.
                    RunArtifactManager.instance.SetArtifactEnabledServer(ArtifactOfWildroom.artifactOfWildroom, true);

                    // Next(1, 25) sends 1 to 24 messages.
                    for (int i = random.Next(1, 25); i > 0; i--)
                    {
                        RoR2.Chat.AddMessage(":)");
                    }
                    Stage.instance.BeginAdvanceStage(artifactworld);
                }
                else
                {
                    EscapeAmbry();
                }
            }
        }
        /// <summary>
        /// Picks a random scene from Wildcard.ValidScenes and advances the stage to it. A scene
        /// that needs an expansion the run hasn't enabled makes the method call itself to pick
        /// again. It is only called from GoToAmbry, inside that method's server check.
        /// </summary>
        private void EscapeAmbry()
        {
            SceneDef[] validScenes = Wildcard.ValidScenes();
            SceneDef ranScene = validScenes[random.Next(validScenes.Length)];

            if (ranScene.requiredExpansion && !Run.instance.IsExpansionEnabled(ranScene.requiredExpansion))
            {
                EscapeAmbry();
                return;
            }

            // If the pick is artifactworld again, a 1 in 25 draw just posts a chat message;
            // otherwise trialArtifact is set, chosen from every artifact but the last in
            // ArtifactCatalog, because Next(Length - 1) stops one short.
            if (ranScene == SceneCatalog.GetSceneDefFromSceneName("artifactworld"))
            {
                //Im so sorry i couldnt help myself
                if(random.Next(25) == 0)
                {
                    RoR2.Chat.AddMessage(":)");
                }
                else
                {
                    //Heres the actual code
                    ArtifactTrialMissionController.trialArtifact = ArtifactCatalog.artifactDefs[random.Next(ArtifactCatalog.artifactDefs.Length - 1)];
                }

            }
            // Runs for every accepted pick, artifactworld included.
            Stage.instance.BeginAdvanceStage(ranScene);
        }

        /// <summary>
        /// Holds the launch DamageInfo built in SpaceProgram so DoSpaceProgram, which only receives
        /// the body, can reuse it.
        /// </summary>
        DamageInfo spaceProgramDamageInfo;

        private void SpaceProgram()
        {
            if (NetworkServer.active)
            {
                // Zero damage with a fixed upward force of 99999, plus Freeze2s and BypassArmor;
                // the zero proc coefficient keeps it from triggering items.
                spaceProgramDamageInfo = new DamageInfo
                {
                    attacker = gameObject,
                    damage = 0,
                    force = Vector3.up * 99999,
                    crit = false,
                    damageColorIndex = DamageColorIndex.Default,
                    damageType = DamageType.Freeze2s | DamageType.BypassArmor,
                    inflictor = null,
                    position = Vector3.zero
                };
                spaceProgramDamageInfo.procChainMask = default(ProcChainMask);
                spaceProgramDamageInfo.procCoefficient = 0;

                DoEffectToAll(DoSpaceProgram);
            }
        }

        /// <summary>
        /// Same target filter as RandomSlap; applies the shared DamageInfo to each body, so every
        /// target gets the same upward force.
        /// </summary>
        private bool DoSpaceProgram(CharacterBody body)
        {
            if (body && body.healthComponent && (!body.isPlayerControlled || CheckIfHouse(body.baseNameToken)))
            {
                try
                {
                    float ran = (random.Next(5000));
                    if (body.characterMotor && body.characterMotor.isGrounded)
                    {
                        ran = ran * 2;
                    }
                    // Only the position changes between targets, set to each body's core.
                    spaceProgramDamageInfo.position = body.corePosition;
                    body.healthComponent.TakeDamage(spaceProgramDamageInfo);
                }
                catch
                {
                    Debug.LogWarning("[HouseError] RandomSlap Failed to Slap target");
                }

                // VFX
                try
                {
                    Util.PlaySound("HouseCard_Wildcard", body.gameObject);
                    EffectManager.SpawnEffect(Assets.VFXcardWildCard, new EffectData
                    {
                        origin = body.footPosition,
                        rootObject = body.gameObject,
                        scale = 1
                    }, true);
                }
                catch
                {
                    Debug.LogWarning("[HouseError] RandomSlap Failed to spawn VFX");
                }
            }
            return true;
        }

        /// <summary>
        /// Server-only; chooses one lunar item for this pass, and DoHundredFreeItems gives it to
        /// each eligible body.
        /// </summary>
        private void HundredFreeItems()
        {
            if (NetworkServer.active)
            {
                rolledItem = ItemCatalog.lunarItemList[random.Next(ItemCatalog.lunarItemList.Count)];

                DoEffectToAll(DoHundredFreeItems);
            }
        }

        private bool DoHundredFreeItems(CharacterBody body)
        {
            if (body && body.inventory && (!body.isPlayerControlled || CheckIfHouse(body.baseNameToken)))
            {
                try
                {
                    // 100 temporary stacks of the same item go to every eligible body in the pass.
                    body.inventory.GiveItemTemp(rolledItem, 100);
                }
                catch
                {
                    Debug.LogWarning("[HouseError] DoHundredFreeItems Failed to apply buff to target");
                }
                try
                {
                    Util.PlaySound("HouseCard_Wildcard", body.gameObject);
                    EffectManager.SpawnEffect(Assets.VFXcardWildCard, new EffectData
                    {
                        origin = body.footPosition,
                        rootObject = body.gameObject,
                        scale = 1
                    }, true);
                }
                catch
                {
                    Debug.LogWarning("[HouseError] DoHundredFreeItems Failed to spawn VFX");
                }
            }
            return true;
        }

        /// <summary>
        /// Server-only; spawns one SquidTurretMaster on the Void team 7 units above a random ground
        /// node.
        /// </summary>
        private void VoidtouchedPolyp()
        {
            if (NetworkServer.active)
            {
                NodeGraph.Node[] nodes = SceneInfo.instance.groundNodes.nodes;
                Vector3 placeToSpawn = nodes[random.Next(nodes.Length)].position;
                placeToSpawn += new Vector3(0, 7, 0);
                string ranMaster = "SquidTurretMaster";

                GameObject BossPrefab = MasterCatalog.FindMasterPrefab(ranMaster);
                GameObject BossMaster = UnityEngine.Object.Instantiate(BossPrefab, placeToSpawn, Quaternion.identity);
                CharacterMaster Boss = BossMaster.GetComponent<CharacterMaster>();
                Boss.teamIndex = TeamIndex.Void;
                // 10000 BoostHp and 75 Syringe stacks plus the void elite equipment are set on the
                // master before it and its body are spawned.
                Boss.inventory.GiveItemPermanent(RoR2.RoR2Content.Items.BoostHp, 10000);
                Boss.inventory.GiveItemPermanent(RoR2.RoR2Content.Items.Syringe, 75);
                Boss.inventory.SetEquipmentIndex(RoR2.DLC1Content.Equipment.EliteVoidEquipment.equipmentIndex, false);
                NetworkServer.Spawn(BossMaster);
                Boss.SpawnBody(placeToSpawn, Quaternion.identity);
            }
        }

        /// <summary>
        /// Server-only; enables every artifact in ArtifactCatalog. These are not recorded in
        /// artifactDef, so OnDestroy leaves them on, except that a temporary artifact still tracked
        /// there is set back to its remembered state.
        /// </summary>
        private void PermanentArtifact()
        {
            if (NetworkServer.active)
            {
                // The loop variable hides the artifactDef field, so the tracked temporary artifact
                // is left as it was.
                foreach(ArtifactDef artifactDef in ArtifactCatalog.artifactDefs)
                {
                    RunArtifactManager.instance.SetArtifactEnabledServer(artifactDef, true);
                }
            }
        }

        #endregion Effects
        #region effect functions

        //cause im fed up of writing this
        private bool CheckIfHouse(string token)
        {
            //if is a house
            if (token == "VALRODOR_HOUSE_BODY_NAME")
            {
                // The house body's name token always qualifies.
                return true;
            }
            //if wildroom is disabled
            else if (!HouseMod.Modules.Config.TowerInMultiplayer.Value)
            {
                // When the TowerInMultiplayer config value is false, every player body qualifies.
                return true;
            }
            //if artifact of wildroom is active
            else if (HouseMod.Modules.ArtifactOfWildroom.isEnabled)
            {
                // Likewise when ArtifactOfWildroom.isEnabled is set; otherwise false, and the
                // effects that call this skip the player body.
                return true;
            }
            //else, where are you from...
            return false;
        }

        /// <summary>
        /// Swaps a body's master to another body prefab for a set time; drones return unchanged.
        /// </summary>
        private void DoTransform(CharacterBody body, string transformBodyName, float duration)
        {
            if(body.IsDrone)
            {
                return;
            }
            Debug.Log("[HouseMessage] transforming to: " + transformBodyName);
            // The master's bodyPrefab is saved and put back after TransformBody, so the master
            // keeps its original prefab reference.
            GameObject save = body.master.bodyPrefab;
            // Lifts the body 5 units before the swap.
            body.transform.position += Vector3.up * 5;
            body.master.TransformBody(transformBodyName);
            body.master.bodyPrefab = save;
            // The duration and master go to a PolymorphBuffComponent added to the master's object;
            // each call adds a new one.
            PolymorphBuffComponent polymorphBuff = body.master.gameObject.AddComponent<PolymorphBuffComponent>();
            polymorphBuff.buffDuration = duration;
            polymorphBuff.master = body.master;
        }

        /// <summary>
        /// Shared walker for the callback-style effects: casts every integer from -10 to 19 to
        /// TeamIndex, fetches that team's members and passes each member's CharacterBody to
        /// function, starting from the last member. The body can be null, so callbacks check it,
        /// and their bool result is ignored. Exceptions from a member or a callback are caught and
        /// logged, so the walk continues.
        /// </summary>
        private void DoEffectToAll(Func<CharacterBody, bool> function)
        {
            //for all teams
            for (int t = -10; t < 20; t++)
            {
                //get team members
                ReadOnlyCollection<TeamComponent> members = TeamComponent.GetTeamMembers((TeamIndex)t);
                //for all team members
                for (int m = members.Count - 1; m >= 0; m--)
                {
                    try
                    {
                        // Reading by index from the end keeps the walk valid if the current member
                        // leaves its team during the callback.
                        TeamComponent teamMember = members[m];
                        //if team member isnt null
                        if (teamMember && teamMember.gameObject)
                        {
                            //get their health component
                            try
                            {
                                CharacterBody body = teamMember.gameObject.GetComponent<CharacterBody>();
                                function(body);
                            }
                            catch
                            {
                                Debug.LogWarning("[HouseError] DoEffectToAll Failed to find body");
                            }
                        }
                    }
                    catch
                    {
                        Debug.LogWarning("[HouseError] DoEffectToAll Failed to find target");
                    }
                }
            }
        }
        #endregion
    }
}
