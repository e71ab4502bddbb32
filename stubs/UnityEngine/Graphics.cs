// Stand-in for UnityEngine's rendering, animation, physics and input types: they hold state and record what
// is played; nothing is drawn. The Animator sends the animation events listed in the asset bundle's manifest.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Sprite : Object { public Texture2D texture; }
    public class Mesh : Object { }
    public class Shader : Object
    {
        /// <summary>
        /// The result is never null: any name, even one that no shader has, gives a new Shader,
        /// where Unity's Shader.Find returns null for an unknown name.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; values = new Dictionary<string, object>(source.values); }
        public void SetColor(string n, Color c) => values[n] = c;
        public Color GetColor(string n) => values.TryGetValue(n, out var v) ? (Color)v : Color.white;
        public void SetFloat(string n, float f) => values[n] = f;
        public float GetFloat(string n) => values.TryGetValue(n, out var v) ? (float)v : 0f;
        public void SetTexture(string n, Texture t) => values[n] = t;
        public Texture GetTexture(string n) => values.TryGetValue(n, out var v) ? (Texture)v : null;
        public void EnableKeyword(string k) => values[k] = true;
        public void DisableKeyword(string k) => values.Remove(k);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
        public Material sharedMaterial { get => material; set => material = value; }
        /// <summary>
        /// The renderer holds one material, and assigning an array keeps only its first entry.
        /// material and materials hand back the shared instance itself, where Unity's
        /// Renderer.material and materials give per-renderer copies.
        /// </summary>
        public Material[] sharedMaterials { get => material ? new[] { material } : new Material[0]; set => material = value.FirstOrDefault(); }
        public Material[] materials { get => sharedMaterials; set => sharedMaterials = value; }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }
    public class MeshFilter : Component { public Mesh sharedMesh; public Mesh mesh; }
    public class ParticleSystemRenderer : Renderer { }
    public class LineRenderer : Renderer { }
    public class TrailRenderer : Renderer { }
    public class Light : Behaviour { public Color color; public float intensity; public float range; }
    public class Camera : Behaviour { public static Camera main; public float fieldOfView = 60f; }
    public class AudioSource : Behaviour { }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        /// <summary>
        /// Each read builds a fresh struct whose properties are plain auto-properties, so values
        /// set on a copy of main are lost and never reach the system. Unity's module writes through
        /// to the particle system.
        /// </summary>
        public MainModule main => new MainModule { system = this };
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public struct MainModule
        {
            internal ParticleSystem system;
            public float duration { get; set; }
            public bool loop { get; set; }
            public MinMaxGradient startColor { get; set; }
            public float simulationSpeed { get; set; }
        }
        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color c) { color = c; }
            public static implicit operator MinMaxGradient(Color c) => new MinMaxGradient(c);
        }
    }

    public class RuntimeAnimatorController : Object { }
    public class AnimationClip : Object { }

    public class Animator : Behaviour
    {
        /// <summary>Animation events of the missing clips: a state whose name starts with the key sends the method.</summary>
        public List<KeyValuePair<string, string>> events = new List<KeyValuePair<string, string>>();
        public readonly Dictionary<int, string> playing = new Dictionary<int, string>();
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        public Avatar avatar;
        public bool applyRootMotion;

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            playing[layer] = stateName;
            foreach (var e in events.ToArray())
                if (stateName.StartsWith(e.Key)) gameObject.SendMessage(e.Value);
        }
        public void PlayInFixedTime(string stateName, int layer = -1, float t = 0f) => Play(stateName, layer);
        public void CrossFadeInFixedTime(string stateName, float d, int layer = -1) => Play(stateName, layer);
        public void SetBool(string n, bool v) => parameters[n] = v;
        public bool GetBool(string n) => parameters.TryGetValue(n, out var v) && (bool)v;
        public void SetFloat(string n, float v) => parameters[n] = v;
        public void SetFloat(string n, float v, float damp, float dt) => parameters[n] = v;
        public float GetFloat(string n) => parameters.TryGetValue(n, out var v) ? (float)v : 0f;
        public void SetInteger(string n, int v) => parameters[n] = v;
        public void SetTrigger(string n) => parameters[n] = true;
        public void ResetTrigger(string n) => parameters.Remove(n);
        /// <summary>
        /// Unity returns -1 for a layer name the controller lacks. Here every name gives a number
        /// from 0 to 255, never -1.
        /// </summary>
        public int GetLayerIndex(string layerName) => layerName.GetHashCode() & 0xff;
        public void SetLayerWeight(int layer, float weight) { }
        public float GetLayerWeight(int layer) => 1f;
        public void Update(float dt) { }
    }
    public class Avatar : Object { }

    public class Collider : Component { public bool enabled = true; public bool isTrigger; public Bounds bounds; }
    public class BoxCollider : Collider { public Vector3 center; public Vector3 size = Vector3.one; }
    public class SphereCollider : Collider { public float radius = 0.5f; public Vector3 center; }
    public class CapsuleCollider : Collider { public float radius = 0.5f; public float height = 2f; public Vector3 center; }
    public class MeshCollider : Collider { }
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public void AddForce(Vector3 f, ForceMode m = ForceMode.Force) => velocity += f / Mathf.Max(mass, 0.01f);
    }
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
        public Transform transform => collider ? collider.transform : null;
    }

    /// <summary>There is no world geometry here: rays hit nothing, so the ground is wherever a body stands.</summary>
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int mask) { hit = default; return false; }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int mask, QueryTriggerInteraction q) { hit = default; return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int mask) { hit = default; return false; }
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hit, float maxDistance, int mask) { hit = default; return false; }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int mask) => Object.FindObjectsOfType<Collider>().Where(c => Vector3.Distance(c.transform.position, position) <= radius).ToArray();
        public static Collider[] OverlapSphere(Vector3 position, float radius, int mask, QueryTriggerInteraction q) => OverlapSphere(position, radius, mask);
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        LeftShift = 304, LeftControl = 306, LeftAlt = 308,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4
    }

    /// <summary>Keys pressed this step; the host (the example or a test) presses them, and they clear after a step.</summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        /// <summary>
        /// Unity reports GetKeyDown in one frame only. A key pressed here between steps is seen by
        /// two steps, because its removal, due 1.5 steps later, runs after the second step's
        /// Updates.
        /// </summary>
        public static void Press(KeyCode key) { down.Add(key); Engine.Schedule(Time.fixedDeltaTime * 1.5f, () => down.Remove(key)); }
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKey(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => false;
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => AssetBundle.Placeholder<T>(path);
    }

    public static class Screen { public static int width = 1920, height = 1080; }
}
