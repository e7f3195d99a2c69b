// Stand-in for Unity (UnityEngine): the engine is not rebuilt. This is its player loop and the small
// host API through which the example and the tests do Unity's part: register scenes and Resources,
// run frames, move the pointer, send focus / pause / quit, reset everything between tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Imitates the player loop with static lists and no threads. Frame runs these in order: Start,
    /// FixedUpdate, physics, Update, coroutines, Invokes, LateUpdate, queued destroys and
    /// end-of-frame coroutines. It then performs any requested scene load. Messages are found by
    /// reflection on name and argument count, cached per type, and searched only below
    /// MonoBehaviour. While the building counter is above zero, Awake and OnEnable are held back
    /// until Build or Clone activates the new roots. Reset clears every list and registry and must
    /// run before each test.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static List<Routine> routines = new List<Routine>();
        static List<Delayed> invokes = new List<Delayed>();
        static List<Delayed> destroys = new List<Delayed>();
        static string pendingScene;
        static AsyncOperation pendingLoad;
        static int building;
        static bool atEndOfFrame;

        /// <summary>The scene last loaded.</summary>
        public static string sceneName { get; private set; }

        /// <summary>Set by Application.Quit; the host ends when it sees it.</summary>
        public static bool quitRequested { get; internal set; }

        /// <summary>An inactive holder kept across scenes: prefabs under it never run, their clones do.</summary>
        public static Transform prefabs { get; private set; }

        class Routine
        {
            public MonoBehaviour owner;
            public Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public object wait;
            public float resumeAt;
            public int frameSet;
            public bool setAtEndOfFrame;
            public Coroutine handle = new Coroutine();
        }

        class Delayed
        {
            public Object target;
            public string method;
            public float at;
            public int frameSet;
        }

        // ---- host API ----

        /// <summary>Destroys everything and starts a fresh player whose data lives in dataPath.</summary>
        public static void Reset(string dataPath)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (ReferenceEquals(go.transform.parent, null)) DestroyNow(go);
            }
            objects.Clear();
            behaviours.Clear();
            resources.Clear();
            scenes.Clear();
            routines.Clear();
            invokes.Clear();
            destroys.Clear();
            Physics.touching.Clear();
            pendingScene = null;
            pendingLoad = null;
            sceneName = null;
            quitRequested = false;
            Time.Reset();
            Input.Set(Vector3.zero, false);
            Input.NextFrame();
            Application.persistentDataPath = dataPath;
            Application.internetReachability = NetworkReachability.NotReachable;
            Directory.CreateDirectory(dataPath);
            GameObject holder = new GameObject("Prefabs");
            holder.SetActive(false);
            holder.persistent = true;
            prefabs = holder.transform;
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        public static void RegisterResource(string path, Object asset)
        {
            resources[path] = asset;
            GameObject go = asset as GameObject;
            if (go != null && ReferenceEquals(go.transform.parent, null)) go.transform.SetParent(prefabs, false);
        }

        /// <summary>Builds objects whose Awake and OnEnable wait until the whole build is done, as a loaded scene's do.</summary>
        public static void Build(Action build)
        {
            int first = objects.Count;
            building++;
            try
            {
                build();
            }
            finally
            {
                building--;
            }
            foreach (GameObject go in objects.GetRange(first, objects.Count - first))
            {
                if (ReferenceEquals(go.transform.parent, null) && go.activeInHierarchy) Activate(go);
            }
        }

        /// <summary>Loads a scene at once (the host's first scene).</summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (ReferenceEquals(go.transform.parent, null) && !go.persistent) DestroyNow(go);
            }
            sceneName = name;
            Build(scenes[name]);
        }

        internal static void RequestScene(string name, AsyncOperation operation)
        {
            if (!scenes.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not registered.");
            pendingScene = name;
            pendingLoad = operation;
        }

        /// <summary>The pointer (screen pixels) and whether it is pressed, as the next frame sees it.</summary>
        public static void SetPointer(Vector3 position, bool pressed) { Input.Set(position, pressed); }

        /// <summary>Sends OnApplicationFocus / OnApplicationPause (with the value) or OnApplicationQuit.</summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.awoken && mb.isActiveAndEnabled) Send(mb, message, args);
            }
        }

        public static void Run(float seconds)
        {
            for (int i = Math.Max(1, (int)Math.Round(seconds / FrameTime)); i > 0 && !quitRequested; i--) Frame();
        }

        /// <summary>One frame: Start, FixedUpdate, physics, Update, coroutines and Invokes, LateUpdate, end of frame.</summary>
        public static void Frame()
        {
            Time.Advance(FrameTime);
            Input.NextFrame();
            for (bool again = true; again;)
            {
                again = false;
                foreach (MonoBehaviour mb in behaviours.ToArray())
                {
                    if (mb.awoken && !mb.started && mb.isActiveAndEnabled)
                    {
                        mb.started = again = true;
                        Send(mb, "Start");
                    }
                }
            }
            if (Time.timeScale > 0f)
            {
                // FixedUpdate and the physics step run exactly once per frame with the frame's
                // delta time, whereas Unity runs them zero or more times per frame on its own
                // fixed timestep.
                Call("FixedUpdate");
                Physics.Step(Time.deltaTime);
            }
            Call("Update");
            foreach (Routine r in routines.ToArray())
            {
                if (r.frameSet < Time.frameCount && !(r.wait is WaitForEndOfFrame) && IsReady(r)) Advance(r);
            }
            foreach (Delayed d in invokes.ToArray())
            {
                if (d.frameSet < Time.frameCount && Time.time >= d.at)
                {
                    invokes.Remove(d);
                    if (!d.target.destroyed) Send((MonoBehaviour)d.target, d.method);
                }
            }
            Call("LateUpdate");
            DestroyDue();
            atEndOfFrame = true;
            foreach (Routine r in routines.ToArray())
            {
                if (r.wait is WaitForEndOfFrame && !(r.frameSet == Time.frameCount && r.setAtEndOfFrame)) Advance(r);
            }
            atEndOfFrame = false;
            DestroyDue();
            if (pendingScene != null && (pendingLoad == null || pendingLoad.allowSceneActivation))
            {
                string name = pendingScene;
                AsyncOperation operation = pendingLoad;
                pendingScene = null;
                pendingLoad = null;
                LoadScene(name);
                if (operation != null) operation.isDone = true;
            }
        }

        // ---- messages ----

        internal static MethodInfo Find(Type type, string name, int argCount)
        {
            string key = type.FullName + "." + name + "/" + argCount;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (m.Name == name && m.GetParameters().Length == argCount)
                    {
                        found = m;
                        break;
                    }
                }
            }
            methods[key] = found;
            return found;
        }

        /// <summary>Calls a message by name; an exception is logged and the frame goes on, as in Unity.</summary>
        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo m = Find(mb.GetType(), message, args.Length);
            if (m == null) return;
            try
            {
                IEnumerator routine = m.Invoke(mb, args) as IEnumerator;
                if (routine != null) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().Name + " in " + mb.GetType().Name + "." + message + ": " + e.InnerException.Message);
            }
        }

        static void Call(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && mb.isActiveAndEnabled) Send(mb, message);
            }
        }

        /// <summary>Awake once at first activation, then OnEnable when enabled.</summary>
        internal static void Activate(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (building > 0 || mb == null || mb.destroyed) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.enableSent && mb.gameObject.activeInHierarchy)
            {
                mb.enableSent = true;
                Send(mb, "OnEnable");
            }
        }

        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) Activate(c);
            foreach (Transform child in go.transform)
            {
                if (child.gameObject.activeSelf) Activate(child.gameObject);
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null) continue;
                StopCoroutines(mb);
                if (mb.enableSent)
                {
                    mb.enableSent = false;
                    Send(mb, "OnDisable");
                }
            }
            foreach (Transform child in go.transform)
            {
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
            }
        }

        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            if (building > 0 || go.activeInHierarchy == wasActive) return;
            if (wasActive) Deactivate(go);
            else Activate(go);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (building > 0 || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabled) Activate(mb);
            else if (mb.enableSent)
            {
                mb.enableSent = false;
                Send(mb, "OnDisable");
            }
        }

        // ---- coroutines and invokes ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Routine r = new Routine { owner = owner };
            r.stack.Push(routine);
            routines.Add(r);
            Advance(r);
            return r.handle;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            routines.RemoveAll(r => r.owner == (object)owner);
        }

        static bool IsReady(Routine r)
        {
            if (r.wait is WaitForSeconds) return Time.time >= r.resumeAt;
            if (r.wait is Coroutine) return ((Coroutine)r.wait).done;
            if (r.wait is AsyncOperation) return ((AsyncOperation)r.wait).isDone;
            return true;
        }

        static void Advance(Routine r)
        {
            if (!routines.Contains(r)) return;
            while (r.stack.Count > 0)
            {
                IEnumerator top = r.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e.GetType().Name + " in coroutine of " + r.owner.GetType().Name + ": " + e.Message);
                    break;
                }
                if (!routines.Contains(r)) return;
                if (!more)
                {
                    r.stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator)
                {
                    r.stack.Push((IEnumerator)top.Current);
                    continue;
                }
                r.wait = top.Current;
                r.frameSet = Time.frameCount;
                r.setAtEndOfFrame = atEndOfFrame;
                if (r.wait is WaitForSeconds) r.resumeAt = Time.time + ((WaitForSeconds)r.wait).seconds;
                return;
            }
            r.handle.done = true;
            routines.Remove(r);
        }

        internal static void QueueInvoke(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add(new Delayed { target = owner, method = method, at = Time.time + delay, frameSet = Time.frameCount });
        }

        // ---- destruction ----

        internal static void QueueDestroy(Object obj, float delay)
        {
            if (!ReferenceEquals(obj, null)) destroys.Add(new Delayed { target = obj, at = Time.time + delay });
        }

        static void DestroyDue()
        {
            foreach (Delayed d in destroys.ToArray())
            {
                if (Time.time >= d.at)
                {
                    destroys.Remove(d);
                    if (d.target is GameObject) DestroyNow((GameObject)d.target);
                    else if (d.target is Component) DestroyNow((Component)d.target);
                    else d.target.destroyed = true;
                }
            }
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            if (go.activeInHierarchy) Deactivate(go);
            Transform parent = go.transform.parent;
            if (!ReferenceEquals(parent, null)) parent.children.Remove(go.transform);
            Release(go);
        }

        static void Release(GameObject go)
        {
            foreach (Transform child in go.transform) Release(child.gameObject);
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.awoken) Send(mb, "OnDestroy");
                Forget(c);
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        static void DestroyNow(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (c.destroyed || c is Transform) return;
            if (mb != null && mb.enableSent)
            {
                mb.enableSent = false;
                Send(mb, "OnDisable");
            }
            if (mb != null && mb.awoken) Send(mb, "OnDestroy");
            c.gameObject.components.Remove(c);
            Forget(c);
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null) return;
            behaviours.Remove(mb);
            StopCoroutines(mb);
            invokes.RemoveAll(d => d.target == (object)mb);
        }

        // ---- instantiation ----

        /// <summary>Unity's defaults for serialized fields: empty lists, arrays and strings, never null.</summary>
        internal static void InitSerialized(object target)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                if (f.GetValue(target) != null) continue;
                if (f.FieldType == typeof(string)) f.SetValue(target, "");
                else if (f.FieldType.IsArray) f.SetValue(target, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(f.FieldType));
            }
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != typeof(Component) && t != typeof(Object) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(f.FieldType)) yield return f;
                }
            }
        }

        /// <summary>
        /// Clones the whole hierarchy and copies every component's serialized fields, pointing references
        /// into the original (in fields, arrays, lists and events) at the matching clone.
        /// </summary>
        internal static Object Clone(Object original, Transform parent, bool hasParent, Tuple<Vector3, Quaternion> placement)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // An asset that is neither a GameObject nor a component gets a member-wise copy,
                // so its reference fields such as lists stay shared with the original, unlike
                // Unity's Instantiate, which copies serialized data into the clone.
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> sources = new List<Component>();
            GameObject root;
            building++;
            try
            {
                root = CopyTree(source, map, sources);
                foreach (Component c in sources)
                {
                    foreach (FieldInfo f in SerializedFields(c.GetType())) f.SetValue(map[c], CloneValue(f.GetValue(c), map));
                }
                root.name = source.name + "(Clone)";
                if (hasParent) root.transform.SetParent(parent, false);
                if (placement != null)
                {
                    root.transform.position = placement.Item1;
                    root.transform.rotation = placement.Item2;
                }
            }
            finally
            {
                building--;
            }
            if (building == 0 && root.activeInHierarchy) Activate(root);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map, List<Component> sources)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.m_Active = source.activeSelf;
            map[source] = copy;
            foreach (Component c in source.components)
            {
                map[c] = c is Transform ? copy.transform : copy.AddComponent(c.GetType());
                sources.Add(c);
            }
            foreach (Transform child in source.transform)
            {
                ((GameObject)CopyTree(child.gameObject, map, sources)).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static object CloneValue(object value, Dictionary<object, object> map)
        {
            object mapped;
            if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
            if (value is UnityEventBase) return ((UnityEventBase)value).Clone(map);
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CloneValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value) copy.Add(CloneValue(item, map));
                return copy;
            }
            // Any other reference value, such as an instance of a plain serializable class, is
            // shared between original and clone here, whereas Unity's Instantiate gives the clone
            // its own copy.
            return value;
        }
    }
}
