// Stand-in for the Unity engine's player loop: the scene's objects, messages found by name,
// activation, coroutines, cloning, destroys and scene loads, one fixed frame at a time.
// The host drives it (RegisterScene, Prefab, Frame, Restart, Quit); the rest of the stand-in calls into it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Unscaled length of one frame.</summary>
        public const float Step = 1f / 60f;

        /// <summary>Layer names of the project settings; the host fills the user layers.</summary>
        public static readonly string[] Layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };

        /// <summary>Runs after the coroutines of each frame with the scaled delta time (the tweens).</summary>
        public static event Action<float> LateStep;

        /// <summary>Raised when the application restarts, so stand-ins drop their static state.</summary>
        public static event Action Restarting;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static string sceneToLoad;
        static int building;

        /// <summary>Stands in for the build settings: the builder that makes the named scene.</summary>
        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Takes a built hierarchy out of the scene as an asset to clone: it gets no messages and is not found.</summary>
        public static GameObject Prefab(GameObject root)
        {
            root.prefab = true;
            objects.Remove(root);
            foreach (Transform child in root.transform.children) Prefab(child.gameObject);
            return root;
        }

        internal static void RequestScene(string name)
        {
            if (scenes.ContainsKey(name)) sceneToLoad = name;
            else Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
        }

        /// <summary>A fresh start of the application: every object gone, time and input reset.</summary>
        public static void Restart()
        {
            foreach (GameObject go in objects.ToArray()) Remove(go);
            objects.Clear();
            toDestroy.Clear();
            sceneToLoad = null;
            Time.Reset();
            Input.Reset();
            Physics2D.Reset();
            Restarting?.Invoke();
        }

        /// <summary>OnApplicationQuit to every object, then the stored values are written.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour b in Behaviours(false)) Send(b, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        /// <summary>Physics, Start, Update, coroutines, tweens, then destroys and a scene load.</summary>
        public static void Frame()
        {
            Time.Advance();
            Input.BeginFrame();
            Physics2D.Simulate(Time.deltaTime);
            if (Input.GetMouseButtonDown(0)) Physics2D.MouseDown(Input.mousePosition);
            foreach (MonoBehaviour b in Behaviours(true))
            {
                if (b.started || !b.live || b.gameObject.destroyed) continue;
                b.started = true;
                if (Send(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
            }
            foreach (MonoBehaviour b in Behaviours(true))
            {
                if (b.started && b.live) Send(b, "Update");
            }
            foreach (MonoBehaviour b in Behaviours(false))
            {
                foreach (Coroutine c in b.routines.ToArray())
                {
                    if (c.Ready(Time.frameCount)) Advance(c, b);
                }
            }
            // This loop sends no FixedUpdate or LateUpdate, unlike Unity, which calls both. Only
            // the LateStep handlers run after the coroutines.
            LateStep?.Invoke(Time.deltaTime);
            EndOfFrame();
        }

        static List<MonoBehaviour> Behaviours(bool enabledOnly)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour b && (b.isEnabled || !enabledOnly)) list.Add(b);
                }
            }
            return list;
        }

        static void EndOfFrame()
        {
            DestroyNow();
            if (sceneToLoad == null) return;
            string name = sceneToLoad;
            sceneToLoad = null;
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && !go.kept) Remove(go);
            }
            building++;
            scenes[name]();
            building--;
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && go.activeSelf) Activate(go);
            }
            DestroyNow();
        }

        static void DestroyNow()
        {
            while (toDestroy.Count > 0)
            {
                Object o = toDestroy[0];
                toDestroy.RemoveAt(0);
                if (o.destroyed) continue;
                if (o is GameObject go)
                {
                    Remove(go);
                }
                else if (o is Component c)
                {
                    if (c is MonoBehaviour b && b.live) Disable(b);
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                }
            }
        }

        /// <summary>
        /// No OnDestroy is sent here or in DestroyNow, whereas Unity sends OnDestroy to each
        /// behaviour that had Awake when it or its object is destroyed.
        /// </summary>
        static void Remove(GameObject go)
        {
            if (go.destroyed) return;
            if (go.activeInHierarchy) Deactivate(go);
            foreach (Transform child in go.transform.children.ToArray()) Remove(child.gameObject);
            go.transform.SetParent(null, false);
            foreach (Component c in go.components) c.destroyed = true;
            go.destroyed = true;
            objects.Remove(go);
        }

        internal static void Destroy(Object o)
        {
            if (o == null) return;
            toDestroy.Add(o);
            if (o is GameObject go) MarkDying(go);
        }

        // Objects waiting for the end of the frame get no Start (as when destroyed in Awake).
        static void MarkDying(GameObject go)
        {
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour b) b.started = true;
            }
            foreach (Transform child in go.transform.children) MarkDying(child.gameObject);
        }

        // ---- activation ----

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.active == value) return;
            bool was = go.activeInHierarchy;
            go.active = value;
            if (building > 0 || go.prefab) return;
            if (!was && go.activeInHierarchy) Activate(go);
            else if (was && !go.activeInHierarchy) Deactivate(go);
        }

        /// <summary>Awake (the first time) on every behaviour that is now active, then OnEnable.</summary>
        internal static void Activate(GameObject root)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            Collect(root, list, true);
            foreach (MonoBehaviour b in list)
            {
                if (b.awoken || !b.gameObject.activeInHierarchy) continue;
                b.awoken = true;
                Send(b, "Awake");
            }
            foreach (MonoBehaviour b in list)
            {
                if (b.live || !b.isEnabled || !b.gameObject.activeInHierarchy) continue;
                b.live = true;
                Send(b, "OnEnable");
            }
        }

        static void Deactivate(GameObject root)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            Collect(root, list, false);
            foreach (MonoBehaviour b in list)
            {
                b.StopAllCoroutines();
                if (b.live) Disable(b);
            }
        }

        static void Disable(MonoBehaviour b)
        {
            b.live = false;
            Send(b, "OnDisable");
        }

        static void Collect(GameObject go, List<MonoBehaviour> list, bool activeOnly)
        {
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour b) list.Add(b);
            }
            foreach (Transform child in go.transform.children)
            {
                if (child.gameObject.active || !activeOnly) Collect(child.gameObject, list, activeOnly);
            }
        }

        internal static void Added(Component c)
        {
            if (building == 0 && !c.gameObject.prefab && c.gameObject.activeInHierarchy && c is MonoBehaviour)
            {
                Activate(c.gameObject);
            }
        }

        internal static void EnabledChanged(MonoBehaviour b)
        {
            if (building > 0 || b.gameObject.prefab || !b.gameObject.activeInHierarchy) return;
            if (b.isEnabled) Activate(b.gameObject);
            else if (b.live) Disable(b);
        }

        // ---- messages ----

        /// <summary>Calls the named method of the most derived type that declares it, public or not.</summary>
        internal static object Send(Component target, string message, object argument = null)
        {
            Type type = target.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == message && m.GetParameters().Length == (argument == null ? 0 : 1)) method = m;
                    }
                }
                messages[(type, message)] = method;
            }
            if (method == null) return null;
            try
            {
                return method.Invoke(target, argument == null ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        // ---- coroutines ----

        internal static void Advance(Coroutine c, MonoBehaviour owner)
        {
            c.frame = Time.frameCount;
            try
            {
                if (c.routine.MoveNext())
                {
                    if (c.done) return;
                    c.wait = c.routine.Current;
                    if (c.wait is WaitForSeconds w) c.resumeAt = Time.preciseTime + w.seconds;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            c.done = true;
            owner.routines.Remove(c);
        }

        // ---- cloning ----

        /// <summary>
        /// Copies the whole hierarchy with every component's serialized fields; references into the
        /// original hierarchy point at the copy's counterparts.
        /// </summary>
        internal static T Clone<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            building++;
            GameObject copy = CloneTree(source, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            }
            copy.transform.localPosition = source.transform.position;
            copy.transform.localRotation = source.transform.rotation;
            copy.transform.localScale = source.transform.lossyScale;
            if (parent != null) copy.transform.SetParent(parent, false);
            building--;
            if (building == 0 && copy.activeInHierarchy) Activate(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.active = source.active;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            if (source.transform is RectTransform rect) ((RectTransform)copy.transform).sizeDelta = rect.sizeDelta;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component added = (Component)Activator.CreateInstance(c.GetType(), true);
                added.gameObject = copy;
                copy.components.Add(added);
                map[c] = added;
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            bool engineType = from.GetType().Assembly == typeof(Engine).Assembly;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && !engineType && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (f.IsInitOnly && !engineType) continue;
                    if (Copy(f.GetValue(from), f.FieldType, map, out object value)) f.SetValue(to, value);
                }
            }
            if (from is Behaviour b) ((Behaviour)to).isEnabled = b.isEnabled;
        }

        // What the engine serializes: values, strings, engine objects, lists, arrays and [Serializable] classes.
        static bool Copy(object value, Type type, Dictionary<Object, Object> map, out object result)
        {
            result = value;
            if (value == null) return !typeof(Delegate).IsAssignableFrom(type);
            if (value is Object o)
            {
                if (map.TryGetValue(o, out Object mapped)) result = mapped;
                return true;
            }
            if (type.IsValueType || value is string) return true;
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    Copy(array.GetValue(i), type.GetElementType(), map, out object item);
                    copy.SetValue(item, i);
                }
                result = copy;
                return true;
            }
            Type vt = value.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(vt);
                foreach (object item in (IList)value)
                {
                    Copy(item, vt.GetGenericArguments()[0], map, out object mappedItem);
                    list.Add(mappedItem);
                }
                result = list;
                return true;
            }
            if (!vt.IsSerializable || typeof(Delegate).IsAssignableFrom(vt)) return false;
            result = Activator.CreateInstance(vt, true);
            CopyFields(value, result, map);
            return true;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly IEnumerator routine;
        internal object wait;
        internal double resumeAt;
        internal int frame;
        internal bool done;
        internal Coroutine(IEnumerator routine) { this.routine = routine; }

        /// <summary>Null resumes next frame, WaitForSeconds on scaled time, a coroutine when it ends.</summary>
        internal bool Ready(int frameCount)
        {
            if (done || frame >= frameCount) return false;
            if (wait is WaitForSeconds) return Time.preciseTime >= resumeAt - 1e-6;
            if (wait is Coroutine nested) return nested.done;
            // Any other yielded value resumes on the next frame here, including a yielded
            // IEnumerator, which is not run. Unity runs a yielded IEnumerator as a nested
            // coroutine and waits for the end of the frame on WaitForEndOfFrame.
            return true;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Fixed unscaled frames of Engine.Step; deltaTime and time follow timeScale.</summary>
    public static class Time
    {
        internal static double preciseTime;
        public static float timeScale = 1;
        public static int frameCount { get; private set; }
        public static float deltaTime { get; private set; }
        public static float time { get { return (float)preciseTime; } }

        internal static void Advance()
        {
            frameCount++;
            // Each frame advances by the fixed Step scaled by timeScale, whatever time really
            // passed. Unity's deltaTime is the measured frame time.
            deltaTime = Engine.Step * timeScale;
            preciseTime += deltaTime;
        }

        internal static void Reset()
        {
            preciseTime = 0;
            timeScale = 1;
            deltaTime = 0;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public TouchPhase phase;
    }

    /// <summary>The host sets the pointer (mouse button 0) before each frame; there are no touches.</summary>
    public static class Input
    {
        static bool held, wasHeld;
        public static Vector3 mousePosition { get; private set; }
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { throw new ArgumentOutOfRangeException(nameof(index), "no touches"); }
        /// <summary>
        /// Only button 0 is tracked, so every other button reads false, unlike Unity, which reports
        /// the right and middle buttons too.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && held && !wasHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !held && wasHeld; }

        /// <summary>The pointer as the next frame sees it.</summary>
        public static void SetMouse(Vector3 screenPosition, bool pressed)
        {
            mousePosition = screenPosition;
            next = pressed;
        }

        static bool next;

        internal static void Reset()
        {
            mousePosition = Vector3.zero;
            held = wasHeld = next = false;
        }

        internal static void BeginFrame()
        {
            wasHeld = held;
            held = next;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed, writable fields holding a portrait size. Unity's Screen.width and height are
        /// read-only and follow the real window.
        /// </summary>
        public static int width = 1080, height = 1920;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame; a scene without a builder logs an error.</summary>
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
    }
}
