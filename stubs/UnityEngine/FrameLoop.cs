// Stand-in for the engine (UnityEngine): the player loop that the host and the tests drive frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The engine's frame loop. Each Frame: scene load asked for in the last frame, Start of new
    /// scripts, Update, the tickers (tweens), coroutines, LateUpdate, Invoke calls, end-of-frame
    /// coroutines, then the destroys that are due.
    /// </summary>
    public static class FrameLoop
    {
        internal enum Phase { Immediate, Update, EndOfFrame }

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly List<Action> tickers = new List<Action>();
        internal static bool CreatingAsset;
        internal static string pendingScene;

        /// <summary>Called with the name of each scene that is loaded.</summary>
        public static event Action<string> SceneLoaded;

        class Invocation { public MonoBehaviour target; public string method; public float at, repeat; }

        /// <summary>Runs every frame after Update, for the libraries that move values over frames.</summary>
        public static void AddTicker(Action tick) { tickers.Add(tick); }


        /// <summary>Runs one frame of deltaTime seconds of game time (scaled by Time.timeScale).</summary>
        public static void Frame(float deltaTime = 1f / 60f)
        {
            if (pendingScene != null)
            {
                string s = pendingScene;
                pendingScene = null;
                SceneManager.Build(s);
                if (SceneLoaded != null) SceneLoaded(s);
            }
            // Game time moves by the deltaTime passed in, not by the real time elapsed as in
            // Unity.
            Time.Advance(deltaTime);
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.started && mb.isActiveAndEnabled && mb.awoken) { mb.started = true; CallByName(mb, "Start", null); }
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && mb.isActiveAndEnabled) CallByName(mb, "Update", null);
            foreach (Action t in tickers.ToArray()) Safe(t);
            StepCoroutines(Phase.Update);
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && mb.isActiveAndEnabled) CallByName(mb, "LateUpdate", null);
            RunInvokes();
            StepCoroutines(Phase.EndOfFrame);
            RunDestroys();
        }

        /// <summary>Runs frames until the condition holds or maxFrames have run; true if it holds.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames = 600, int sleepMs = 2)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Frame();
                if (sleepMs > 0) System.Threading.Thread.Sleep(sleepMs);
            }
            return condition();
        }

        /// <summary>Ends every object and timer, for a new start in the same process.</summary>
        public static void Reset()
        {
            foreach (GameObject go in roots.ToArray()) go.DestroyNow();
            roots.Clear(); behaviours.Clear(); invokes.Clear(); destroys.Clear();
            pendingScene = null;
            SceneManager.Clear();
            Time.Reset();
        }

        static void Safe(Action a)
        {
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }

        static void StepCoroutines(Phase phase)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.coroutines.Count == 0 || mb.destroyed || !mb.gameObject.activeInHierarchy) continue;
                foreach (Coroutine co in mb.coroutines.ToArray()) co.Step(phase);
            }
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in invokes.ToArray())
            {
                if (!invokes.Contains(inv) || Time.time < inv.at) continue;
                if (inv.target.destroyed) { invokes.Remove(inv); continue; }
                if (inv.repeat < 0) invokes.Remove(inv); else inv.at += Math.Max(inv.repeat, 1e-4f);
                CallByName(inv.target, inv.method, null);
            }
        }

        static void RunDestroys()
        {
            foreach (var d in destroys.ToArray())
            {
                if (d.Value > Time.time) continue;
                destroys.Remove(d);
                d.Key.DestroyNow();
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
        {
            invokes.Add(new Invocation { target = mb, method = method, at = Time.time + time, repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            invokes.RemoveAll(i => i.target == mb && (method == null || i.method == method));
        }
        internal static bool IsInvoking(MonoBehaviour mb, string method)
        {
            return invokes.Any(i => i.target == mb && (method == null || i.method == method));
        }

        internal static void AddRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { roots.Remove(go); }
        internal static IEnumerable<GameObject> Roots() { return roots.ToArray(); }

        /// <summary>Every object in the scene, parents before children.</summary>
        public static IEnumerable<GameObject> AllObjects()
        {
            var all = new List<GameObject>();
            foreach (GameObject r in roots.ToArray()) AddTree(r, all);
            return all;
        }
        static void AddTree(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform c in go.transform.children.ToArray()) AddTree(c.gameObject, all);
        }

        /// <summary>Awake, then OnEnable if the script is enabled; Start follows before its first Update.</summary>
        internal static void Awaken(MonoBehaviour mb)
        {
            if (!behaviours.Contains(mb)) behaviours.Add(mb);
            if (!mb.awoken)
            {
                mb.awoken = true;
                CallByName(mb, "Awake", null);
            }
            if (mb.enabled && !mb.onEnableCalled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.onEnableCalled = true;
                CallByName(mb, "OnEnable", null);
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.onEnableCalled) return;
            mb.onEnableCalled = false;
            CallByName(mb, "OnDisable", null);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.gameObject.activeInHierarchy) return;
            if (mb.enabled) Awaken(mb); else Disable(mb);
        }

        /// <summary>Scripts under an object that became active wake; under one that became inactive they are disabled and their coroutines end.</summary>
        internal static void HierarchyActiveChanged(GameObject go, bool active)
        {
            var scripts = new List<MonoBehaviour>();
            CollectActive(go, scripts, active);
            foreach (MonoBehaviour mb in scripts)
            {
                if (mb.destroyed) continue;
                if (active) Awaken(mb);
                else { Disable(mb); mb.StopAllCoroutines(); }
            }
        }
        static void CollectActive(GameObject go, List<MonoBehaviour> scripts, bool active)
        {
            if (go != null && (go.activeSelf || !active))
            {
                scripts.AddRange(go.components.OfType<MonoBehaviour>());
                foreach (Transform c in go.transform.children.ToArray())
                    if (c.gameObject.activeSelf) CollectActive(c.gameObject, scripts, active);
            }
        }

        internal static void EndBehaviour(MonoBehaviour mb)
        {
            if (mb.gameObject.activeInHierarchy) Disable(mb);
            mb.StopAllCoroutines();
            if (mb.awoken) CallByName(mb, "OnDestroy", null);
            behaviours.Remove(mb);
            invokes.RemoveAll(i => i.target == mb);
        }

        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> plainMethods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, object arg)
        {
            if (arg == null)
            {
                var key = new KeyValuePair<Type, string>(type, name);
                MethodInfo cached;
                if (!plainMethods.TryGetValue(key, out cached)) plainMethods[key] = cached = Lookup(type, name, null);
                return cached;
            }
            return Lookup(type, name, arg);
        }

        static MethodInfo Lookup(Type type, string name, object arg)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    int n = m.GetParameters().Length;
                    if (n == 0 || (n == 1 && (arg == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)))) return m;
                }
            }
            return null;
        }

        /// <summary>Calls a script's method by name on any access level; an exception in it is logged as the engine logs it.</summary>
        internal static bool CallByName(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, arg);
            if (m == null) return false;
            try
            {
                object r = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
                // When Awake returns IEnumerator, it is run as a coroutine here, which Unity does
                // not do.
                if (r is IEnumerator && (name == "Start" || name == "Awake" || name == "OnEnable")) mb.StartCoroutine((IEnumerator)r);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        internal static string MethodNameOf(IEnumerator routine)
        {
            string n = routine.GetType().Name;
            int a = n.IndexOf('<'), b = n.IndexOf('>');
            return a >= 0 && b > a ? n.Substring(a + 1, b - a - 1) : n;
        }
    }
}
