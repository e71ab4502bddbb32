// Stand-in for UnityEngine's object model: Object / GameObject / Component / Transform / MonoBehaviour,
// with Awake, OnEnable, Start, FixedUpdate, Update, Invoke and OnDestroy driven by the fixed-step clock in Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideAndDontSave = 61, DontSave = 52 }

    public class Object
    {
        private static int nextId = 1;
        internal bool destroyed;
        internal int id = nextId++;
        public string name { get; set; } = "";
        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() => id;

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : (o == null && !this);
        public override int GetHashCode() => id;
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, parent);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var clone = (T)Engine.Clone(original, null);
            var t = clone is GameObject g ? g.transform : (clone as Component)?.transform;
            if (t) { t.position = position; t.rotation = rotation; }
            return clone;
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            var clone = (T)Engine.Clone(original, parent);
            var t = clone is GameObject g ? g.transform : (clone as Component)?.transform;
            if (t) { t.position = position; t.rotation = rotation; }
            return clone;
        }
        public static Object Instantiate(Object original) => Engine.Clone(original, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Instantiate<Object>(original, position, rotation);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (!obj) return;
            if (t <= 0f) Engine.DestroyAtEndOfStep(obj);
            else Engine.Schedule(t, () => Engine.DestroyNow(obj));
        }
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
        /// <summary>
        /// Empty in this stub: Unity keeps the object from being destroyed when a new scene loads,
        /// and there is no scene loading here.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj) { }
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.AllLiveComponents().OfType<T>().ToArray();
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type) { var o = (ScriptableObject)Activator.CreateInstance(type, true); o.name = ""; return o; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) { this.name = name; Engine.Register(this); AddComponent<Transform>(); }
        public GameObject(string name, params Type[] types) : this(name) { foreach (var t in types) AddComponent(t); }
        internal GameObject(string name, bool withTransform) { this.name = name; Engine.Register(this); }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => !destroyed && activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            bool now = activeInHierarchy;
            if (was != now) Engine.ActivationChanged(this, now);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObjectValue = this;
            if (c is Transform rt && components.Count > 0)
            {
                var old = transform;
                rt.localPosition = old.localPosition; rt.localRotation = old.localRotation; rt.localScale = old.localScale;
                rt.parentValue = old.parentValue;
                if (old.parentValue) old.parentValue.children[old.parentValue.children.IndexOf(old)] = rt;
                foreach (var child in old.children) { child.parentValue = rt; rt.children.Add(child); }
                components[0] = rt;
                return rt;
            }
            c.name = name;
            components.Add(c);
            if (c is Transform) return c;
            foreach (var req in type.GetCustomAttributes<RequireComponent>(true))
                foreach (var r in req.types) if (r != null && !GetComponent(r)) AddComponent(r);
            if (activeInHierarchy) Engine.Wake(c);
            return c;
        }
        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        public Component GetComponent(Type t) => components.FirstOrDefault(c => !c.destroyed && t.IsInstanceOfType(c));
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(transform, list, includeInactive, true);
            return list.ToArray();
        }
        private static void Collect<T>(Transform t, List<T> list, bool includeInactive, bool first)
        {
            if (!includeInactive && !first && !t.gameObject.activeSelf) return;
            list.AddRange(t.gameObject.GetComponents<T>());
            foreach (var child in t.children.ToArray()) Collect(child, list, includeInactive, false);
        }
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }
        public T[] GetComponentsInParent<T>()
        {
            var list = new List<T>();
            for (var t = transform; t != null; t = t.parent) list.AddRange(t.gameObject.GetComponents<T>());
            return list.ToArray();
        }
        public void SendMessage(string methodName, object value = null) => Engine.SendMessage(this, methodName, value);
        /// <summary>
        /// The options argument is ignored here; in Unity, RequireReceiver logs an error when no
        /// component has the method.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options) => Engine.SendMessage(this, methodName, value);
        /// <summary>
        /// Matches only the object's own name, so a path with slashes finds nothing here, while
        /// Unity's Find walks such a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.AllGameObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        public bool CompareTag(string t) => tag == t;
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        public Type[] types;
        public RequireComponent(Type a) { types = new[] { a }; }
        public RequireComponent(Type a, Type b) { types = new[] { a, b }; }
    }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute { public TooltipAttribute(string t) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string t) { } }

    public class Component : Object
    {
        internal GameObject gameObjectValue;
        public GameObject gameObject => gameObjectValue;
        public Transform transform => gameObjectValue?.transform;
        public new string name { get => gameObjectValue != null ? gameObjectValue.name : base.name; set { if (gameObjectValue != null) gameObjectValue.name = value; else base.name = value; } }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type t) => gameObject.GetComponent(t);
        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public T[] GetComponentsInParent<T>() => gameObject.GetComponentsInParent<T>();
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;
        public bool enabled
        {
            get => enabledValue;
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (gameObject && gameObject.activeInHierarchy && !destroyed) Engine.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled => enabled && gameObject && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Engine.Schedule(time, () => { if (this) Engine.Call(this, methodName); });
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.Schedule(time, () => { if (this) { Engine.Call(this, methodName); InvokeRepeating(methodName, repeatRate, repeatRate); } });
        }
        /// <summary>
        /// Empty in this stub, so calls queued by Invoke and InvokeRepeating still run; Unity
        /// cancels all of this behaviour's pending invokes.
        /// </summary>
        public void CancelInvoke() { }
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.stopped = true; }
        public void StopAllCoroutines() => Engine.StopCoroutines(this);
        public static void print(object message) => Debug.Log(message);
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float waitUntil;
        internal bool stopped;
    }
    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class WaitForFixedUpdate : YieldInstruction { }
    public class WaitForEndOfFrame : YieldInstruction { }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => parentValue; set => SetParent(value); }
        public Transform root => parentValue ? parentValue.root : this;
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            var pos = position;
            bool was = gameObject.activeInHierarchy;
            if (parentValue) parentValue.children.Remove(this);
            parentValue = p ? p : null;
            if (parentValue) parentValue.children.Add(this);
            if (worldPositionStays) position = pos;
            bool now = gameObject.activeInHierarchy;
            if (was != now) Engine.ActivationChanged(gameObject, now);
        }
        /// <summary>
        /// On an object without a parent this does nothing here; Unity reorders it among the
        /// scene's root objects.
        /// </summary>
        public void SetAsFirstSibling() { if (parentValue) { parentValue.children.Remove(this); parentValue.children.Insert(0, this); } }
        public void SetAsLastSibling() { if (parentValue) { parentValue.children.Remove(this); parentValue.children.Add(this); } }
        public int GetSiblingIndex() => parentValue ? parentValue.children.IndexOf(this) : 0;
        public void DetachChildren() { foreach (var c in children.ToArray()) c.SetParent(null); }
        public Vector3 position
        {
            get => parentValue ? parentValue.position + parentValue.rotation * localPosition : localPosition;
            // The setter only subtracts the parent's position and ignores its rotation, unlike
            // Unity, which also undoes the parent's rotation and scale: under a parent at the
            // origin turned 90 degrees about y, setting (1,0,0) reads back as (0,0,-1).
            set => localPosition = parentValue ? value - parentValue.position : value;
        }
        public Quaternion rotation
        {
            get => parentValue ? parentValue.rotation * localRotation : localRotation;
            // Stores the value as localRotation even under a rotated parent; Unity treats it as a
            // world rotation and converts it.
            set => localRotation = value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        /// <summary>
        /// Returns localScale alone; Unity multiplies in the parents' scales.
        /// </summary>
        public Vector3 lossyScale => localScale;
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.gameObject.name == part);
                if (!t) return null;
            }
            return t;
        }
        public Transform FindChild(string n) => Find(n);
        public bool IsChildOf(Transform p) { for (var t = this; t; t = t.parentValue) if (t == p) return true; return false; }
        /// <summary>
        /// TransformPoint ignores scale, and InverseTransformPoint below ignores rotation and scale
        /// too, unlike Unity, which applies the whole transform both ways.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p) => position + rotation * p;
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public Vector3 InverseTransformPoint(Vector3 p) => p - position;
        public void LookAt(Vector3 target) => rotation = Quaternion.LookRotation(target - position);
        public void Translate(Vector3 d) => position += d;
        public void Rotate(Vector3 euler) => localRotation = localRotation * Quaternion.Euler(euler);
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public static class Time
    {
        public static float fixedDeltaTime = 1f / 60f;
        public static float time;
        public static float fixedTime => time;
        /// <summary>
        /// deltaTime is always the fixed step and timeScale is never applied; in Unity deltaTime is
        /// the frame time and scales with timeScale.
        /// </summary>
        public static float deltaTime => fixedDeltaTime;
        public static float unscaledDeltaTime => fixedDeltaTime;
        public static float unscaledTime => time;
        public static float timeScale = 1f;
        public static int frameCount;
    }

    public static class Debug
    {
        public static readonly List<string> log = new List<string>();
        public static bool echo = false;
        private static void Write(string level, object m) { var s = level + m; log.Add(s); if (echo) Console.Error.WriteLine(s); }
        public static void Log(object m) => Write("[Info] ", m);
        public static void LogWarning(object m) => Write("[Warning] ", m);
        public static void LogError(object m) => Write("[Error] ", m);
        public static void LogFormat(string f, params object[] a) => Log(string.Format(f, a));
        public static void LogException(Exception e) => Write("[Error] ", e);
        /// <summary>
        /// Empty here; Unity draws the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 a, Vector3 b, Color c, float d) { }
    }

    public static class Application
    {
        public static bool isPlaying = true;
        public static bool isBatchMode = true;
        public static string version = "stand-in";
        /// <summary>
        /// Never raised in this stub, since nothing in this class invokes it; Unity raises it
        /// before each render.
        /// </summary>
        public static event Action onBeforeRender;
    }
}
