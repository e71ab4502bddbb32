// Stand-in for BepInEx (the mod loader): plug-in attributes, BaseUnityPlugin with its ConfigFile, and the
// Chainloader's list of installed plug-ins, which the host (the example or a test) fills.
using System;
using System.Collections.Generic;
using BepInEx.Configuration;
using UnityEngine;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public string GUID, Name, Version;
        public BepInPlugin(string guid, string name, string version) { GUID = guid; Name = name; Version = version; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInDependency : Attribute
    {
        [Flags] public enum DependencyFlags { HardDependency = 1, SoftDependency = 2 }
        public string DependencyGUID;
        public DependencyFlags Flags;
        public BepInDependency(string guid, DependencyFlags flags = DependencyFlags.HardDependency) { DependencyGUID = guid; Flags = flags; }
    }

    public class PluginInfo
    {
        public string GUID;
        public object Instance;
    }

    public class ManualLogSource
    {
        public string SourceName;
        public void LogInfo(object m) => Debug.Log(m);
        public void LogWarning(object m) => Debug.LogWarning(m);
        public void LogError(object m) => Debug.LogError(m);
        public void LogMessage(object m) => Debug.Log(m);
        public void LogDebug(object m) => Debug.Log(m);
    }

    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        private ConfigFile config;
        /// <summary>
        /// In this stub, Config lives only in memory and always starts at the bound defaults. In
        /// BepInEx it is backed by a .cfg file in the config folder, so values load from and save
        /// to disk.
        /// </summary>
        public ConfigFile Config => config ?? (config = new ConfigFile());
        public ManualLogSource Logger { get; } = new ManualLogSource();
    }
}

namespace BepInEx.Bootstrap
{
    public static class Chainloader
    {
        public static Dictionary<string, PluginInfo> PluginInfos = new Dictionary<string, PluginInfo>();
    }
}

namespace BepInEx.Configuration
{
    public class ConfigDefinition
    {
        public string Section, Key;
        public ConfigDefinition(string section, string key) { Section = section; Key = key; }
        public override string ToString() => Section + "." + Key;
    }

    public class ConfigDescription
    {
        public string Description;
        public object AcceptableValues;
        public ConfigDescription(string description, object acceptableValues = null, params object[] tags) { Description = description; AcceptableValues = acceptableValues; }
    }

    public abstract class ConfigEntryBase
    {
        public ConfigDefinition Definition;
        public ConfigDescription Description;
        public abstract object BoxedValue { get; set; }
        public object DefaultValue;
        public Type SettingType;
    }

    public sealed class ConfigEntry<T> : ConfigEntryBase
    {
        private T value;
        public event EventHandler SettingChanged;
        internal ConfigEntry(ConfigDefinition d, T defaultValue, ConfigDescription desc) { Definition = d; Description = desc; value = defaultValue; DefaultValue = defaultValue; SettingType = typeof(T); }
        public T Value
        {
            get => value;
            set
            {
                // BepInEx clamps the value against AcceptableValues before this comparison; this
                // stub stores it unclamped.
                if (Equals(this.value, value)) return;
                this.value = value;
                SettingChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        public override object BoxedValue { get => value; set => Value = (T)value; }
    }

    public class ConfigFile
    {
        public readonly Dictionary<string, ConfigEntryBase> Entries = new Dictionary<string, ConfigEntryBase>();
        public ConfigEntry<T> Bind<T>(ConfigDefinition definition, T defaultValue, ConfigDescription description = null)
        {
            if (Entries.TryGetValue(definition.ToString(), out var e)) return (ConfigEntry<T>)e;
            var entry = new ConfigEntry<T>(definition, defaultValue, description);
            Entries[definition.ToString()] = entry;
            return entry;
        }
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description) => Bind(new ConfigDefinition(section, key), defaultValue, new ConfigDescription(description));
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, ConfigDescription description = null) => Bind(new ConfigDefinition(section, key), defaultValue, description);
    }

    public struct KeyboardShortcut
    {
        public KeyCode MainKey;
        public KeyCode[] Modifiers;
        public KeyboardShortcut(KeyCode mainKey, params KeyCode[] modifiers) { MainKey = mainKey; Modifiers = modifiers; }
        /// <summary>
        /// This stub ignores Modifiers; the BepInEx version also requires every modifier key to be
        /// held.
        /// </summary>
        public bool IsDown() => Input.GetKeyDown(MainKey);
        public override string ToString() => MainKey.ToString();
    }
}
