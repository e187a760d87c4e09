// Stand-in for the Unity engine: assets and rendering/physics/audio components (values are held, nothing is drawn),
// plus asset loading (Resources, AssetBundle, WWW, Caching): assets asked for by name are blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.Experimental.Director;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2 }
    public enum TextAnchor { MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5 }
    public enum FontStyle { Normal }
    public enum VerticalWrapMode { Truncate, Overflow }
    public enum HorizontalWrapMode { Wrap }
    public enum ForceMode { Force = 0, Impulse = 1 }
    public enum ParticleSystemCurveMode { Constant }

    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }
    public sealed class Texture2D : Texture { }

    public sealed class Sprite : Object
    {
        public Rect textureRect { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = texture?.name ?? "", textureRect = rect };
    }

    public sealed class Shader : Object
    {
        /// <summary>
        /// Always gives a shader with the asked-for name, unlike Unity, whose Shader.Find gives
        /// null when no shader of that name exists.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
        public static void WarmupAllShaders() { }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Texture mainTexture { get; set; }
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Vector4 GetVector(string name) => vectors.TryGetValue(name, out var v) ? v : default;
        public void SetVector(string name, Vector4 vector) => vectors[name] = vector;
        public float GetFloat(string name) => floats.TryGetValue(name, out var f) ? f : 0;
    }

    public sealed class Font : Object { }
    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
    }
    public sealed class AnimationClip : Object { }
    public sealed class Avatar : Object { }
    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; internal set; } = new AnimationClip[0];
    }

    public sealed class Mesh : Object
    {
        readonly List<int[]> subMeshes = new List<int[]> { new int[0] };
        public Vector3[] normals { get; set; } = new Vector3[0];
        public int[] triangles { get => subMeshes[0]; set => subMeshes[0] = value; }
        public int subMeshCount => subMeshes.Count;
        public int[] GetTriangles(int submesh) => subMeshes[submesh];
        public void SetTriangles(int[] triangles, int submesh) => subMeshes[submesh] = triangles;
    }

    public sealed class MeshFilter : Component
    {
        public Mesh mesh { get; set; } = new Mesh();
    }

    public class Renderer : Component
    {
        Material shared;
        public Material sharedMaterial { get => shared; set => shared = value; }
        /// <summary>
        /// Gives the shared material itself, made on first read if none is set, whereas Unity's
        /// material getter gives this renderer its own copy; here a change made through material
        /// also changes sharedMaterial.
        /// </summary>
        public Material material { get => shared ??= new Material(); set => shared = value; }
        public int sortingOrder { get; set; }
    }
    public sealed class MeshRenderer : Renderer { }
    public sealed class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
    }
    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";
        public TextAnchor alignment { get; set; }
        public Font font { get; set; }
        public int fontSize { get; set; }
    }

    public sealed class Camera : Behaviour
    {
        /// <summary>
        /// Gives whatever Camera FindObjectOfType returns, with no check of the MainCamera tag or
        /// of being enabled, which Unity's Camera.main requires.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>();
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; }
    }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
        public float planeDistance { get; set; } = 100;
        public Camera worldCamera { get; set; }
    }

    public sealed class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1;
    }

    public sealed class Rigidbody : Component
    {
        internal Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }
        public float mass { get; set; } = 1;
        /// <summary>
        /// Changes velocity at once, with no physics step: an Impulse of (0,0,10) on mass 2 adds
        /// (0,0,5). Force is scaled by Time.deltaTime, where Unity uses the fixed physics step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) { if (!isKinematic) velocity += mode == ForceMode.Impulse ? force / mass : force * Time.deltaTime / mass; }
        public void AddRelativeForce(Vector3 force) => AddForce(transform.rotation * force, ForceMode.Force);
    }

    public sealed class BoxCollider : Component
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public bool isTrigger { get; set; }
    }
    public sealed class SphereCollider : Component
    {
        public Vector3 center { get; set; }
        public bool isTrigger { get; set; }
    }
    public sealed class MeshCollider : Component
    {
        public bool convex { get; set; }
        public Mesh sharedMesh { get; set; }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public float time { get; set; }
        internal bool isPlaying { get; private set; }
        public void Play() { isPlaying = clip != null; time = 0; }
        public void Stop() => isPlaying = false;
        /// <summary>
        /// Plays nothing and leaves isPlaying unchanged, unlike Unity, which plays the clip once.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public sealed class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position { get; set; }
        }
        public struct MinMaxCurve
        {
            public ParticleSystemCurveMode mode { get; set; }
            public float constantMin { get; set; }
            public float constantMax { get; set; }
        }
        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) => this.system = system;
            public MinMaxCurve rate { get => system.rate; set => system.rate = value; }
        }

        MinMaxCurve rate;
        Particle[] particles = new Particle[0];
        public bool isPlaying { get; private set; }
        public bool loop { get; set; } = true;
        public int maxParticles { get; set; } = 1000;
        public EmissionModule emission => new EmissionModule(this);
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public int GetParticles(Particle[] buffer)
        {
            int n = Math.Min(buffer.Length, particles.Length);
            Array.Copy(particles, buffer, n);
            return n;
        }
        public void SetParticles(Particle[] buffer, int size) => particles = buffer[..size];
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime { get; internal set; }
        public bool IsName(string name) => state == name;
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    // State clips are taken to last one second of game time.
    public sealed class Animator : DirectorPlayer
    {
        string state = "";
        float startTime;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public Avatar avatar { get; set; }
        public bool applyRootMotion { get; set; }
        public void Play(string stateName) => Play(stateName, -1, 0);
        public void Play(string stateName, int layer, float normalizedTime) { state = stateName; startTime = Time.time - normalizedTime; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { state = state, normalizedTime = Time.time - startTime };
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) =>
            state == "" ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = new AnimationClip { name = state } } };
        /// <summary>
        /// Always false, so callers never see a cross-fade between states as they can in Unity.
        /// </summary>
        public bool IsInTransition(int layerIndex) => false;
    }

    public static class Resources
    {
        internal static readonly List<string> requests = new List<string>();
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        /// <summary>
        /// Loads as a GameObject, where Unity's untyped Resources.Load loads any Object. No path
        /// gives null here, unlike Unity with a missing asset, since every request yields a
        /// placeholder.
        /// </summary>
        public static Object Load(string path) => Load(path, typeof(GameObject));
        static Object Load(string path, Type type) { requests.Add(path); return AssetBundle.Placeholder(Path.GetFileName(path), type); }
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    public sealed class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public sealed class AssetBundle : Object
    {
        // A blank object standing for an asset of the given name; a GameObject asset is not part of the scene.
        internal static Object Placeholder(string name, Type type)
        {
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var go = GameObject.Placeholder(name);
                go.prefab = true;
                go.transform.Detach();
                return type == typeof(GameObject) ? go : go.AddComponent(type);
            }
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            if (o is RuntimeAnimatorController c) c.animationClips = new[] { new AnimationClip { name = name } };
            return o;
        }

        public static AssetBundle LoadFromFile(string path) => new AssetBundle { name = Path.GetFileName(path) };
        public T LoadAsset<T>(string name) where T : Object => (T)Placeholder(name, typeof(T));
        public T[] LoadAssetWithSubAssets<T>(string name) where T : Object =>
            typeof(T) == typeof(Sprite) ? sheetSprites.Value.Select(n => (T)Placeholder(n, typeof(T))).ToArray()
            : System.Text.RegularExpressions.Regex.Match(name, @"\d{4}$") is { Success: true } frame && int.Parse(frame.Value) >= 24 ? new T[0] : new[] { LoadAsset<T>(name) };
        // The sprites of a sprite sheet: every sheet gives all the sprite names the code asks for (sprites.txt says how they were
        // found, an animation of sprites by its first frame, name0000). An animation of sprites or of textures (name0000…) has 24 frames.
        static readonly Lazy<string[]> sheetSprites = new Lazy<string[]>(() =>
            string.Join(" ", new StreamReader(typeof(AssetBundle).Assembly.GetManifestResourceStream("sprites.txt")).ReadToEnd().Split('\n').Where(l => !l.StartsWith('#')))
                .Split((char[])null, StringSplitOptions.RemoveEmptyEntries)
                .SelectMany(n => n.EndsWith("0000") ? Enumerable.Range(0, 24).Select(i => n[..^4] + i.ToString("0000")) : new[] { n }).ToArray());
        public AssetBundleRequest LoadAssetAsync(string name) => new AssetBundleRequest { asset = Placeholder(Path.GetFileNameWithoutExtension(name), typeof(Object)) };
        /// <summary>
        /// Reports every name as present, while GetAllAssetNames lists none; Unity answers both
        /// from the bundle's real contents.
        /// </summary>
        public bool Contains(string name) => true;
        public string[] GetAllAssetNames() => new string[0];
        public string[] GetAllScenePaths() { SceneManagement.SceneManager.bundled.Add(name); return new[] { "Assets/" + name + ".unity" }; }
        public void Unload(bool unloadAllLoadedObjects) => destroyed = true;
    }

    // A download: the player loop hands its result over on the main thread (PlayerLoop.Fetch).
    public sealed class WWW : IDisposable
    {
        internal string url { get; }
        public WWW(string url) : this(url, -1) { }
        WWW(string url, int version) { this.url = url; PlayerLoop.Fetch(this, version); }
        public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url, version);
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public string error { get; internal set; }
        public string text { get; internal set; } = "";
        public AssetBundle assetBundle { get; internal set; }
        public Texture2D texture { get; internal set; }
        public void Dispose() { }
    }

    public static class Caching
    {
        internal static readonly HashSet<string> cached = new HashSet<string>();
        public static bool ready => true;
        public static bool CleanCache() { cached.Clear(); return true; }
        public static bool IsVersionCached(string url, int version) => cached.Contains(url + "#" + version);
    }
}
