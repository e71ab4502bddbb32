// Stand-in for the Unity player loop: object registry, cloning (Instantiate), destruction, message calls
// and a fixed-step clock that drives Start / FixedUpdate / Update, Invoke and coroutines. Not part of Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly List<GameObject> gameObjects = new List<GameObject>();
        private static readonly List<Behaviour> live = new List<Behaviour>();
        private static readonly HashSet<Behaviour> awoken = new HashSet<Behaviour>();
        private static readonly HashSet<Behaviour> started = new HashSet<Behaviour>();
        private static readonly List<(float due, Action action)> scheduled = new List<(float, Action)>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> destroyAtEndOfStep = new List<Object>();
        private static bool stepping;
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        /// <summary>Exceptions thrown by callbacks; Unity logs them and goes on, so does this loop.</summary>
        public static readonly List<Exception> errors = new List<Exception>();
        private static GameObject prefabRoot;

        /// <summary>An inactive holder: prefabs and loaded assets live under it, so their components do not wake.</summary>
        public static Transform PrefabRoot
        {
            get
            {
                if (!prefabRoot) { prefabRoot = new GameObject("[Prefabs]"); prefabRoot.SetActive(false); }
                return prefabRoot.transform;
            }
        }

        internal static void Register(GameObject g) => gameObjects.Add(g);
        public static IEnumerable<GameObject> AllGameObjects() => gameObjects.Where(g => g).ToArray();
        internal static IEnumerable<Component> AllLiveComponents() => gameObjects.Where(g => g && g.activeInHierarchy).SelectMany(g => g.components.Where(c => c)).ToArray();

        private static MethodInfo Find(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (methods.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[key] = m;
        }

        internal static bool Call(Component target, string name, object arg = null, bool withArg = false)
        {
            var m = Find(target.GetType(), name, withArg ? 1 : 0) ?? (withArg ? Find(target.GetType(), name, 0) : null);
            if (m == null) return false;
            try { m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { errors.Add(e.InnerException); Debug.LogError(e.InnerException); }
            return true;
        }

        internal static void SendMessage(GameObject g, string name, object value)
        {
            foreach (var c in g.components.ToArray()) if (c is MonoBehaviour && c) Call(c, name, value, value != null);
        }

        internal static void Wake(Component c)
        {
            if (!(c is Behaviour b) || awoken.Contains(b)) return;
            awoken.Add(b);
            live.Add(b);
            Call(b, "Awake");
            if (b && b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
        }

        internal static void ActivationChanged(GameObject g, bool active)
        {
            foreach (var c in g.components.ToArray())
            {
                if (!(c is Behaviour b) || !b) continue;
                if (active) { if (!awoken.Contains(b)) Wake(b); else if (b.enabled) Call(b, "OnEnable"); }
                else if (awoken.Contains(b) && b.enabled) Call(b, "OnDisable");
            }
            foreach (var child in g.transform.children.ToArray())
                if (child.gameObject.activeSelf) ActivationChanged(child.gameObject, active);
        }

        /// <summary>As Unity, Destroy during the loop takes effect after the current step; outside it (the host between steps), at once.</summary>
        internal static void DestroyAtEndOfStep(Object obj)
        {
            if (stepping) destroyAtEndOfStep.Add(obj);
            else DestroyNow(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject g)
            {
                foreach (var child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in g.components.ToArray()) DestroyComponent(c);
                if (g.transform.parentValue) g.transform.parentValue.children.Remove(g.transform);
                g.destroyed = true;
                gameObjects.Remove(g);
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c) { DestroyComponent(c); c.gameObject.components.Remove(c); }
            else obj.destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            if (c is Behaviour b && awoken.Contains(b))
            {
                if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnDisable");
                Call(b, "OnDestroy");
                awoken.Remove(b);
                live.Remove(b);
            }
            c.destroyed = true;
        }

        public static Object Clone(Object original, Transform parent)
        {
            if (original is GameObject g) return CloneTree(g, parent);
            if (original is Component c)
            {
                var root = CloneTree(c.gameObject, parent, out var map);
                return map[c];
            }
            var copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
            copy.id = new GameObject("", false).id;
            gameObjects.RemoveAt(gameObjects.Count - 1);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        private static GameObject CloneTree(GameObject g, Transform parent) => CloneTree(g, parent, out _);

        private static GameObject CloneTree(GameObject original, Transform parent, out Dictionary<Object, Object> map)
        {
            map = new Dictionary<Object, Object>();
            var root = CopyObjects(original, map);
            root.name = original.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component oc && !(oc is Transform)) CopyFields(oc, (Component)pair.Value, map);
            root.transform.parentValue = null;
            if (parent) { root.transform.parentValue = parent; parent.children.Add(root.transform); }
            if (root.activeInHierarchy) ActivateTree(root);
            return root;
        }

        private static GameObject CopyObjects(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name, false) { tag = original.tag, layer = original.layer };
            copy.activeSelfValue = original.activeSelfValue;
            map[original] = copy;
            foreach (var c in original.components.Where(x => x))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObjectValue = copy;
                cc.name = copy.name;
                if (c is Behaviour ob) ((Behaviour)cc).enabledValue = ob.enabledValue;
                copy.components.Add(cc);
                map[c] = cc;
            }
            var t = copy.transform;
            t.localPosition = original.transform.localPosition;
            t.localRotation = original.transform.localRotation;
            t.localScale = original.transform.localScale;
            if (original.transform is RectTransform ort) CopyFields(ort, t, map, typeof(RectTransform));
            foreach (var child in original.transform.children)
            {
                var cg = CopyObjects(child.gameObject, map);
                cg.transform.parentValue = t;
                t.children.Add(cg.transform);
            }
            return copy;
        }

        /// <summary>
        /// Copies every instance field, private and non-serialized ones included, and skips only
        /// readonly generic fields, which keep the new instance's initial value. Unity's
        /// Instantiate copies only serialized fields and leaves the rest at their initial values.
        /// Values other than Unity objects, arrays and List&lt;T&gt; are shared by reference with
        /// the original, where Unity deep-copies serializable classes.
        /// </summary>
        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map, Type only = null)
        {
            for (var type = from.GetType(); type != null && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour) && type != typeof(Transform); type = type.BaseType)
            {
                if (only != null && type != only) continue;
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly && f.FieldType.IsGenericType) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o: return o != null && map.TryGetValue(o, out var m) ? m : value;
                case Array a when a.GetType().GetElementType().IsClass:
                    var arr = (Array)a.Clone();
                    for (int i = 0; i < arr.Length; i++) arr.SetValue(Remap(arr.GetValue(i), map), i);
                    return arr;
                case Array a: return a.Clone();
                case IList l when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var list = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in l) list.Add(Remap(item, map));
                    return list;
                default: return value;
            }
        }

        private static void ActivateTree(GameObject g)
        {
            foreach (var c in g.components.ToArray()) if (c) Wake(c);
            foreach (var child in g.transform.children.ToArray())
                if (child.gameObject.activeSelf) ActivateTree(child.gameObject);
        }

        public static void Schedule(float delay, Action action) => scheduled.Add((Time.time + delay, action));

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Advance(co);
            return co;
        }
        internal static void StopCoroutines(MonoBehaviour owner) { foreach (var c in coroutines) if (c.owner == owner) c.stopped = true; }

        private static void Advance(Coroutine co)
        {
            if (co.stopped || !co.owner || Time.time < co.waitUntil) return;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { errors.Add(e); Debug.LogError(e); more = false; }
            if (!more) { co.stopped = true; return; }
            switch (co.routine.Current)
            {
                // Only WaitForSeconds delays a coroutine. Any other yielded value,
                // WaitForEndOfFrame included, resumes on the next step, where Unity resumes
                // WaitForEndOfFrame later in the same frame.
                case WaitForSeconds w: co.waitUntil = Time.time + w.seconds; break;
                case IEnumerator inner: var sub = new Coroutine { owner = co.owner, routine = inner }; co.routine = Chain(inner, co.routine); break;
            }
        }

        private static IEnumerator Chain(IEnumerator first, IEnumerator then)
        {
            while (first.MoveNext()) yield return first.Current;
            while (then.MoveNext()) yield return then.Current;
        }

        /// <summary>One fixed step of the player loop.</summary>
        public static void Step()
        {
            // Each step advances time by a full fixedDeltaTime and runs FixedUpdate, Update and
            // LateUpdate exactly once. Unity runs FixedUpdate zero or more times per rendered
            // frame and Update with a variable deltaTime.
            Time.time += Time.fixedDeltaTime;
            Time.frameCount++;
            stepping = true;
            foreach (var b in live.ToArray())
                if (b && b.isActiveAndEnabled && !started.Contains(b)) { started.Add(b); Call(b, "Start"); }
            foreach (var b in live.ToArray()) if (b && b.isActiveAndEnabled && started.Contains(b)) Call(b, "FixedUpdate");
            foreach (var b in live.ToArray()) if (b && b.isActiveAndEnabled && started.Contains(b)) Call(b, "Update");
            foreach (var b in live.ToArray()) if (b && b.isActiveAndEnabled && started.Contains(b)) Call(b, "LateUpdate");
            foreach (var s in scheduled.Where(s => s.due <= Time.time).ToArray())
            {
                scheduled.Remove(s);
                try { s.action(); } catch (Exception e) { errors.Add(e); Debug.LogError(e); }
            }
            // Coroutines resume here, after LateUpdate and the scheduled callbacks. Unity resumes
            // a coroutine that yielded null or WaitForSeconds after Update and before LateUpdate,
            // so a coroutine here already sees what LateUpdate did in the same step.
            foreach (var co in coroutines.ToArray()) Advance(co);
            coroutines.RemoveAll(c => c.stopped);
            stepping = false;
            foreach (var obj in destroyAtEndOfStep.ToArray()) DestroyNow(obj);
            destroyAtEndOfStep.Clear();
            live.RemoveAll(b => !b);
        }

        /// <summary>Lets the game run for the given seconds of game time.</summary>
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f; t += Time.fixedDeltaTime) Step();
        }
    }
}
