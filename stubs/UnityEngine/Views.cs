// Stand-in for the engine (UnityEngine): what the engine would deserialize from scenes and prefabs.
// No scene or prefab files are here, so (1) a scene is one root object with its script (SceneManager),
// (2) a GameObject asset is a placeholder prefab carrying the script (or engine component) that
// Assets/Views/prefabs.json names for it, else the script of its file name, and (3) a created component's
// null serialized references to game objects and components get blank placeholder children, with plain
// values and array counts from Assets/Views/<Class>.json; a reference named "...Prefab" is a prefab
// asset of that name (rule 2), not a child.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Views
    {
        /// <summary>How deep placeholders nest below the object that first asked for them.</summary>
        public const int MaxDepth = 4;

        [ThreadStatic] static int depth;
        static readonly Dictionary<string, JObject> views = new Dictionary<string, JObject>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
        static Dictionary<string, string> prefabScripts;
        static Type[] scripts;

        static string ViewsFolder { get { return Path.Combine(Application.dataPath, "Views"); } }

        static JObject View(string className)
        {
            JObject v;
            if (!views.TryGetValue(className, out v))
            {
                string file = Path.Combine(ViewsFolder, className + ".json");
                views[className] = v = File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : null;
            }
            return v;
        }

        /// <summary>The script class of that name (case ignored), or null.</summary>
        public static Type FindScript(string name)
        {
            if (scripts == null)
                scripts = AppDomain.CurrentDomain.GetAssemblies()
                    .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                    .Where(t => typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition)
                    .ToArray();
            return scripts.FirstOrDefault(t => t.Name == name)
                ?? scripts.FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The placeholder prefab of an asset name: one per name, outside the scene, running nothing until copied.</summary>
        public static GameObject Prefab(string assetName)
        {
            GameObject prefab;
            if (prefabs.TryGetValue(assetName, out prefab)) return prefab;
            bool before = FrameLoop.CreatingAsset;
            FrameLoop.CreatingAsset = true;
            try
            {
                prefabs[assetName] = prefab = new GameObject(assetName);
                Type script = PrefabScript(assetName) ?? FindScript(assetName);
                if (script != null) prefab.AddComponent(script);
            }
            finally { FrameLoop.CreatingAsset = before; }
            return prefab;
        }

        /// <summary>The script that prefabs.json names for a prefab asset.</summary>
        static Type PrefabScript(string name)
        {
            if (prefabScripts == null)
            {
                string file = Path.Combine(ViewsFolder, "prefabs.json");
                prefabScripts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                if (File.Exists(file))
                    foreach (var p in JObject.Parse(File.ReadAllText(file)).Properties()) prefabScripts[p.Name] = (string)p.Value;
            }
            string scriptName;
            return prefabScripts.TryGetValue(name, out scriptName) ? FindComponent(scriptName) : null;
        }

        /// <summary>A script, else an engine component (an Animator, a renderer, a collider), by its class name.</summary>
        static Type FindComponent(string name)
        {
            return FindScript(name) ?? typeof(Component).Assembly.GetTypes().FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract);
        }

        static bool IsSerialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) yield return f;
        }

        static bool IsPlaceable(Type t)
        {
            return t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters);
        }

        static Type ElementOf(Type t)
        {
            if (t.IsArray) return t.GetElementType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        /// <summary>
        /// Rule 3: plain values, array counts (or the placeholders' names) and nulls from the class's view
        /// file, then blank placeholders for the null references. A reference named "...Prefab" points at
        /// the prefab asset of its name (of each name the view file gives, for a list), not at a scene child.
        /// </summary>
        internal static void Fill(Component c)
        {
            if (c is Transform) return;
            JObject view = View(c.GetType().Name);
            depth++;
            try
            {
                foreach (FieldInfo f in SerializedFields(c.GetType()))
                {
                    JToken v = view == null ? null : view[f.Name];
                    Type element = ElementOf(f.FieldType);
                    bool prefab = f.Name.EndsWith("Prefab", StringComparison.OrdinalIgnoreCase);
                    if (v != null && v.Type == JTokenType.Null) { f.SetValue(c, null); continue; }
                    if (element != null && v == null)
                    {
                        // The engine never leaves a serialized array or list null: it is empty.
                        if (f.GetValue(c) == null) f.SetValue(c, f.FieldType.IsArray ? (object)Array.CreateInstance(element, 0) : Activator.CreateInstance(f.FieldType));
                        continue;
                    }
                    if (element != null && (IsPlaceable(element) || prefab && typeof(Component).IsAssignableFrom(element)))
                    {
                        if (depth > MaxDepth) continue;
                        string[] names = v.Type == JTokenType.Array ? v.Select(n => (string)n).ToArray()
                            : Enumerable.Range(0, (int)v).Select(i => f.Name + i).ToArray();
                        var items = Array.CreateInstance(element, names.Length);
                        for (int i = 0; i < names.Length; i++) items.SetValue(prefab ? Asset(names[i], element) : Placeholder(c, names[i], element), i);
                        f.SetValue(c, f.FieldType.IsArray ? (object)items : Activator.CreateInstance(f.FieldType, items));
                        continue;
                    }
                    if (v != null) { f.SetValue(c, v.ToObject(f.FieldType)); continue; }
                    if (IsPlaceable(f.FieldType) && f.GetValue(c) as Object == null && depth <= MaxDepth)
                        f.SetValue(c, prefab ? Asset(f.Name, f.FieldType) : Placeholder(c, f.Name, f.FieldType));
                }
            }
            finally { depth--; }
        }

        /// <summary>The prefab asset of that name, or its component of the given type.</summary>
        static object Asset(string name, Type type)
        {
            GameObject go = Prefab(name);
            return type == typeof(GameObject) ? (object)go : go.GetComponent(type);
        }

        static object Placeholder(Component owner, string name, Type type)
        {
            var go = new GameObject(name, owner.gameObject.isAsset);
            Attach(go.transform, owner.transform);
            if (type == typeof(GameObject)) return go;
            if (type == typeof(Transform)) return go.transform;
            return go.AddComponent(type);
        }

        static void Attach(Transform child, Transform parent)
        {
            FrameLoop.RemoveRoot(child.gameObject);
            child.parentRef = parent;
            parent.children.Add(child);
        }

        /// <summary>Instantiate: copies the object's tree; references inside it point at the copies. The copy wakes in the scene.</summary>
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            bool before = FrameLoop.CreatingAsset;
            FrameLoop.CreatingAsset = false;
            GameObject copy;
            try { copy = CopyTree(source, map); }
            finally { FrameLoop.CreatingAsset = before; }
            foreach (var pair in map.ToArray())
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
            copy.name = source.name + "(Clone)";
            if (parent != null)
            {
                Vector3 local = copy.transform.localPosition;
                copy.transform.SetParent(parent, worldPositionStays);
                if (!worldPositionStays) copy.transform.localPosition = local;
            }
            if (copy.activeInHierarchy) FrameLoop.HierarchyActiveChanged(copy, true);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false) { tag = src.tag, layer = src.layer };
            if (!src.activeSelf) go.SetActive(false);
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObjectRef = go;
                go.components.Add(cc);
                map[c] = cc;
                if (c is Behaviour && !((Behaviour)c).enabled) ((Behaviour)cc).enabled = false;
            }
            foreach (Transform child in src.transform.children)
                Attach(CopyTree(child.gameObject, map).transform, go.transform);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
                f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            var o = value as Object;
            if (!ReferenceEquals(o, null)) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            var array = value as Array;
            if (array != null)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            var list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }
}
