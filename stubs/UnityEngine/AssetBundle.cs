// Stand-in for UnityEngine.AssetBundle. The real bundle is art; this one reads a plain text manifest that lists
// the prefabs a job looks into (components, named children, animation events). Any other name loads as a
// blank placeholder of the asked type, the same object each time.
//
// Manifest lines:  prefab NAME [Component ...]  /  child PATH [Component ...]  /  event STATE_PREFIX METHOD
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Placeholder, gameAssets and the manifest format have no counterpart in Unity's AssetBundle.
    /// Resources.Load in this stub set also ends in Placeholder, so a missing resource gives a
    /// blank object, where Unity's Resources.Load returns null.
    /// </summary>
    public class AssetBundle : Object
    {
        private static readonly Dictionary<(Type, string), Object> placeholders = new Dictionary<(Type, string), Object>();
        /// <summary>Lets the game's stand-in serve its own prefabs (bodies, masters) by path before a blank is made.</summary>
        public static Func<Type, string, Object> gameAssets;
        private readonly Dictionary<string, List<string>> prefabLines = new Dictionary<string, List<string>>();
        private readonly Dictionary<string, GameObject> built = new Dictionary<string, GameObject>();

        public static AssetBundle LoadFromStream(Stream stream)
        {
            var bundle = new AssetBundle { name = "bundle" };
            string current = null;
            foreach (var raw in new StreamReader(stream).ReadToEnd().Split('\n'))
            {
                var line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (line.StartsWith("prefab ")) { current = line.Split(' ')[1]; bundle.prefabLines[current] = new List<string>(); }
                if (current != null) bundle.prefabLines[current].Add(line);
            }
            return bundle;
        }
        public static AssetBundle LoadFromFile(string path) => LoadFromStream(File.OpenRead(path));

        public bool Contains(string name) => prefabLines.ContainsKey(name);
        public T LoadAsset<T>(string name) where T : Object => (T)LoadAsset(name, typeof(T));
        /// <summary>
        /// Unity returns null for a name the bundle does not hold. Here only a GameObject request
        /// for a manifest prefab gets the built prefab, and every other name or type gets a cached
        /// placeholder.
        /// </summary>
        public Object LoadAsset(string name, Type type)
        {
            if (type == typeof(GameObject) && prefabLines.ContainsKey(name))
            {
                if (!built.TryGetValue(name, out var g)) built[name] = g = Build(prefabLines[name]);
                return g;
            }
            return Placeholder(type, name);
        }

        public static T Placeholder<T>(string name) where T : Object => (T)Placeholder(typeof(T), name);
        public static Object Placeholder(Type type, string name)
        {
            var served = gameAssets?.Invoke(type, name);
            if (served) return served;
            if (placeholders.TryGetValue((type, name), out var o) && o) return o;
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                var g = new GameObject(Path.GetFileNameWithoutExtension(name));
                g.transform.SetParent(Engine.PrefabRoot);
                o = g;
            }
            else if (typeof(Component).IsAssignableFrom(type))
            {
                var g = new GameObject(Path.GetFileNameWithoutExtension(name));
                g.transform.SetParent(Engine.PrefabRoot);
                o = g.GetComponent(type) ?? g.AddComponent(type);
            }
            else
            {
                o = (Object)Activator.CreateInstance(type, true);
                o.name = Path.GetFileNameWithoutExtension(name);
            }
            return placeholders[(type, name)] = o;
        }

        private static Type FindType(string name)
        {
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                var t = types.FirstOrDefault(x => (x.FullName == name || x.Name == name) && typeof(Component).IsAssignableFrom(x));
                if (t != null) return t;
            }
            throw new InvalidOperationException("asset manifest names an unknown component " + name);
        }

        private static void AddAll(GameObject g, IEnumerable<string> typeNames)
        {
            foreach (var n in typeNames)
            {
                var t = FindType(n);
                if (t == typeof(RectTransform)) g.AddComponent<RectTransform>();
                else if (!g.GetComponent(t) || t.GetCustomAttributes(typeof(DisallowMultipleComponent), true).Length == 0) g.AddComponent(t);
            }
        }

        private GameObject Build(List<string> lines)
        {
            var head = lines[0].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var root = new GameObject(head[1]);
            root.transform.SetParent(Engine.PrefabRoot);
            AddAll(root, head.Skip(2));
            foreach (var line in lines.Skip(1))
            {
                var parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts[0] == "event")
                {
                    foreach (var animator in root.GetComponentsInChildren<Animator>(true))
                        animator.events.Add(new KeyValuePair<string, string>(parts[1], parts[2]));
                    continue;
                }
                if (parts[0] != "child") continue;
                Transform parent = root.transform;
                var path = parts[1].Split('/');
                for (int i = 0; i < path.Length; i++)
                {
                    var next = parent.Find(path[i]);
                    if (!next)
                    {
                        var g = new GameObject(path[i]);
                        g.transform.SetParent(parent, false);
                        next = g.transform;
                    }
                    parent = next;
                }
                AddAll(parent.gameObject, parts.Skip(2));
            }
            return root;
        }
    }
}
