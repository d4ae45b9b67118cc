// Stand-in for the Unity engine (not the engine itself): audio, animation, rendering, camera,
// light, particles and settings components. They store what the scripts set and give it back;
// sounds and clips are recorded, no pixels are drawn.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object { public float length = 1; }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop, mute, playOnAwake = true;
        public int playCount;
        public bool isPlaying { get; private set; }
        string Name { get { return clip ? clip.name : name; } }
        public void Play() { isPlaying = true; playCount++; Engine.Log("Sound: " + Name); }
        public void Play(ulong delay) { Play(); }
        public void PlayOneShot(AudioClip c) { playCount++; Engine.Log("Sound: " + (c ? c.name : Name)); }
        public void PlayOneShot(AudioClip c, float volumeScale) { PlayOneShot(c); }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public static void PlayClipAtPoint(AudioClip c, Vector3 position) { Engine.Log("Sound: " + (c ? c.name : "clip")); }
    }
    public class AudioListener : Behaviour { public static float volume = 1; }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

    public class AnimationClip : Object { public float length = 1; public WrapMode wrapMode; }
    public class AnimationState
    {
        public string name;
        public float speed = 1, length = 1, time, weight = 1, normalizedTime;
        public WrapMode wrapMode;
        public int layer;
        public bool enabled;
    }

    /// <summary>Play and CrossFade set the clip; it plays for its length at its speed, looping clips on. The clip a
    /// CrossFade leaves keeps playing while it fades out (Unity's default 0.3 s), as IsPlaying reports.</summary>
    public class Animation : Behaviour, IEnumerable
    {
        public const float DefaultLength = 1f;
        static readonly string[] loops = { "idle", "walk", "run", "swim", "sprint", "trot", "Idle" };
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public WrapMode wrapMode;
        public bool playAutomatically = true;
        public AnimationClip clip;
        public string current;
        float endsAt;
        Dictionary<string, float> fading = new Dictionary<string, float>();

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (!states.TryGetValue(name, out s))
                    states[name] = s = new AnimationState { name = name, length = DefaultLength, wrapMode = loops.Any(l => name.StartsWith(l)) ? WrapMode.Loop : WrapMode.Default };
                return s;
            }
        }
        public IEnumerator GetEnumerator() { return states.Values.ToList().GetEnumerator(); }
        public bool Play() { return Play(current ?? "idle"); }
        public bool Play(string name) { fading.Clear(); Set(name); return true; }
        public bool Play(string name, PlayMode mode) { return Play(name); }
        public void CrossFade(string name)
        {
            if (current == name && IsPlaying(name)) return;
            if (current != null && IsPlaying(current)) fading[current] = Loops(this[current]) ? Time.time + 0.3f : Mathf.Min(Time.time + 0.3f, endsAt);
            Set(name);
        }
        public void CrossFade(string name, float fade) { CrossFade(name); }
        public void CrossFade(string name, float fade, PlayMode mode) { CrossFade(name); }
        public AnimationState CrossFadeQueued(string name) { Set(name); return this[name]; }
        public AnimationState CrossFadeQueued(string name, float fade, QueueMode mode) { return CrossFadeQueued(name); }
        public AnimationState PlayQueued(string name) { return CrossFadeQueued(name); }
        public void Blend(string name) { }
        public void Blend(string name, float weight) { }
        public void Blend(string name, float weight, float fade) { }
        public void Stop() { current = null; fading.Clear(); }
        public void Stop(string name) { if (current == name) current = null; fading.Remove(name); }
        public void Sample() { }
        public bool isPlaying { get { return current != null && IsPlaying(current); } }
        public bool IsPlaying(string name)
        {
            float until;
            if (current != name) return fading.TryGetValue(name, out until) && Time.time < until;
            return Loops(this[name]) || Time.time < endsAt;
        }
        bool Loops(AnimationState s) { return s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.ClampForever || wrapMode == WrapMode.Loop; }
        void Set(string name)
        {
            fading.Remove(name);
            current = name;
            var s = this[name];
            endsAt = Time.time + s.length / Mathf.Max(Mathf.Abs(s.speed), 0.01f);
        }
        internal static void Tick() { }
    }

    public class Shader : Object { public static Shader Find(string name) { return new Shader { name = name }; } }
    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Vector2 mainTextureOffset, mainTextureScale = Vector2.one;
        public Shader shader;
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Material() { name = "material"; }
        public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; mainTextureOffset = source.mainTextureOffset; shader = source.shader; }
        public void SetTextureOffset(string prop, Vector2 offset) { if (prop == "_MainTex") mainTextureOffset = offset; else offsets[prop] = offset; }
        public Vector2 GetTextureOffset(string prop) { Vector2 v; return prop == "_MainTex" ? mainTextureOffset : offsets.TryGetValue(prop, out v) ? v : Vector2.zero; }
        public void SetTextureScale(string prop, Vector2 scale) { if (prop == "_MainTex") mainTextureScale = scale; }
        public void SetColor(string prop, Color c) { colors[prop] = c; if (prop == "_Color") color = c; }
        public Color GetColor(string prop) { Color c; return colors.TryGetValue(prop, out c) ? c : color; }
        public void SetFloat(string prop, float v) { }
    }

    public class Renderer : Component
    {
        public bool enabled = true, castShadows, receiveShadows;
        public Material[] sharedMaterials = { new Material() };
        public Material material { get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; } set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; } }
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public Material[] materials { get { return sharedMaterials; } set { sharedMaterials = value; } }
        /// <summary>Whether an enabled camera had it in view last frame; a change sends OnBecameVisible or OnBecameInvisible.</summary>
        public bool isVisible;
        internal static void See()
        {
            var cams = Engine.All.Where(g => g.activeInHierarchy).Select(g => g.camera).Where(c => c && c.enabled).ToList();
            foreach (var r in Engine.All.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Renderer>()).ToList())
            {
                bool seen = r.enabled && cams.Any(c => { var v = c.WorldToViewportPoint(r.transform.position); return v.z >= c.nearClipPlane && v.z <= c.farClipPlane && v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1; });
                if (seen == r.isVisible) continue;
                r.isVisible = seen;
                Engine.Send(r.gameObject, seen ? "OnBecameVisible" : "OnBecameInvisible", null, false);
            }
        }
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class LineRenderer : Renderer
    {
        public Vector3[] points = new Vector3[2];
        public bool useWorldSpace = true;
        public void SetVertexCount(int n) { System.Array.Resize(ref points, n); }
        public void SetPosition(int i, Vector3 p) { if (i >= points.Length) SetVertexCount(i + 1); points[i] = p; }
        public void SetWidth(float start, float end) { }
        public void SetColors(Color start, Color end) { }
    }
    public class TrailRenderer : Renderer { public float time; }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];
        public void RecalculateNormals() { }
        public void RecalculateBounds() { }
    }
    public class MeshFilter : Component { public Mesh mesh = new Mesh(); public Mesh sharedMesh { get { return mesh; } set { mesh = value; } } }
    public class TextMesh : Component { public string text = ""; public Color color = Color.white; public int fontSize; public float characterSize = 1; }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
    public class Camera : Behaviour
    {
        public float fieldOfView = 60, farClipPlane = 1000, nearClipPlane = 0.3f, depth, orthographicSize = 5;
        public bool orthographic;
        public Color backgroundColor = Color.black;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public int cullingMask = -1;
        public float[] layerCullDistances = new float[32];
        public Rect rect = new Rect(0, 0, 1, 1);
        public static Camera main { get { var g = GameObject.FindWithTag("MainCamera"); return g ? g.camera : null; } }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float f = Screen.height / 2f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float z = Mathf.Max(local.z, 1e-4f);
            return new Vector3(Screen.width / 2f + local.x * f / z, Screen.height / 2f + local.y * f / z, local.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 p) { var s = WorldToScreenPoint(p); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
        public Ray ScreenPointToRay(Vector3 p)
        {
            float f = Screen.height / 2f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            return new Ray(transform.position, transform.rotation * new Vector3(p.x - Screen.width / 2f, p.y - Screen.height / 2f, f));
        }
    }

    public enum LightShadows { None, Hard, Soft }
    public enum LightType { Spot, Directional, Point }
    public class Light : Behaviour
    {
        public LightShadows shadows;
        public float intensity = 1, range = 10, shadowStrength = 1;
        public Color color = Color.white;
        public LightType type = LightType.Directional;
    }
    public class Projector : Behaviour { }
    public class LensFlare : Behaviour { public float brightness = 1; }
    public class Skybox : Behaviour { public Material material; }

    public class ParticleEmitter : Component
    {
        public bool emit = true, enabled = true;
        public float minSize, maxSize, minEnergy, maxEnergy, minEmission, maxEmission;
        public Vector3 localVelocity, worldVelocity;
        public int emitCount;
        public void Emit() { emitCount++; }
        public void Emit(int count) { emitCount += count; }
        public void ClearParticles() { }
    }
    public class ParticleAnimator : Component { public bool autodestruct; }
    public class ParticleRenderer : Renderer { }
    public class ParticleSystem : Component
    {
        public bool enableEmission = true, loop = true, playOnAwake = true;
        public float emissionRate = 10, startSpeed, startSize = 1, startLifetime = 1;
        public Color startColor = Color.white;
        public bool isPlaying { get; private set; }
        public int emitCount;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Emit(int count) { emitCount += count; }
        public void Clear() { }
    }

    public class TerrainData : Object { }
    public class Terrain : Behaviour
    {
        public float detailObjectDistance = 80, treeDistance = 5000, basemapDistance = 1000, heightmapPixelError = 5, treeBillboardDistance = 50, detailObjectDensity = 1;
        public bool castShadows;
        public TerrainData terrainData = new TerrainData();
        public static Terrain activeTerrain;
        public float SampleHeight(Vector3 p) { return transform.position.y; }
    }

    public enum BlendWeights { OneBone = 1, TwoBones = 2, FourBones = 4 }
    public static class QualitySettings
    {
        public static BlendWeights blendWeights = BlendWeights.FourBones;
        public static int particleRaycastBudget = 4096, shadowCascades = 1, pixelLightCount = 2, antiAliasing, vSyncCount, maximumLODLevel, masterTextureLimit;
        public static float shadowDistance = 150, lodBias = 1;
        static int level = 3;
        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int l) { level = l; }
        public static void SetQualityLevel(int l, bool expensive) { level = l; }
    }
    public enum FogMode { Linear = 1, Exponential, ExponentialSquared }
    public static class RenderSettings
    {
        public static bool fog;
        public static Color fogColor = Color.grey, ambientLight = Color.grey;
        public static float fogDensity = 0.01f, fogStartDistance, fogEndDistance = 300;
        public static FogMode fogMode = FogMode.Exponential;
        public static Material skybox;
    }
    public static class Gizmos
    {
        public static Color color;
        public static void DrawRay(Vector3 from, Vector3 dir) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 c, float r) { }
        public static void DrawSphere(Vector3 c, float r) { }
        public static void DrawCube(Vector3 c, Vector3 size) { }
    }
    public class Resources { public static Object Load(string path) { return null; } public static void UnloadUnusedAssets() { } }
}
