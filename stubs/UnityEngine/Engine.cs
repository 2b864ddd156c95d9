// Engine stand-in (not Unity): the player loop. The host builds each scene through SceneBuilder and
// runs frames; the engine calls the scripts' Awake, OnEnable, Start, Update, LateUpdate, OnGUI and
// OnDrawGizmos in Unity's order, steps coroutines and physics, and prints its events through Output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool building;
        internal static int pendingLevel = -1;
        public static int frame { get; private set; }

        /// <summary>Builds scene N, as Unity's scene file would hold it.</summary>
        public static Action<int> SceneBuilder = n => { };
        /// <summary>Where the events go, one line each: scene, url, quit, log, sound, android.</summary>
        public static Action<string> Output = Console.WriteLine;
        public static int loadedLevel { get; private set; } = -1;
        public static bool quitRequested { get; internal set; }
        /// <summary>The active scene objects that are not hidden, parents first.</summary>
        public static IEnumerable<GameObject> SceneObjects => objects.Where(g => g.activeInHierarchy && g.hideFlags == HideFlags.None);

        /// <summary>Back to a fresh player: no scene, time 0, no input, settings and preferences reread.</summary>
        public static void Reset()
        {
            Clear();
            frame = 0;
            loadedLevel = pendingLevel = -1;
            quitRequested = false;
            Time.Reset();
            Input.Reset();
            GUI.Reset();
            Physics.Reset();
            AudioListener.volume = 1;
            AudioListener.pause = false;
            RenderSettings.Reset();
            PlayerPrefs.Reload();
        }

        static void Clear()
        {
            foreach (var g in objects) g.destroyed = true;
            objects.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
        }

        public static void LoadLevel(int level)
        {
            Clear();
            pendingLevel = -1;
            loadedLevel = level;
            building = true;
            try { SceneBuilder(level); }
            finally { building = false; }
            Output("scene " + level);
            foreach (var g in objects.ToList()) if (g.activeInHierarchy) Wake(g, false);
        }

        /// <summary>Awake (once) and OnEnable for the active behaviours of the object, and of those below it when asked.</summary>
        internal static void Wake(GameObject root, bool tree)
        {
            if (building || root.isAsset) return;
            foreach (var g in tree ? root.Tree().ToList() : new List<GameObject> { root })
                foreach (var c in g.components.ToList())
                {
                    if (!g.activeInHierarchy) break;
                    c.Awaken();
                    if (c is not MonoBehaviour b) continue;
                    if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
                    // OnEnable is called here whether or not the behaviour is enabled; Unity calls
                    // it only for enabled behaviours.
                    if (g.activeInHierarchy) Call(b, "OnEnable");
                }
        }

        /// <summary>The components of type T on active scene objects.</summary>
        internal static List<T> Active<T>() where T : Component => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToList();

        static IEnumerable<MonoBehaviour> Behaviours() => Active<MonoBehaviour>().Where(b => b.enabled).ToList();

        static void Each(string method)
        {
            foreach (var b in Behaviours()) if (b.started && b.gameObject.activeInHierarchy && !b.destroyed) Call(b, method);
        }

        /// <summary>One frame: Start, physics, Update, coroutines, LateUpdate, OnGUI, gizmos, end of frame, destroys, level load.</summary>
        public static void Frame()
        {
            frame++;
            Time.Advance();
            List<MonoBehaviour> fresh;
            while ((fresh = Behaviours().Where(b => !b.started).ToList()).Count > 0)
                foreach (var b in fresh)
                {
                    b.started = true;
                    if (b.gameObject.activeInHierarchy && Call(b, "Start") is IEnumerator e) b.StartCoroutine(e);
                }
            // Physics steps exactly once per frame here, whereas Unity runs physics on a fixed
            // timestep, zero or several times per frame.
            Physics.Step();
            Each("Update");
            StepCoroutines(false);
            Each("LateUpdate");
            if (GUI.click != null)
            {
                // As in Unity, a click is an event of its own: an OnGUI pass answers it, then the pass that draws.
                GUI.BeginPass();
                Each("OnGUI");
                GUI.click = null;
            }
            // This stub runs at most the click pass and one drawing pass. Unity calls OnGUI for a
            // layout event, a repaint event and each input event.
            GUI.BeginPass();
            Each("OnGUI");
            Each("OnDrawGizmos");
            GUI.EndPass();
            StepCoroutines(true);
            foreach (var d in destroyQueue.Where(d => d.time <= Time.time).ToList())
            {
                destroyQueue.Remove(d);
                DestroyNow(d.obj);
            }
            Input.EndFrame();
            if (pendingLevel >= 0) LoadLevel(pendingLevel);
        }

        internal static object Call(MonoBehaviour b, string name, params object[] args)
        {
            var key = (b.GetType(), name);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
            if (m == null) return null;
            try { return m.Invoke(b, args); }
            catch (TargetInvocationException e) { Report(b, name, e.InnerException); return null; }
        }

        static void Report(MonoBehaviour b, string where, Exception e) =>
            Output($"log {e.GetType().Name}: {e.Message} ({b.GetType().Name}.{where})");

        internal static void Step(Coroutine c)
        {
            c.steppedFrame = frame;
            while (c.stack.Count > 0)
            {
                var top = c.stack.Peek();
                try
                {
                    if (!top.MoveNext()) { c.stack.Pop(); continue; }
                }
                catch (Exception e) { Report(c.owner, "coroutine", e); break; }
                if (top.Current is IEnumerator inner) { c.stack.Push(inner); continue; }
                c.wait = top.Current is WaitForSeconds w ? Time.time + w.seconds : top.Current;
                return;
            }
            c.done = true;
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.done || !c.owner || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); continue; }
                bool ready = endOfFrame ? c.wait is WaitForEndOfFrame : c.steppedFrame != frame && c.wait switch
                {
                    null => true,
                    float t => Time.time >= t,
                    WWW www => www.isDone,
                    Coroutine other => other.done,
                    WaitForEndOfFrame => false,
                    _ => true,
                };
                if (ready) Step(c);
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            // A zero delay destroys at once here. Unity defers destruction to the end of the
            // current update loop, so the object stays usable for the rest of that loop.
            if (t <= 0) DestroyNow(obj); else destroyQueue.Add((obj, Time.time + t));
        }

        /// <summary>
        /// Neither OnDisable nor OnDestroy is called here, for components or for objects. Unity
        /// calls both before it destroys an enabled behaviour.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (obj is Component c) { c.gameObject.components.Remove(c); c.destroyed = true; return; }
            var g = (GameObject)obj;
            g.transform.parent = null;
            foreach (var x in g.Tree().ToList())
            {
                x.destroyed = true;
                objects.Remove(x);
            }
        }

        /// <summary>Takes a prefab out of the scene: an asset with no lifecycle, found by nothing.</summary>
        public static void MakeAsset(GameObject prefab)
        {
            foreach (var g in prefab.Tree().ToList())
            {
                g.isAsset = true;
                objects.Remove(g);
            }
        }

        internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = Copy(source, map);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var c in map.Values.OfType<Component>())
                for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(c, mapped);
            if (copy.activeInHierarchy) Wake(copy, true);
            return map[original];
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var g = new GameObject(source.name) { hideFlags = source.hideFlags };
            g.SetActiveQuietly(source.activeSelf);
            map[source] = g;
            map[source.transform] = g.transform;
            g.transform.localPosition = source.transform.localPosition;
            g.transform.localRotation = source.transform.localRotation;
            foreach (var c in source.components.Skip(1))
            {
                var k = c.Clone();
                k.gameObject = g;
                if (k is MonoBehaviour b) b.awoken = b.started = false;
                g.components.Add(k);
                map[c] = k;
            }
            foreach (var child in source.transform.children) Copy(child.gameObject, map).transform.parent = g.transform;
            return g;
        }
    }
}
