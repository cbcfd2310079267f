// Stand-in for the game engine's player loop: scenes, prefabs, lifecycle callbacks found by name,
// coroutines, Invoke, Destroy, Instantiate, 2D triggers, touches and clicks, with a fixed frame
// step. The host program drives it; nothing here is game logic.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal object waiting;
        internal float resumeAt;
        internal int frame;
        internal bool done;
    }

    public static class Engine
    {
        public const float FrameStep = 1f / 60f;
        /// <summary>Where Debug.Log, OpenURL and the stand-ins write.</summary>
        public static Action<string> Log = Console.WriteLine;
        /// <summary>Exceptions thrown by script callbacks, as logged.</summary>
        public static List<string> Errors = new List<string>();

        internal static List<GameObject> roots = new List<GameObject>();
        internal static int building;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static List<(Object obj, float at)> destroys = new List<(Object, float)>();
        static HashSet<(Collider2D, Collider2D)> overlaps = new HashSet<(Collider2D, Collider2D)>();
        static string pendingScene;
        static int frame;
        internal static Touch? touch;

        public static void Reset()
        {
            roots.Clear();
            scenes.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            overlaps.Clear();
            Errors.Clear();
            Resources.Clear();
            EasyMobile.GameServiceManager.Reset();
            Purchasing.UnityPurchasing.PaymentsAccepted = false;
            pendingScene = null;
            touch = null;
            building = 0;
            Time.time = 0;
            Time.timeScale = 1;
            Time.deltaTime = 0;
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Unloads the current scene, builds the named one, then wakes its active objects.</summary>
        public static void LoadScene(string name)
        {
            foreach (var root in roots.ToList())
                DestroyNow(root);
            roots.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            overlaps.Clear();
            building++;
            try { scenes[name](); }
            finally { building--; }
            foreach (var root in roots.ToList())
                if (root.activeInHierarchy) Activate(root);
        }

        /// <summary>Takes a built object out of the scene: it is kept as a prefab and never runs.</summary>
        public static GameObject Prefab(GameObject root)
        {
            roots.Remove(root);
            foreach (var g in Tree(root)) g.isPrefab = true;
            return root;
        }

        public static IEnumerable<GameObject> SceneObjects() => roots.ToList().SelectMany(Tree);

        static IEnumerable<GameObject> Tree(GameObject g) =>
            new[] { g }.Concat(g.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));

        public static void Run(float seconds)
        {
            for (int i = 0, n = (int)Math.Round(seconds / FrameStep); i < n; i++) Step();
        }

        /// <summary>Sets the touch and runs one frame; the touch then stays, stationary, until an Ended one.</summary>
        public static void Touch(TouchPhase phase, Vector2 pixels)
        {
            touch = new Touch { position = pixels, phase = phase };
            Step();
            touch = phase == TouchPhase.Ended ? (Touch?)null : new Touch { position = pixels, phase = TouchPhase.Stationary };
        }

        /// <summary>Pointer down and up to the object's handlers, then onClick of an enabled, interactable, active button.</summary>
        public static bool Click(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return false;
            var data = new PointerEventData();
            foreach (var h in go.components.OfType<IPointerDownHandler>().ToList()) Guard(() => h.OnPointerDown(data));
            foreach (var h in go.components.OfType<IPointerUpHandler>().ToList()) Guard(() => h.OnPointerUp(data));
            var button = go.GetComponent<Button>();
            if (button == null || !button.enabled || !button.interactable || !go.activeInHierarchy) return false;
            button.onClick.Invoke();
            return true;
        }

        public static void Step()
        {
            frame++;
            // Every frame lasts exactly one sixtieth of a second times the time scale, whereas
            // Unity measures each frame's real duration.
            Time.deltaTime = FrameStep * Time.timeScale;
            Time.time += Time.deltaTime;
            var objects = SceneObjects().Where(g => g.activeInHierarchy).ToList();
            var behaviours = objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.awoken).ToList();
            foreach (var b in behaviours.Where(b => !b.started && b.enabled && b.gameObject.activeInHierarchy))
            {
                b.started = true;
                Call(b, "Start");
            }
            Triggers(objects);
            foreach (var b in behaviours.Where(b => b.started && b.enabled && b.gameObject.activeInHierarchy))
                Call(b, "Update");
            foreach (var c in objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList())
                if (!(c is Behaviour b) || b.enabled) c.Tick(Time.deltaTime);
            foreach (var i in invokes.Where(i => i.at <= Time.time + 1e-5f).ToList())
            {
                invokes.Remove(i);
                if (i.owner) Call(i.owner, i.method);
            }
            foreach (var c in coroutines.ToList())
            {
                if (c.done || c.frame == frame) continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                // Only WaitForSeconds and WaitWhile make a coroutine wait; anything else, a
                // yielded nested coroutine or enumerator included, resumes it next frame, whereas
                // Unity waits for a nested one to finish.
                bool ready = c.waiting is WaitForSeconds ? Time.time >= c.resumeAt - 1e-5f
                    : c.waiting is WaitWhile w ? !w.predicate() : true;
                if (ready) Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
            foreach (var d in destroys.Where(d => d.at <= Time.time + 1e-5f).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
            if (pendingScene != null)
            {
                var name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        static void Triggers(List<GameObject> objects)
        {
            var colliders = objects.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<BoxCollider2D>()).Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            // Any two enabled box colliders that overlap raise OnTriggerEnter2D, whether or not
            // either is a trigger, with no rigidbody needed and no exit or stay messages; Unity
            // needs a trigger and a Rigidbody2D and also sends exit and stay.
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (colliders[i].Overlaps(colliders[j]))
                        now.Add(colliders[i].id < colliders[j].id ? (colliders[i], colliders[j]) : (colliders[j], colliders[i]));
            foreach (var (a, b) in now.Where(p => !overlaps.Contains(p)).ToList())
            {
                foreach (var s in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(s, "OnTriggerEnter2D", b);
                foreach (var s in b.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(s, "OnTriggerEnter2D", a);
            }
            overlaps = now;
        }

        internal static void LoadSceneLater(string name) => pendingScene = name;

        // ---- lifecycle

        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            if (!wasActive && go.activeInHierarchy && building == 0) Activate(go);
        }

        static void Activate(GameObject go)
        {
            foreach (var c in go.components.ToList()) Awaken(c);
            foreach (var child in go.transform.children.ToList())
                if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
        }

        internal static void Awaken(Component c)
        {
            if (!(c is Behaviour b) || c.destroyed) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && !c.destroyed) Call(b, "OnEnable");
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameters = -1)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && (parameters < 0 || m.GetParameters().Length == parameters))
                        return m;
            return null;
        }

        /// <summary>Calls a script's callback by name, if it has one; an exception is logged and the frame goes on.</summary>
        internal static void Call(Behaviour target, string method, params object[] args)
        {
            if (!(target is MonoBehaviour)) return;
            var m = FindMethod(target.GetType(), method, args.Length);
            if (m != null) Guard(() => m.Invoke(target, args.Length == 0 ? null : args));
        }

        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                var line = e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
                Errors.Add(line);
                Log("Exception: " + line);
            }
        }

        // ---- coroutines and Invoke

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            c.frame = frame;
            bool more = false;
            Guard(() => more = c.routine.MoveNext());
            if (!more || c.done) { c.done = true; return; }
            c.waiting = c.routine.Current;
            if (c.waiting is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines.Where(c => c.owner == (object)owner && which(c))) c.done = true;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay) => invokes.Add((owner, method, Time.time + delay));

        // ---- Destroy and Instantiate

        internal static void Destroy(Object obj, float delay)
        {
            if (obj) destroys.Add((obj, Time.time + delay));
        }

        static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                var tree = Tree(go).ToList();
                // Only OnDestroy is sent, with no OnDisable first, which Unity sends to enabled
                // behaviours of an active object before destroying it.
                foreach (var g in tree)
                    foreach (var b in g.components.OfType<Behaviour>().Where(b => b.awoken).ToList())
                        Call(b, "OnDestroy");
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                roots.Remove(go);
                foreach (var g in tree)
                {
                    g.destroyed = true;
                    foreach (var c in g.components) c.destroyed = true;
                }
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is Behaviour b && b.awoken) Call(b, "OnDestroy");
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
        }

        /// <summary>Copies the whole tree of the original; references inside it point at the copies.</summary>
        internal static T Clone<T>(T original, Transform parent, Vector3? position) where T : Object
        {
            var source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            building++;
            GameObject copy;
            try
            {
                copy = CopyTree(source, map);
                foreach (var pair in map.Where(p => p.Key is Component).ToList())
                    CopyFields((Component)pair.Key, (Component)pair.Value, map);
                copy.name = source.name + "(Clone)";
                if (parent != null) copy.transform.SetParent(parent, false);
                if (position.HasValue) copy.transform.position = position.Value;
            }
            finally { building--; }
            if (building == 0 && copy.activeInHierarchy) Activate(copy);
            return original is GameObject ? (T)(Object)copy : (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag };
            if (!source.activeSelf) go.SetActive(false);
            map[source] = go;
            foreach (var c in source.components)
                map[c] = c is Transform ? go.AddComponent(c.GetType()) : Attached(go, c.GetType());
            foreach (var child in source.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static Component Attached(GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            go.Attach(c);
            return c;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = f.IsPublic || t.Assembly == typeof(Object).Assembly || f.IsDefined(typeof(SerializeField));
                    if (serialized && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly)
                        f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o: return map.TryGetValue(o, out var copy) ? copy : o;
                case Events.UnityEvent e: return e.Copy();
                case Array a:
                    var array = (Array)a.Clone();
                    for (int i = 0; i < array.Length; i++) array.SetValue(Remap(array.GetValue(i), map), i);
                    return array;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) newList.Add(Remap(item, map));
                    return newList;
                // Other class instances, such as dictionaries or serializable plain classes, are
                // shared with the original; Unity leaves unserialized fields at their initial
                // values and deep-copies serializable classes.
                default: return value;
            }
        }
    }
}
