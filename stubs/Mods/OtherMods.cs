// Small working replacements of the other mods HouseMod talks to, written from the mod's calls:
// AncientScepter, CustomEmotesAPI (EmotesAPI, BoneMapper), RiskOfOptions, KingKombatArena and OrographicGambitBaseMod.
using System;
using System.Collections.Generic;
using System.Linq;
using BepInEx.Configuration;
using RoR2;
using RoR2.Skills;
using UnityEngine;

namespace AncientScepter
{
    public abstract class ItemBase<T> where T : ItemBase<T>, new()
    {
        private static T item;
        public static T instance => item ?? (item = new T());
        private ItemDef def;
        /// <summary>The scepter, an item the run can give; made and added to the catalog on first use.</summary>
        public ItemDef ItemDef
        {
            get
            {
                if (def) return def;
                def = ScriptableObject.CreateInstance<ItemDef>();
                def.name = "ITEM_ANCIENT_SCEPTER";
                def.nameToken = "ITEM_ANCIENT_SCEPTER_NAME";
                def.tier = ItemTier.Tier3;
                var all = ItemCatalog.allItemDefs.ToList();
                all.Add(def);
                ItemCatalog.allItemDefs = all.ToArray();
                def.itemIndex = (ItemIndex)(all.Count - 1);
                CharacterBody.onBodyInventoryChangedGlobal += ApplyScepterSkills;
                return def;
            }
        }
        public readonly List<(SkillDef skill, string bodyName, SkillSlot slot, int variant)> scepterSkills = new List<(SkillDef, string, SkillSlot, int)>();

        public bool RegisterScepterSkill(SkillDef replacingDef, string targetBodyName, SkillSlot targetSlot, int targetVariant)
        {
            scepterSkills.Add((replacingDef, targetBodyName, targetSlot, targetVariant));
            return true;
        }

        /// <summary>While a body holds a scepter, its registered skill takes the slot's place.</summary>
        private void ApplyScepterSkills(CharacterBody body)
        {
            if (!body || !body.skillLocator || !body.inventory) return;
            bool has = body.inventory.GetItemCount(def) > 0;
            foreach (var s in scepterSkills.Where(s => s.bodyName == body.gameObject.name.Replace("(Clone)", "")))
            {
                var slot = body.skillLocator.GetSkill(s.slot);
                if (!slot) continue;
                if (has && slot.skillDef != s.skill) slot.SetSkillOverride(body, s.skill, GenericSkill.SkillOverridePriority.Upgrade);
                else if (!has) slot.UnsetSkillOverride(body, s.skill, GenericSkill.SkillOverridePriority.Upgrade);
            }
        }
    }
    public class AncientScepterItem : ItemBase<AncientScepterItem> { }
}

/// <summary>CustomEmotesAPI's bone mapper: sits on an imported armature and names it.</summary>
public class BoneMapper : MonoBehaviour
{
    public float scale = 1f;
    public string currentClipName = "none";
}

namespace EmotesAPI
{
    public static class CustomEmotesAPI
    {
        public delegate void AnimationChanged(string newAnimation, BoneMapper mapper);
        public static event AnimationChanged animChanged;
        public static readonly Dictionary<string, Sprite> nameTokenSprites = new Dictionary<string, Sprite>();
        public static readonly List<(GameObject body, GameObject armature)> armatures = new List<(GameObject, GameObject)>();

        /// <summary>Puts a copy of the emote armature under the body's model, where emotes will play on it.</summary>
        public static void ImportArmature(GameObject bodyPrefab, GameObject rigToAnimate, int meshPos = 0, bool hideMeshes = true)
        {
            var model = bodyPrefab.GetComponent<ModelLocator>().modelTransform;
            var copy = UnityEngine.Object.Instantiate(rigToAnimate, model);
            copy.name = rigToAnimate.name;
            foreach (var m in copy.GetComponentsInChildren<BoneMapper>(true)) m.name = rigToAnimate.name;
            armatures.Add((bodyPrefab, rigToAnimate));
        }
        public static void CreateNameTokenSpritePair(string nameToken, Sprite sprite) => nameTokenSprites[nameToken] = sprite;

        /// <summary>Plays an emote on the body's armature: the change is announced as it starts, and "none" as it ends.</summary>
        public static void PlayAnimation(string animationName, CharacterBody body)
        {
            var mapper = body ? body.GetComponentInChildren<BoneMapper>() : null;
            if (!mapper) return;
            mapper.currentClipName = animationName;
            animChanged?.Invoke(animationName, mapper);
        }
    }
}

namespace RiskOfOptions
{
    using RiskOfOptions.Options;

    public static class ModSettingsManager
    {
        public static Sprite modIcon;
        public static readonly List<BaseOption> options = new List<BaseOption>();
        public static void SetModIcon(Sprite icon) => modIcon = icon;
        public static void AddOption(BaseOption option) => options.Add(option);
        /// <summary>What the settings page does when the player changes an option: it sets the config entry.</summary>
        public static BaseOption Find(string name) => options.FirstOrDefault(o => o.Entry.Definition.Key == name);
    }
}

