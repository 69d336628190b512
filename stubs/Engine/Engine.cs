// Stand-in for the Unity player loop: scenes, the scripts' messages, coroutines, Invoke, delayed Destroy,
// Instantiate and serialized-field defaults; plus the API a host program or a test drives (Engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace UnityEngine
{
    /// <summary>
    /// Runs the scripts headless as a player loop would. Objects register as they are made, and
    /// Build holds back Awake and OnEnable until a scene's code has run. Step advances one frame
    /// through Start, Update, coroutines, timed calls, LateUpdate and queued destroys. A requested
    /// scene loads only after that frame ends.
    /// </summary>
    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float due;
        internal int frame;
        internal bool done;
    }

    /// <summary>What the host program and the tests drive: scenes, frames, input, assets.</summary>
    public static class Engine
    {
        class Timer { public Behaviour owner; public float due; public int frame; public bool real; public Action act; }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<Timer> timers = new List<Timer>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int building, frame, enables, pendingScene = -1;
        static bool inFrame;

        /// <summary>
        /// Every frame lasts exactly this long, so Time advances in fixed 1/60 s steps, unlike
        /// Unity, whose frame time varies; Wait(1) therefore runs Math.Round(1 / Step60) = 60
        /// frames.
        /// </summary>
        public const float Step60 = 1f / 60f;
        public static int SceneIndex { get; private set; } = -1;
        public static bool QuitRequested { get; internal set; }
        public static string ResourcesRoot { get; set; } = "Resources";
        /// <summary>Exceptions the scripts threw in messages and coroutines (logged, as Unity does).</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        public static IEnumerable<GameObject> AllObjects { get { return Live().ToList(); } }

        internal static IEnumerable<GameObject> Live() { return objects.Where(g => !g.destroyed && !g.transform.root.gameObject.asset); }

        /// <summary>A fresh start, as a newly started player: no object, scene, static state or cached PlayerPrefs left.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects) foreach (Component c in g.components) c.destroyed = true;
            foreach (GameObject g in objects) g.destroyed = true;
            objects.Clear(); scenes.Clear(); doomed.Clear(); Errors.Clear();
            coroutines = new List<Coroutine>(); timers = new List<Timer>();
            building = 0; frame = 0; enables = 0; pendingScene = -1; inFrame = false; SceneIndex = -1; QuitRequested = false;
            Time.Reset(); Input.Reset(); PlayerPrefs.Reload(); AudioListener.volume = 1; AudioListener.pause = false;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                if (a.GetName().Name == "Game") ResetStatics(a.GetTypes());
                else if (a == typeof(Engine).Assembly) ResetStatics(a.GetTypes().Where(t => t.Namespace == null || !t.Namespace.StartsWith("UnityEngine")));
        }

        static void ResetStatics(IEnumerable<Type> types)
        {
            foreach (Type t in types.Where(t => !t.ContainsGenericParameters && !t.IsEnum && !t.IsInterface))
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                if (t.TypeInitializer == null) continue;
                // Reflection won't run a static constructor twice; a call from emitted code does.
                var cctor = new DynamicMethod("cctor", null, null, t.Module, true);
                ILGenerator il = cctor.GetILGenerator();
                il.Emit(OpCodes.Call, t.TypeInitializer);
                il.Emit(OpCodes.Ret);
                try { cctor.Invoke(null, null); } catch (Exception e) { Log(e); }
            }
        }

        public static void RegisterScene(string name, Action build) { scenes.Add((name, build)); }
        /// <summary>The player's start: scene 0, which gets no OnLevelWasLoaded.</summary>
        public static void LoadFirstScene() { Load(0, false); }

        /// <summary>Runs code that builds objects as a scene does: Awake/OnEnable wait until it has run.</summary>
        public static void Build(Action build)
        {
            building++;
            try { build(); }
            finally
            {
                if (--building == 0) foreach (GameObject g in objects.ToList()) RefreshOne(g);
            }
        }

        public static void MarkAsset(GameObject go) { go.transform.root.gameObject.asset = true; }
        public static void PressKey(KeyCode key) { Input.Press(key); }
        public static void Click(Vector3 screenPoint) { Input.Click(screenPoint); }
        public static void Wait(float seconds) { for (int n = (int)Math.Round(seconds / Step60); n > 0 && !QuitRequested; n--) Step(); }

        /// <summary>The player goes to the background (true) or comes back (false).</summary>
        public static void Pause(bool paused) { foreach (MonoBehaviour b in Behaviours().Where(b => b.on).ToList()) Call(b, "OnApplicationPause", paused); }

        public static void AddClipEvent(Animator animator, string state, float seconds, string method) { animator.events.Add((state, seconds, method)); }

        internal static void LoadLevel(int index)
        {
            if (index < 0 || index >= scenes.Count) { Debug.LogError("Scene " + index + " couldn't be loaded"); return; }
            pendingScene = index;
        }
        internal static int SceneByName(string name) { return scenes.FindIndex(s => s.name == name); }

        static void Load(int index, bool message = true)
        {
            foreach (GameObject g in Live().Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(g);
            SceneIndex = index;
            Build(scenes[index].build);
            if (message) foreach (MonoBehaviour b in Behaviours().Where(b => b.on).ToList()) Call(b, "OnLevelWasLoaded", index);
        }

        /// <summary>One frame of 1/60 s.</summary>
        public static void Step()
        {
            frame++; inFrame = true;
            Time.Advance(Step60);
            Input.NewFrame();
            if (!AudioListener.pause)
                foreach (AudioSource a in Live().SelectMany(g => g.components).OfType<AudioSource>().ToList()) a.Advance(Step60);
            // Neither FixedUpdate nor OnGUI is sent in a frame here, unlike Unity, which calls
            // FixedUpdate on its physics step; a frame runs only Start, Update, LateUpdate,
            // coroutines, timed calls and audio advance.
            foreach (MonoBehaviour b in Behaviours().OrderBy(b => b.enabledAt).ToList())
                if (b.on && !b.started && !b.destroyed)
                {
                    b.started = true;
                    if (Call(b, "Start", null) is IEnumerator e) StartCoroutine(b, e);
                }
            foreach (MonoBehaviour b in Behaviours().ToList()) if (b.on && b.started && !b.destroyed) Call(b, "Update", null);
            foreach (Coroutine c in coroutines.ToList()) if (!c.done && Ready(c)) Advance(c);
            coroutines.RemoveAll(c => c.done);
            foreach (Timer t in timers.Where(t => t.frame < frame && (t.real ? Time.unscaledTime : Time.time) >= t.due - 1e-4f).ToList()) { timers.Remove(t); Guard(t.act); }
            foreach (MonoBehaviour b in Behaviours().ToList()) if (b.on && b.started && !b.destroyed) Call(b, "LateUpdate", null);
            foreach (Object o in doomed.ToList()) DestroyNow(o);
            doomed.Clear();
            inFrame = false;
            if (pendingScene >= 0) { int s = pendingScene; pendingScene = -1; Load(s); }
        }

        static IEnumerable<MonoBehaviour> Behaviours() { return Live().SelectMany(g => g.components).OfType<MonoBehaviour>(); }

        internal static void Created(GameObject go) { objects.Add(go); }
        internal static void Added(Component c) { if (c is Behaviour) Refresh(c.gameObject); }

        /// <summary>Sends Awake/OnEnable/OnDisable where a GameObject's active state or a behaviour's enabled changed.</summary>
        internal static void Refresh(GameObject go)
        {
            if (building > 0) return;
            foreach (Transform t in go.transform.Walk().ToList()) RefreshOne(t.gameObject);
        }

        static void RefreshOne(GameObject go)
        {
            if (building > 0) return;
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
            {
                if (b.destroyed) continue;
                if (go.activeInHierarchy && !b.awoken)
                {
                    b.awoken = true;
                    if (b is MonoBehaviour) Call(b, "Awake", null);
                }
                bool should = go.activeInHierarchy && b.enabled && !b.destroyed;
                if (should != b.on)
                {
                    b.on = should;
                    if (should && b.enabledAt == 0) b.enabledAt = ++enables;
                    if (b is MonoBehaviour) Call(b, should ? "OnEnable" : "OnDisable", null); else b.Switched(should);
                }
                if (!go.activeInHierarchy) { StopCoroutines(b, c => true); }
            }
        }

        internal static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = m;
        }

        /// <summary>Calls a script's method by name, private too; its exception is logged as Unity does.</summary>
        internal static object Call(Behaviour b, string name, object arg)
        {
            MethodInfo m = Find(b.GetType(), name);
            if (m == null) return null;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { arg != null && !ps[0].ParameterType.IsInstanceOfType(arg) ? Convert.ChangeType(arg, ps[0].ParameterType) : arg };
            try { return m.Invoke(b, args); }
            catch (TargetInvocationException e) { Log(e.InnerException); return null; }
        }

        internal static void Send(GameObject go, string name, object value)
        {
            if (!go.activeInHierarchy) return;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) if (!b.destroyed) Call(b, name, value);
        }

        static void Log(Exception e) { Errors.Add(e); Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
        static void Guard(Action a) { try { a(); } catch (Exception e) { Log(e); } }

        // Coroutines, Invoke and delayed calls
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            if (routine == null) { c.done = true; return c; }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                c.done = true;
                return c;
            }
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Log(e); more = false; }
            if (!more || c.done) { c.done = true; return; }
            c.wait = c.routine.Current;
            c.frame = frame;
            if (c.wait is WaitForSeconds w) c.due = Time.time + w.seconds;
            else if (c.wait is IEnumerator inner && !(c.wait is CustomYieldInstruction)) c.wait = StartCoroutine(c.owner, inner);
        }

        static bool Ready(Coroutine c)
        {
            if (c.frame >= frame || c.owner.destroyed) return false;
            if (c.wait is WaitForSeconds) return Time.time >= c.due - 1e-4f;
            if (c.wait is Coroutine other) return other.done;
            if (c.wait is CustomYieldInstruction y) return !y.keepWaiting;
            return true;
        }

        internal static void StopCoroutines(Behaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner && which(c))) c.done = true;
        }

        internal static void Later(Behaviour owner, float seconds, Action act, bool real = false) { timers.Add(new Timer { owner = owner, due = (real ? Time.unscaledTime : Time.time) + seconds, frame = frame, real = real, act = act }); }
        internal static void CancelLater(Behaviour owner) { timers.RemoveAll(t => t.owner == (object)owner); }

        // Destroy
        internal static void Destroy(Object obj, float t)
        {
            if ((object)obj == null) return;
            // Outside a frame, as while a scene is built or before the first Step, a zero-delay
            // Destroy takes effect at once here, unlike Unity, where destruction always waits
            // until after the current Update loop.
            if (t > 0) Later(null, t, () => DestroyNow(obj));
            else if (inFrame) doomed.Add(obj);
            else DestroyNow(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform t in go.transform.Walk().ToList())
                    foreach (Component c in t.gameObject.components.ToList()) Gone(c);
                foreach (Transform t in go.transform.Walk().ToList()) t.gameObject.destroyed = true;
                go.transform.parentField?.children.Remove(go.transform);
                objects.RemoveAll(g => g.destroyed);
            }
            else if (obj is Component c) { Gone(c); c.gameObject.components.Remove(c); }
            else obj.destroyed = true;
        }

        static void Gone(Component c)
        {
            if (c is Behaviour b)
            {
                if (b.on) { b.on = false; if (b is MonoBehaviour) Call(b, "OnDisable", null); else b.Switched(false); }
                if (b.awoken && b is MonoBehaviour) Call(b, "OnDestroy", null);
                StopCoroutines(b, x => true);
                CancelLater(b);
            }
            c.destroyed = true;
        }

        // Instantiate: copies a hierarchy, pointing references inside it at the copies
        internal static Object Clone(Object original, Vector3? position, Quaternion rotation = default)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Anything that is neither a GameObject nor a Component comes back as the same object
            // here, unlike Unity's Instantiate, which makes a copy of such an object, for example
            // a ScriptableObject.
            if (source == null) return original;
            var map = new Dictionary<object, object>();
            GameObject copy = Copy(source.transform, null, map).gameObject;
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component from) CopyFields(from, pair.Value, map, 0);
            copy.transform.localPosition = position ?? source.transform.position;
            copy.transform.localRotation = position.HasValue ? rotation : source.transform.rotation;
            Refresh(copy);
            return (Object)map[original];
        }

        static Transform Copy(Transform t, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(t.name, t is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes) { tag = t.gameObject.tag, layer = t.gameObject.layer };
            go.self = t.gameObject.self;
            map[t.gameObject] = go;
            map[t] = go.transform;
            go.transform.parentField = parent;
            parent?.children.Add(go.transform);
            foreach (Component c in t.gameObject.components.Skip(1))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(n);
                map[c] = n;
            }
            foreach (Transform child in t.children.ToList()) Copy(child, go.transform, map);
            return go.transform;
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && !f.IsInitOnly && !f.IsLiteral && (Ours(t) || f.IsPublic || f.IsDefined(typeof(SerializeField))) && (Ours(t) || Serializable(f.FieldType)))
                        yield return f;
        }

        static bool Ours(Type t) { return t.Assembly == typeof(Engine).Assembly && t.Namespace != null && t.Namespace.StartsWith("UnityEngine"); }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (Ours(t)) return t.IsValueType;
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && (t.Namespace == null || !t.Namespace.StartsWith("System")) && !typeof(Delegate).IsAssignableFrom(t);
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            if (depth > 10) return null;
            if (v is Array a)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return n;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object x in list) n.Add(CopyValue(x, map, depth + 1));
                return n;
            }
            if (!Serializable(v.GetType())) return v;
            object copy = Activator.CreateInstance(v.GetType(), true);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }

        /// <summary>Gives each serialized field that is null Unity's default: "", an empty array or List, a new [Serializable] object.</summary>
        internal static void FillSerialized(object o, int depth = 0)
        {
            if (Ours(o.GetType()) || depth > 7) return;
            foreach (FieldInfo f in Fields(o.GetType()))
            {
                if (f.GetValue(o) != null || typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(o, "");
                else if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsClass)
                {
                    object n = Activator.CreateInstance(t, true);
                    FillSerialized(n, depth + 1);
                    f.SetValue(o, n);
                }
            }
        }
    }
}
