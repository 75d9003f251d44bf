// The engine stand-in's runtime: loaded objects, Unity's message order, coroutines on game time,
// plain trigger physics, scene loading. The host (and the tests) drive it frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace EngineHost
{
    /// <summary>What the game and the stand-ins print: Say lines are the player-visible output.</summary>
    public static class Out
    {
        public static readonly List<string> Lines = new List<string>();
        public static readonly List<string> Errors = new List<string>();
        public static bool Echo = true, LogEcho, ErrorEcho = true;

        public static void Say(string line) { Lines.Add(line); if (Echo) Console.WriteLine(line); }

        internal static void Log(object message) { if (LogEcho) Console.WriteLine("[log] " + message); }

        internal static void Error(string message)
        {
            Errors.Add(message);
            if (ErrorEcho) Console.Error.WriteLine("[error] " + message);
        }
    }

    public static class Loop
    {
        /// <summary>Game time of one frame; every frame is also one fixed step.</summary>
        public const float FrameTime = 0.02f;

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Behaviour> watched = new List<Behaviour>();
        static readonly List<Collider> colliders = new List<Collider>();
        static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        static readonly List<UnityEngine.Coroutine> coroutines = new List<UnityEngine.Coroutine>();
        static readonly List<(int frame, float at, Action act)> later = new List<(int, float, Action)>();
        static readonly List<(MonoBehaviour owner, string method, int frame, float at)> invokes = new List<(MonoBehaviour, string, int, float)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static Dictionary<(Collider, Collider), bool> contacts = new Dictionary<(Collider, Collider), bool>();
        static int? pendingScene;
        static AsyncOperation pendingOp;

        public static bool QuitRequested { get; private set; }
        public static int Scene { get; private set; } = -1;

        /// <summary>Builds the objects of a scene; set by the host.</summary>
        public static Action<int> SceneBuilder;

        /// <summary>Raised by Reset, so stand-ins with static state can start a fresh world too.</summary>
        public static event Action WorldReset;

        /// <summary>Starts a fresh world: no objects, game time 0, the prefs read from that file.</summary>
        public static void Reset(string prefsFile, RuntimePlatform platform = RuntimePlatform.Android,
            SystemLanguage language = SystemLanguage.English, string bundleId = "com.example.game")
        {
            foreach (var go in roots.ToArray()) MarkDestroyed(go);
            roots.Clear(); kept.Clear(); behaviours.Clear(); watched.Clear(); colliders.Clear(); bodies.Clear();
            coroutines.Clear(); later.Clear(); invokes.Clear(); contacts.Clear();
            pendingScene = null; pendingOp = null; QuitRequested = false; Scene = -1;
            Time.time = 0; Time.frameCount = 0; Time.deltaTime = FrameTime;
            Out.Lines.Clear(); Out.Errors.Clear();
            PlayerPrefs.Open(prefsFile);
            Application.platform = platform;
            Application.systemLanguage = language;
            Application.bundleIdentifier = bundleId;
            WorldReset?.Invoke();
        }

        /// <summary>Loads scene 0 or any other at once (the start of a run).</summary>
        public static void Start(int scene) { LoadNow(scene); }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        /// <summary>One frame: due callbacks, Start, FixedUpdate, physics, Update, coroutines, invokes,
        /// visibility, end of frame, then a requested scene load.</summary>
        public static void Step()
        {
            // Every frame here lasts exactly FrameTime of game time and runs exactly one fixed
            // step, whereas in Unity deltaTime follows real frame time and FixedUpdate can run
            // zero or several times in one frame.
            Time.deltaTime = FrameTime;
            Time.time += FrameTime;
            Time.frameCount++;
            behaviours.RemoveAll(b => b.destroyed);
            watched.RemoveAll(b => b.destroyed);
            colliders.RemoveAll(c => c.destroyed);
            bodies.RemoveAll(b => b.destroyed);

            foreach (var item in later.Where(l => l.frame < Time.frameCount && Time.time + 1e-4f >= l.at).ToList())
            {
                later.Remove(item);
                Guard(item.act, "callback");
            }
            // Like Unity, behaviours added by a Start (floors rebuilt by GM) start before any physics message.
            var list = behaviours.ToArray();
            for (bool more = true; more; list = behaviours.ToArray())
            {
                more = false;
                foreach (var b in list)
                    if (b.live && !b.started && !b.destroyed) { b.started = more = true; Call(b, "Start"); }
            }
            foreach (var b in list) if (b.live && b.started) Call(b, "FixedUpdate");
            Physics();
            foreach (var b in list) if (b.live && b.started) Call(b, "Update");

            foreach (var c in coroutines.ToArray())
            {
                if (c.Done || c.EndOfFrame) continue;
                if (c.Owner.destroyed || !c.Owner.gameObject.activeInHierarchy) { c.Done = true; continue; }
                if (c.WaitFrame < Time.frameCount && Time.time + 1e-4f >= c.WaitUntil && (c.WaitFor == null || c.WaitFor.Done))
                    Advance(c);
            }
            foreach (var inv in invokes.Where(i => i.frame < Time.frameCount && Time.time + 1e-4f >= i.at).ToList())
            {
                invokes.Remove(inv);
                if (inv.owner.destroyed) continue;
                var m = FindMethod(inv.owner.GetType(), inv.method, 0);
                // A method that cannot be found is skipped silently here, while Unity logs that
                // the Invoke couldn't be called.
                if (m != null) Guard(() => m.Invoke(inv.owner, null), inv.owner.GetType().Name + "." + inv.method);
            }
            Visibility();
            foreach (var c in coroutines.Where(c => c.EndOfFrame && !c.Done).ToList())
            {
                c.EndOfFrame = false;
                Advance(c);
            }
            coroutines.RemoveAll(c => c.Done);

            if (pendingScene.HasValue)
            {
                if (pendingOp == null) LoadNow(pendingScene.Value);
                else
                {
                    // Progress here rises by 0.1 each frame, whatever the scene, and stops at 0.9;
                    // the load completes on the frame it reaches 0.9 if activation is allowed (the
                    // ninth frame after the request). In Unity, progress follows real loading.
                    pendingOp.progress = Math.Min(0.9f, pendingOp.progress + 0.1f);
                    if (pendingOp.allowSceneActivation && pendingOp.progress >= 0.9f) LoadNow(pendingScene.Value);
                }
            }
        }

        internal static void RequestScene(int index, AsyncOperation op) { pendingScene = index; pendingOp = op; }

        static void LoadNow(int index)
        {
            var op = pendingOp;
            pendingScene = null; pendingOp = null;
            foreach (var go in roots.Where(r => !kept.Contains(r)).ToArray()) Destroy(go);
            Scene = index;
            if (op != null) { op.progress = 1f; op.isDone = true; }
            SceneBuilder?.Invoke(index);
        }

        public static void KeepAcrossScenes(GameObject go) { kept.Add(go); }

        /// <summary>Runs act on a later frame, at least delay seconds of game time from now.</summary>
        public static void Later(Action act, float delay = 0f) { later.Add((Time.frameCount, Time.time + delay, act)); }

        /// <summary>Ends the run after this frame; the scripts get OnApplicationQuit and the prefs are written.</summary>
        internal static void Quit()
        {
            if (QuitRequested) return;
            QuitRequested = true;
            foreach (var b in behaviours.ToArray()) if (b.live) Call(b, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        // ---- objects ----

        internal static void AddRoot(GameObject go) { if (!go.destroyed && !roots.Contains(go)) roots.Add(go); }

        internal static void RemoveRoot(GameObject go) { roots.Remove(go); }

        internal static bool IsLoaded(GameObject go) { return !go.destroyed; }

        internal static void Attach(GameObject go, Component c)
        {
            c.gameObject = go;
            go.components.Add(c);
            if (c is Behaviour b)
            {
                behaviours.Add(b);
                if (FindMethod(b.GetType(), "OnBecameVisible", 0) != null || FindMethod(b.GetType(), "OnBecameInvisible", 0) != null) watched.Add(b);
            }
            if (c is Collider col) colliders.Add(col);
            if (c is Rigidbody rb) bodies.Add(rb);
        }

        public static IEnumerable<GameObject> Roots { get { return roots.ToArray(); } }

        static IEnumerable<Transform> All(Transform t)
        {
            yield return t;
            foreach (var child in t.children.ToArray())
                foreach (var x in All(child)) yield return x;
        }

        /// <summary>Every live component of that type, inactive objects included.</summary>
        public static List<T> FindAll<T>()
        {
            var found = new List<T>();
            foreach (var r in roots.ToArray())
                foreach (var t in All(r.transform)) found.AddRange(t.gameObject.GetComponents<T>());
            return found;
        }

        internal static GameObject Find(string name)
        {
            foreach (var r in roots.ToArray())
                foreach (var t in All(r.transform))
                    if (t.gameObject.name == name && t.gameObject.activeInHierarchy) return t.gameObject;
            return null;
        }

        internal static void Destroy(UnityEngine.Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                // Destroy acts at once here, so the object reads as null for the rest of the
                // frame, whereas Unity destroys it after the current Update loop. Neither this
                // path nor MarkDestroyed sends OnDestroy, unlike Unity.
                if (go.activeInHierarchy) { go.activeSelfValue = false; SyncTree(go); }
                if (go.transform.parentValue != null) go.transform.parentValue.children.Remove(go.transform);
                else roots.Remove(go);
                MarkDestroyed(go);
            }
            else if (obj is Component c && !(obj is Transform))
            {
                if (c is Behaviour b && b.live) { b.live = false; Call(b, "OnDisable"); }
                if (c is MonoBehaviour mb) StopCoroutines(mb, x => true);
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else if (!(obj is Transform)) obj.destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.components) { c.destroyed = true; if (c is MonoBehaviour mb) StopCoroutines(mb, x => true); }
            foreach (var child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        // ---- messages ----

        /// <summary>Brings every behaviour under go in line with its object's active state, in hierarchy order.</summary>
        internal static void SyncTree(GameObject go)
        {
            var list = new List<Behaviour>();
            foreach (var t in All(go.transform)) list.AddRange(t.gameObject.components.OfType<Behaviour>());
            foreach (var b in list) Sync(b);
            // Like Unity, an object going inactive loses its contacts without OnTriggerExit, so one
            // reactivated elsewhere in the same frame (a pooled weapon) starts afresh.
            if (!go.activeInHierarchy)
                foreach (var k in contacts.Keys.Where(k => !Live(k.Item1) || !Live(k.Item2)).ToList()) contacts.Remove(k);
        }

        /// <summary>Awake on the first activation, then OnEnable / OnDisable when active-and-enabled changes.
        /// Deactivating an object stops its coroutines.</summary>
        internal static void Sync(Behaviour b)
        {
            if (b.destroyed || b.gameObject == null) return;
            if (b.gameObject.activeInHierarchy && !b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
                if (b.destroyed) return;
            }
            bool active = b.gameObject.activeInHierarchy, want = active && b.enabled;
            if (want && !b.live) { b.live = true; Call(b, "OnEnable"); }
            else if (!want && b.live) { b.live = false; Call(b, "OnDisable"); }
            if (!b.gameObject.activeInHierarchy && b is MonoBehaviour mb) StopCoroutines(mb, c => true);
        }

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (methods.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            methods[key] = m;
            return m;
        }

        static void Call(Behaviour b, string name)
        {
            var m = FindMethod(b.GetType(), name, 0);
            if (m != null) Invoke(b, m, null);
        }

        static void Invoke(Behaviour b, MethodInfo m, object[] args)
        {
            object result = null;
            Guard(() => result = m.Invoke(b, args), b.GetType().Name + "." + m.Name);
            if (result is IEnumerator routine && b is MonoBehaviour mb) StartCoroutine(mb, routine);
        }

        static void Guard(Action act, string where)
        {
            try { act(); }
            catch (Exception e)
            {
                var inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Out.Error(where + ": " + inner.GetType().Name + ": " + inner.Message + "\n" + inner.StackTrace);
            }
        }

        /// <summary>Calls that method, private too, on every script of an active object; a one-argument
        /// method gets the value; an IEnumerator result starts as a coroutine.</summary>
        internal static void SendMessage(GameObject go, string name, object value, bool hasValue)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            bool received = false;
            foreach (var b in go.components.OfType<Behaviour>().ToArray())
            {
                var m = (hasValue ? FindMethod(b.GetType(), name, 1) : null) ?? FindMethod(b.GetType(), name, 0);
                if (m == null && !hasValue) m = FindMethod(b.GetType(), name, 1);
                if (m == null) continue;
                received = true;
                object[] args = null;
                if (m.GetParameters().Length == 1)
                {
                    var p = m.GetParameters()[0].ParameterType;
                    args = new[] { value == null || p.IsInstanceOfType(value) ? value : Convert.ChangeType(value, p) };
                }
                Invoke(b, m, args);
            }
            if (!received) Out.Error("SendMessage " + name + " has no receiver on " + go.name);
        }

        static void SendTrigger(Collider self, Collider other, string name)
        {
            var go = self.gameObject;
            // A side that went inactive during this step's earlier messages gets and causes no more.
            if (go.destroyed || !go.activeInHierarchy || !Live(other)) return;
            foreach (var b in go.components.OfType<Behaviour>().ToArray())
            {
                var m = FindMethod(b.GetType(), name, 1);
                if (m != null) Invoke(b, m, new object[] { other });
            }
        }

        /// <summary>No rendering, so visibility is the clip: a script with OnBecameVisible / OnBecameInvisible
        /// hears when its object comes into or leaves the clip of its panel (no clipped panel: in view
        /// while active). An inactive object hears nothing and counts as out of view.</summary>
        static void Visibility()
        {
            foreach (var b in watched.ToArray())
            {
                bool now = b.live && UIPanel.InView(b.gameObject);
                if (now == b.visible) continue;
                b.visible = now;
                if (b.live) Call(b, now ? "OnBecameVisible" : "OnBecameInvisible");
            }
        }

        // ---- coroutines and invokes ----

        internal static UnityEngine.Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                Out.Error("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive");
                return null;
            }
            var c = new UnityEngine.Coroutine { Routine = routine, Owner = owner };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(UnityEngine.Coroutine c)
        {
            object y = null;
            bool more = false;
            Guard(() => { more = c.Routine.MoveNext(); if (more) y = c.Routine.Current; }, c.Owner.GetType().Name + " coroutine");
            if (!more) { c.Done = true; return; }
            c.WaitFrame = Time.frameCount;
            c.WaitUntil = 0;
            c.WaitFor = null;
            // Any other yielded value, null included, resumes the routine on a later frame after
            // Update, as null does in Unity. No other yield instruction gets special handling
            // here.
            if (y is WaitForSeconds w) c.WaitUntil = Time.time + w.seconds;
            else if (y is WaitForEndOfFrame) c.EndOfFrame = true;
            else if (y is UnityEngine.Coroutine other) c.WaitFor = other;
            else if (y is IEnumerator nested) c.WaitFor = StartCoroutine(c.Owner, nested);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<UnityEngine.Coroutine, bool> which)
        {
            foreach (var c in coroutines) if (c.Owner == (object)owner && which(c)) c.Done = true;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time)
        {
            invokes.Add((owner, method, Time.frameCount, Time.time + time));
        }

        internal static void CancelInvoke(MonoBehaviour owner) { invokes.RemoveAll(i => i.owner == (object)owner); }

        // ---- physics ----

        static Rigidbody BodyOf(Collider c)
        {
            for (var t = c.transform; t != null; t = t.parentValue)
            {
                var rb = t.gameObject.GetComponent<Rigidbody>();
                if (rb != null) return rb;
            }
            return null;
        }

        /// <summary>Moves bodies, then sends OnTriggerEnter / OnTriggerExit to both sides of each box
        /// pair that starts or stops overlapping, when at least one side has a Rigidbody.</summary>
        static void Physics()
        {
            // Bodies here only fall under gravity and move by their velocity. There is no drag,
            // rotation or collision response, so bodies pass through one another where Unity would
            // push them apart.
            foreach (var rb in bodies.ToArray())
            {
                if (rb.destroyed || !rb.gameObject.activeInHierarchy || rb.isKinematic) continue;
                if (rb.useGravity) rb.velocity = rb.velocity + new Vector3(0, -9.81f * FrameTime, 0);
                if (rb.velocity != Vector3.zero) rb.transform.position = rb.transform.position + rb.velocity * FrameTime;
            }
            var boxes = new List<(Collider c, Rigidbody rb, float x0, float x1, float y0, float y1)>();
            foreach (var col in colliders)
            {
                // Only BoxCollider counts, and only its x and y extent, so overlap ignores depth.
                // Unity tests every collider shape in three dimensions.
                if (col.destroyed || !col.enabled || !(col is BoxCollider box) || !col.gameObject.activeInHierarchy) continue;
                var e = box.Extent();
                boxes.Add((col, BodyOf(col), e.x0, e.x1, e.y0, e.y1));
            }
            boxes.Sort((a, b) => a.y0.CompareTo(b.y0));
            var now = new Dictionary<(Collider, Collider), bool>();
            var enters = new List<(Collider, Collider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count && boxes[j].y0 <= boxes[i].y1; j++)
                {
                    var a = boxes[i]; var b = boxes[j];
                    if (a.rb == null && b.rb == null || a.rb == (object)b.rb) continue;
                    if (a.x0 > b.x1 || b.x0 > a.x1 || a.y1 < b.y0) continue;
                    var key = a.c.GetHashCode() < b.c.GetHashCode() ? (a.c, b.c) : (b.c, a.c);
                    now[key] = true;
                    if (!contacts.ContainsKey(key)) enters.Add(key);
                }
            var exits = contacts.Keys.Where(k => !now.ContainsKey(k) && Live(k.Item1) && Live(k.Item2)).ToList();
            contacts = now;
            // Every overlap is reported as a trigger, whether or not either collider is one, and
            // OnCollisionEnter is never sent. Unity sends trigger messages only when one side is a
            // trigger and collision messages otherwise.
            foreach (var (a, b) in enters) { SendTrigger(a, b, "OnTriggerEnter"); SendTrigger(b, a, "OnTriggerEnter"); }
            foreach (var (a, b) in exits) { SendTrigger(a, b, "OnTriggerExit"); SendTrigger(b, a, "OnTriggerExit"); }
        }

        static bool Live(Collider c) { return !c.destroyed && c.enabled && c.gameObject.activeInHierarchy; }
    }
}
