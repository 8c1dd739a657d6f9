// Stand-in for the Unity player loop: the one host-facing class of the plain stand-in engine. The
// host registers scene builders and runs frames; everything else here is the engine's own wiring.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> allComponents = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static HashSet<(Collider2D body, Collider2D trigger)> touching = new HashSet<(Collider2D, Collider2D)>();
        internal static string pendingScene;
        internal static string dataPath = ".";
        internal static double time;
        static long frame;

        /// <summary>Set by Application.Quit; the host stops when it is set.</summary>
        public static bool QuitRequested { get; set; }

        /// <summary>Application.persistentDataPath; the folder is created.</summary>
        public static string DataPath
        {
            get => dataPath;
            set
            {
                Directory.CreateDirectory(value);
                dataPath = value;
            }
        }

        public static void RegisterScene(string name, Action builder) => scenes[name] = builder;

        /// <summary>Input.GetKeyDown(key) is true in the next frame.</summary>
        public static void PressKey(KeyCode key) => keys.Add(key);

        /// <summary>Runs one frame of the given length in game seconds.</summary>
        public static void Frame(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime;
            time += deltaTime;

            bool any;
            do
            {
                any = false;
                foreach (var c in allComponents.ToArray())
                {
                    if (c.started || !c.awoken || !IsLive(c)) continue;
                    c.started = any = true;
                    Send(c, "Start");
                }
            } while (any);

            foreach (var c in allComponents.ToArray())
                if (c.started && IsLive(c)) Send(c, "Update");

            foreach (var co in coroutines.ToArray())
            {
                if (co.stopped || co.done || co.lastFrame == frame || co.resumeAt > time + 1e-6) continue;
                Step(co);
            }
            coroutines.RemoveAll(co => co.stopped || co.done);

            foreach (var c in allComponents.ToArray())
                if (c.started && IsLive(c)) Send(c, "LateUpdate");

            // Unlike Unity's physics, a body only moves by its velocity, once per frame after
            // LateUpdate, with no gravity and no collision response.
            foreach (var rb in allComponents.OfType<Rigidbody2D>().Where(IsLive).ToArray())
                rb.transform.position += (Vector3)(rb.velocity * deltaTime);

            CheckTriggers();

            foreach (var o in pendingDestroy.ToArray())
            {
                if (o is GameObject go) DestroyNow(go);
                else DestroyComponent((Component)o);
            }
            pendingDestroy.Clear();
            keys.Clear();

            if (pendingScene != null)
            {
                var scene = pendingScene;
                pendingScene = null;
                foreach (var root in objects.Where(o => o.transform.parent == null).ToArray())
                    DestroyNow(root);
                touching.Clear();
                // A name never passed to RegisterScene throws here, after the old scene's objects
                // are already destroyed; Unity instead logs that the scene cannot be loaded and
                // keeps the current one.
                scenes[scene]();
            }
        }

        internal static bool IsLive(Component c)
        {
            return !c.destroyed && c.go.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
        }

        static void CheckTriggers()
        {
            var cols = allComponents.OfType<Collider2D>().Where(IsLive).ToList();
            var now = new HashSet<(Collider2D body, Collider2D trigger)>();
            // Unity tests overlap using each collider's real shape and offset. Here every collider
            // counts as a circle of its radius around its transform position, and only colliders
            // whose object has a Rigidbody2D are tested against triggers.
            foreach (var body in cols.Where(c => c.GetComponent<Rigidbody2D>() != null))
            {
                foreach (var trigger in cols)
                {
                    if (!trigger.isTrigger || trigger.go == body.go) continue;
                    Vector2 d = body.transform.position - trigger.transform.position;
                    if (d.magnitude <= body.radius + trigger.radius) now.Add((body, trigger));
                }
            }
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToArray())
            {
                SendToObject(pair.trigger.go, "OnTriggerExit2D", pair.body);
                SendToObject(pair.body.go, "OnTriggerExit2D", pair.trigger);
            }
            var old = touching;
            touching = now;
            foreach (var pair in now.Where(p => !old.Contains(p)).ToArray())
            {
                SendToObject(pair.trigger.go, "OnTriggerEnter2D", pair.body);
                SendToObject(pair.body.go, "OnTriggerEnter2D", pair.trigger);
            }
        }

        static void SendToObject(GameObject go, string name, object arg)
        {
            if (go.destroyed) return;
            foreach (var c in go.components.ToArray())
                Send(c, name, arg);
        }

        internal static void LoadScene(string name)
        {
            Console.WriteLine("[scene] " + name);
            pendingScene = name;
        }

        /// <summary>Runs Awake (once) and OnEnable for a component that has become active.</summary>
        internal static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            if (!c.destroyed && c.go.activeInHierarchy && (!(c is Behaviour b) || b.enabled)) Send(c, "OnEnable");
        }

        internal static void HierarchyChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            foreach (var o in Subtree(go))
            {
                if (!o.activeSelf) continue;
                foreach (var c in o.components.ToArray())
                {
                    if (c.destroyed || c is Transform) continue;
                    if (now && o.activeInHierarchy) Wake(c);
                    else if (!now && c.awoken)
                    {
                        if (!(c is Behaviour b) || b.enabled) Send(c, "OnDisable");
                        StopCoroutines(c);
                    }
                }
            }
        }

        static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToArray())
            {
                if (!child.gameObject.activeSelf) continue;
                foreach (var o in Subtree(child.gameObject)) yield return o;
            }
        }

        static void StopCoroutines(Component c)
        {
            foreach (var co in coroutines)
                if (co.owner == (object)c) co.stopped = true;
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            if (go.activeInHierarchy) go.SetActive(false);
            var all = new List<GameObject>();
            Collect(go, all);
            foreach (var o in all)
                foreach (var c in o.components.ToArray())
                    if (c.awoken) Send(c, "OnDestroy");
            foreach (var o in all)
            {
                foreach (var c in o.components)
                {
                    c.destroyed = true;
                    allComponents.Remove(c);
                    StopCoroutines(c);
                }
                o.destroyed = true;
                objects.Remove(o);
            }
            go.transform.parent?.children.Remove(go.transform);
        }

        static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (var child in go.transform.children) Collect(child.gameObject, all);
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c.awoken && c.go.activeInHierarchy && (!(c is Behaviour b) || b.enabled)) Send(c, "OnDisable");
            if (c.awoken) Send(c, "OnDestroy");
            c.destroyed = true;
            c.go.components.Remove(c);
            allComponents.Remove(c);
            StopCoroutines(c);
        }

        /// <summary>Finds a message on the most-derived class first, private ones included.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int parameters = 0)
        {
            if (!messages.TryGetValue(type, out var byName)) messages[type] = byName = new Dictionary<string, MethodInfo>();
            var key = name + "/" + parameters;
            if (byName.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            return byName[key] = found;
        }

        internal static void Send(Component c, string name, params object[] args)
        {
            var m = FindMethod(c.GetType(), name, args.Length);
            if (m == null) return;
            try
            {
                m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
        }

        static void LogException(Exception e)
        {
            var at = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
            Debug.LogError(e.GetType().Name + ": " + e.Message + " " + at);
        }

        /// <summary>Runs the coroutine up to its first yield; one that ends there gives null, as in Unity.</summary>
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(co);
            Step(co);
            return co.done || co.stopped ? null : co;
        }

        static void Step(Coroutine co)
        {
            co.lastFrame = frame;
            try
            {
                if (!co.routine.MoveNext())
                {
                    co.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                co.done = true;
                LogException(e);
                return;
            }
            // Only WaitForSeconds delays the coroutine here. Any other yielded value, such as a
            // nested Coroutine or WaitForEndOfFrame, resumes it in the next frame's coroutine
            // pass, whereas Unity waits for the nested coroutine to finish or for the end of the
            // frame.
            co.resumeAt = co.routine.Current is WaitForSeconds w ? time + w.seconds : 0;
        }

        /// <summary>Gives a new component Unity's serialized-field defaults.</summary>
        internal static void FillSerialized(object o, int depth)
        {
            for (var t = o.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || f.GetValue(o) != null) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    var ft = f.FieldType;
                    object value = null;
                    if (ft == typeof(string)) value = "";
                    else if (ft.IsArray) value = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(ft);
                    else if (typeof(Events.UnityEventBase).IsAssignableFrom(ft) || ft == typeof(AnimationCurve)) value = Activator.CreateInstance(ft);
                    else if (depth < 3 && ft.IsClass && !ft.IsAbstract && !ft.IsGenericType && ft.IsDefined(typeof(SerializableAttribute), false)
                        && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft)
                        && !(ft.Namespace ?? "").StartsWith("System") && ft.GetConstructor(Type.EmptyTypes) != null)
                    {
                        value = Activator.CreateInstance(ft);
                        FillSerialized(value, depth + 1);
                    }
                    if (value != null) f.SetValue(o, value);
                }
            }
        }

        /// <summary>Copies a GameObject with its children and components, inactive until the caller activates it.</summary>
        internal static GameObject Copy(GameObject original, Transform parent)
        {
            var rect = original.transform as RectTransform;
            // Unlike Unity's Instantiate, the copy keeps the original's name with no (Clone)
            // suffix, and the original's rotation is not copied.
            var copy = rect != null ? new GameObject(original.name, typeof(RectTransform)) : new GameObject(original.name);
            copy.SetActive(false);
            copy.tag = original.tag;
            if (parent != null) copy.transform.SetParent(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            if (rect != null) ((RectTransform)copy.transform).sizeDelta = rect.sizeDelta;
            foreach (var c in original.components)
            {
                if (c is Transform || c.destroyed) continue;
                // Every non-readonly field, private and non-serialized ones included, is assigned
                // as is, so lists, arrays and nested objects are shared with the original and
                // references into the original's hierarchy still point there; Unity's Instantiate
                // copies only serialized fields, duplicates their data and remaps such references
                // to the clones.
                var cc = (Component)Activator.CreateInstance(c.GetType());
                for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                        if (!f.IsInitOnly) f.SetValue(cc, f.GetValue(c));
                cc.go = copy;
                copy.components.Add(cc);
                allComponents.Add(cc);
            }
            foreach (var child in original.transform.children)
                Copy(child.gameObject, copy.transform);
            if (parent != null) copy.SetActive(original.activeSelf);
            return copy;
        }
    }
}
