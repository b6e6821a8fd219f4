// Stand-in for the Unity engine's player loop, and the small host surface that drives it: register
// the build's scenes, load the first, step frames, press keys and buttons, set Rewired actions.
// Unity is not rebuilt: this runs the scripts' messages in Unity's order and nothing more.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static double time, fixedTime;
        internal static float deltaTime;
        internal static int frameCount;
        internal static bool inFixedStep;

        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static readonly Dictionary<Type, List<FieldInfo>> fields = new Dictionary<Type, List<FieldInfo>>();

        // Set when the game calls Application.Quit; the host ends its run.
        public static bool QuitRequested { get; internal set; }

        // A fresh engine: no objects, no build scenes, an empty active scene, time 0, no input.
        public static void Reset()
        {
            gameObjects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            time = fixedTime = 0;
            deltaTime = 0;
            frameCount = 0;
            QuitRequested = false;
            Input.Reset();
            Physics.Reset();
            Rewired.ReInput.Reset();
            Resources.Reset();
            SceneManager.Reset();
            EventSystems.EventSystem.current = null;
            Cursor.visible = true;
        }

        // Adds a scene to the build's list; layout creates its objects, as its scene file would.
        public static void AddScene(string name, Action layout) { SceneManager.AddToBuild(name, layout); }

        // Loads the build's first scene as the player does at start-up.
        public static void LoadFirstScene() { SceneManager.LoadNow(0, LoadSceneMode.Single); }

        public static void Press(KeyCode key) { Input.Press(key); }
        public static void Release(KeyCode key) { Input.Release(key); }
        public static void PressMouse(int button) { Input.PressMouse(button); }
        public static void ReleaseMouse(int button) { Input.ReleaseMouse(button); }
        public static void SetAxis(string action, float value) { Rewired.ReInput.SetAxis(action, value); }
        public static void PressButton(string action) { Rewired.ReInput.SetButton(action, true); }
        public static void ReleaseButton(string action) { Rewired.ReInput.SetButton(action, false); }

        // One frame: scene loads, Start, the due physics steps (FixedUpdate, then triggers), Update,
        // coroutines, LateUpdate, then the destroys.
        public static void Step(float frameDelta)
        {
            frameCount++;
            time += frameDelta;
            deltaTime = frameDelta;
            SceneManager.RunPending();
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.started && Live(mb))
                {
                    mb.started = true;
                    // A Start that returns IEnumerator is invoked here, and its iterator is
                    // dropped, so none of its body runs. Unity runs such a Start as a coroutine.
                    Send(mb, "Start", null);
                }
            }
            // Every fixed step that is due runs, however long the frame was. Unity caps this
            // catch-up at Time.maximumDeltaTime.
            while (fixedTime + Time.fixedDeltaTime <= time + 1e-5)
            {
                fixedTime += Time.fixedDeltaTime;
                inFixedStep = true;
                Run("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
                inFixedStep = false;
            }
            Run("Update");
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (frameCount >= co.resumeFrame && time + 1e-5 >= co.resumeTime) Advance(co);
            }
            Run("LateUpdate");
            Object[] doomed = pendingDestroy.ToArray();
            pendingDestroy.Clear();
            foreach (Object o in doomed) DestroyNow(o);
        }

        static bool Live(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        static void Run(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && Live(mb)) Send(mb, message, null);
            }
        }

        // Calls a message method found by name on the class or its bases, with or without its parameter.
        internal static void Send(Component target, string message, object argument)
        {
            if (!(target is MonoBehaviour)) return;
            Dictionary<string, MethodInfo> byName;
            Type type = target.GetType();
            if (!messages.TryGetValue(type, out byName)) messages[type] = byName = new Dictionary<string, MethodInfo>();
            MethodInfo method;
            if (!byName.TryGetValue(message, out method)) byName[message] = method = FindMessage(type, message);
            if (method == null) return;
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        static MethodInfo FindMessage(Type type, string message)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name == message && m.GetParameters().Length <= 1) return m;
                }
            }
            return null;
        }

        internal static void SendToObject(GameObject go, string message, object argument)
        {
            foreach (Component c in go.components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb != null && Live(mb)) Send(mb, message, argument);
            }
        }

        internal static void Register(GameObject go)
        {
            go.sceneData = SceneManager.layingOut ?? SceneManager.active;
            gameObjects.Add(go);
        }

        // An asset lives in no scene: it is found by no search and runs no messages.
        internal static void MakeAsset(GameObject go)
        {
            gameObjects.Remove(go);
            go.sceneData = null;
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject go in gameObjects.ToArray())
            {
                SceneData scene = go.Scene();
                if (!go.destroyed && scene != null && scene.isLoaded && go.activeInHierarchy) yield return go;
            }
        }

        internal static void Added(Component component)
        {
            var mb = component as MonoBehaviour;
            if (mb != null) behaviours.Add(mb);
            GameObject go = component.gameObject;
            if (SceneManager.layingOut == null && go.Scene() != null && go.activeInHierarchy) Wake(component);
        }

        static void Wake(Component component)
        {
            var b = component as Behaviour;
            if (b == null || b.awoken || b.destroyed) return;
            b.awoken = true;
            Send(b, "Awake", null);
            if (b.enabled) Send(b, "OnEnable", null);
        }

        // Awake and OnEnable for what has just become active.
        internal static void Activate(GameObject go)
        {
            if (go.Scene() == null) return;
            foreach (Component c in go.components.ToArray()) Wake(c);
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) Activate(child.gameObject);
            }
        }

        // Unity's serializer leaves no serialized array or list null.
        internal static void FillSerializedCollections(Component component)
        {
            foreach (FieldInfo field in SerializedFields(component.GetType()))
            {
                if (field.GetValue(component) != null) continue;
                Type type = field.FieldType;
                if (type.IsArray) field.SetValue(component, Array.CreateInstance(type.GetElementType(), 0));
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) field.SetValue(component, Activator.CreateInstance(type));
            }
        }

        static List<FieldInfo> SerializedFields(Type type)
        {
            List<FieldInfo> list;
            if (fields.TryGetValue(type, out list)) return list;
            list = new List<FieldInfo>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    // Public fields marked NonSerialized are still listed here, although Unity's
                    // serializer skips them.
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly) list.Add(f);
                }
            }
            fields[type] = list;
            return list;
        }

        internal static void Advance(Coroutine co)
        {
            if (co.done) return;
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                co.done = true;
                coroutines.Remove(co);
                return;
            }
            // Whatever it yields, a coroutine resumes in a later frame.
            co.resumeFrame = frameCount + 1;
            // A yielded IEnumerator or Coroutine is not waited for. WaitForEndOfFrame here waits
            // into the next frame, whereas Unity resumes it in the same frame.
            var wait = co.routine.Current as WaitForSeconds;
            co.resumeTime = wait == null ? 0 : Time.timeExact + wait.seconds;
        }

        internal static void StopCoroutinesUnder(GameObject go)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                for (Transform t = co.owner.transform; t != null; t = t.parent)
                {
                    if (t == go.transform)
                    {
                        co.done = true;
                        coroutines.Remove(co);
                        break;
                    }
                }
            }
        }

        internal static void DestroyNow(Object o)
        {
            var go = o as GameObject;
            var component = o as Component;
            if (go != null)
            {
                if (go.destroyed) return;
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                StopCoroutinesUnder(go);
                foreach (Component c in go.components) DestroyComponent(c);
                go.transform.Detach();
                gameObjects.Remove(go);
            }
            else if (component != null && !(component is Transform))
            {
                component.gameObject.components.Remove(component);
                DestroyComponent(component);
            }
            o.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            c.destroyed = true;
            var mb = c as MonoBehaviour;
            if ((object)mb == null) return;
            // OnDestroy goes out with no OnDisable before it, even to a script that was never
            // awoken. Unity sends OnDisable first, and it sends OnDestroy only to scripts whose
            // object was once active.
            Send(mb, "OnDestroy", null);
            behaviours.Remove(mb);
            coroutines.RemoveAll(co => co.owner == mb);
        }

        internal static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name);
            go.tag = source.tag;
            go.activeSelfValue = source.activeSelfValue;
            Transform t = go.transform;
            map[source] = go;
            map[source.transform] = t;
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            if (parent != null) t.Attach(parent);
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = c.CloneShallow();
                copy.gameObject = go;
                var b = copy as Behaviour;
                if (b != null) b.awoken = b.started = false;
                go.components.Add(copy);
                var mb = copy as MonoBehaviour;
                if (mb != null) behaviours.Add(mb);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, t, map);
            return go;
        }

        // References inside the copied hierarchy point at the copies, as in Unity.
        internal static void RemapReferences(Dictionary<Object, Object> map)
        {
            foreach (Object copy in new List<Object>(map.Values))
            {
                if (!(copy is Component) || copy is Transform) continue;
                foreach (FieldInfo f in SerializedFields(copy.GetType()))
                {
                    object value = f.GetValue(copy);
                    Object reference = value as Object;
                    Object mapped;
                    var array = value as Array;
                    if (reference != null && map.TryGetValue(reference, out mapped)) f.SetValue(copy, mapped);
                    else if (array != null)
                    {
                        var fresh = (Array)array.Clone();
                        for (int i = 0; i < fresh.Length; i++)
                        {
                            reference = fresh.GetValue(i) as Object;
                            if (reference != null && map.TryGetValue(reference, out mapped)) fresh.SetValue(mapped, i);
                        }
                        f.SetValue(copy, fresh);
                    }
                    else if (value is IList) f.SetValue(copy, Activator.CreateInstance(value.GetType(), value));
                }
            }
        }
    }
}
