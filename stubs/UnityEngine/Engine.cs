// The host side of the engine stand-in (not part of Unity's API): runs frames, resets the program
// between runs, and holds the asset table that Resources reads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static bool inFrame, atEndOfFrame;

        /// <summary>Every Debug.Log* line of this run, as "Log: ...", "Warning: ...", "Error: ...".</summary>
        public static readonly List<string> logs = new List<string>();
        /// <summary>Exceptions thrown by game code called from the engine (logged, as Unity does, and kept here).</summary>
        public static readonly List<Exception> exceptions = new List<Exception>();
        /// <summary>What the player's online services keep (a plug-in stand-in's saved games): it outlives a device,
        /// so Reset with a save folder keeps it and only a new player's Reset empties it.</summary>
        public static readonly Dictionary<string, object> server = new Dictionary<string, object>();

        /// <summary>Runs frames: Start, Update, coroutines, LateUpdate, end of frame, destruction.</summary>
        public static void Step(int frames = 1)
        {
            for (int f = 0; f < frames; f++)
            {
                inFrame = true;
                try
                {
                    FlushDestroyQueue(); // what was destroyed between frames goes before the frame starts
                    Time.Advance();
                    RunStarts();
                    ForEachBehaviour("Update");
                    RunCoroutines(false);
                    ForEachBehaviour("LateUpdate");
                    atEndOfFrame = true;
                    RunCoroutines(true);
                    atEndOfFrame = false;
                    FlushDestroyQueue();
                }
                finally { inFrame = false; atEndOfFrame = false; }
            }
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                bool any = false;
                foreach (var go in scene.ToArray())
                    foreach (var c in go.components.ToArray())
                        if (c is MonoBehaviour mb && !mb.started && !mb.destroyed && mb.awoken && mb.isActiveAndEnabled)
                        {
                            mb.started = any = true;
                            var m = FindMethod(mb.GetType(), "Start", 0);
                            if (m == null) continue;
                            var r = Call(mb, m, null) as IEnumerator;
                            if (r != null) mb.StartCoroutine(r);
                        }
                if (!any) return;
            }
        }

        static void ForEachBehaviour(string message)
        {
            foreach (var go in scene.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour mb && mb.started && !mb.destroyed && mb.isActiveAndEnabled) Send(mb, message);
            }
        }

        internal static void Register(GameObject go) { scene.Add(go); }
        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (var go in scene.ToArray()) if (!go.destroyed && !go.isAsset) yield return go;
        }

        internal static void MakeAsset(GameObject go)
        {
            go.isAsset = true;
            scene.Remove(go);
            foreach (var c in go.transform.children) MakeAsset(c.gameObject);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb && c.gameObject.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabledValue && !mb.onEnableSent && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.onEnableSent = true;
                Send(mb, "OnEnable");
            }
        }

        static void Sleep(MonoBehaviour mb)
        {
            if (!mb.onEnableSent) return;
            mb.onEnableSent = false;
            Send(mb, "OnDisable");
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.awoken || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabledValue) Wake(mb); else Sleep(mb);
        }

        /// <summary>After a change of activeSelf or parent: wakes or puts to sleep the object's subtree.
        /// An instantiated hierarchy wakes from its leaves up, so that a parent's Awake finds its children awake.</summary>
        internal static void ActiveChanged(GameObject go, bool was, bool leavesFirst = false)
        {
            bool now = go.activeInHierarchy;
            if (was == now) return;
            if (now) Activate(go, leavesFirst); else Deactivate(go);
        }

        static void Activate(GameObject go, bool leavesFirst)
        {
            if (!go.activeInHierarchy) return;
            if (leavesFirst) foreach (var child in go.transform.children.ToArray()) Activate(child.gameObject, true);
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed) Wake(mb);
                else if (c is ParticleSystem ps) ps.Restart();
            }
            if (!leavesFirst) foreach (var child in go.transform.children.ToArray()) Activate(child.gameObject, false);
        }

        static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) { Sleep(mb); StopCoroutines(mb); }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelfValue) Deactivate(child.gameObject);
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        static void FlushDestroyQueue()
        {
            while (destroyQueue.Count > 0)
            {
                var batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (var o in batch) if (!o.destroyed) DestroyNow(o);
            }
            scene.RemoveAll(g => g.destroyed);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                DestroyTree(go);
                var p = go.transform.m_parent;
                if ((object)p != null) p.children.Remove(go.transform);
                if (!inFrame) scene.RemoveAll(g => g.destroyed);
            }
            else if (obj is Transform)
                Debug.LogError("Destroying the transform component is not allowed.");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    Sleep(mb);
                    StopCoroutines(mb);
                    if (mb.awoken) Send(mb, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb);
                    if (mb.awoken) Send(mb, "OnDestroy");
                }
                c.destroyed = true;
            }
            foreach (var child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in coroutines) if (co.owner == (object)owner) co.done = true;
        }

        /// <summary>Runs a coroutine to its next yield and notes what it waits for.</summary>
        static void Advance(Coroutine co)
        {
            co.endOfFrame = false; co.waitFor = null;
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); more = false; co.stack.Clear(); }
                if (!more)
                {
                    if (co.stack.Count > 0) co.stack.Pop();
                    if (co.stack.Count == 0) Finish(co);
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.resumeFrame = Time.frameCount + 1;
                if (y is Coroutine other) { if (!other.done) co.waitFor = other; }
                else if (y is WaitForEndOfFrame)
                {
                    co.endOfFrame = true;
                    co.resumeFrame = inFrame && !atEndOfFrame ? Time.frameCount : Time.frameCount + 1;
                }
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            foreach (var waiting in coroutines.ToArray())
                if (waiting.waitFor == co && !waiting.done) Advance(waiting);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done || co.endOfFrame != endOfFrame || co.waitFor != null) continue;
                if (co.owner == null) { co.done = true; continue; }
                if (Time.frameCount < co.resumeFrame) continue;
                Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        /// <summary>The most derived method of that name and parameter count, of any visibility.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (methods.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == args && !m.IsGenericMethodDefinition) { found = m; break; }
            return methods[key] = found;
        }

        /// <summary>The receiver of a message, as Unity finds it: the most derived method of the name that takes
        /// no parameter, or one when a value is sent.</summary>
        internal static MethodInfo FindMessage(Type type, string name, bool withValue)
        {
            for (var t = type; t != null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    int n = m.GetParameters().Length;
                    if (m.Name == name && !m.IsGenericMethodDefinition && (n == 0 || (withValue && n == 1))) return m;
                }
            return null;
        }

        static void Send(MonoBehaviour mb, string message)
        {
            var m = FindMethod(mb.GetType(), message, 0);
            if (m != null) Call(mb, m, null);
        }

        /// <summary>Calls game code; an exception is logged and kept, and the frame goes on, as in Unity.</summary>
        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            return null;
        }

        internal static void Report(Exception e)
        {
            exceptions.Add(e);
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        /// <summary>Registers what Resources.Load(path) returns. A GameObject becomes an asset (a prefab that never runs).</summary>
        public static void AddResource(string path, Object asset)
        {
            if (asset is GameObject go) MakeAsset(go.transform.root.gameObject);
            resources[path] = asset;
        }

        /// <summary>
        /// Registers a prefab with the named components. A path that extends an earlier prefab's path adds a
        /// child (by name) under it. Returns the (asset) object.
        /// </summary>
        public static GameObject AddPrefab(string path, params Type[] components)
        {
            GameObject go = null;
            int slash = path.LastIndexOf('/');
            for (int cut = slash; cut > 0 && go == null; cut = path.LastIndexOf('/', cut - 1))
            {
                if (!resources.TryGetValue(path.Substring(0, cut), out var root) || !(root is GameObject rootGo)) continue;
                var t = rootGo.transform;
                foreach (var part in path.Substring(cut + 1).Split('/'))
                {
                    var next = t.Find(part);
                    if ((object)next == null) { next = new GameObject(part).transform; next.SetParent(t, false); }
                    t = next;
                }
                go = t.gameObject;
            }
            if (go == null)
            {
                if (!resources.TryGetValue(path, out var existing) || !(existing is GameObject eg))
                {
                    eg = new GameObject(path.Substring(slash + 1));
                    AddResource(path, eg);
                }
                go = eg;
            }
            foreach (var type in components) if (go.GetComponent(type) == null) go.AddComponent(type);
            return go;
        }

        /// <summary>
        /// Reads an asset table: one line per object, "Path/Of/Prefab = ComponentType, ComponentType", '#' comments.
        /// Component types are found by simple class name in the game's assembly.
        /// </summary>
        public static void LoadAssetTable(string file)
        {
            foreach (var raw in File.ReadAllLines(file))
            {
                var line = raw.Split('#')[0].Trim();
                if (line.Length == 0) continue;
                var parts = line.Split('=');
                var types = new List<Type>();
                if (parts.Length > 1)
                    foreach (var n in parts[1].Split(','))
                    {
                        var name = n.Trim();
                        if (name.Length == 0) continue;
                        var type = FindType(name);
                        if (type == null) throw new InvalidDataException(file + ": no component type " + name);
                        types.Add(type);
                    }
                AddPrefab(parts[0].Trim(), types.ToArray());
            }
        }

        static Type FindType(string name)
        {
            foreach (var t in typeof(Engine).Assembly.GetTypes())
                if (t.Name == name && typeof(Component).IsAssignableFrom(t)) return t;
            return null;
        }

        static string newPlayerPath;

        /// <summary>
        /// Quits the program and starts it again: PlayerPrefs are saved (as on quit), every object is gone,
        /// the resource table is empty, time and Random start over, and the static fields of every type of the
        /// game's assembly are set back by re-running their initializers. Application.persistentDataPath
        /// becomes dataPath, or a new empty folder (a new player) when null; PlayerPrefs reload from it.
        /// </summary>
        public static void Reset(string dataPath = null)
        {
            PlayerPrefs.Save();
            foreach (var go in scene) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            foreach (var r in resources.Values) if (r is GameObject go) DestroyTree(go);
            scene.Clear(); destroyQueue.Clear(); coroutines.Clear(); resources.Clear();
            logs.Clear(); exceptions.Clear();
            inFrame = atEndOfFrame = false;
            ResetStatics();
            if (dataPath == null)
            {
                // A new player's folder replaces the last one made here, so they don't pile up.
                if (newPlayerPath != null && Directory.Exists(newPlayerPath)) Directory.Delete(newPlayerPath, true);
                server.Clear();
                dataPath = newPlayerPath = Path.Combine(Path.GetTempPath(), "game-player-" + Guid.NewGuid().ToString("N"));
            }
            Directory.CreateDirectory(dataPath);
            Application.persistentDataPath = dataPath;
            PlayerPrefs.Load();
        }

        static void ResetStatics()
        {
            const BindingFlags all = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            var types = new List<Type>();
            foreach (var t in typeof(Engine).Assembly.GetTypes())
            {
                if (t == typeof(Engine) || t.IsGenericTypeDefinition || t.IsDefined(typeof(CompilerGeneratedAttribute), false)) continue;
                if (t.DeclaringType != null && t.DeclaringType.IsDefined(typeof(CompilerGeneratedAttribute), false)) continue;
                types.Add(t);
                foreach (var f in t.GetFields(all))
                    if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            }
            foreach (var t in types)
            {
                if (t.TypeInitializer == null) continue;
                // Reflection will not run a type initializer twice; a call from emitted code does.
                var rerun = new DynamicMethod("rerun", null, Type.EmptyTypes, t.Module, true);
                var il = rerun.GetILGenerator();
                il.Emit(OpCodes.Call, t.TypeInitializer);
                il.Emit(OpCodes.Ret);
                try { ((Action)rerun.CreateDelegate(typeof(Action)))(); }
                catch (Exception e) { Report(e); }
            }
        }
    }
}
