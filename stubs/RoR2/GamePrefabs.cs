// Stand-in for the game's own prefabs: plain bodies, AI masters and projectiles built from code, named as the
// game names them, with the components the mod and the stand-in read. Not the game's data: numbers are round.
using System.Collections.Generic;
using System.Linq;
using EntityStates;
using RoR2.CharacterAI;
using RoR2.Projectile;
using RoR2.Skills;
using UnityEngine;
using UnityEngine.Networking;

namespace RoR2
{
    public static class GamePrefabs
    {
        public static readonly List<GameObject> bodies = new List<GameObject>(), masters = new List<GameObject>(), projectiles = new List<GameObject>();
        public static readonly List<SurvivorDef> survivors = new List<SurvivorDef>();
        private static bool built;

        /// <summary>Display prefabs of the Commando's item display rule set, from which the mod borrows its displays.</summary>
        public static readonly string[] commandoDisplays = { "DisplayRageCrystal", "DisplayTreasuryDividends", "DisplayGrowthNectar", "DisplayDelayedDamage",
            "DisplayBarrierOnCooldown", "DisplayQuickFix", "DisplayCookedSteakCurved", "ParryDisplay", "DisplaySyringe", "DisplayHoof", "DisplayAffixVoid" };

        static GamePrefabs()
        {
            AssetBundle.gameAssets = (type, path) =>
            {
                if (type != typeof(GameObject)) return null;
                Build();
                var name = path.Split('/').Last().Replace(".prefab", "");
                return bodies.Concat(masters).Concat(projectiles).FirstOrDefault(p => p.name == name);
            };
        }

        public static void Init() { }

        internal static GameObject Prefab(string name)
        {
            var g = new GameObject(name);
            g.transform.SetParent(Engine.PrefabRoot);
            g.AddComponent<NetworkIdentity>();
            return g;
        }

        public static GameObject MakeBody(string name, float health, float damage, params string[] childNames)
        {
            var g = Prefab(name);
            var body = g.AddComponent<CharacterBody>();
            body.baseNameToken = name.Replace("Body", "").ToUpper() + "_BODY_NAME";
            body.baseMaxHealth = health; body.levelMaxHealth = health * 0.3f; body.baseDamage = damage; body.levelDamage = damage * 0.2f;
            g.AddComponent<HealthComponent>();
            g.AddComponent<TeamComponent>();
            g.AddComponent<CharacterMotor>();
            g.AddComponent<CharacterDirection>();
            g.AddComponent<InputBankTest>();
            g.AddComponent<EquipmentSlot>();
            g.AddComponent<SkillLocator>();
            g.AddComponent<CameraTargetParams>();
            g.AddComponent<Interactor>();
            g.AddComponent<CharacterDeathBehavior>();
            var bodyMachine = g.AddComponent<EntityStateMachine>();
            bodyMachine.customName = "Body";
            bodyMachine.mainStateType = new SerializableEntityStateType(typeof(GenericCharacterMain));
            var weapon = g.AddComponent<EntityStateMachine>();
            weapon.customName = "Weapon";
            g.GetComponent<CharacterDeathBehavior>().deathStateMachine = bodyMachine;
            g.GetComponent<CharacterDeathBehavior>().idleStateMachine = new[] { weapon };
            var model = new GameObject("mdl" + name.Replace("Body", ""));
            model.transform.SetParent(g.transform, false);
            model.AddComponent<Animator>();
            var locator = model.AddComponent<ChildLocator>();
            var cm = model.AddComponent<CharacterModel>();
            cm.body = body;
            var hurt = new GameObject("HurtBox");
            hurt.transform.SetParent(model.transform, false);
            // Each body here gets one hurt box as its main one, an Animator, a ChildLocator and
            // only the child objects named in the call; the game's body models carry their own
            // hurt box groups and many more parts.
            body.mainHurtBox = hurt.AddComponent<HurtBox>();
            foreach (var c in childNames)
            {
                var child = new GameObject(c);
                child.transform.SetParent(model.transform, false);
            }
            g.AddComponent<ModelLocator>().modelTransform = model.transform;
            // Every body gets only a primary skill: a BasicMeleeAttack on the Weapon machine with
            // a 1 s recharge. The game's survivors and monsters fill their other skill slots with
            // their own skill defs.
            var skill = g.AddComponent<GenericSkill>();
            var def = ScriptableObject.CreateInstance<SkillDef>();
            def.skillNameToken = name.ToUpper() + "_PRIMARY_NAME";
            def.activationState = new SerializableEntityStateType(typeof(BasicMeleeAttack));
            def.activationStateMachineName = "Weapon";
            def.baseRechargeInterval = 1f;
            skill.baseSkill = def;
            g.GetComponent<SkillLocator>().primary = skill;
            bodies.Add(g);
            return g;
        }

