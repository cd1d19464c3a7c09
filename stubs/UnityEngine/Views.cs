// Stand-in for the engine (UnityEngine): what the engine would deserialize from scenes and prefabs.
// No scene or prefab files are here, so (1) a scene is one root object with its script (SceneManager),
// (2) a GameObject asset is a placeholder prefab carrying the script that Assets/Views/prefabs.json names
// for it, else the script of its file name, and (3) a created component's null serialized references to
// game objects and components get blank placeholder children (a GameObject one carries the script that
// prefabs.json names for the field, as a prefab reference would), with plain values, array counts and
// the placeholders' children from Assets/Views/<Class>.json (else the view of its nearest base class).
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

        /// <summary>The script that prefabs.json names for a prefab (an asset, or a prefab field's placeholder).</summary>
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

        /// <summary>Rule 3: values from the class's view file, then placeholders for null references.</summary>
        internal static void Fill(Component c)
        {
            if (c is Transform) return;
            // The view of the class, else of its nearest base class that has one (the units' common parts).
            JObject view = null;
            for (Type t = c.GetType(); view == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType) view = View(t.Name);
            depth++;
            try
            {
                // The key "" gives what the object carrying the script holds besides it (see Children).
                if (view != null && view[""] != null && depth <= MaxDepth) Children(c, view[""]);
                Transform[] given = view != null && view[""] != null ? c.GetComponentsInChildren<Transform>(true) : new Transform[0];
                foreach (FieldInfo f in SerializedFields(c.GetType()))
                {
                    JToken v = view == null ? null : view[f.Name];
                    Type element = ElementOf(f.FieldType);
                    if (v != null && v.Type == JTokenType.Null) { f.SetValue(c, null); continue; }
                    if (element != null && v == null && f.GetValue(c) == null)
                    {
                        // The engine never leaves a serialized array or list null: it is empty.
                        f.SetValue(c, f.FieldType.IsArray ? (object)Array.CreateInstance(element, 0) : Activator.CreateInstance(f.FieldType));
                        continue;
                    }
                    // Elements of an abstract script are placeholders carrying the scripts the view names for them.
                    Type made = element == null || IsPlaceable(element) ? element : v is JObject && typeof(Component).IsAssignableFrom(element) ? typeof(GameObject) : null;
                    if (made != null)
                    {
                        if (v == null || depth > MaxDepth) continue;
                        string[] names = v.Type == JTokenType.Array ? v.Select(n => (string)n).ToArray()
                            : v.Type == JTokenType.Object ? ((JObject)v).Properties().Select(p => p.Name).ToArray()
                            : Enumerable.Range(0, (int)v).Select(i => f.Name + i).ToArray();
                        var items = Array.CreateInstance(element, names.Length);
                        for (int i = 0; i < names.Length; i++)
                        {
                            object item = Children(Placeholder(c, names[i], made), v.Type == JTokenType.Object ? v[names[i]] : null);
                            items.SetValue(made == element ? item : ((GameObject)item).GetComponent(element), i);
                        }
                        f.SetValue(c, f.FieldType.IsArray ? (object)items : Activator.CreateInstance(f.FieldType, items));
                        continue;
                    }
                    if (v != null && v.Type == JTokenType.Object && IsPlaceable(f.FieldType) && depth <= MaxDepth) { f.SetValue(c, Children(Placeholder(c, f.Name, f.FieldType), v)); continue; }
                    if (v != null) { f.SetValue(c, v.ToObject(f.FieldType)); continue; }
                    if (IsPlaceable(f.FieldType) && f.GetValue(c) as Object == null && depth <= MaxDepth)
                        f.SetValue(c, Given(given, c, f.Name, f.FieldType) ?? Placeholder(c, f.Name, f.FieldType));
                }
            }
            finally { depth--; }
        }

        /// <summary>
        /// The object of a field's name that the view's "" key placed below the script's object (where the
        /// scene nests it deeper, e.g. a label inside a button), given the field's type; else null.
        /// </summary>
        static object Given(Transform[] given, Component c, string name, Type type)
        {
            Transform t = given.FirstOrDefault(x => x != c.transform && x.name == name);
            if (t == null) return null;
            if (type == typeof(GameObject)) return t.gameObject;
            return t.GetComponent(type) ?? t.gameObject.AddComponent(type);
        }

        /// <summary>
        /// What a view file gives a placeholder beyond its type: the scripts it carries ("A,B"), or an
        /// object of its children by name, each given the same way (the key "" names its own scripts, a key
        /// "Script.field" a value of one of them).
        /// </summary>
        static object Children(object placeholder, JToken spec)
        {
            GameObject go = placeholder as GameObject ?? ((Component)placeholder).gameObject;
            if (spec != null && spec.Type == JTokenType.String)
                foreach (string name in ((string)spec).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    Type type = FindComponent(name.Trim());
                    if (go.GetComponent(type) == null) go.AddComponent(type);
                }
            if (spec is JObject)
                foreach (JProperty p in ((JObject)spec).Properties())
                {
                    if (p.Name == "") { Children(go, p.Value); continue; }
                    if (p.Name.Contains(".")) { SetValue(go, p.Name, p.Value); continue; }
                    // A prefab asset shared by several fields gets its children once. The scene's main camera is
                    // tagged so, as the engine tags it.
                    Transform made = go.transform.Find(p.Name);
                    GameObject child = made != null ? made.gameObject : new GameObject(p.Name, go.isAsset) { tag = p.Name == "Main Camera" ? "MainCamera" : "Untagged" };
                    if (made == null) Attach(child.transform, go.transform);
                    Children(child, p.Value);
                }
            return placeholder;
        }

        /// <summary>
        /// "Script.field": a value of one script of the placeholder, as its scene sets it (e.g. "UIToggle.group");
        /// "GameObject.active": false, an object the scene keeps hidden until the game shows it.
        /// </summary>
        static void SetValue(GameObject go, string name, JToken value)
        {
            if (name == "GameObject.active") { go.SetActive((bool)value); return; }
            int dot = name.LastIndexOf('.');
            Component c = go.GetComponent(FindComponent(name.Substring(0, dot)));
            FieldInfo f = c.GetType().GetField(name.Substring(dot + 1), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            f.SetValue(c, value.ToObject(f.FieldType));
        }

        static object Placeholder(Component owner, string name, Type type)
        {
            // A prefab the game refers to (its fields are named "...Prefab") is the asset of that name: outside
            // the scene, running nothing until copied.
            if (type == typeof(GameObject) && name.EndsWith("Prefab", StringComparison.OrdinalIgnoreCase)) return Prefab(name);
            var go = new GameObject(name, owner.gameObject.isAsset);
            Attach(go.transform, owner.transform);
            if (type == typeof(GameObject))
            {
                // A prefab the scene refers to carries its script, as the asset of that name would.
                Type script = PrefabScript(name);
                if (script != null) go.AddComponent(script);
                return go;
            }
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
