// Stand-in for the Unity player loop (engine not available here): EngineHost steps frames, loads code-built scenes and assets, runs life-cycle messages, coroutines, Invoke, Destroy and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Drives the imitation engine. Step advances one fixed frame and runs, in this order: pending
    /// Start calls, Update, waiting coroutines, Invoke timers, LateUpdate, end-of-frame coroutines,
    /// queued destroys and then any requested level load. Static lists hold the registered scene
    /// objects, behaviours, coroutines, timers and delayed destroys. Refresh sends Awake, OnEnable
    /// and OnDisable whenever activity or enabling changes. Scenes and assets come from builder
    /// delegates registered by name. Assets are built once while assetDepth is raised, so they stay
    /// out of the registry. Clone copies a hierarchy the way serialization would, and deferDepth
    /// holds back life-cycle messages until the copy is complete.
    /// </summary>
    public static class EngineHost
    {
        internal class Timer { public MonoBehaviour owner; public string method; public double due; public float rate; public int frame; }

        internal static int assetDepth, deferDepth;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Timer> invokes = new List<Timer>();
        static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<Object>> assetBuilders = new Dictionary<string, Func<Object>>();
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
        static string pendingLevel;
        static readonly List<AsyncOperation> pendingOps = new List<AsyncOperation>();
        static readonly HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static string prefsFile;

        public static string CurrentScene { get; private set; }
        public static bool QuitRequested { get; set; }
        public static int VibrateCount { get; set; }
        public static List<string> OpenedUrls { get; } = new List<string>();
        public static List<string> Screenshots { get; } = new List<string>();
        public static event Action<string, LogType> LogMessage;
        public static Func<string, string, object[], object> Device { get; set; }
        public static string PrefsFile { get { return prefsFile; } set { prefsFile = value; if (value != null) PlayerPrefs.LoadFile(value); } }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        public static void RegisterAsset(string path, Func<Object> build) { assetBuilders[path] = build; assets.Remove(path); }
        public static void PressKey(KeyCode key) { keysPressed.Add(key); }
        public static List<GameObject> SceneRoots() { return objects.FindAll(g => g.transform.parentT == null); }

        public static void SendMessageToObject(string objectName, string method, string arg)
        {
            GameObject g = Find(objectName);
            if (g != null) g.SendMessage(method, arg);
        }

        internal static void Log(string text, LogType type)
        {
            string tag = type == LogType.Log ? "log" : type == LogType.Warning ? "warning" : "error";
            Console.Out.WriteLine("[" + tag + "] " + text.Replace("\r", "").Replace("\n", "\\n"));
            LogMessage?.Invoke(text, type);
        }

        // ---- frame loop ----
        public static void Run(float seconds) { int n = (int)Math.Ceiling(Math.Round(seconds * 30.0, 4)); for (int i = 0; i < n; i++) Step(); }

        public static void Step()
        {
            // Every frame lasts exactly 1/30 second of unscaled time, unlike Unity, where frame
            // length follows real elapsed time.
            const float dt = 1f / 30f;
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.real += dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.now += Time.deltaTime;
            keysDown.Clear(); keysDown.UnionWith(keysPressed); keysPressed.Clear();

            foreach (MonoBehaviour b in behaviours.ToArray())
                if (!b.started && b.live && !b.destroyed) { b.started = true; Message(b, "Start"); }
            Each("Update");
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && c.wait is not WaitForEndOfFrame && Ready(c)) Resume(c);
            foreach (Timer t in invokes.ToArray())
            {
                if (t.frame >= Time.frameCount || Time.now < t.due || !invokes.Contains(t)) continue;
                if (t.rate > 0f) t.due += t.rate; else invokes.Remove(t);
                CallMethod(t.owner, t.method, null, true, out bool _, false);
            }
            Each("LateUpdate");
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && c.wait is WaitForEndOfFrame) Resume(c);
            for (int guard = 0; guard < 100; guard++)
            {
                var due = destroyQueue.FindAll(p => p.Value <= Time.now);
                if (due.Count == 0) break;
                destroyQueue.RemoveAll(p => p.Value <= Time.now);
                foreach (var p in due) DestroyNow(p.Key);
            }
            if (pendingLevel != null) { string l = pendingLevel; pendingLevel = null; LoadLevel(l); }
            keysDown.Clear();
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && b.live && !b.destroyed) Message(b, message);
        }

        static bool Ready(Coroutine c)
        {
            if (c.waitFrame >= Time.frameCount) return false;
            switch (c.wait)
            {
                case WaitForSeconds _: return Time.now >= c.waitUntil;
                case AsyncOperation op: return op.isDone;
                case Coroutine inner: return inner.done;
                default: return true;
            }
        }

        // ---- scenes and assets ----
        public static void LoadLevel(string name)
        {
            pendingLevel = null;
            if (!scenes.TryGetValue(name, out Action build)) { Log("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.", LogType.Error); return; }
            foreach (GameObject g in SceneRoots()) if (!g.keep) DestroyNow(g);
            CurrentScene = name;
            deferDepth++;
            try { build(); }
            finally { deferDepth--; }
            foreach (GameObject g in SceneRoots()) Refresh(g);
            // Every pending asynchronous load completes inside this single call, so isDone turns
            // true on the frame the load runs. Unity instead loads in the background across
            // several frames.
            foreach (AsyncOperation op in pendingOps) op.isDone = true;
            pendingOps.Clear();
        }

        internal static AsyncOperation RequestLevel(string name)
        {
            pendingLevel = name;
            AsyncOperation op = new AsyncOperation();
            pendingOps.Add(op);
            return op;
        }

        internal static Object LoadAsset(string path, Type type)
        {
            if (!assets.TryGetValue(path, out Object a))
            {
                if (!assetBuilders.TryGetValue(path, out Func<Object> build)) return null;
                assetDepth++;
                try { a = build(); }
                finally { assetDepth--; }
                assets[path] = a;
            }
            if (type == null || type.IsInstanceOfType(a)) return a;
            return a is GameObject g && typeof(Component).IsAssignableFrom(type) ? g.GetComponent(type) : null;
        }

        // ---- object registry and life cycle ----
        internal static void Created(GameObject g) { if (!g.isAsset) objects.Add(g); }
        internal static IEnumerable<GameObject> SceneObjects() { return objects.ToArray(); }

        internal static Component Attach(GameObject g, Component c)
        {
            c.go = g;
            g.components.Add(c);
            if (c is MonoBehaviour mb && !g.isAsset) { behaviours.Add(mb); Refresh(mb); }
            return c;
        }

        internal static void Refresh(GameObject g)
        {
            if (g.isAsset || g.destroyed || deferDepth > 0) return;
            foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour mb) Refresh(mb);
            foreach (Transform t in g.transform.children.ToArray()) Refresh(t.gameObject);
        }

        internal static void Refresh(MonoBehaviour b)
        {
            if (b.destroyed || b.go.isAsset || deferDepth > 0) return;
            if (!b.awoken && b.go.activeInHierarchy) { b.awoken = true; Message(b, "Awake"); if (b.destroyed) return; }
            bool act = b.go.activeInHierarchy, want = b.awoken && act && b.enabled;
            if (want && !b.live) { b.live = true; Message(b, "OnEnable"); }
            else if (!want && b.live)
            {
                b.live = false;
                Message(b, "OnDisable");
                if (!act) StopCoroutines(b, c => true);
            }
        }

        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (GameObject g in SceneObjects())
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) yield return g;
                foreach (Component c in g.components.ToArray()) if (type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject g in SceneObjects())
            {
                if (!g.activeInHierarchy || g.destroyed) continue;
                Transform t = g.transform;
                int i = parts.Length - 1;
                while (i >= 0 && t != null && t.name == parts[i]) { t = t.parentT; i--; }
                if (i < 0 && (!name.StartsWith("/") || t == null)) return g;
            }
            return null;
        }

        internal static IEnumerable<T> InChildren<T>(GameObject g, bool includeInactive)
        {
            if (!includeInactive && !g.activeInHierarchy) yield break;
            foreach (Component c in g.components.ToArray()) if (c is T t) yield return t;
            foreach (Transform ch in g.transform.children.ToArray())
                if (includeInactive || ch.gameObject.self)
                    foreach (T t in InChildren<T>(ch.gameObject, includeInactive)) yield return t;
        }

        // ---- destroy ----
        internal static void Destroy(Object obj, float delay)
        {
            if (obj == null || IsAsset(obj)) return;
            destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.now + delay));
        }

        internal static void DestroyImmediate(Object obj) { if (!IsAsset(obj)) DestroyNow(obj); }

        static bool IsAsset(Object obj)
        {
            GameObject g = obj as GameObject ?? (obj as Component)?.gameObject;
            if (g == null || !g.isAsset || assetDepth > 0) return false;
            Log("Destroying assets is not permitted to avoid data loss.", LogType.Error);
            return true;
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject g)
            {
                Transform t = g.transform;
                Teardown(g, false);
                Teardown(g, true);
                if (t.parentT != null) t.parentT.children.Remove(t);
                t.parentT = null;
            }
            else if (obj is Transform) Log("Destroying the transform component is not permitted.", LogType.Error);
            else if (obj is Component c) { Unlive(c, false); Unlive(c, true); c.go.components.Remove(c); }
            else obj.destroyed = true;
        }

        static void Teardown(GameObject g, bool final)
        {
            foreach (Component c in g.components.ToArray()) Unlive(c, final);
            foreach (Transform t in g.transform.children.ToArray()) Teardown(t.gameObject, final);
            if (final) { g.destroyed = true; objects.Remove(g); }
        }

        static void Unlive(Component c, bool final)
        {
            if (c.destroyed) return;
            MonoBehaviour b = c as MonoBehaviour;
            if (!final) { if (b != null && b.live) { b.live = false; Message(b, "OnDisable"); } return; }
            if (b != null)
            {
                if (b.awoken) Message(b, "OnDestroy");
                StopCoroutines(b, x => true);
                invokes.RemoveAll(i => i.owner == b);
                behaviours.Remove(b);
            }
            c.destroyed = true;
        }

        // ---- messages ----
        static MethodInfo[] Methods(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out MethodInfo[] r)) return r;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
                        list.Add(m);
            return methodCache[(type, name)] = list.ToArray();
        }

        static void Message(MonoBehaviour b, string name) { CallMethod(b, name, null, true, out bool _); }

        // Calls a message method (no parameter, or one that gets arg); an IEnumerator result becomes a coroutine if asked.
        internal static object CallMethod(MonoBehaviour b, string name, object arg, bool noArgOnly, out bool found, bool asCoroutine = true)
        {
            found = false;
            MethodInfo pick = null;
            foreach (MethodInfo m in Methods(b.GetType(), name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0 && (arg == null || pick == null)) pick = pick ?? m;
                else if (ps.Length == 1 && !noArgOnly && (arg == null ? pick == null : ps[0].ParameterType.IsInstanceOfType(arg))) pick = m;
            }
            if (pick == null) return null;
            found = true;
            object[] args = null;
            if (pick.GetParameters().Length == 1)
            {
                Type pt = pick.GetParameters()[0].ParameterType;
                args = new[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
            }
            try
            {
                object r = pick.Invoke(b, args);
                if (asCoroutine && r is IEnumerator e) StartCoroutine(b, e);
                return r;
            }
            catch (TargetInvocationException ex) { LogException(ex.InnerException ?? ex); }
            catch (ArgumentException ex) { LogException(ex); }
            return null;
        }

        internal static void LogException(Exception e)
        {
            string where = e.StackTrace == null ? "" : " " + e.StackTrace.Split('\n')[0].Trim();
            Console.Out.WriteLine("[error] " + e.GetType().Name + ": " + e.Message + where);
            LogMessage?.Invoke(e.ToString(), LogType.Exception);
        }

        internal static void Send(GameObject g, string name, object arg, SendMessageOptions opts, bool broadcast)
        {
            bool any = false;
            foreach (GameObject target in broadcast ? AllUnder(g) : new List<GameObject> { g })
                foreach (Component c in target.components.ToArray())
                    if (c is MonoBehaviour b && !b.destroyed)
                    {
                        CallMethod(b, name, arg, false, out bool found);
                        any |= found;
                    }
            if (!any && opts == SendMessageOptions.RequireReceiver) Log("SendMessage " + name + " has no receiver!", LogType.Error);
        }

        static List<GameObject> AllUnder(GameObject g)
        {
            List<GameObject> r = new List<GameObject>();
            if (!g.activeInHierarchy) return r;
            r.Add(g);
            foreach (Transform t in g.transform.children.ToArray()) r.AddRange(AllUnder(t.gameObject));
            return r;
        }

        // ---- coroutines and Invoke ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (owner.destroyed || owner.go.isAsset || !owner.go.activeInHierarchy)
            {
                Log("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!", LogType.Warning);
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Resume(c);
            return c;
        }

        static void Resume(Coroutine c)
        {
            while (true)
            {
                bool more;
                try { more = c.routine.MoveNext(); }
                catch (Exception e) { LogException(e); more = false; }
                if (c.done) return;
                if (!more)
                {
                    c.done = true;
                    coroutines.Remove(c);
                    foreach (Coroutine w2 in coroutines.ToArray()) if (w2.wait == (object)c && !w2.done) Resume(w2);
                    return;
                }
                object w = c.routine.Current;
                if (w is IEnumerator inner) w = StartCoroutine(c.owner, inner);
                if (w is Coroutine co && co.done) continue;
                c.wait = w;
                c.waitFrame = w is WaitForEndOfFrame ? 0 : Time.frameCount;
                if (w is WaitForSeconds ws) c.waitUntil = Time.now + ws.seconds;
                return;
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.owner == (object)owner && match(c)) { c.done = true; coroutines.Remove(c); }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            invokes.Add(new Timer { owner = owner, method = method, due = Time.now + time, rate = rate, frame = Time.frameCount });
        }

        // ---- Instantiate: clones as Unity serializes ----
        internal static Object Clone(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (!(original is GameObject) && !(original is Component))
            {
                // This is a shallow member copy, so lists and nested serializable objects stay
                // shared with the original, and non-serialized fields are copied too. Unity's
                // Instantiate instead makes an independent copy of the serialized data only.
                Object o = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                o.objName = original.objName + "(Clone)";
                return o;
            }
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> pairs = new List<Component>();
            deferDepth++;
            GameObject root;
            try
            {
                root = CloneTree(src, null, map, pairs);
                root.name = src.name + "(Clone)";
                foreach (Component c in pairs) CopyFields(c, (Component)map[c], map);
            }
            finally { deferDepth--; }
            Refresh(root);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<Component> pairs)
        {
            GameObject g = new GameObject(src.name) { tag = src.tag, isStatic = src.isStatic, self = src.self };
            Transform st = src.transform, t = g.transform;
            t.lpos = st.lpos; t.lrot = st.lrot; t.lscale = st.lscale;
            t.parentT = parent;
            if (parent != null) parent.children.Add(t);
            map[src] = g; map[st] = t;
            foreach (Component c in src.components.ToArray())
            {
                if (c is Transform) continue;
                map[c] = Attach(g, (Component)Activator.CreateInstance(c.GetType(), true));
                pairs.Add(c);
            }
            foreach (Transform ch in st.children.ToArray()) CloneTree(ch.gameObject, t, map, pairs);
            return g;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || !Serializable(f.FieldType, true)) continue;
                    f.SetValue(dst, Convert(f.GetValue(src), f.FieldType, map));
                }
        }

        static bool Serializable(Type t, bool allowCollections)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return true;
            if (t.IsArray) return allowCollections && t.GetArrayRank() == 1 && Serializable(t.GetElementType(), false);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return allowCollections && Serializable(t.GetGenericArguments()[0], false);
            return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericType
                && t.Assembly != typeof(object).Assembly && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        static object Convert(object v, Type t, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || (t.IsValueType && t.Assembly == typeof(Object).Assembly)) return v;
            if (t.IsArray)
            {
                Array a = (Array)v, r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(Convert(a.GetValue(i), t.GetElementType(), map), i);
                return r;
            }
            if (v is IList list)
            {
                IList r = (IList)Activator.CreateInstance(t);
                foreach (object x in list) r.Add(Convert(x, t.GetGenericArguments()[0], map));
                return r;
            }
            object copy = Activator.CreateInstance(v.GetType(), true);
            CopyFields(v, copy, map);
            return copy;
        }
    }
}
