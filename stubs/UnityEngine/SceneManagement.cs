// Stand-in for the engine (UnityEngine.SceneManagement): a scene by name is one root object carrying its script.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        /// <summary>The root objects of the scene, without those kept across loads.</summary>
        public GameObject[] GetRootGameObjects()
        {
            return FrameLoop.Roots().Where(g => !g.keptOnLoad && !g.destroyed).ToArray();
        }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        static Scene active;

        public static Scene GetActiveScene() { return active; }

        /// <summary>Loads at the start of the next frame, as the engine does.</summary>
        public static void LoadScene(string sceneName) { FrameLoop.pendingScene = sceneName; }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadScene(sceneName); }

        internal static void Clear() { active = default(Scene); }

        /// <summary>
        /// Ends the objects not kept with DontDestroyOnLoad, then builds the scene as one root object
        /// carrying the script named "&lt;name&gt;Scene", or "&lt;name&gt;" where that is the class.
        /// </summary>
        internal static void Build(string sceneName)
        {
            foreach (GameObject go in FrameLoop.Roots())
                if (!go.keptOnLoad) go.DestroyNow();
            active = new Scene { name = sceneName };
            Time.LevelLoaded();
            Type script = Views.FindScript(sceneName + "Scene") ?? Views.FindScript(sceneName);
            var root = new GameObject(sceneName);
            if (script == null) Debug.LogWarning("No script for the scene " + sceneName + " is built");
            else root.AddComponent(script);
        }
    }
}
