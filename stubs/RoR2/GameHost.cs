// Stand-in for the game's own flow around a plug-in: BepInEx loading the plug-in (Awake, then Start), the game
// assigning content packs, the lobby (character select, loadout, artifacts), a run with its stages and HUD,
// the local player's body and the monsters. What a player does goes through the same components the game has.
using System.Collections.Generic;
using System.Linq;
using BepInEx;
using BepInEx.Bootstrap;
using RoR2.ContentManagement;
using RoR2.UI;
using UnityEngine;

namespace RoR2
{
    public static class GameHost
    {
        public static BaseUnityPlugin plugin;
        public static HUD hud;
        public static CharacterMaster player;
        private static GameObject runObject, stageObject;
        private static HashSet<GameObject> persistent = new HashSet<GameObject>();

        /// <summary>Marks the other mods installed, loads the plug-in as BepInEx does and assigns the content packs.</summary>
        public static T LoadPlugin<T>(IEnumerable<string> installedModGuids) where T : BaseUnityPlugin
        {
            foreach (var guid in installedModGuids) Chainloader.PluginInfos[guid] = new PluginInfo { GUID = guid };
            new GameObject("RoR2Application").AddComponent<RoR2Application>();
            var manager = new GameObject("BepInEx_Manager");
            plugin = manager.AddComponent<T>();
            Engine.Step();
            ContentManager.LoadContentPacks();
            return (T)plugin;
        }

        public static CharacterSelectController OpenCharacterSelect(SurvivorDef selected)
        {
            var controller = new GameObject("CharacterSelectUI").AddComponent<CharacterSelectController>();
            controller.SelectSurvivor(selected);
            return controller;
        }

        /// <summary>Starts a run with the chosen variant of each skill family and the enabled artifacts, on its first stage.</summary>
        public static void StartRun(Dictionary<Skills.SkillFamily, int> loadout, IEnumerable<ArtifactDef> artifacts)
        {
            Loadout.variants.Clear();
            foreach (var pair in loadout) Loadout.variants[pair.Key] = pair.Value;
            if (runObject)
            {
                foreach (var g in Engine.AllGameObjects().Where(g => !g.transform.parent && (!persistent.Contains(g) || g == runObject))) Object.Destroy(g);
                player = null;
                stageObject = null;
            }
            persistent = new HashSet<GameObject>(Engine.AllGameObjects().Where(g => !g.transform.parent));
            runObject = new GameObject("Run");
            persistent.Add(runObject);
            runObject.AddComponent<Run>();
            runObject.AddComponent<RunArtifactManager>();
            runObject.AddComponent<DirectorCore>();
            foreach (var artifact in artifacts) RunArtifactManager.instance.SetArtifactEnabledServer(artifact, true);
            Stage.Advance = scene => StartStage(scene);
            StartStage(SceneCatalog.GetSceneDefFromSceneName("golemplains"));
        }

        /// <summary>Tears the old stage down (its monsters and HUD), builds the next one and brings the players back.</summary>
        public static void StartStage(SceneDef scene)
        {
            if (stageObject)
            {
                Run.instance.stageClearCount++;
                Run.instance.RecalculateDifficultyCoefficient();
                var kept = new HashSet<GameObject>(persistent);
                foreach (var m in CharacterMaster.readOnlyInstancesList)
                    if (m.playerCharacterMasterController || (m.minionOwnership.ownerMaster && m.minionOwnership.ownerMaster.playerCharacterMasterController)) kept.Add(m.gameObject);
                //the old scene is unloaded before the new one wakes, also when a stage change comes during a step
                foreach (var g in Engine.AllGameObjects().Where(g => !g.transform.parent && !kept.Contains(g))) Object.DestroyImmediate(g);
            }
            stageObject = new GameObject("Stage");
            stageObject.AddComponent<SceneInfo>().sceneDef = scene;
            var stage = stageObject.AddComponent<Stage>();
            stage.sceneDef = scene;
            stage.entryDifficultyCoefficient = Run.instance.difficultyCoefficient;
            hud = new GameObject("HUDSimple").AddComponent<HUD>();
            foreach (var m in CharacterMaster.readOnlyInstancesList.ToArray()) if (m != player && m.bodyPrefab && !m.GetBody()) m.SpawnBody(Vector3.forward * 2f, Quaternion.identity);
            hud.localUserViewer = LocalUserManager.GetFirstLocalUser();
            if (player) SpawnPlayerBody();
        }

        /// <summary>The local player's master, with the chosen survivor's body at the stage's start.</summary>
        public static CharacterMaster SpawnPlayer(GameObject bodyPrefab)
        {
            var g = new GameObject("PlayerMaster");
            g.AddComponent<Inventory>();
            player = g.AddComponent<CharacterMaster>();
            player.bodyPrefab = bodyPrefab;
            player.teamIndex = TeamIndex.Player;
            var user = g.AddComponent<NetworkUser>();
            user.master = player;
            user.localUser = LocalUserManager.GetFirstLocalUser();
            user.localUser.currentNetworkUser = user;
            g.AddComponent<PlayerCharacterMasterController>().networkUser = user;
            SpawnPlayerBody();
            return player;
        }

        private static void SpawnPlayerBody()
        {
            var body = player.SpawnBody(Vector3.zero, Quaternion.identity);
            if (body) hud.targetBodyObject = body.gameObject;
        }

        public static CharacterMaster SpawnMonster(string masterName, Vector3 position, TeamIndex team = TeamIndex.Monster)
        {
            var g = Object.Instantiate(MasterCatalog.FindMasterPrefab(masterName), position, Quaternion.identity);
            var master = g.GetComponent<CharacterMaster>();
            master.teamIndex = team;
            master.SpawnBody(position, Quaternion.LookRotation(-position));
            return master;
        }

        /// <summary>A player pressing a skill button for one step.</summary>
        public static void Press(GenericSkill skill)
        {
            var bank = skill.characterBody.inputBank;
            var locator = skill.characterBody.skillLocator;
            var slot = locator.FindSkillSlot(skill);
            ref InputBankTest.ButtonState button = ref bank.skill1;
            if (slot == SkillSlot.Secondary) button = ref bank.skill2;
            else if (slot == SkillSlot.Utility) button = ref bank.skill3;
            else if (slot == SkillSlot.Special) button = ref bank.skill4;
            button.PushState(true);
            Engine.Step();
            button.PushState(false);
        }
    }
}
