// Stand-in for the Unity player itself: the headless frame loop on a virtual clock, the component lifecycle,
// coroutines, Invoke, deferred Destroy, scene loading through registered scene builders, prefab builders,
// blank placeholders and the filling of serialized fields that a scene file would have given.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitingOn;
        internal float resumeAt;
        internal int steppedFrame;
        internal bool done;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    /// <summary>The player: what the Unity runtime does around the game's scripts. Not Unity API: the start and the
    /// tests drive it.</summary>
    public static class Player
    {
        /// <summary>Game time of one frame, in seconds.</summary>
        public static float FrameTime = 1f / 30f;

        /// <summary>When set, the loop keeps pace with the wall clock, as a device does; else it runs as fast as it
        /// can (for tests).</summary>
        public static bool RealTime;
        static readonly System.Diagnostics.Stopwatch Clock = System.Diagnostics.Stopwatch.StartNew();
        static bool _pacing;
        static double _paceOffset;

        static readonly List<GameObject> Objects = new List<GameObject>();
        static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> Invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> Doomed = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> SceneBuilders = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> PrefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> Templates = new Dictionary<string, GameObject>();
        static readonly List<KeyValuePair<string, AsyncOperation>> PendingLoads = new List<KeyValuePair<string, AsyncOperation>>();
        static List<Behaviour> _deferred;
        static readonly Assembly StandInAssembly = typeof(Player).Assembly;

        internal static bool BuildingTemplate;

        class InvokeEntry { public MonoBehaviour owner; public string method; public float at; public float repeat; }

        /// <summary>Registers the builder that creates the root objects of a scene.</summary>
        public static void RegisterScene(string name, Action builder) { SceneBuilders[name] = builder; }

        /// <summary>Registers the builder of a prefab that Resources.Load(path) answers.</summary>
        public static void RegisterPrefab(string path, Func<GameObject> builder) { PrefabBuilders[path] = builder; Templates.Remove(path); }

        /// <summary>Builds a prefab: a template object that is not in the scene, with its serialized fields filled.</summary>
        public static GameObject Prefab(Func<GameObject> builder)
        {
            bool was = BuildingTemplate;
            BuildingTemplate = true;
            try
            {
                GameObject template = builder();
                foreach (Transform t in template.transform.SelfAndDescendants().ToList())
                    foreach (Component c in t.gameObject.components.ToList()) Fill(c);
                return template;
            }
            finally { BuildingTemplate = was; }
        }

        /// <summary>Loads a scene at once, as the player does for the first scene.</summary>
        public static void LoadScene(string name) { LoadNow(name, false); }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            if (RealTime)
            {
                if (!_pacing) { _pacing = true; _paceOffset = Clock.Elapsed.TotalSeconds - Time.realtimeSinceStartup; }
                double ahead = Time.realtimeSinceStartup + FrameTime + _paceOffset - Clock.Elapsed.TotalSeconds;
                if (ahead > 0) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(ahead));
            }
            else _pacing = false;
            Time.Advance(FrameTime);
            Input.BeginFrame();
            Device.BeginFrame();
            foreach (MonoBehaviour mb in Live<MonoBehaviour>().Where(m => !m.started && m.isActiveAndEnabled && m.awoken).ToList())
            {
                if (mb.started || !mb.isActiveAndEnabled) continue;
                mb.started = true;
                object r = CallByName(mb, "Start");
                if (r is IEnumerator e) StartCoroutine(mb, e);
            }
            // FixedUpdate runs exactly once per frame here, tied to FrameTime, whereas Unity runs
            // it on its own fixed timestep, zero or several times per frame.
            foreach (MonoBehaviour mb in Updatable()) CallByName(mb, "FixedUpdate");
            foreach (MonoBehaviour mb in Updatable()) CallByName(mb, "Update");
            foreach (Animator a in Live<Animator>().ToList()) if (a.isActiveAndEnabled) a.Tick(Time.deltaTime);
            ResumeCoroutines(false);
            RunInvokes();
            foreach (MonoBehaviour mb in Updatable()) CallByName(mb, "LateUpdate");
            ResumeCoroutines(true);
            foreach (var d in Doomed.Where(d => d.Value <= Time.time).ToList()) { Doomed.Remove(d); DestroyNow(d.Key); }
            while (PendingLoads.Count > 0)
            {
                var load = PendingLoads[0];
                PendingLoads.RemoveAt(0);
                LoadNow(load.Key, load.Value is AdditiveLoad);
                load.Value.isDone = true;
            }
        }

        /// <summary>Runs frames for the given seconds of game time.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>Runs frames until the condition holds or the seconds of game time are used up.</summary>
        public static bool RunUntil(Func<bool> condition, float seconds)
        {
            for (int i = 0; i < (int)Math.Round(seconds / FrameTime); i++)
            {
                if (condition()) return true;
                Step();
            }
            return condition();
        }

        /// <summary>Destroys every object and forgets every builder, timer and key state: a fresh player.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(go);
            Objects.Clear(); Coroutines.Clear(); Invokes.Clear(); Doomed.Clear(); PendingLoads.Clear();
            SceneBuilders.Clear(); PrefabBuilders.Clear(); Templates.Clear();
            Time.Reset();
            _pacing = false; // the clock starts again at 0: a paced run takes the wall clock up anew
            Application.loadedLevelName = "";
            Device.Reset();
        }

        // ---- objects and lifecycle ----

        internal static void Register(GameObject go) { if (!go.template) Objects.Add(go); }

        internal static IEnumerable<GameObject> SceneObjects() { return Objects.Where(o => !o.destroyed).ToList(); }

        internal static IEnumerable<T> Live<T>() where T : Component
        {
            return Objects.ToList().SelectMany(o => o.components.OfType<T>()).Where(c => !c.destroyed);
        }

        static List<MonoBehaviour> Updatable()
        {
            return Live<MonoBehaviour>().Where(m => m.started && m.isActiveAndEnabled).ToList();
        }

        internal static IEnumerable<Behaviour> Behaviours(GameObject go)
        {
            return go.transform.SelfAndDescendants().SelectMany(t => t.gameObject.components.OfType<Behaviour>()).ToList();
        }

        internal static GameObject Placeholder(string name, Transform parent)
        {
            var go = new GameObject(name) { placeholder = true };
            if (parent != null)
            {
                go.template = parent.gameObject.template;
                go.transform.SetParent(parent, false);
                go.layer = parent.gameObject.layer;
            }
            return go;
        }

        internal static void Added(Component c)
        {
            GameObject go = c.gameObject;
            if (go.placeholder) Fill(c);
            if (!(c is Behaviour b) || go.template) return;
            if (_deferred != null) { _deferred.Add(b); return; }
            Sync(b);
        }

        internal static void Activated(GameObject go)
        {
            if (go.template) return;
            foreach (Behaviour b in Behaviours(go))
                if (_deferred == null) Sync(b);
                else if (!_deferred.Contains(b)) _deferred.Add(b);
        }

        internal static void Deactivated(Component c)
        {
            if (c is Behaviour b && b.enabledCalled)
            {
                b.enabledCalled = false;
                CallByName(b, "OnDisable");
            }
            if (c is MonoBehaviour mb) StopCoroutines(mb, co => true);
        }

        internal static void Enabled(Behaviour b) { if (!b.gameObject.template && _deferred == null) Sync(b); }

        internal static void Disabled(Behaviour b)
        {
            if (!b.enabledCalled) return;
            b.enabledCalled = false;
            CallByName(b, "OnDisable");
        }

        internal static void Reparented(GameObject go)
        {
            if (go.template || _deferred != null) return;
            foreach (Behaviour b in Behaviours(go))
            {
                if (b.enabledCalled && !b.isActiveAndEnabled) Deactivated(b);
                else Sync(b);
            }
        }

        /// <summary>Awake once the object is active, then OnEnable while it is active and enabled.</summary>
        static void Sync(Behaviour b)
        {
            if (b.destroyed || !b.gameObject.activeInHierarchy) return;
            if (!b.awoken)
            {
                b.awoken = true;
                CallByName(b, "Awake");
            }
            if (b.enabled && !b.enabledCalled && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                b.enabledCalled = true;
                CallByName(b, "OnEnable");
            }
        }

        internal static object CallByName(Component c, string method)
        {
            MethodInfo m = Messages.Find(c.GetType(), method, 0);
            return m == null || m.GetParameters().Length > 0 ? null : Call(c, m, null);
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float t) { Doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                var all = go.transform.SelfAndDescendants().SelectMany(t => t.gameObject.components).ToList();
                foreach (Behaviour b in all.OfType<Behaviour>())
                    if (b.enabledCalled) { b.enabledCalled = false; CallByName(b, "OnDisable"); }
                foreach (Component c in all) DestroyComponent(c);
                foreach (Transform t in go.transform.SelfAndDescendants().ToList())
                {
                    t.gameObject.destroyed = true;
                    Objects.Remove(t.gameObject);
                }
                go.transform.DetachFromParent();
            }
            else if (obj is Transform tr) DestroyNow(tr.gameObject);
            else if (obj is Component comp)
            {
                DestroyComponent(comp);
                comp.gameObject.components.Remove(comp);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is Behaviour b)
            {
                if (b.enabledCalled) { b.enabledCalled = false; CallByName(b, "OnDisable"); }
                if (b.awoken) CallByName(b, "OnDestroy");
            }
            if (c is MonoBehaviour mb) { StopCoroutines(mb, co => true); CancelInvoke(mb, null); }
            c.destroyed = true;
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner?.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in Coroutines.Where(c => c.owner == (object)owner && which(c)).ToList())
            {
                co.done = true;
                Coroutines.Remove(co);
            }
        }

        static void Advance(Coroutine co)
        {
            co.steppedFrame = Time.frameCount;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { co.done = true; Coroutines.Remove(co); return; }
            object current = co.routine.Current;
            co.waitingOn = current;
            if (current is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
            else if (current is IEnumerator nested) co.waitingOn = StartCoroutine(co.owner, nested);
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.waitingOn;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || co.steppedFrame >= Time.frameCount) return false;
            if (w is WaitForSeconds) return Time.time >= co.resumeAt - 1e-5f;
            if (w is Coroutine c) return c.done;
            if (w is AsyncOperation op) return op.isDone;
            if (w is WWW www) return www.isDone;
            return true;
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in Coroutines.ToList())
            {
                if (co.done) continue;
                if (!co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; Coroutines.Remove(co); continue; }
                if (Ready(co, endOfFrame)) Advance(co);
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            Invokes.Add(new InvokeEntry { owner = owner, method = method, at = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            Invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry i in Invokes.Where(i => i.at <= Time.time + 1e-5f).ToList())
            {
                if (!i.owner) { Invokes.Remove(i); continue; }
                if (i.repeat > 0f) i.at += i.repeat; else Invokes.Remove(i);
                CallByName(i.owner, i.method);
            }
        }

        // ---- scenes, prefabs and placeholders ----

        sealed class AdditiveLoad : AsyncOperation { }

        internal static AsyncOperation QueueLoad(string name, bool additive)
        {
            AsyncOperation op = additive ? new AdditiveLoad() : new AsyncOperation();
            PendingLoads.Add(new KeyValuePair<string, AsyncOperation>(name, op));
            return op;
        }

        static void LoadNow(string name, bool additive)
        {
            if (!additive)
                foreach (GameObject root in Objects.Where(o => o.transform.parent == null && !o.transform.root.gameObject.keepOnLoad).ToList())
                    DestroyNow(root);
            int first = Objects.Count;
            _deferred = new List<Behaviour>();
            List<Behaviour> toWake = _deferred;
            try
            {
                if (SceneBuilders.TryGetValue(name, out Action builder)) builder();
                else Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                foreach (GameObject go in Objects.Skip(first).ToList())
                    foreach (Component c in go.components.ToList()) Fill(c);
            }
            catch (Exception e) { Debug.LogException(e); }
            finally { _deferred = null; }
            Application.loadedLevelName = name;
            Debug.Log("Scene loaded: " + name);
            foreach (Behaviour b in toWake) Sync(b);
        }

        internal static Object LoadResource(string path, Type type)
        {
            if (PrefabBuilders.TryGetValue(path, out Func<GameObject> builder))
            {
                if (!Templates.TryGetValue(path, out GameObject template) || !template) Templates[path] = template = Prefab(builder);
                // The requested type is ignored and the prefab template comes back whatever was
                // asked for; Unity's Resources.Load gives only an asset of the requested type.
                return template;
            }
            return null;
        }

        internal static GameObject BlankTemplate(string path)
        {
            if (Templates.TryGetValue("blank:" + path, out GameObject t) && t) return t;
            bool was = BuildingTemplate;
            BuildingTemplate = true;
            try { t = new GameObject(path.Substring(path.LastIndexOf('/') + 1)) { placeholder = true }; }
            finally { BuildingTemplate = was; }
            Templates["blank:" + path] = t;
            return t;
        }

        /// <summary>Gives each serialized field that is still null what Unity's loader would give: an empty
        /// string, list or array, a new [Serializable] object or curve, a blank asset (clip, texture...) and for a
        /// GameObject or component reference a blank placeholder child, each named after the field.</summary>
        internal static void Fill(Component c)
        {
            if (c.GetType().Assembly == StandInAssembly) return;
            FillObject(c, c.GetType(), c.transform, 0);
        }

        static readonly HashSet<(Component, string)> Unassigned = new HashSet<(Component, string)>();

        /// <summary>Says that these reference fields were left empty in the scene or prefab: they stay null.</summary>
        public static void LeaveUnassigned(Component c, params string[] fieldNames)
        {
            foreach (string f in fieldNames) Unassigned.Add((c, f));
        }

        static void FillObject(object target, Type type, Transform owner, int depth)
        {
            for (Type t = type; t != null && t.Assembly != StandInAssembly && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
                    if (f.GetValue(target) != null || (target is Component tc && Unassigned.Contains((tc, f.Name)))) continue;
                    object v = Blank(f.FieldType, f.Name, owner, depth);
                    if (v != null) f.SetValue(target, v);
                }
            }
        }

        static object Blank(Type ft, string name, Transform owner, int depth)
        {
            if (ft == typeof(string)) return "";
            if (ft.IsArray && ft.GetArrayRank() == 1) return Array.CreateInstance(ft.GetElementType(), 0);
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(ft);
            if (ft == typeof(AnimationCurve)) return AnimationCurve.Linear(0f, 0f, 1f, 1f);
            // References inside an object that the loader made itself (not read from the scene) stay empty.
            if (ft == typeof(GameObject)) return depth > 0 ? null : Placeholder(name, owner);
            if (typeof(Component).IsAssignableFrom(ft))
            {
                if (ft.IsAbstract || depth > 0) return null;
                GameObject child = Placeholder(name, owner);
                return ft == typeof(Transform) ? child.transform : child.GetComponent(ft);
            }
            if (typeof(Object).IsAssignableFrom(ft))
            {
                if (ft.IsAbstract || ft.GetConstructor(Type.EmptyTypes) == null) return null;
                var asset = (Object)Activator.CreateInstance(ft);
                asset.name = name;
                return asset;
            }
            // Nested serializable objects stop at five levels here; Unity's serializer goes down
            // to ten levels.
            if (depth < 5 && ft.IsClass && !ft.IsAbstract && ft.IsSerializable && !typeof(Delegate).IsAssignableFrom(ft)
                && ft.GetConstructor(Type.EmptyTypes) != null && ft.Assembly != typeof(object).Assembly)
            {
                object o = Activator.CreateInstance(ft);
                FillObject(o, ft, owner, depth + 1);
                return o;
            }
            return null;
        }
    }
}