namespace RiskOfOptions.OptionConfigs
{
    public class BaseOptionConfig { public string name, description, category; public bool restartRequired; }
    public class SliderConfig : BaseOptionConfig { public float min = 0f, max = 100f; public string formatString = "{0}"; }
}

namespace RiskOfOptions.Options
{
    using RiskOfOptions.OptionConfigs;

    public abstract class BaseOption
    {
        public ConfigEntryBase Entry;
        protected BaseOption(ConfigEntryBase entry) { Entry = entry; }
        public virtual void SetValue(string text)
        {
            var t = Entry.SettingType;
            if (t == typeof(bool)) Entry.BoxedValue = bool.Parse(text);
            else if (t == typeof(float)) Entry.BoxedValue = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
            else if (t == typeof(string)) Entry.BoxedValue = text;
            else if (t == typeof(KeyboardShortcut)) Entry.BoxedValue = new KeyboardShortcut((KeyCode)Enum.Parse(typeof(KeyCode), text));
            else if (t == typeof(Color))
            {
                var p = text.Split(',').Select(x => float.Parse(x, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
                Entry.BoxedValue = new Color(p[0], p[1], p[2], p.Length > 3 ? p[3] : 1f);
            }
        }
    }
    public class CheckBoxOption : BaseOption { public CheckBoxOption(ConfigEntry<bool> e) : base(e) { } }
    public class StringInputFieldOption : BaseOption { public StringInputFieldOption(ConfigEntry<string> e) : base(e) { } }
    public class KeyBindOption : BaseOption { public KeyBindOption(ConfigEntry<KeyboardShortcut> e) : base(e) { } }
    public class ColorOption : BaseOption { public ColorOption(ConfigEntry<Color> e) : base(e) { } }
    public class SliderOption : BaseOption
    {
        public SliderConfig config;
        public SliderOption(ConfigEntry<float> e, SliderConfig config) : base(e) { this.config = config; }
        public override void SetValue(string text) => Entry.BoxedValue = Mathf.Clamp(float.Parse(text, System.Globalization.CultureInfo.InvariantCulture), config.min, config.max);
    }
}

namespace KingKombatArena
{
    public static class KingKombatArenaMainPlugin
    {
        public static bool s_GAME_MODE_ACTIVE;
        public static readonly HashSet<GameObject> waitingArea = new HashSet<GameObject>();
        public static bool IsInWaitingArea(GameObject body) => waitingArea.Contains(body);
    }
}
namespace NS_KingKombatArena
{
    public static class KingKombatArenaMainPlugin
    {
        public static bool s_GAME_MODE_ACTIVE { get => KingKombatArena.KingKombatArenaMainPlugin.s_GAME_MODE_ACTIVE; set => KingKombatArena.KingKombatArenaMainPlugin.s_GAME_MODE_ACTIVE = value; }
        public static bool IsInWaitingArea(GameObject body) => KingKombatArena.KingKombatArenaMainPlugin.IsInWaitingArea(body);
    }
}

namespace OrographicGambitBaseMod.Modules
{
    public static class Seasons
    {
        public static bool isAprilFools => DateTime.Now.Month == 4 && DateTime.Now.Day == 1;
    }
}

namespace OrographicGambitBaseMod.Modules.Components
{
    /// <summary>Turns a transformed master back into its own body when the time is up.</summary>
    public class PolymorphBuffComponent : MonoBehaviour
    {
        public CharacterMaster master;
        public float buffDuration = 60f;
        private float age;
        private void FixedUpdate()
        {
            age += Time.fixedDeltaTime;
            if (age < buffDuration) return;
            if (master && master.bodyPrefab && master.GetBody() && master.GetBody().gameObject.name.Replace("(Clone)", "") != master.bodyPrefab.name)
                master.TransformBody(master.bodyPrefab.name);
            Destroy(this);
        }
    }

    /// <summary>Fades the game's sound and music out, then back in (the Russian Roulette ringing): it keeps the volume it sets.</summary>
    public class VolumeController : MonoBehaviour
    {
        public float fadeOutStartTime, fadeOutEndTime, fadeInStartTime, fadeInEndTime;
        public bool fadeSFX, fadeMSX;
        public float volume = 1f;
        private float age;
        private void FixedUpdate()
        {
            age += Time.fixedDeltaTime;
            if (age < fadeOutEndTime) volume = 1f - Mathf.InverseLerp(fadeOutStartTime, fadeOutEndTime, age);
            else if (age < fadeInStartTime) volume = 0f;
            else if (age < fadeInEndTime) volume = Mathf.InverseLerp(fadeInStartTime, fadeInEndTime, age);
            else { volume = 1f; Destroy(this); }
        }
    }
}
