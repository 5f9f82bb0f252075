// Stand-in for the Unity player loop: a fixed time step, the lifecycle messages found by name,
// coroutines and scene loading. Engine is the one entry that the start and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame advances Time.time by this fixed 0.02 seconds, which deltaTime and
        /// unscaledDeltaTime also return; in Unity frame lengths vary, so both change from frame to
        /// frame.
        /// </summary>
        public const float FrameTime = 0.02f;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        // Stand-ins with state of their own add how to clear it here.
        internal static readonly List<Action> resetters = new List<Action>();
        private static string pendingScene;
        internal static string activeScene = string.Empty;
        internal static int frame;

        public static int PendingCoroutines
        {
            get { return coroutines.Count; }
        }

        public static bool SceneLoadPending
        {
            get { return pendingScene != null; }
        }

        // One frame; a scene load asked for in the previous one takes this frame's place.
        // Returns true when a scene was loaded.
        public static bool Step()
        {
            if (pendingScene != null)
            {
                LoadPendingScene();
                return true;
            }
            frame++;
            Time.time += FrameTime;
            MonoBehaviour[] all = behaviours.ToArray();
            foreach (MonoBehaviour b in all)
            {
                if (!b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    SendMessage(b, "Start");
                }
            }
            SendToStarted(all, "Update");
            ResumeCoroutines(false);
            // Physics steps once here, after Update and the resumed coroutines; Unity runs physics
            // before Update and sends FixedUpdate there, which this stub never sends.
            Physics2D.Step();
            SendToStarted(all, "LateUpdate");
            // OnGUI goes out once a frame, where Unity may call it several times a frame, once per
            // GUI event.
            SendToStarted(all, "OnGUI");
            ResumeCoroutines(true);
            FlushDestroyed();
            return false;
        }

        // Everything goes, kept objects too, and each stand-in clears its own state.
        public static void Reset()
        {
            foreach (GameObject go in AllObjects())
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                    c.destroyed = true;
            }
            roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            pendingScene = null;
            activeScene = string.Empty;
            frame = 0;
            Time.time = 0f;
            SceneManager.sceneLoaded = null;
            foreach (Action reset in resetters)
                reset();
        }

        public static IEnumerable<GameObject> AllObjects()
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject root in roots.ToArray())
                Collect(root.transform, found);
            return found;
        }

        private static void Collect(Transform t, List<GameObject> found)
        {
            found.Add(t.gameObject);
            foreach (Transform child in t.children.ToArray())
                Collect(child, found);
        }

        private static void SendToStarted(MonoBehaviour[] all, string message)
        {
            foreach (MonoBehaviour b in all)
            {
                if (b.started && b.isActiveAndEnabled)
                    SendMessage(b, message);
            }
        }

        internal static void SendMessage(MonoBehaviour target, string message)
        {
            MethodInfo method = FindMessage(target.GetType(), message);
            if (method != null)
                Call(target, method, null);
        }

        // A message with one argument, such as OnTriggerEnter2D(Collider2D).
        internal static void SendMessage(MonoBehaviour target, string message, object argument)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(flags))
                {
                    ParameterInfo[] parameters = method.GetParameters();
                    if (method.Name == message && parameters.Length == 1 && parameters[0].ParameterType.IsInstanceOfType(argument))
                    {
                        Call(target, method, new[] { argument });
                        return;
                    }
                }
            }
        }

        private static void Call(MonoBehaviour target, MethodInfo method, object[] arguments)
        {
            try
            {
                object result = method.Invoke(target, arguments);
                if (result is IEnumerator routine)
                    StartCoroutine(target, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        private static MethodInfo FindMessage(Type type, string message)
        {
            if (messages.TryGetValue((type, message), out MethodInfo found))
                return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethod(message, flags, null, Type.EmptyTypes, null);
                if (found != null)
                    break;
            }
            messages[(type, message)] = found;
            return found;
        }

        internal static void ComponentAdded(Component component)
        {
            if (!(component is MonoBehaviour mb))
                return;
            behaviours.Add(mb);
            if (mb.gameObject.activeInHierarchy)
            {
                mb.awoken = true;
                SendMessage(mb, "Awake");
                if (mb.enabled && !mb.destroyed)
                    SendMessage(mb, "OnEnable");
            }
        }

        // Sends Awake, OnEnable and OnDisable to what the change made active or inactive.
        internal static void ActivityChanged(GameObject go)
        {
            bool now = go.activeInHierarchy;
            if (now != go.activeSeen)
            {
                go.activeSeen = now;
                foreach (Component c in go.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.destroyed)
                        continue;
                    if (now)
                    {
                        if (!mb.awoken)
                        {
                            mb.awoken = true;
                            SendMessage(mb, "Awake");
                        }
                        if (mb.enabled)
                            SendMessage(mb, "OnEnable");
                    }
                    else
                    {
                        if (mb.awoken && mb.enabled)
                            SendMessage(mb, "OnDisable");
                        StopCoroutines(mb);
                    }
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                ActivityChanged(child.gameObject);
        }

        /// <summary>
        /// A Transform is never removed, and unlike Unity no error is logged for trying; other
        /// objects wait in the queue until the end of Step or the next scene load.
        /// </summary>
        internal static void Destroy(Object obj)
        {
            if (obj && !destroyQueue.Contains(obj))
                destroyQueue.Add(obj);
        }

        private static void FlushDestroyed()
        {
            Object[] queued = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (Object obj in queued)
                DestroyNow(obj);
        }

        private static void DestroyNow(Object obj)
        {
            if (!obj)
                return;
            if (obj is GameObject go)
            {
                List<GameObject> tree = new List<GameObject>();
                Collect(go.transform, tree);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        if (c is MonoBehaviour mb && mb.isActiveAndEnabled && mb.awoken)
                            SendMessage(mb, "OnDisable");
                    }
                }
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray())
                        DestroyComponent(c, false);
                    g.destroyed = true;
                }
                Transform parent = go.transform.parent;
                if (parent != null)
                    parent.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (obj is Component component && !(component is Transform))
            {
                DestroyComponent(component, true);
                component.gameObject.components.Remove(component);
            }
        }

        private static void DestroyComponent(Component c, bool disable)
        {
            if (c is MonoBehaviour mb)
            {
                if (disable && mb.isActiveAndEnabled && mb.awoken)
                    SendMessage(mb, "OnDisable");
                if (mb.awoken)
                    SendMessage(mb, "OnDestroy");
                StopCoroutines(mb);
                behaviours.Remove(mb);
            }
            c.destroyed = true;
        }

        internal static void LoadScene(string sceneName)
        {
            pendingScene = sceneName;
        }

        private static void LoadPendingScene()
        {
            string sceneName = pendingScene;
            pendingScene = null;
            FlushDestroyed();
            foreach (GameObject root in roots.ToArray())
            {
                if (!root.keptOnLoad)
                    DestroyNow(root);
            }
            // Loading makes no objects, unlike Unity, which builds the scene's content; the new
            // scene holds only the kept objects and whatever sceneLoaded listeners create.
            activeScene = sceneName;
            if (SceneManager.sceneLoaded != null)
            {
                try
                {
                    SceneManager.sceneLoaded(new Scene(sceneName), LoadSceneMode.Single);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.owner == owner)
                    Finish(co);
            }
        }

        private static void Finish(Coroutine co)
        {
            co.finished = true;
            coroutines.Remove(co);
        }

        // Runs the routine to its next yield; nested routines run in place.
        private static void Advance(Coroutine co)
        {
            co.lastFrame = frame;
            co.waitFor = null;
            while (true)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.finished)
                    return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        Finish(co);
                        return;
                    }
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                if (yielded is WaitForSeconds wait)
                    co.resumeAt = Time.time + wait.seconds;
                co.waitFor = yielded;
                return;
            }
        }

        private static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.finished && Ready(co, endOfFrame))
                    Advance(co);
            }
        }

        private static bool Ready(Coroutine co, bool endOfFrame)
        {
            object wait = co.waitFor;
            if (wait is WaitForEndOfFrame)
                return endOfFrame;
            if (endOfFrame || co.lastFrame == frame)
                return false;
            if (wait is WaitForSeconds)
                return Time.time >= co.resumeAt - 0.0001f;
            if (wait is Coroutine other)
                return other.finished;
            if (wait is AsyncOperation operation)
                return operation.isDone;
            return true;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }

        public static float deltaTime
        {
            get { return Engine.FrameTime; }
        }

        public static float unscaledDeltaTime
        {
            get { return Engine.FrameTime; }
        }
    }
}
