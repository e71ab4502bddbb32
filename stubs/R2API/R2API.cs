// Stand-in for R2API (the mod toolkit): language tokens, prefab cloning, content additions and network messages.
// Messages sent to clients are written with NetworkWriter and read back into a new message, then received:
// the example is the host and its own client.
using System;
using System.Collections.Generic;
using R2API.Networking.Interfaces;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;

namespace R2API
{
    [AttributeUsage(AttributeTargets.Class)]
    public class R2APISubmoduleDependency : Attribute { public R2APISubmoduleDependency(params string[] submodules) { } }

    public static class LanguageAPI
    {
        public static readonly Dictionary<string, string> tokens = new Dictionary<string, string>();
        public static void Add(string token, string text) => tokens[token] = text;
        public static void Add(string token, string text, string language) => tokens[token] = text;
    }

    public static class SoundAPI { }

    public static class PrefabAPI
    {
        /// <summary>Clones a prefab into a new prefab: it stays inactive (under the prefab holder) until instantiated.</summary>
        public static GameObject InstantiateClone(this GameObject g, string nameToSet, bool registerNetwork = true)
        {
            var clone = UnityEngine.Object.Instantiate(g, Engine.PrefabRoot);
            clone.name = nameToSet;
            if (registerNetwork && !clone.GetComponent<NetworkIdentity>()) clone.AddComponent<NetworkIdentity>();
            return clone;
        }
    }

    public static class ContentAddition
    {
        public static readonly List<ArtifactDef> artifactDefs = new List<ArtifactDef>();
        public static bool AddArtifactDef(ArtifactDef def) { artifactDefs.Add(def); return true; }
    }
}

namespace R2API.Utils
{
    public enum CompatibilityLevel { NoNeedForSync, EveryoneMustHaveMod }
    public enum VersionStrictness { DifferentModVersionsAreOk, EveryoneNeedSameModVersion }
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly)]
    public class NetworkCompatibility : Attribute
    {
        public NetworkCompatibility(CompatibilityLevel level = CompatibilityLevel.EveryoneMustHaveMod, VersionStrictness strictness = VersionStrictness.DifferentModVersionsAreOk) { }
    }
}

namespace R2API.Networking
{
    [Flags] public enum NetworkDestination : byte { Clients = 1, Server = 2 }

    public static class NetworkingAPI
    {
        public static readonly List<Type> messageTypes = new List<Type>();
        public static void RegisterMessageType<T>() where T : INetMessage, new() => messageTypes.Add(typeof(T));
    }

}

namespace R2API.Networking.Interfaces
{
    public static class NetMessageExtensions
    {
        /// <summary>Sends a registered message: written, read back into a new instance, and received here.</summary>
        public static void Send(this INetMessage message, NetworkDestination destination)
        {
            if (!NetworkingAPI.messageTypes.Contains(message.GetType()))
                throw new InvalidOperationException("message type not registered: " + message.GetType());
            var writer = new NetworkWriter();
            message.Serialize(writer);
            var received = (INetMessage)Activator.CreateInstance(message.GetType());
            received.Deserialize(new NetworkReader(writer));
            received.OnReceived();
        }
    }
}

namespace R2API.Networking.Interfaces
{
    using R2API.Networking;

    public interface ISerializableObject
    {
        void Serialize(NetworkWriter writer);
        void Deserialize(NetworkReader reader);
    }
    public interface INetMessage : ISerializableObject
    {
        void OnReceived();
    }
}
