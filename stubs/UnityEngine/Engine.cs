// Stand-in for the Unity player loop (not available here): frames of a fixed length, the
// scripts' life-cycle messages called by name, coroutines, Invoke, Destroy at the end of the frame,
// screen loading from registered layouts and prefabs, and exceptions in scripts counted and logged.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame adds exactly this much game time, unlike Unity, whose frames last as long as
        /// they take. Game time here therefore depends only on the number of frames run.
        /// </summary>
        public const float FrameLength = 1f / 30f;
        public static int FrameCount { get; private set; }

        /// <summary>Game time since start-up in seconds, unscaled: the device clock runs on it.</summary>
        public static double Clock { get; private set; }
        public static int ExceptionCount { get; private set; }
        public static bool QuitRequested { get; internal set; }
        public static string ActiveScene { get; private set; }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> prefabLayouts = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<int, Action>> later = new List<KeyValuePair<int, Action>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static List<GameObject> building;
        static bool buildingAsset;
        static string pendingScene;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysNext = new HashSet<KeyCode>();

        /// <summary>Runs after the scripts each frame (tweens and service stand-ins hook in here).</summary>
        public static event Action Ticked;

        class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public double due;
            public float repeat;
        }

        public static void RegisterScene(string name, Action layout) { scenes[name] = layout; }
        public static void RegisterPrefab(string path, Func<GameObject> layout) { prefabLayouts[path] = layout; }

        /// <summary>Loads the first screen at once and runs its first frame, as the player does on start.</summary>
        public static void Boot(string scene)
        {
            pendingScene = scene;
            LoadPendingScene();
            Frame();
        }

        /// <summary>Runs the later callbacks that the stand-ins schedule, a number of frames from now.</summary>
        public static void Later(Action action, int frames = 1)
        {
            later.Add(new KeyValuePair<int, Action>(FrameCount + frames, action));
        }

        public static void PressKey(KeyCode key) { keysNext.Add(key); }

        public static void Frame()
        {
            FrameCount++;
            keysDown.Clear();
            keysDown.UnionWith(keysNext);
            keysNext.Clear();
            Time.Advance(FrameLength);
            Clock += FrameLength;
            List<MonoBehaviour> scripts = Scripts().ToList();
            foreach (MonoBehaviour b in scripts.Where(b => !b.started))
            {
                if (!b.onEnableCalled || b.IsDestroyed) continue;
                b.started = true;
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in scripts.Where(b => b.started && b.onEnableCalled && !b.IsDestroyed))
                Call(b, "Update");
            RunInvokes();
            RunRoutines();
            foreach (var action in later.Where(a => a.Key <= FrameCount).ToList())
            {
                later.Remove(action);
                Safe(action.Value);
            }
            Safe(() => Ticked?.Invoke());
            FlushDestroys();
            LoadPendingScene();
        }

        /// <summary>Sends OnApplicationPause and OnApplicationFocus to every active script.</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour b in Scripts().ToList()) Call(b, "OnApplicationPause", paused);
            foreach (MonoBehaviour b in Scripts().ToList()) Call(b, "OnApplicationFocus", !paused);
        }

        /// <summary>Clears every object and all player state, for a fresh start (tests).</summary>
        public static void Reset(string dataPath)
        {
            foreach (GameObject root in Roots().ToList()) DestroyNow(root);
            destroyQueue.Clear();
            routines.Clear();
            invokes.Clear();
            later.Clear();
            prefabs.Clear();
            placeholders.Clear();
            keysDown.Clear();
            keysNext.Clear();
            pendingScene = null;
            ActiveScene = null;
            QuitRequested = false;
            ExceptionCount = 0;
            Clock = 0;
            Time.Reset();
            SceneManager.ClearListeners();
            Application.persistentDataPath = dataPath;
            PlayerPrefs.Load();
        }

        public static IEnumerable<GameObject> Roots() { return objects.Where(go => go.transform.parent is null); }

        internal static IEnumerable<GameObject> ActiveObjects() { return objects.Where(go => go.activeInHierarchy).ToList(); }

        static IEnumerable<MonoBehaviour> Scripts()
        {
            return ActiveObjects().SelectMany(go => go.components.OfType<MonoBehaviour>().ToList()).Where(b => b.onEnableCalled);
        }

        internal static void Register(GameObject go)
        {
            if (buildingAsset)
            {
                go.isAsset = true;
                return;
            }
            objects.Add(go);
            if (building != null)
            {
                go.asleep = true;
                building.Add(go);
            }
        }

        /// <summary>Builds objects that wake together once all of them exist and are wired.</summary>
        public static void Build(Action layout)
        {
            bool outermost = building == null;
            if (outermost) building = new List<GameObject>();
            Safe(layout);
            if (!outermost) return;
            List<GameObject> made = building;
            building = null;
            made.ForEach(go => go.asleep = false);
            made.ForEach(go => Sync(go, false));
        }

        /// <summary>Calls the life-cycle messages that the object's (and its children's) state now calls for.</summary>
        internal static void Sync(GameObject go, bool children)
        {
            if (go.asleep || go.isAsset || go.IsDestroyed) return;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (go.activeInHierarchy && !b.awoken)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
                bool wanted = go.activeInHierarchy && b.enabledFlag && !b.IsDestroyed && b.awoken;
                if (wanted && !b.onEnableCalled)
                {
                    b.onEnableCalled = true;
                    Call(b, "OnEnable");
                }
                else if (!wanted && b.onEnableCalled)
                {
                    b.onEnableCalled = false;
                    Call(b, "OnDisable");
                }
                if (!go.activeInHierarchy) StopRoutines(b, null);
            }
            if (children)
                foreach (Transform child in go.transform.children.ToList()) Sync(child.gameObject, true);
        }

        internal static void QueueDestroy(Object obj)
        {
            if (obj is object && !destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        static void FlushDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.IsDestroyed) return;
            GameObject go = obj as GameObject;
            List<GameObject> tree = !(go is null) ? Tree(go).ToList() : new List<GameObject>();
            List<MonoBehaviour> scripts = !(go is null)
                ? tree.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList()
                : new List<MonoBehaviour> { obj as MonoBehaviour }.Where(b => b != null).ToList();
            foreach (MonoBehaviour b in scripts.Where(b => b.onEnableCalled))
            {
                b.onEnableCalled = false;
                Call(b, "OnDisable");
            }
            foreach (MonoBehaviour b in scripts.Where(b => b.awoken)) Call(b, "OnDestroy");
            foreach (MonoBehaviour b in scripts)
            {
                StopRoutines(b, null);
                CancelInvokes(b, null);
            }
            obj.destroyedSelf = true;
            if (go is null)
            {
                ((Component)obj).gameObject.components.Remove((Component)obj);
                return;
            }
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            foreach (GameObject g in tree)
            {
                g.destroyedSelf = true;
                objects.Remove(g);
            }
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
                foreach (GameObject g in Tree(child.gameObject)) yield return g;
        }

        internal static void RequestScene(string name)
        {
            if (!scenes.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not registered");
            pendingScene = name;
        }

        static void LoadPendingScene()
        {
            if (pendingScene == null) return;
            string name = pendingScene, old = ActiveScene;
            pendingScene = null;
            foreach (GameObject root in Roots().Where(r => !r.keptOnLoad).ToList()) DestroyNow(root);
            if (old != null) Safe(() => SceneManager.RaiseUnloaded(new Scene(old)));
            ActiveScene = name;
            Build(scenes[name]);
            Safe(() => SceneManager.RaiseLoaded(new Scene(name), LoadSceneMode.Single));
            FlushDestroys();
        }

        /// <summary>A registered prefab (built once, never awake, in no screen) or a blank placeholder asset.</summary>
        internal static Object Load(string path, Type type)
        {
            if (prefabLayouts.ContainsKey(path) && (type == null || type == typeof(GameObject) || type == typeof(Object)))
            {
                if (!prefabs.ContainsKey(path))
                {
                    bool outer = buildingAsset;
                    buildingAsset = true;
                    try { prefabs[path] = prefabLayouts[path](); }
                    finally { buildingAsset = outer; }
                }
                return prefabs[path];
            }
            if (type == null || type == typeof(Object) || type == typeof(GameObject)) return null;
            string key = type.Name + ":" + path;
            if (!placeholders.ContainsKey(key))
            {
                var asset = (Object)Activator.CreateInstance(type);
                asset.name = path.Substring(path.LastIndexOf('/') + 1);
                placeholders[key] = asset;
            }
            return placeholders[key];
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            GameObject copy = null;
            Build(() => copy = CloneTree(source, map));
            if (copy == null) return null;
            copy.name = source.name + "(Clone)";
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy = CopyObjects(source, map, pairs);
            foreach (var pair in pairs) CopyFields(pair.Key, pair.Value, map);
            return copy;
        }

        static GameObject CopyObjects(GameObject source, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var copy = new GameObject(source.name) { tag = source.tag, activeFlag = source.activeFlag };
            map[source] = copy;
            foreach (Component c in source.components)
            {
                Component made = c is Transform ? copy.transform : (Component)Activator.CreateInstance(c.GetType());
                if (!(c is Transform))
                {
                    made.gameObject = copy;
                    copy.components.Add(made);
                }
                map[c] = made;
                pairs.Add(new KeyValuePair<Component, Component>(c, made));
            }
            foreach (Transform child in source.transform.children)
                CopyObjects(child.gameObject, map, pairs).transform.SetParent(copy.transform, false);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            // Instantiate here copies only public, non-readonly instance fields declared between
            // the script's type and Component, plus the enabled flag. Unity also copies private
            // fields marked SerializeField; here those keep whatever the new instance's
            // constructor and initializers gave them.
            for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly) f.SetValue(to, MapValue(f.GetValue(from), map));
            if (from is Behaviour b) ((Behaviour)to).enabledFlag = b.enabledFlag;
        }

        static object MapValue(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (map.ContainsKey(value)) return map[value];
            if (value is Events.UnityEventBase e) return e.CloneFor(map);
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(MapValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(MapValue(item, map));
                return copy;
            }
            return value;
        }

        // ---- Script calls, coroutines and Invoke ----

        internal static object CallMethod(MonoBehaviour target, string name, params object[] args)
        {
            string key = target.GetType().FullName + "." + name + "/" + args.Length;
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = target.GetType(); t != null && method == null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                methods[key] = method;
            }
            if (method == null) return null;
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                return null;
            }
        }

        static void Call(MonoBehaviour target, string name, params object[] args)
        {
            Safe(() =>
            {
                if (CallMethod(target, name, args) is IEnumerator routine) target.StartCoroutine(routine);
            });
        }

        /// <summary>Runs a script callback; an exception is logged and counted, and the player goes on.</summary>
        public static void Safe(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                ExceptionCount++;
                Console.Error.WriteLine("Exception: " + e);
            }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var co = new Coroutine { owner = owner, methodName = methodName };
            if (routine == null) return co;
            co.stack.Push(routine);
            routines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved = false;
                Safe(() => moved = top.MoveNext());
                if (co.done) return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitingFor = current;
                co.yieldFrame = FrameCount;
                if (current is WaitForSeconds w) co.resumeAt = Time.scaledClock + w.seconds;
                if (current is WaitForSecondsRealtime r) co.resumeAt = Time.realClock + r.seconds;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            if (FrameCount <= co.yieldFrame) return false;
            if (co.waitingFor is WaitForSeconds) return Time.scaledClock >= co.resumeAt - 1e-6;
            if (co.waitingFor is WaitForSecondsRealtime) return Time.realClock >= co.resumeAt - 1e-6;
            if (co.waitingFor is Coroutine other) return other.done;
            return true;
        }

        static void RunRoutines()
        {
            foreach (Coroutine co in routines.ToList())
                if (!co.done && Ready(co)) Step(co);
            routines.RemoveAll(co => co.done);
        }

        internal static void StopRoutines(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in routines.Where(c => c.owner == (object)owner && (methodName == null || c.methodName == methodName)))
                co.done = true;
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            invokes.Add(new Invocation { target = target, method = method, due = Time.scaledClock + time, repeat = repeat });
        }

        internal static void CancelInvokes(MonoBehaviour target, string method)
        {
            invokes.RemoveAll(i => i.target == (object)target && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            return invokes.Any(i => i.target == (object)target && i.method == method);
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.OrderBy(i => i.due).ToList())
            {
                if (!invokes.Contains(i) || Time.scaledClock < i.due - 1e-6) continue;
                if (i.repeat >= 0) i.due += Math.Max(i.repeat, FrameLength / 2);
                else invokes.Remove(i);
                Call(i.target, i.method);
            }
        }
    }
}
