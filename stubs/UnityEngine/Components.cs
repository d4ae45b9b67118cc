// Stand-in for the Unity engine (not the engine itself): audio, animation, rendering, camera,
// light, particles and settings components. They store what the scripts set and give it back;
// sounds and clips are recorded, no pixels are drawn.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public int playCount;
        public bool isPlaying { get; private set; }
        string Name { get { return clip ? clip.name : name; } }
        /// <summary>
        /// isPlaying stays true until Stop here, unlike Unity, where it turns false when a clip
        /// that does not loop ends.
        /// </summary>
        public void Play() { isPlaying = true; playCount++; Engine.Log("Sound: " + Name); }
        public void PlayOneShot(AudioClip c) { playCount++; Engine.Log("Sound: " + (c ? c.name : Name)); }
        /// <summary>
        /// volumeScale is ignored here; Unity scales the one-shot's volume by it.
        /// </summary>
        public void PlayOneShot(AudioClip c, float volumeScale) { PlayOneShot(c); }
        public void Stop() { isPlaying = false; }
    }
    public class AudioListener : Behaviour { }

    public enum WrapMode { Default = 0, Loop = 2, ClampForever = 8 }

    public class AnimationState
    {
        public string name;
        public float speed = 1, length = 1;
        public WrapMode wrapMode;
        public int layer;
    }

    /// <summary>Play and CrossFade set the clip; it plays for its length at its speed, looping clips on. The clip a
    /// CrossFade leaves keeps playing while it fades out (Unity's default 0.3 s), as IsPlaying reports.</summary>
    public class Animation : Behaviour, IEnumerable
    {
        public const float DefaultLength = 1f;
        static readonly string[] loops = { "idle", "walk", "run", "swim", "sprint", "trot", "Idle" };
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public WrapMode wrapMode;
        public string current;
        float endsAt;
        Dictionary<string, float> fading = new Dictionary<string, float>();

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                // An unknown name makes a new one-second state here, looping if it starts with a
                // listed name, unlike Unity, which gives null.
                if (!states.TryGetValue(name, out s))
                    states[name] = s = new AnimationState { name = name, length = DefaultLength, wrapMode = loops.Any(l => name.StartsWith(l)) ? WrapMode.Loop : WrapMode.Default };
                return s;
            }
        }
        public IEnumerator GetEnumerator() { return states.Values.ToList().GetEnumerator(); }
        public bool Play() { return Play(current ?? "idle"); }
        /// <summary>
        /// Returns true for any name here; Unity returns false when no clip of that name exists.
        /// </summary>
        public bool Play(string name) { fading.Clear(); Set(name); return true; }
        public void CrossFade(string name)
        {
            if (current == name && IsPlaying(name)) return;
            if (current != null && IsPlaying(current)) fading[current] = Loops(this[current]) ? Time.time + 0.3f : Mathf.Min(Time.time + 0.3f, endsAt);
            Set(name);
        }
        public void Stop(string name) { if (current == name) current = null; fading.Remove(name); }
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
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Vector2 mainTextureOffset;
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Material() { name = "material"; }
        public void SetTextureOffset(string prop, Vector2 offset) { if (prop == "_MainTex") mainTextureOffset = offset; else offsets[prop] = offset; }
        public void SetColor(string prop, Color c) { colors[prop] = c; if (prop == "_Color") color = c; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = { new Material() };
        public Material material { get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; } set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; } }
        public Material[] materials { get { return sharedMaterials; } set { sharedMaterials = value; } }
        /// <summary>Whether an enabled camera had it in view last frame; a change sends OnBecameVisible or OnBecameInvisible.</summary>
        public bool isVisible;
        internal static void See()
        {
            var cams = Engine.All.Where(g => g.activeInHierarchy).Select(g => g.camera).Where(c => c && c.enabled).ToList();
            foreach (var r in Engine.All.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Renderer>()).ToList())
            {
                // Only the transform's position is tested against each camera's view here, unlike
                // Unity, which tests the renderer's bounds.
                bool seen = r.enabled && cams.Any(c => { var v = c.WorldToViewportPoint(r.transform.position); return v.z >= c.nearClipPlane && v.z <= c.farClipPlane && v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1; });
                if (seen == r.isVisible) continue;
                r.isVisible = seen;
                Engine.Send(r.gameObject, seen ? "OnBecameVisible" : "OnBecameInvisible", null);
            }
        }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class LineRenderer : Renderer
    {
        public Vector3[] points = new Vector3[2];
        public void SetVertexCount(int n) { System.Array.Resize(ref points, n); }
        /// <summary>
        /// An index past the end grows the array here, unlike Unity, which reports an index error.
        /// </summary>
        public void SetPosition(int i, Vector3 p) { if (i >= points.Length) SetVertexCount(i + 1); points[i] = p; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        /// <summary>
        /// Both do nothing here, unlike Unity, which computes normals and bounds from the vertices.
        /// </summary>
        public void RecalculateNormals() { }
        public void RecalculateBounds() { }
    }
    public class MeshFilter : Component { public Mesh mesh = new Mesh(); }
    public class TextMesh : Component { public string text = ""; }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60, farClipPlane = 1000, nearClipPlane = 0.3f;
        public Color backgroundColor = Color.black;
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float f = Screen.height / 2f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float z = Mathf.Max(local.z, 1e-4f);
            return new Vector3(Screen.width / 2f + local.x * f / z, Screen.height / 2f + local.y * f / z, local.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 p) { var s = WorldToScreenPoint(p); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
    }

    public enum LightShadows { None, Hard }
    public class Light : Behaviour
    {
        public LightShadows shadows;
        public float intensity = 1;
    }

    public class ParticleEmitter : Component
    {
        public bool emit = true;
    }
    public class ParticleSystem : Component
    {
        public bool enableEmission = true;
    }

    public class Terrain : Behaviour
    {
        public float basemapDistance = 1000, heightmapPixelError = 5;
    }

    public enum BlendWeights { OneBone = 1, FourBones = 4 }
    public static class QualitySettings
    {
        public static BlendWeights blendWeights = BlendWeights.FourBones;
        public static int particleRaycastBudget = 4096, shadowCascades = 1;
        public static float shadowDistance = 150;
    }
    public static class RenderSettings
    {
        public static Color fogColor = Color.grey;
        public static float fogDensity = 0.01f;
    }
    public static class Gizmos
    {
        public static Color color;
        public static void DrawRay(Vector3 from, Vector3 dir) { }
    }
}
