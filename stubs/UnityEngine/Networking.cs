// Stand-in for UnityEngine.Networking (UNET) and Addressables: the example is the host, so the server and the
// local client are the same process. NetworkWriter / NetworkReader really serialise, so messages can be looped back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine.Networking
{
    public struct NetworkInstanceId
    {
        public uint Value;
        public NetworkInstanceId(uint v) { Value = v; }
        public bool IsEmpty() => Value == 0;
        public static NetworkInstanceId Invalid => new NetworkInstanceId(uint.MaxValue);
        public static bool operator ==(NetworkInstanceId a, NetworkInstanceId b) => a.Value == b.Value;
        public static bool operator !=(NetworkInstanceId a, NetworkInstanceId b) => a.Value != b.Value;
        public override bool Equals(object o) => o is NetworkInstanceId n && n == this;
        public override int GetHashCode() => (int)Value;
    }

    public class NetworkConnection { public int connectionId; public bool isReady = true; }

    public static class NetworkServer
    {
        public static bool active = true;
        public static List<NetworkConnection> connections = new List<NetworkConnection> { new NetworkConnection() };
        private static uint nextId = 1;
        public static void Spawn(GameObject obj)
        {
            var id = obj ? obj.GetComponent<NetworkIdentity>() : null;
            // Only gives an unset netId the next number; UNET's Spawn also sends the object to
            // clients, which this stub does not.
            if (id && id.netId.IsEmpty()) id.netId = new NetworkInstanceId(nextId++);
        }
        /// <summary>
        /// Destroys the object locally only, while UNET also tells clients to destroy it.
        /// </summary>
        public static void Destroy(GameObject obj) => Object.Destroy(obj);
        public static GameObject FindLocalObject(NetworkInstanceId id) => Object.FindObjectsOfType<NetworkIdentity>().FirstOrDefault(n => n.netId == id)?.gameObject;
    }
    public static class NetworkClient { public static bool active = true; }

    public class NetworkIdentity : Behaviour
    {
        public NetworkInstanceId netId;
        public bool localPlayerAuthority;
        public bool serverOnly;
        /// <summary>
        /// Fixed at true here; in UNET it is true only where this side has authority over the
        /// object.
        /// </summary>
        public bool hasAuthority => true;
        public bool isServer => NetworkServer.active;
        public bool isClient => NetworkClient.active;
        public NetworkConnection clientAuthorityOwner;
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        public bool isServer => NetworkServer.active;
        public bool isClient => NetworkClient.active;
        /// <summary>
        /// Both fixed at true here; in UNET isLocalPlayer is true only on the local player's own
        /// object.
        /// </summary>
        public bool hasAuthority => true;
        public bool isLocalPlayer => true;
        public NetworkIdentity netIdentity => GetComponent<NetworkIdentity>();
        public NetworkInstanceId netId => netIdentity ? netIdentity.netId : default;
        public virtual bool OnSerialize(NetworkWriter writer, bool initialState) => false;
        public virtual void OnDeserialize(NetworkReader reader, bool initialState) { }
        /// <summary>
        /// Empty in this stub, so nothing is marked for sending; UNET marks SyncVar fields dirty.
        /// </summary>
        public void SetDirtyBit(uint bits) { }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SyncVarAttribute : Attribute { public string hook; }
    [AttributeUsage(AttributeTargets.Method)] public class ServerAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class ClientAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class CommandAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class ClientRpcAttribute : Attribute { }

    public class NetworkWriter
    {
        private readonly MemoryStream stream = new MemoryStream();
        private readonly BinaryWriter w;
        public NetworkWriter() { w = new BinaryWriter(stream); }
        public byte[] ToArray() { w.Flush(); return stream.ToArray(); }
        public void Write(bool v) => w.Write(v);
        public void Write(byte v) => w.Write(v);
        public void Write(int v) => w.Write(v);
        public void Write(uint v) => w.Write(v);
        public void Write(short v) => w.Write(v);
        public void Write(long v) => w.Write(v);
        public void Write(ulong v) => w.Write(v);
        public void Write(float v) => w.Write(v);
        public void Write(double v) => w.Write(v);
        public void Write(string v) => w.Write(v ?? "");
        public void Write(Vector3 v) { w.Write(v.x); w.Write(v.y); w.Write(v.z); }
        public void Write(Quaternion q) { w.Write(q.x); w.Write(q.y); w.Write(q.z); w.Write(q.w); }
        public void Write(Color c) { w.Write(c.r); w.Write(c.g); w.Write(c.b); w.Write(c.a); }
        public void Write(NetworkInstanceId id) => w.Write(id.Value);
        public void Write(GameObject g) => Write(g && g.GetComponent<NetworkIdentity>() ? g.GetComponent<NetworkIdentity>().netId : default);
    }

    public class NetworkReader
    {
        private readonly BinaryReader r;
        public NetworkReader(byte[] data) { r = new BinaryReader(new MemoryStream(data)); }
        public NetworkReader(NetworkWriter writer) : this(writer.ToArray()) { }
        public bool ReadBoolean() => r.ReadBoolean();
        public byte ReadByte() => r.ReadByte();
        public int ReadInt32() => r.ReadInt32();
        public uint ReadUInt32() => r.ReadUInt32();
        public short ReadInt16() => r.ReadInt16();
        public long ReadInt64() => r.ReadInt64();
        public ulong ReadUInt64() => r.ReadUInt64();
        public float ReadSingle() => r.ReadSingle();
        public double ReadDouble() => r.ReadDouble();
        public string ReadString() => r.ReadString();
        public Vector3 ReadVector3() => new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
        public Quaternion ReadQuaternion() => new Quaternion(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
        public Color ReadColor() => new Color(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
        public NetworkInstanceId ReadNetworkId() => new NetworkInstanceId(r.ReadUInt32());
        public GameObject ReadGameObject() => NetworkServer.FindLocalObject(ReadNetworkId());
    }
}

namespace UnityEngine.AddressableAssets
{
    public struct AsyncOperationHandle<T>
    {
        public T Result;
        public T WaitForCompletion() => Result;
    }
    /// <summary>The game's addressable assets are art: each key loads a named blank placeholder.</summary>
    public static class Addressables
    {
        public static AsyncOperationHandle<T> LoadAssetAsync<T>(object key) => new AsyncOperationHandle<T> { Result = (T)(object)AssetBundle.Placeholder(typeof(T), key.ToString()) };
    }
}