        public static GameObject MakeMaster(string name, GameObject body, bool ai = true)
        {
            var g = Prefab(name);
            g.AddComponent<Inventory>();
            var m = g.AddComponent<CharacterMaster>();
            m.bodyPrefab = body;
            if (ai) g.AddComponent<BaseAI>();
            masters.Add(g);
            return g;
        }

        public static void Build()
        {
            if (built) return;
            built = true;
            var commando = MakeBody("CommandoBody", 110f, 12f, "Head", "Chest", "Pelvis", "MuzzleLeft", "MuzzleRight");
            var idrs = ScriptableObject.CreateInstance<ItemDisplayRuleSet>();
            idrs.name = "idrsCommando";
            // Every group here is keyed to the Syringe item. FindDisplayRuleGroup(Syringe)
            // therefore finds only the first one, the DisplayRageCrystal group. In the game, each
            // group of a rule set is keyed to its own item or equipment.
            idrs.keyAssetRuleGroups = commandoDisplays.Select(n => new ItemDisplayRuleSet.KeyAssetRuleGroup
            {
                keyAsset = RoR2Content.Items.Syringe,
                displayRuleGroup = new DisplayRuleGroup { rules = new[] { new ItemDisplayRule { followerPrefab = Prefab(n), childName = "Chest" } } }
            }).ToArray();
            commando.GetComponent<ModelLocator>().modelTransform.GetComponent<CharacterModel>().itemDisplayRuleSet = idrs;
            MakeBody("MercBody", 110f, 12f, "Head", "Chest");
            var lemurian = MakeBody("LemurianBody", 80f, 11f, "Head");
            var names = new[] { "Beetle", "Golem", "LunarExploder", "LunarGolem", "BrotherHaunt", "Brother", "BrotherGlass", "BrotherHurt", "ElectricWorm",
                "MajorConstruct", "MiniVoidRaidCrab", "VoidInfestor", "AffixEarthHealer", "VultureHunter", "SquidTurret", "SolusWing", "FalseSonBoss", "Gip", "PotMobile", "HermitCrab", "Hauler" };
            foreach (var n in names) MakeBody(n + "Body", 200f, 12f, "Head");
            MakeMaster("CommandoMaster", commando);
            MakeMaster("CommandoMonsterMaster", commando);
            MakeMaster("MercMonsterMaster", BodyCatalog.FindBodyPrefab("MercBody") ?? bodies.First(b => b.name == "MercBody"));
            MakeMaster("LemurianMaster", lemurian);
            foreach (var n in names)
            {
                var body = bodies.First(b => b.name == n + "Body");
                MakeMaster(n + "Master", body);
                if (n == "MiniVoidRaidCrab") { MakeMaster("MiniVoidRaidCrabMasterBase", body); MakeMaster("MiniVoidRaidCrabMasterPhase1", body); }
            }
            foreach (var n in new[] { "FMJ", "CommandoGrenadeProjectile", "LemurianBigFireball", "EngiMineDeployer", "LoaderHook", "Fireball" })
            {
                var p = Prefab(n);
                p.AddComponent<ProjectileController>();
                p.AddComponent<ProjectileDamage>();
                p.AddComponent<ProjectileSimple>();
                p.AddComponent<TeamFilter>();
                var impact = p.AddComponent<ProjectileImpactExplosion>();
                impact.blastRadius = 3f;
                projectiles.Add(p);
            }
            var commandoDef = ScriptableObject.CreateInstance<SurvivorDef>();
            commandoDef.name = "Commando"; commandoDef.bodyPrefab = commando; commandoDef.displayNameToken = "COMMANDO_BODY_NAME";
            survivors.Add(commandoDef);
            RoR2Content.Survivors.Commando = commandoDef;
        }
    }
}
