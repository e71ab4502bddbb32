using System.Collections.Generic;
using System.Linq;
using HouseMod;
using HouseMod.SkillStates.House;
using RoR2;
using UnityEngine;
using Xunit;

namespace HouseMod.Tests
{
    /// <summary>The plug-in loaded once, as BepInEx loads it; tests share the game, as the xunit collection below runs them one at a time.</summary>
    internal static class Game
    {
        /// <summary>
        /// Keeps the plug-in to one load per process, however many tests call Load.
        /// </summary>
        private static bool loaded;

        public static void Load()
        {
            if (loaded) return;
            loaded = true;
            GameHost.LoadPlugin<HousePlugin>(new[] { "com.DestroyedClone.AncientScepter", "com.rune580.riskofoptions", "com.weliveinasociety.CustomEmotesAPI", "com.Kingpinush.KingKombatArena" });
        }

        /// <summary>
        /// House is found by its body prefab name.
        /// </summary>
        public static SurvivorDef House => SurvivorCatalog.survivorDefs.First(s => s.bodyPrefab.name == "ValrodorHouse");

        /// <summary>A run with House (deck, primary, reload art, card art variants) and enemies in front; returns House after the 0.5 s set-up.</summary>
        public static CharacterBody StartRun(int deck = 0, int primary = 0, int reload = 0, int cardArt = 0, int enemies = 1)
        {
            Load();
            // The order of the GenericSkill components decides which family each index picks: 0
            // deck, 1 primary, 2 reload, 3 card art.
            var skills = House.bodyPrefab.GetComponents<GenericSkill>();
            var loadout = new Dictionary<RoR2.Skills.SkillFamily, int>
            {
                [skills[0].skillFamily] = deck, [skills[1].skillFamily] = primary, [skills[2].skillFamily] = reload, [skills[3].skillFamily] = cardArt
            };
            GameHost.StartRun(loadout, new ArtifactDef[0]);
            var house = GameHost.SpawnPlayer(House.bodyPrefab).GetBody();
            // Enemies stand side by side, centred on x, at z 10. For 3 enemies x is −2, 0 and 2.
            for (int i = 0; i < enemies; i++) GameHost.SpawnMonster("LemurianMaster", new Vector3(i * 2f - enemies + 1f, 0, 10f));
            Engine.Run(0.6f);
            return house;
        }

        public static HousePassiveManager Manager(CharacterBody house) => house.GetComponent<HousePassiveManager>();

        /// <summary>Runs the action as on a remote client's machine: the server is not active there.</summary>
        public static void AsClient(System.Action action)
        {
            // The finally turns the server back on even if the action throws, so later tests still
            // run as the server.
            UnityEngine.Networking.NetworkServer.active = false;
            try { action(); }
            finally { UnityEngine.Networking.NetworkServer.active = true; }
        }
    }

    /// <summary>The passive manager's dice, loaded: a roll of n sides lands where the function says.</summary>
    internal class LoadedDice : System.Random
    {
        private readonly System.Func<int, int> roll;
        public LoadedDice(System.Func<int, int> roll) { this.roll = roll; }
        /// <summary>
        /// Only Next(int) is loaded; other Random calls still roll freely.
        /// </summary>
        public override int Next(int maxValue) => roll(maxValue);
    }

    /// <summary>
    /// Tests share one game and its static state, so they must never run in parallel.
    /// </summary>
    [CollectionDefinition("game", DisableParallelization = true)]
    public class GameCollection { }
}
