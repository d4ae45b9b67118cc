// Stand-in for the Unity engine (not the engine itself): objects, components, the player loop,
// coroutines, Invoke and engine messages by name, as the game's scripts call them. The Host
// builds the scenes and drives Engine.Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Method)] public class RPC : Attribute { }

    public enum Space { World, Self }

    public class Object
    {
        internal bool destroyed;
        string objName;
        public virtual string name { get { return objName; } set { objName = value; } }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object other ? this == other : (o == null && !this); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        /// <summary>
        /// The type part is the short class name, as in "Player (GameObject)", whereas Unity writes
        /// the full name with its namespace, as in "Player (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object o) { Destroy(o, 0); }
        /// <summary>
        /// With no delay the object is destroyed at once, so it already compares equal to null on
        /// the caller's next line; Unity waits until the end of the current frame to destroy it.
        /// </summary>
        public static void Destroy(Object o, float t)
        {
            if (!o) return;
            if (t > 0) Engine.Later(t, () => Destroy(o, 0)); else Engine.Destroy(o);
        }
        public static void DestroyObject(Object o) { Destroy(o); }
        public static void DontDestroyOnLoad(Object o)
        {
            GameObject go = o as GameObject ?? (o as Component)?.gameObject;
            if (go) go.transform.root.gameObject.kept = true;
        }
        public static Object Instantiate(Object original) { return Engine.Instantiate(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Instantiate(original, position, rotation); }
        public static Object FindObjectOfType(Type t) { return FindObjectsOfType(t).FirstOrDefault(); }
        /// <summary>
        /// Only components are searched, so asking for typeof(GameObject) gives an empty array
        /// here, while Unity returns the active GameObjects.
        /// </summary>
        public static Object[] FindObjectsOfType(Type t)
        {
            return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => t.IsInstanceOfType(c)).Cast<Object>().ToArray();
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool kept;
        bool selfActive = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent(typeof(Transform));
            Engine.objects.Add(this);
        }
        internal GameObject(bool bare) { }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return selfActive; } }
        public bool activeInHierarchy { get { return selfActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            bool was = activeInHierarchy;
            selfActive = value;
            if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
        }
        internal void SetActiveQuiet(bool value) { selfActive = value; }

        public Component AddComponent(Type t)
        {
            Component c = (Component)Activator.CreateInstance(t);
            Attach(c);
            if (Engine.Live(this)) Engine.Wake(c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        internal void Attach(Component c) { c.go = this; components.Add(c); }

        public Component GetComponent(Type t) { return components.FirstOrDefault(c => t.IsInstanceOfType(c)); }
        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
        public Component[] GetComponents(Type t) { return components.Where(c => t.IsInstanceOfType(c)).ToArray(); }
        /// <summary>
        /// Inactive children and their components are included, unlike Unity, which leaves out
        /// inactive objects by default.
        /// </summary>
        public Component[] GetComponentsInChildren(Type t)
        {
            var list = new List<Component>(GetComponents(t));
            foreach (Transform ch in transform) list.AddRange(ch.gameObject.GetComponentsInChildren(t));
            return list.ToArray();
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/")) return Engine.objects.Where(g => g.activeInHierarchy && g.transform.parent == null).Select(g => g.transform.Find(name.TrimStart('/'))).FirstOrDefault(t => t)?.gameObject;
            return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        /// <summary>
        /// A tag that is not defined matches nothing and gives an empty array in this stub; Unity
        /// throws a UnityException for it.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }

        T Shortcut<T>() where T : Component { return (T)GetComponent(typeof(T)); }
        public AudioSource audio { get { return Shortcut<AudioSource>(); } }
        public Renderer renderer { get { return Shortcut<Renderer>(); } }
        public Collider collider { get { return Shortcut<Collider>(); } }
        public Rigidbody rigidbody { get { return Shortcut<Rigidbody>(); } }
        public Animation animation { get { return Shortcut<Animation>(); } }
        public Camera camera { get { return Shortcut<Camera>(); } }
        public Light light { get { return Shortcut<Light>(); } }
        public GUITexture guiTexture { get { return Shortcut<GUITexture>(); } }
        public GUIText guiText { get { return Shortcut<GUIText>(); } }
        public NetworkView networkView { get { return Shortcut<NetworkView>(); } }
        public ParticleEmitter particleEmitter { get { return Shortcut<ParticleEmitter>(); } }
        public ParticleSystem particleSystem { get { return Shortcut<ParticleSystem>(); } }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken;
        internal Component CloneComponent() { return (Component)MemberwiseClone(); }
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public Component GetComponent(Type t) { return go.GetComponent(t); }
        public AudioSource audio { get { return go.audio; } }
        public Renderer renderer { get { return go.renderer; } }
        public Collider collider { get { return go.collider; } }
        public Rigidbody rigidbody { get { return go.rigidbody; } }
        public Animation animation { get { return go.animation; } }
        public GUITexture guiTexture { get { return go.guiTexture; } }
        public GUIText guiText { get { return go.guiText; } }
        public NetworkView networkView { get { return go.networkView; } }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (awoken && go.activeInHierarchy) Engine.EnabledChanged(this, value);
            }
        }
    }

    public class Coroutine : YieldInstruction
    {
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal object waitingOn;
        internal bool done;
        internal string method;
    }
    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// On an inactive object the routine still runs up to its first yield before it is marked
        /// done; Unity refuses to start a coroutine there and logs an error.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
        public void Invoke(string method, float time) { Engine.invokes.Add(new Engine.Invocation { owner = this, method = method, at = Time.time + time, repeat = -1 }); }
        public void InvokeRepeating(string method, float time, float repeatRate) { Engine.invokes.Add(new Engine.Invocation { owner = this, method = method, at = Time.time + time, repeat = repeatRate }); }
        public void CancelInvoke(string method) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == method); }
        public static void print(object message) { Debug.Log(message); }
    }

    /// <summary>The loop and the scene: the Host builds objects, calls LoadScene, then Step per frame.</summary>
    public static class Engine
    {
        /// <summary>Seconds a frame takes on the device; the Host's `fps N` sets it.</summary>
        public static float FrameTime = 0.02f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        static List<Component> pendingStart = new List<Component>();
        static List<(float at, Action act)> timers = new List<(float, Action)>();
        static bool building;
        static float fixedAccumulator;
        public static string pendingLevel;
        public static int frameCount;
        /// <summary>Lines the stand-in logged since the Host last read them.</summary>
        public static List<string> log = new List<string>();
        /// <summary>Called by LoadLevel's end of frame; the Host builds the named scene there.</summary>
        public static Action<string> sceneBuilder;

        internal class Invocation { public MonoBehaviour owner; public string method; public float at; public float repeat; }

        public static IEnumerable<GameObject> All { get { return objects.Where(g => !g.destroyed); } }
        public static void Log(string line) { log.Add(line); }

        /// <summary>Objects the Host makes between BeginScene and EndScene wake together, as a loaded scene's do.</summary>
        public static void BeginScene() { building = true; }
        public static void EndScene()
        {
            building = false;
            foreach (var g in objects.ToList()) if (g.activeInHierarchy) foreach (var c in g.components.ToList()) if (!c.awoken) Wake(c);
        }
        internal static bool Live(GameObject g) { return !building && g.activeInHierarchy; }

        internal static void Wake(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            if (c is MonoBehaviour mb)
            {
                Call(mb, "Awake", null);
                if (mb.enabled) { Call(mb, "OnEnable", null); pendingStart.Add(mb); }
            }
        }
        internal static void ActiveChanged(GameObject g, bool nowActive)
        {
            foreach (var c in g.GetComponentsInChildren(typeof(Component)))
            {
                if (!c.gameObject.activeInHierarchy && nowActive) continue;
                if (building) continue;
                if (nowActive)
                {
                    if (!c.awoken) Wake(c);
                    else if (c is MonoBehaviour mb && mb.enabled) Call(mb, "OnEnable", null);
                }
                else if (c is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.enabled) Call(mb, "OnDisable", null);
                    coroutines.Where(k => k.owner == mb).ToList().ForEach(k => k.done = true);
                }
            }
        }
        internal static void EnabledChanged(Behaviour b, bool value)
        {
            if (!(b is MonoBehaviour mb)) return;
            Call(mb, value ? "OnEnable" : "OnDisable", null);
            if (value && !started.Contains(mb)) pendingStart.Add(mb);
        }
        static HashSet<Component> started = new HashSet<Component>();

        internal static void Later(float t, Action a) { timers.Add((Time.time + t, a)); }

        internal static void Destroy(Object o)
        {
            if (o is GameObject g)
            {
                foreach (Transform ch in g.transform.Cast<Transform>().ToList()) Destroy(ch.gameObject);
                if (g.activeInHierarchy) foreach (var c in g.components.OfType<MonoBehaviour>()) if (c.awoken && c.enabled) Call(c, "OnDisable", null);
                // Scripts being destroyed get no OnDestroy message, unlike Unity, which sends
                // OnDestroy to each script whose Awake ran.
                foreach (var c in g.components) { c.destroyed = true; Cleanup(c); }
                g.destroyed = true;
                g.transform.SetParent(null);
                objects.Remove(g);
            }
            else if (o is Component c)
            {
                if (c is Transform) return;
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                Cleanup(c);
            }
            else if (o != null) o.destroyed = true;
        }
        static void Cleanup(Component c)
        {
            coroutines.Where(k => k.owner == c).ToList().ForEach(k => k.done = true);
            invokes.RemoveAll(i => i.owner == c);
            pendingStart.Remove(c);
            if (c is NetworkView nv) Network.Forget(nv);
        }

        // ---- messages by name ----
        static Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
        internal static MethodInfo[] Methods(Type t, string name)
        {
            if (!methodCache.TryGetValue((t, name), out var ms))
            {
                var list = new List<MethodInfo>();
                for (var k = t; k != null && k != typeof(MonoBehaviour); k = k.BaseType)
                    list.AddRange(k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name && m.GetParameters().Length <= 1 && !list.Any(x => x.GetBaseDefinition() == m.GetBaseDefinition())));
                methodCache[(t, name)] = ms = list.ToArray();
            }
            return ms;
        }
        /// <summary>Calls a message on one component as Unity does: with its parameter if the method takes one.</summary>
        internal static object Call(Component c, string method, object value, bool startCoroutine = true)
        {
            var ms = Methods(c.GetType(), method);
            if (ms.Length == 0) return null;
            var m = ms.FirstOrDefault(x => x.GetParameters().Length == 1 && (value == null || x.GetParameters()[0].ParameterType.IsInstanceOfType(value))) ?? ms.FirstOrDefault(x => x.GetParameters().Length == 0) ?? ms[0];
            var args = m.GetParameters().Length == 0 ? null : new[] { Convert(value, m.GetParameters()[0].ParameterType) };
            object result;
            try { result = m.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
            if (startCoroutine && result is IEnumerator it && c is MonoBehaviour mb) return StartCoroutine(mb, it, method);
            return result;
        }
        internal static object Convert(object value, Type t)
        {
            if (value == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t.IsInstanceOfType(value)) return value;
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(t)) return System.Convert.ChangeType(value, t, System.Globalization.CultureInfo.InvariantCulture);
            return value;
        }
        /// <summary>Sends a message to every enabled-or-not script of one object; true if one had it.</summary>
        internal static bool Send(GameObject g, string method, object value)
        {
            bool any = false;
            foreach (var c in g.components.OfType<MonoBehaviour>().ToList())
                if (Methods(c.GetType(), method).Length > 0) { any = true; Call(c, method, value); }
            return any;
        }
        /// <summary>Sends an engine message to every live object, as Unity does for level and network events.</summary>
        public static void SendToAll(string method, object value = null)
        {
            foreach (var g in objects.ToList()) if (!g.destroyed && g.activeInHierarchy) Send(g, method, value);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            var co = new Coroutine { owner = owner, method = method };
            if (routine == null) { co.done = true; return co; }
            co.stack.Push(routine);
            Advance(co);
            // A routine whose first step switched off or destroyed its own object stops there, as the object's routines do.
            if (owner.destroyed || !owner.gameObject.activeInHierarchy) co.done = true;
            if (!co.done) coroutines.Add(co);
            return co;
        }
        static bool Ready(Coroutine co)
        {
            switch (co.waitingOn)
            {
                case null: return true;
                case float until: return Time.time >= until - 1e-4f;
                case Coroutine inner: return inner.done;
                case WWW www: return www.isDone;
                default: return true;
            }
        }
        static void Advance(Coroutine co)
        {
            while (co.stack.Count > 0 && !co.done)
            {
                bool more;
                try { more = co.stack.Peek().MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; return; }
                if (!more) { co.stack.Pop(); continue; }
                object y = co.stack.Peek().Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                // Any yielded value other than WaitForSeconds, a Coroutine, a WWW or a nested
                // enumerator resumes on the next frame, just like null. In Unity, instructions
                // such as WaitForFixedUpdate or WaitForEndOfFrame resume at their own points in
                // the loop.
                co.waitingOn = y is WaitForSeconds w ? (object)(Time.time + w.seconds) : y is Coroutine || y is WWW ? y : null;
                return;
            }
            co.done = true;
        }

        // ---- instantiate ----
        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation, NetworkViewID[] ids = null)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            // Anything that is neither a GameObject nor a component is handed back as the same
            // instance, while Unity returns a new copy of it.
            if (src == null) return original;
            var map = new Dictionary<object, object>();
            GameObject copy = CloneTree(src, null, map);
            foreach (var pair in map.ToList()) if (pair.Value is Component c && !(c is Transform)) Remap(c, map);
            copy.name = src.name + "(Clone)";
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            var views = copy.GetComponentsInChildren(typeof(NetworkView));
            for (int i = 0; i < views.Length; i++) ((NetworkView)views[i]).id = ids != null && i < ids.Length ? ids[i] : default;
            if (ids != null) for (int i = 0; i < views.Length && i < ids.Length; i++) Network.Assign((NetworkView)views[i], ids[i]);
            else foreach (NetworkView v in views) { var _ = v.viewID; }
            foreach (var g in map.Values.OfType<GameObject>()) if (g.activeInHierarchy && !building) foreach (var c in g.components.ToList()) Wake(c);
            return original is Component oc ? (Object)map[oc] : copy;
        }
        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var g = new GameObject(true) { name = src.name, tag = src.tag, layer = src.layer };
            g.SetActiveQuiet(src.activeSelf);
            map[src] = g;
            foreach (var c in src.components)
            {
                var k = c.CloneComponent();
                k.go = g; k.awoken = false; k.destroyed = false;
                g.components.Add(k);
                map[c] = k;
            }
            objects.Add(g);
            var t = g.transform;
            t.children = new List<Transform>();
            t.parentT = null;
            if (parent != null) t.SetParent(parent, false);
            foreach (var ch in src.transform.children) CloneTree(ch.gameObject, t, map);
            return g;
        }
        static void Remap(Component c, Dictionary<object, object> map)
        {
            for (var t = c.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.Name == "go" || f.IsLiteral) continue;
                    var v = f.GetValue(c);
                    if (v == null) continue;
                    if (map.TryGetValue(v, out var nv)) f.SetValue(c, nv);
                    else if (v is Array arr && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
                    {
                        var a2 = (Array)arr.Clone();
                        for (int i = 0; i < a2.Length; i++) if (a2.GetValue(i) != null && map.TryGetValue(a2.GetValue(i), out var e)) a2.SetValue(e, i);
                        f.SetValue(c, a2);
                    }
                    else if (v is Array valueArr && f.FieldType.GetElementType().IsValueType) f.SetValue(c, valueArr.Clone());
                }
        }

        // ---- the frame ----
        /// <summary>Runs one frame of the player loop at the fixed step.</summary>
        public static void Step()
        {
            frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.smoothDeltaTime = Time.deltaTime;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += FrameTime;
            Input.BeginFrame();
            Network.Poll();
            foreach (var c in pendingStart.ToList())
            {
                if (c.destroyed || !c.gameObject.activeInHierarchy || !((MonoBehaviour)c).enabled) continue;
                pendingStart.Remove(c);
                if (started.Add(c)) Call(c, "Start", null);
            }
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics.Simulate();
            }
            Broadcast("Update");
            foreach (var inv in invokes.ToList())
            {
                if (!invokes.Contains(inv) || Time.time < inv.at - 1e-4f || inv.owner.destroyed || !inv.owner.gameObject.activeInHierarchy) continue;
                if (inv.repeat < 0) invokes.Remove(inv); else inv.at += Math.Max(inv.repeat, 1e-3f);
                Call(inv.owner, inv.method, null);
            }
            foreach (var co in coroutines.ToList())
                if (!co.done && Ready(co)) Advance(co);
            coroutines.RemoveAll(co => co.done);
            foreach (var tm in timers.Where(x => Time.time >= x.at).ToList()) { timers.Remove(tm); tm.act(); }
            Broadcast("LateUpdate");
            Renderer.See();
            GUI.BeginFrame();
            // OnGUI runs once per frame here. Unity calls it once for each GUI event, so it
            // usually runs at least twice a frame, for layout and for repaint.
            Broadcast("OnGUI");
            GUI.EndFrame();
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                LoadScene(level);
            }
        }
        static void Broadcast(string method)
        {
            foreach (var g in objects.ToList())
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                foreach (var c in g.components.ToList())
                    if (c is MonoBehaviour mb && mb.enabled && !mb.destroyed && started.Contains(mb) && Methods(mb.GetType(), method).Length > 0)
                    {
                        if (method == "OnGUI") GUI.depth = 0;
                        Call(mb, method, null);
                    }
            }
        }

        /// <summary>Ends the current scene (keeping DontDestroyOnLoad objects) and has the Host build the next.</summary>
        public static void LoadScene(string level)
        {
            foreach (var g in objects.ToList()) if (!g.destroyed && !g.kept && g.transform.parent == null) Destroy(g);
            timers.Clear();
            Application.loadedLevelName = level;
            Application.loadedLevel++;
            Log("Level loaded: " + level);
            BeginScene();
            sceneBuilder?.Invoke(level);
            Network.SceneLoaded();
            EndScene();
            SendToAll("OnLevelWasLoaded", Application.loadedLevel);
        }

        /// <summary>Forgets every object and all state, for a fresh start in the same process.</summary>
        public static void Reset()
        {
            objects.Clear(); coroutines.Clear(); invokes.Clear(); pendingStart.Clear(); started.Clear(); timers.Clear(); log.Clear();
            pendingLevel = null; frameCount = 0; fixedAccumulator = 0; FrameTime = 0.02f;
            Time.time = 0; Time.timeScale = 1; Time.realtimeSinceStartup = 0;
            Input.Reset(); GUI.Reset(); Network.Reset(); Physics.Reset(); PlayerPrefs.Reload();
            Application.loadedLevelName = ""; Application.loadedLevel = -1;
        }
    }
}
