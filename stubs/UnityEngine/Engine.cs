// Stand-in for the Unity engine (UnityEngine): the player loop. Not a Unity API but the host's
// side of it: scene builders per build index, frames of a given length, and the messages,
// coroutines and invokes that Unity runs for the scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// What the host registers: one builder per build index, creating the scene's objects and
        /// setting their fields as a scene file would.
        /// </summary>
        public static readonly Dictionary<int, Action> sceneBuilders = new Dictionary<int, Action>();
        public static int activeSceneIndex = -1;
        /// <summary>How many scenes have been loaded, so the host can wait for the next.</summary>
        public static int loadCount;
        /// <summary>What was drawn to the screen by Graphics.Blit.</summary>
        public static readonly RenderTexture screen = new RenderTexture(0, 0, 0) { name = "Screen" };

        internal static List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool loading;
        static AsyncOperation pendingLoad;

        internal class Invocation { public MonoBehaviour owner; public string name; public float at, repeat; }
        class Routine { public MonoBehaviour owner; public string name; public IEnumerator body; public object wait; public float until; public int frame; public bool done; }

        /// <summary>Loads a scene at once: the builder runs, then Awake and OnEnable.</summary>
        public static void LoadScene(int buildIndex)
        {
            foreach (GameObject go in objects.ToArray()) { Destroy(go); }
            objects = new List<GameObject>();
            routines.Clear();
            invokes.Clear();
            activeSceneIndex = buildIndex;
            loadCount++;
            loading = true;
            try { sceneBuilders[buildIndex](); }
            finally { loading = false; }
            foreach (GameObject go in objects.ToArray()) { Activate(go); }
        }

        internal static AsyncOperation RequestLoad(int buildIndex)
        {
            pendingLoad = new AsyncOperation { buildIndex = buildIndex };
            return pendingLoad;
        }

        /// <summary>Runs frames of the given length, as the player loop does.</summary>
        public static void Frames(int count, float deltaTime = 0.02f)
        {
            for (int i = 0; i < count; i++)
            {
                // Each frame sends FixedUpdate exactly once, with fixedDeltaTime set equal to
                // deltaTime, unlike Unity, which runs FixedUpdate zero or more times a frame on
                // its own fixed step.
                Time.deltaTime = Time.fixedDeltaTime = deltaTime;
                Time.time += deltaTime;
                Time.frameCount++;
                foreach (Behaviour b in Live().Where(b => !b.started).ToArray()) { StartIfNeeded(b); }
                Broadcast("FixedUpdate");
                Broadcast("Update");
                RunRoutines();
                RunInvokes();
                Broadcast("LateUpdate");
                foreach (Camera camera in Live().OfType<Camera>().ToArray()) { Render(camera); }
                GUI.labels.Clear();
                // OnGUI is sent once a frame here, unlike Unity, which calls it several times a
                // frame, once for each GUI event such as layout and repaint.
                Broadcast("OnGUI");
                Input.keysUp.Clear();
                if (pendingLoad != null)
                {
                    AsyncOperation load = pendingLoad;
                    pendingLoad = null;
                    LoadScene(load.buildIndex);
                    load.isDone = true;
                }
            }
        }

        /// <summary>The editor's gizmo pass: OnDrawGizmos on every active behaviour.</summary>
        public static void DrawGizmos()
        {
            Gizmos.cubes.Clear();
            Broadcast("OnDrawGizmos");
        }

        /// <summary>Takes an object out of the scene, as a prefab asset that Instantiate copies.</summary>
        public static GameObject MakeAsset(GameObject go)
        {
            go.isAsset = true;
            return go;
        }

        static IEnumerable<Behaviour> Live() =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Behaviour>().Where(b => b.enabledValue && !b.destroyed);

        static void Broadcast(string message)
        {
            foreach (Behaviour b in Live().ToArray())
            {
                if (b.isActiveAndEnabled && !b.destroyed)
                {
                    StartIfNeeded(b);
                    Send(b, message);
                }
            }
        }

        static void StartIfNeeded(Behaviour b)
        {
            if (!b.started && b.isActiveAndEnabled)
            {
                b.started = true;
                Send(b, "Start");
            }
        }

        internal static void Render(Camera camera)
        {
            // A rendered frame is only a text label naming the camera and the frame number, with
            // no pixels drawn, unlike a Unity camera, which renders the scene.
            RenderTexture source = new RenderTexture(0, 0, 0) { content = camera.name + " frame " + Time.frameCount };
            if (camera.targetTexture != null)
            {
                camera.targetTexture.content = source.content;
                camera.targetTexture.writes++;
            }
            foreach (Behaviour b in camera.gameObject.components.OfType<Behaviour>().Where(c => c.enabledValue).ToArray())
            {
                Send(b, "OnPostRender");
                Send(b, "OnRenderImage", source, camera.targetTexture ?? screen);
            }
        }

        // The most derived declaration of a message wins, private ones included.
        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) { return found; }
            for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name);
                if (found != null) { break; }
            }
            return methods[(type, name)] = found;
        }

        internal static object Call(Component target, string name, params object[] args)
        {
            MethodInfo method = Find(target.GetType(), name);
            if (method == null) { return null; }
            try
            {
                return method.Invoke(target, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                // An exception thrown by a message is rethrown and stops the frame loop, unlike
                // Unity, which logs it and goes on with the other scripts and later frames.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        internal static void Send(Component target, string message, params object[] args)
        {
            if (!(target is Transform) && !target.destroyed) { Call(target, message, args); }
        }

        internal static void Added(Component component)
        {
            if (!loading && component is Behaviour b && component.gameObject.activeInHierarchy) { Wake(b); }
        }

        static void Wake(Behaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabledValue && !b.live && b.gameObject.activeInHierarchy)
            {
                b.live = true;
                Send(b, "OnEnable");
            }
        }

        static void Sleep(Behaviour b)
        {
            if (b.live)
            {
                b.live = false;
                Send(b, "OnDisable");
            }
        }

        static IEnumerable<GameObject> Tree(GameObject go) =>
            new[] { go }.Concat(go.transform.children.ToArray().SelectMany(c => Tree(c.gameObject)));

        internal static void Activate(GameObject root)
        {
            foreach (GameObject go in Tree(root).Where(g => g.activeInHierarchy).ToArray())
            {
                foreach (Behaviour b in go.components.OfType<Behaviour>().ToArray()) { Wake(b); }
            }
        }

        internal static void SetActive(GameObject go, bool value)
        {
            bool wasActive = go.activeInHierarchy;
            if (loading) { go.activeSelfValue = value; return; }
            if (!value && wasActive)
            {
                foreach (GameObject g in Tree(go).Where(g => g.activeInHierarchy).ToArray())
                {
                    routines.RemoveAll(r => r.owner.gameObject == g);
                    foreach (Behaviour b in g.components.OfType<Behaviour>()) { Sleep(b); }
                }
            }
            go.activeSelfValue = value;
            if (value && !wasActive && go.activeInHierarchy) { Activate(go); }
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            b.enabledValue = value;
            if (loading || !b.gameObject.activeInHierarchy) { return; }
            if (value) { Wake(b); } else { Sleep(b); }
        }

        internal static void Destroy(Object obj)
        {
            // Objects and components are taken out at once here, unlike Unity's Destroy, which
            // delays the destruction until after the current update loop.
            if (obj is GameObject go)
            {
                GameObject[] tree = Tree(go).ToArray();
                foreach (Behaviour b in tree.SelectMany(g => g.components).OfType<Behaviour>().ToArray()) { Sleep(b); }
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray()) { Destroy(c); }
                    g.destroyed = true;
                }
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b) { Sleep(b); }
                routines.RemoveAll(r => r.owner == c);
                invokes.RemoveAll(i => i.owner == c);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        // Copies an object and its children; references inside the copied tree point at the copies.
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(original, parent, map);
            MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
            {
                if (pair.Key is GameObject g)
                {
                    foreach (Component c in g.components.Where(c => !(c is Transform)))
                    {
                        Component clone = (Component)memberwise.Invoke(c, null);
                        clone.gameObject = (GameObject)pair.Value;
                        if (clone is Behaviour b) { b.awoken = b.live = b.started = false; }
                        clone.gameObject.components.Add(clone);
                        map[c] = clone;
                    }
                }
            }
            foreach (Object clone in map.Values.OfType<Component>())
            {
                for (Type t = clone.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(clone) is Object value && map.TryGetValue(value, out Object mapped)) { field.SetValue(clone, mapped); }
                    }
                }
            }
            return copy;
        }

        static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            bool wasLoading = loading;
            loading = true;
            GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            loading = wasLoading;
            copy.activeSelfValue = original.activeSelfValue;
            copy.transform.SetParent(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Transform child in original.transform) { CloneTree(child.gameObject, copy.transform, map); }
            return copy;
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, string name, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, name = name, body = body };
            Step(routine);
            if (!routine.done) { routines.Add(routine); }
            return new Coroutine();
        }

        internal static void StopRoutines(MonoBehaviour owner, string name)
        {
            foreach (Routine r in routines.Where(r => r.owner == owner && r.name == name)) { r.done = true; }
            routines.RemoveAll(r => r.done);
        }

        static void Step(Routine routine)
        {
            routine.frame = Time.frameCount;
            if (!routine.body.MoveNext()) { routine.done = true; return; }
            routine.wait = routine.body.Current;
            if (routine.wait is WaitForSeconds wait) { routine.until = Time.time + wait.seconds; }
        }

        static void RunRoutines()
        {
            foreach (Routine r in routines.ToArray())
            {
                if (r.done || r.frame == Time.frameCount) { continue; }
                bool ready = r.wait is WaitForSeconds ? Time.time >= r.until - 1e-4f
                    : r.wait is AsyncOperation load ? load.isDone
                    : true;
                if (ready) { Step(r); }
            }
            routines.RemoveAll(r => r.done);
        }

        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float repeat) =>
            invokes.Add(new Invocation { owner = owner, name = name, at = Time.time + time, repeat = repeat });

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (Time.time < i.at - 1e-4f || !invokes.Contains(i)) { continue; }
                if (i.repeat > 0) { i.at += i.repeat; } else { invokes.Remove(i); }
                Send(i.owner, i.name);
            }
        }
    }
}
