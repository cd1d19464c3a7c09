// Stand-in for the engine (UnityEngine): assets, asset bundles, web requests, and blank placeholders for
// the renderer, audio, physics, animation and device types (no renderer, sound card or device here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Looks assets up by path or name: a text asset is the file of that name under Assets/, a
    /// GameObject a placeholder prefab (see Views), anything else a blank placeholder of its type.
    /// </summary>
    internal static class AssetStore
    {
        /// <summary>
        /// Unlike Unity's Resources.Load, which gives null for an asset it cannot find, a missing
        /// asset here gives null only when a TextAsset is asked for. A GameObject, a component or a
        /// plain Object with no file becomes a placeholder prefab, and any other type a blank
        /// instance named after the path.
        /// </summary>
        internal static Object Load(string path, Type type)
        {
            string name = Path.GetFileNameWithoutExtension(path);
            if (type == typeof(GameObject) || type == typeof(Object) && path.EndsWith(".prefab", StringComparison.OrdinalIgnoreCase))
                return Views.Prefab(name);
            if (typeof(Component).IsAssignableFrom(type))
                return Views.Prefab(name).GetComponent(type);
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                string file = FindFile(name);
                if (file != null) return new TextAsset(File.ReadAllText(file)) { name = name };
                if (type == typeof(TextAsset)) return null;
                return Views.Prefab(name);
            }
            var blank = (Object)Activator.CreateInstance(type, true);
            blank.name = name;
            return blank;
        }

        /// <summary>
        /// This searches every folder under Application.dataPath except Views, not only Resources
        /// folders as Unity does. The first case-insensitive match of the bare name wins, whatever
        /// its folder or extension.
        /// </summary>
        static string FindFile(string name)
        {
            if (!Directory.Exists(Application.dataPath)) return null;
            return Directory.EnumerateFiles(Application.dataPath, "*", SearchOption.AllDirectories)
                .Where(f => !f.Contains(Path.DirectorySeparatorChar + "Views" + Path.DirectorySeparatorChar))
                .FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase));
        }
    }

    public class TextAsset : Object
    {
        readonly string content;
        public TextAsset() : this("") { }
        public TextAsset(string text) { content = text; }
        public string text { get { return content; } }
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(content); } }
        public override string ToString() { return content; }
    }

    public static class Resources
    {
        public static Object Load(string path) { return AssetStore.Load(path, typeof(Object)); }
        public static Object Load(string path, Type type) { return AssetStore.Load(path, type); }
        public static T Load<T>(string path) where T : Object { return (T)AssetStore.Load(path, typeof(T)); }
    }

    /// <summary>A content pack by name; its assets come from the AssetStore, its scenes by name.</summary>
    public class AssetBundle : Object
    {
        static readonly List<AssetBundle> loaded = new List<AssetBundle>();
        /// <summary>
        /// The file is never opened, so any path gives a bundle, where Unity gives null for a
        /// missing or bad file.
        /// </summary>
        public static AssetBundle LoadFromFile(string path)
        {
            var b = new AssetBundle { name = Path.GetFileName(path) };
            loaded.Add(b);
            return b;
        }
        /// <summary>
        /// Every bundle reads from the same store as Resources, so any bundle finds any asset,
        /// where Unity gives null for a name the bundle does not hold.
        /// </summary>
        public Object LoadAsset(string name) { return AssetStore.Load(name, typeof(Object)); }
        public Object LoadAsset(string name, Type type) { return AssetStore.Load(name, type); }
        public T LoadAsset<T>(string name) where T : Object { return (T)AssetStore.Load(name, typeof(T)); }
        public void Unload(bool unloadAllLoadedObjects) { loaded.Remove(this); }
    }

    /// <summary>A real HTTP request (GET, or POST with a body and headers) through HttpClient; a coroutine waits on it.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task task;
        byte[] body;
        string failure;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            task = Task.Run(async () =>
            {
                try
                {
                    var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                    if (postData != null) req.Content = new ByteArrayContent(postData);
                    if (headers != null)
                        foreach (var h in headers)
                            if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null)
                            {
                                req.Content.Headers.Remove(h.Key);
                                req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                            }
                    using (HttpResponseMessage res = await client.SendAsync(req))
                    {
                        body = await res.Content.ReadAsByteArrayAsync();
                        if (!res.IsSuccessStatusCode) failure = (int)res.StatusCode + " " + res.ReasonPhrase;
                    }
                }
                catch (Exception e) { failure = e.GetBaseException().Message; }
            });
        }

        public string url { get; private set; }
        public bool isDone { get { return task.IsCompleted; } }
        public override bool keepWaiting { get { return !isDone; } }
        public string error { get { return isDone ? failure : null; } }
        public byte[] bytes { get { return isDone ? body : null; } }
        public string text { get { return isDone && body != null ? System.Text.Encoding.UTF8.GetString(body) : ""; } }
        /// <summary>
        /// This is always a new blank 2x2 texture, while Unity decodes the downloaded image.
        /// </summary>
        public Texture2D texture { get { return new Texture2D(2, 2); } }
        public void Dispose() { }
    }

    public class Sprite : Object
    {
        public Bounds bounds { get; set; } = new Bounds(Vector3.zero, Vector3.one);
        public Texture2D texture { get; set; }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Mesh : Object { }
    public class AudioClip : Object { }
    public class RuntimeAnimatorController : Object { }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
        public Material material { get; set; } = new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text { get; set; }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The enabled camera tagged MainCamera; scenes here set no tags, so else the scene's camera, and
        /// where there is none, one made on first use.
        /// </summary>
        public static Camera main
        {
            // Unity gives null when no camera is tagged MainCamera, while this getter never does.
            get
            {
                Camera[] cameras = FindObjectsOfType<Camera>();
                Camera cam = cameras.FirstOrDefault(c => c.tag == "MainCamera") ?? cameras.FirstOrDefault();
                if (cam == null)
                {
                    var go = new GameObject("Main Camera") { tag = "MainCamera" };
                    cam = go.AddComponent<Camera>();
                }
                return cam;
            }
        }
        public float orthographicSize { get; set; } = 5f;

        /// <summary>An orthographic camera: the screen maps onto 2 * orthographicSize world units high around the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unitsPerPixel = 2 * orthographicSize / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unitsPerPixel, c.y + (p.y - Screen.height / 2f) * unitsPerPixel, p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float pixelsPerUnit = Screen.height / (2 * orthographicSize);
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) * pixelsPerUnit + Screen.width / 2f, (p.y - c.y) * pixelsPerUnit + Screen.height / 2f, p.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 s = WorldToScreenPoint(p);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            return ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z));
        }
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(p), Vector3.forward); }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Vector3 point;
    }

    public static class Physics
    {
        /// <summary>No physics scene here: nothing is hit.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = default(RaycastHit);
            return false;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }
    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }
    }
    public class Collider2D : Component
    {
        public bool enabled { get; set; } = true;
    }
    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = new Vector2[0];
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, while in Unity it turns false when the clip ends;
        /// PlayOneShot plays nothing.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        internal float time;
        public float normalizedTime { get { return time; } }
        public bool IsName(string name) { return state == name; }
        /// <summary>
        /// Every state lasts one second here, so normalizedTime is elapsed seconds times speed, as
        /// in 0.5 s at speed 2 giving 1.
        /// </summary>
        public float length { get { return 1f; } }
    }

    public class AnimatorControllerParameter
    {
        public string name;
    }

    /// <summary>No animation clips here: a played state counts as running for one second, then ended.</summary>
    public class Animator : Behaviour
    {
        string state = "";
        float startedAt;
        readonly Dictionary<string, object> parameterValues = new Dictionary<string, object>();
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        /// <summary>The parameters the controller declares; a placeholder controller declares none.</summary>
        public AnimatorControllerParameter[] parameters { get { return new AnimatorControllerParameter[0]; } }
        public float speed { get; set; } = 1f;
        public void Play(string stateName) { Play(stateName, -1, 0); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
            startedAt = Time.time - normalizedTime;
        }
        public void SetTrigger(string name) { parameterValues[name] = true; }
        public void ResetTrigger(string name) { parameterValues.Remove(name); }
        public void SetBool(string name, bool v) { parameterValues[name] = v; }
        public bool GetBool(string name) { object v; return parameterValues.TryGetValue(name, out v) && (bool)v; }
        public void SetFloat(string name, float v) { parameterValues[name] = v; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            return new AnimatorStateInfo { state = state, time = (Time.time - startedAt) * speed };
        }
        /// <summary>States have no transitions here, so an update changes nothing and none is in progress.</summary>
        public void Update(float deltaTime) { }
        public bool IsInTransition(int layer) { return false; }
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layer) { return new AnimatorStateInfo(); }
    }

    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float v) { return new MinMaxCurve(v); }
        }
        public struct VelocityOverLifetimeModule
        {
            public MinMaxCurve x { get; set; }
            public MinMaxCurve y { get; set; }
        }
        public float startLifetime { get; set; } = 1f;
        public VelocityOverLifetimeModule velocityOverLifetime { get; set; }
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Unlike Unity, where a non-looping system stops once its particles die, isPlaying here
        /// stays true until Stop.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}
