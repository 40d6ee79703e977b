// Stand-in for the Unity player's loop: frames of game time, the scripts' messages (Awake, OnEnable,
// Start, Update, FixedUpdate, OnDisable), coroutines, tweens, scene loading through the host, and the
// blank placeholders that stand for a scene's serialized references. Not part of Unity's API: the
// host (example/) and the tests drive the game through it.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Game time a frame advances (and the fixed step).</summary>
        public const float Step = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        public static IReadOnlyList<GameObject> Objects => objects;
        /// <summary>Set by the host: builds the named scene (SceneManager.LoadSceneAsync).</summary>
        public static Action<string> SceneBuilder;
        public static bool QuitRequested { get; internal set; }
        internal static KeyCode? keyDown;
        static readonly List<Routine> routines = new List<Routine>();
        static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        static List<GameObject> loading;
        static string pendingScene;
        static AsyncOperation pendingLoad;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Runs an action on the game loop at the next frame (safe from any thread).</summary>
        public static void Post(Action action) => posted.Enqueue(action);

        /// <summary>The key (the phone's back button is Escape) is down during the next frame.</summary>
        public static void PressKey(KeyCode key) => keyDown = key;

        public static void Run(float seconds)
        {
            // Unlike Unity, whose frames follow real time, every frame here is exactly Step of
            // game time, so Run(1) plays 1 / 0.02 = 50 frames, fewer if a quit is requested.
            for (int i = 0, n = (int)Math.Round(seconds / Step); i < n && !QuitRequested; i++) Frame();
        }

        public static void Frame()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = Step;
            Time.deltaTime = Step * Time.timeScale;
            Time.time += Time.deltaTime;
            while (posted.TryDequeue(out var action)) Guard(action);
            RunStarts();
            foreach (var m in Live()) if (m.started && m.isActiveAndEnabled) Call(m, "Update");
            // FixedUpdate runs once per frame, after Update; Unity runs it before Update and as
            // many times as whole fixed steps have passed. Both skip it while timeScale is 0.
            if (Time.timeScale > 0) foreach (var m in Live()) if (m.started && m.isActiveAndEnabled) Call(m, "FixedUpdate");
            foreach (var r in routines.ToList()) if (!r.done && r.Ready()) r.Advance();
            routines.RemoveAll(r => r.done);
            DG.Tweening.DOTween.Update(Time.deltaTime);
            keyDown = null;
            // A scene asked for during this frame is built at the frame's end, so the load is done
            // within one frame; Unity's LoadSceneAsync finishes on a later frame.
            if (pendingScene != null) LoadNow();
        }

        /// <summary>Builds a scene: the objects made inside wake (Awake, OnEnable) once all are made, as a loaded scene's do.</summary>
        public static void Build(Action build)
        {
            loading = new List<GameObject>();
            try { build(); }
            finally
            {
                var made = loading;
                loading = null;
                foreach (var go in made) Wake(go);
            }
        }

        /// <summary>Destroys every object and forgets every coroutine, tween and pending load (between tests).</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToList()) go.DestroyTree();
            routines.Clear();
            while (posted.TryDequeue(out _)) { }
            pendingScene = null;
            DG.Tweening.DOTween.Clear();
            Time.timeScale = 1;
            AudioListener.volume = 1;
            Time.time = 0;
            QuitRequested = false;
            SceneManagement.SceneManager.active = default;
        }

        /// <summary>Opens the first scene, as the player does at launch.</summary>
        public static void Open(string scene)
        {
            SceneManagement.SceneManager.active = new SceneManagement.Scene { name = scene };
            SceneBuilder?.Invoke(scene);
        }

        internal static AsyncOperation LoadScene(string name)
        {
            pendingScene = name;
            return pendingLoad = new AsyncOperation();
        }

        internal static void Forget(GameObject go)
        {
            objects.Remove(go);
            foreach (Transform child in go.transform) Forget(child.gameObject);
        }

        static void LoadNow()
        {
            var name = pendingScene;
            pendingScene = null;
            foreach (var go in objects.Where(o => o.transform.parent == null && !o.keepOnLoad).ToList()) go.DestroyTree();
            Open(name);
            pendingLoad.isDone = true;
        }

        static List<MonoBehaviour> Live() => objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static void RunStarts()
        {
            while (Live().Where(m => m.awoken && !m.started && m.isActiveAndEnabled).ToList() is var pending && pending.Count > 0)
                foreach (var m in pending)
                {
                    m.started = true;
                    if (Call(m, "Start") is IEnumerator e) StartCoroutine(m, e);
                }
        }

        // Awake and OnEnable for the object's (and its children's) behaviours not yet awake.
        internal static void Wake(GameObject go)
        {
            if (loading != null) { if (!loading.Contains(go)) loading.Add(go); return; }
            if (!go.activeInHierarchy) return;
            foreach (var m in go.components.OfType<MonoBehaviour>().Where(m => !m.awoken).ToList())
            {
                m.awoken = true;
                Call(m, "Awake");
                if (m.enabled && !m.destroyed) Call(m, "OnEnable");
            }
            foreach (Transform child in go.transform) Wake(child.gameObject);
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (loading != null && active) { Wake(go); return; }
            foreach (var m in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!active) { if (m.awoken && m.enabled) Disable(m); continue; }
                if (!m.awoken) { m.awoken = true; Call(m, "Awake"); }
                if (m.enabled && !m.destroyed) Call(m, "OnEnable");
            }
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, active);
        }

        internal static void Enable(MonoBehaviour m) => Call(m, "OnEnable");
        internal static void Disable(MonoBehaviour m)
        {
            StopCoroutines(m);
            Call(m, "OnDisable");
        }

        /// <summary>Calls a message of the script, if it has one; an exception is logged and play goes on, as in Unity.</summary>
        public static object Call(MonoBehaviour m, string name, params object[] args)
        {
            var method = Method(m.GetType(), name);
            if (method == null) return null;
            try
            {
                var ps = method.GetParameters();
                var values = ps.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : null).ToArray();
                return method.Invoke(m, values);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        internal static bool Send(MonoBehaviour m, string name, object value)
        {
            if (Method(m.GetType(), name) == null) return false;
            if (Call(m, name, value == null ? new object[0] : new[] { value }) is IEnumerator e) StartCoroutine(m, e);
            return true;
        }

        static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            if (type.IsEnum) return Enum.Parse(type, value.ToString());
            // A button's asset argument (a Sprite) given by name: that asset, its art a blank placeholder.
            if (value is string s && typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
                return Placeholder(type, s, null, 0);
            return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
            return methods[(type, name)] = found;
        }

        static void Guard(Action action)
        {
            try { action(); } catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>
        /// What a scene file holds for a script: each null public or [SerializeField] field of an engine type (not [HideInInspector]: the code sets those) gets a blank
        /// placeholder named "Script.field" under the script's object (a component type gets a new object carrying it; a
        /// List or array gets 10 of them).
        /// </summary>
        public static void FillPlaceholders(MonoBehaviour script, int depth = 2)
        {
            for (var t = script.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(HideInInspector)) || f.IsDefined(typeof(NonSerializedAttribute)) || f.GetValue(script) != null) continue;
                    var label = $"{t.Name}.{f.Name}";
                    var item = f.FieldType.IsArray ? f.FieldType.GetElementType()
                        : f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) ? f.FieldType.GetGenericArguments()[0] : f.FieldType;
                    if (!typeof(Object).IsAssignableFrom(item)) continue;
                    if (item == f.FieldType) { f.SetValue(script, Placeholder(item, label, script.transform, depth)); continue; }
                    var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(item));
                    for (int i = 0; i < 10; i++) list.Add(Placeholder(item, $"{label} {i}", script.transform, depth));
                    if (f.FieldType.IsArray)
                    {
                        var array = Array.CreateInstance(item, list.Count);
                        list.CopyTo(array, 0);
                        f.SetValue(script, array);
                    }
                    else f.SetValue(script, list);
                }
        }

        static Object Placeholder(Type type, string name, Transform parent, int depth)
        {
            if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
            {
                var asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
                return asset;
            }
            var go = new GameObject(name);
            go.transform.SetParent(parent);
            if (type == typeof(GameObject)) return go;
            if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
            var c = go.AddComponent(type);
            // Depth counts down one per level: with the default 2, the script, its placeholders'
            // scripts and theirs are filled, and scripts one level further stay unfilled.
            if (c is MonoBehaviour m && depth > 0) FillPlaceholders(m, depth - 1);
            return c;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var r = new Routine { owner = owner };
            r.stack.Push(routine);
            routines.Add(r);
            r.Advance();
            return r.handle;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var r in routines.Where(r => r.owner == (object)owner)) r.done = true;
        }

        class Routine
        {
            public MonoBehaviour owner;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public readonly Coroutine handle = new Coroutine();
            public object wait;
            public float resumeAt;
            public int yieldFrame;
            public bool done { get => handle.done; set => handle.done = value; }

            public bool Ready()
            {
                if (owner == null || !owner.gameObject.activeInHierarchy) { done = true; return false; }
                switch (wait)
                {
                    // The 1e-4 slack absorbs float error from adding 0.02 steps, which could
                    // otherwise leave a wait such as 0.1 s one frame late.
                    case WaitForSeconds _: return Time.time >= resumeAt - 1e-4f;
                    case AsyncOperation op: return op.isDone;
                    case Coroutine c: return c.done;
                    default: return Time.frameCount > yieldFrame;
                }
            }

            public void Advance()
            {
                while (stack.Count > 0)
                {
                    var top = stack.Peek();
                    bool moved;
                    try { moved = top.MoveNext(); }
                    catch (Exception e) { Debug.LogException(e); break; }
                    if (!moved) { stack.Pop(); continue; }
                    if (top.Current is IEnumerator nested) { stack.Push(nested); continue; }
                    wait = top.Current;
                    yieldFrame = Time.frameCount;
                    if (wait is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                    return;
                }
                done = true;
            }
        }
    }
}
