// Stand-in for the Unity engine's player loop: life cycle messages, the fixed-step frame loop,
// coroutines and scenes (UnityEngine.SceneManagement). Engine is this stand-in's own hook for the
// start program, which registers the scene builders and steps the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// Waited on by a coroutine until isDone.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_done;

        public virtual bool isDone
        {
            get { return m_done; }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal object m_wait;
        internal int m_waitFrame;
        internal float m_until;
    }

    /// <summary>
    /// The frame loop. Each Step is one frame of 1/30 s of simulated time.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;
        internal const string DontDestroyScene = "DontDestroyOnLoad";

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        private static readonly List<Object> s_toDestroy = new List<Object>();
        private static readonly Dictionary<string, Action> s_builders = new Dictionary<string, Action>();
        private static readonly List<Action> s_pending = new List<Action>();
        internal static readonly List<string> LoadedScenes = new List<string>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
        private static string s_building;
        private static string s_activeScene;

        /// <summary>
        /// False once Application.Quit has run.
        /// </summary>
        public static bool Running { get; private set; }

        internal static int FrameCount { get; private set; }

        internal static string CurrentScene
        {
            get { return s_building ?? s_activeScene; }
        }

        /// <summary>
        /// Every live GameObject, in creation order.
        /// </summary>
        public static IReadOnlyList<GameObject> AllObjects
        {
            get { return Objects; }
        }

        /// <summary>
        /// Clears the whole engine and registers the scene builders. The first scene loads at once.
        /// </summary>
        public static void Start(IDictionary<string, Action> builders, string firstScene)
        {
            Objects.Clear();
            s_coroutines.Clear();
            s_toDestroy.Clear();
            s_pending.Clear();
            LoadedScenes.Clear();
            s_builders.Clear();
            foreach (var b in builders)
            {
                s_builders[b.Key] = b.Value;
            }
            FrameCount = 0;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reset();
            Random.Reset();
            DG.Tweening.DOTween.Reset();
            Running = true;
            Load(firstScene, LoadSceneMode.Single);
        }

        /// <summary>
        /// Runs one frame.
        /// </summary>
        public static void Step()
        {
            if (!Running)
            {
                return;
            }
            FrameCount++;
            Time.Advance();
            Input.BeginFrame();
            var pending = s_pending.ToList();
            s_pending.Clear();
            pending.ForEach(a => a());

            Physics.UpdateTriggers();
            foreach (Behaviour b in LiveBehaviours())
            {
                if (b.isActiveAndEnabled && !b.m_started)
                {
                    b.m_started = true;
                    Send(b, "Start");
                }
            }
            foreach (Behaviour b in LiveBehaviours().Where(b => b.m_started))
            {
                if (b.isActiveAndEnabled && Running)
                {
                    Send(b, "Update");
                }
            }
            RunCoroutines(false);
            DG.Tweening.DOTween.Update(Time.deltaTime, Time.unscaledDeltaTime);
            RunCoroutines(true);
            foreach (Object o in s_toDestroy.ToList())
            {
                DestroyNow(o);
            }
            s_toDestroy.Clear();
            Input.EndFrame();
        }

        /// <summary>
        /// Destroys every object, calling OnDestroy, and ends the loop.
        /// </summary>
        public static void Quit()
        {
            foreach (GameObject go in Objects.Where(g => g.transform.parent == null).ToList())
            {
                DestroyNow(go);
            }
            Running = false;
        }

        private static List<Behaviour> LiveBehaviours()
        {
            return Objects.SelectMany(g => g.m_components).OfType<Behaviour>().ToList();
        }

        /// <summary>
        /// Sends Awake, OnEnable and OnDisable to the behaviours of go and below it, as their active and
        /// enabled state now asks. Held back while a scene is being built.
        /// </summary>
        internal static void Refresh(GameObject go)
        {
            if (s_building != null || go.m_destroyed)
            {
                return;
            }
            foreach (Behaviour b in go.GetComponentsInChildren<Behaviour>().ToList())
            {
                if (!b.m_awoken && b.gameObject.activeInHierarchy)
                {
                    b.m_awoken = true;
                    Send(b, "Awake");
                }
                if (b.m_awoken && !b.m_destroyed && b.isActiveAndEnabled != b.m_enableSent)
                {
                    b.m_enableSent = !b.m_enableSent;
                    Send(b, b.m_enableSent ? "OnEnable" : "OnDisable");
                }
                if (!b.gameObject.activeInHierarchy)
                {
                    s_coroutines.RemoveAll(c => c.m_owner == b);
                }
            }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (!s_methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                        null, Type.EmptyTypes, null);
                }
                s_methods[(type, name)] = method;
            }
            return method;
        }

        /// <summary>
        /// Calls a message method by name, as Unity does; an exception is printed and the frame goes on.
        /// </summary>
        internal static void Send(Component c, string message, params object[] args)
        {
            MethodInfo method = args.Length == 0 ? FindMethod(c.GetType(), message) : c.GetType().GetMethod(message,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
            {
                return;
            }
            try
            {
                object result = method.Invoke(c, args);
                if (result is IEnumerator routine && c is MonoBehaviour mb)
                {
                    mb.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { m_owner = owner, m_routine = routine };
            c.m_stack.Push(routine);
            s_coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutine(IEnumerator routine)
        {
            s_coroutines.RemoveAll(c => c.m_routine == routine);
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in s_coroutines.ToList())
            {
                if (!s_coroutines.Contains(c) || c.m_waitFrame >= FrameCount || (c.m_wait is WaitForEndOfFrame) != endOfFrame)
                {
                    continue;
                }
                // A yielded Coroutine falls to the default case and resumes on the next frame,
                // unlike Unity, where the coroutine that yields it waits until that coroutine has
                // finished.
                bool ready = c.m_wait switch
                {
                    WaitForSeconds _ => Time.time >= c.m_until,
                    AsyncOperation op => op.isDone,
                    _ => true,
                };
                if (ready)
                {
                    Advance(c);
                }
            }
        }

        /// <summary>
        /// Runs a coroutine on to its next wait; a nested IEnumerator runs to its end first.
        /// </summary>
        private static void Advance(Coroutine c)
        {
            while (c.m_stack.Count > 0)
            {
                bool moved;
                try
                {
                    moved = c.m_stack.Peek().MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    c.m_stack.Clear();
                    break;
                }
                if (!s_coroutines.Contains(c))
                {
                    return;
                }
                if (!moved)
                {
                    c.m_stack.Pop();
                    continue;
                }
                object current = c.m_stack.Peek().Current;
                if (current is IEnumerator nested)
                {
                    c.m_stack.Push(nested);
                    continue;
                }
                c.m_wait = current;
                c.m_waitFrame = FrameCount;
                c.m_until = current is WaitForSeconds w ? Time.time + w.m_seconds : 0;
                return;
            }
            s_coroutines.Remove(c);
        }

        internal static void Destroy(Object obj)
        {
            if (obj != null && !s_toDestroy.Contains(obj))
            {
                s_toDestroy.Add(obj);
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go == null && !(obj is Component))
            {
                obj.m_destroyed = true;
                return;
            }
            List<Component> components = go != null ? go.GetComponentsInChildren<Component>().ToList() : new List<Component> { (Component)obj };
            var objects = go != null ? components.OfType<Transform>().Select(t => t.gameObject).ToList() : new List<GameObject>();
            foreach (Behaviour b in components.OfType<Behaviour>().Where(b => b.m_awoken))
            {
                if (b.m_enableSent)
                {
                    b.m_enableSent = false;
                    Send(b, "OnDisable");
                }
                Send(b, "OnDestroy");
            }
            foreach (Component c in components)
            {
                c.m_destroyed = true;
                c.gameObject.m_components.Remove(c);
                s_coroutines.RemoveAll(co => co.m_owner == c);
            }
            foreach (GameObject g in objects)
            {
                g.m_destroyed = true;
                Objects.Remove(g);
            }
            go?.transform.m_parent?.m_children.Remove(go.transform);
        }

        internal static AsyncOperation Load(string name, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            s_pending.Add(() =>
            {
                if (mode == LoadSceneMode.Single)
                {
                    foreach (GameObject go in Objects.Where(g => g.transform.parent == null && g.m_scene != DontDestroyScene).ToList())
                    {
                        DestroyNow(go);
                    }
                    LoadedScenes.Clear();
                    s_activeScene = name;
                }
                LoadedScenes.Add(name);
                int first = Objects.Count;
                s_building = name;
                try
                {
                    // A scene name with no registered builder throws KeyNotFoundException here,
                    // out of Step, or out of Start for the first scene. Unity instead logs an
                    // error and loads nothing.
                    s_builders[name]();
                }
                finally
                {
                    s_building = null;
                }
                foreach (GameObject go in Objects.Skip(first).Where(g => g.transform.parent == null).ToList())
                {
                    Refresh(go);
                }
                op.m_done = true;
            });
            if (FrameCount == 0)
            {
                s_pending[s_pending.Count - 1]();
                s_pending.RemoveAt(s_pending.Count - 1);
            }
            return op;
        }

        internal static AsyncOperation Unload(string name)
        {
            var op = new AsyncOperation();
            s_pending.Add(() =>
            {
                foreach (GameObject go in Objects.Where(g => g.transform.parent == null && g.m_scene == name).ToList())
                {
                    DestroyNow(go);
                }
                LoadedScenes.Remove(name);
                op.m_done = true;
            });
            return op;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive,
    }

    public struct Scene
    {
        public string name;

        public bool isLoaded
        {
            get { return Engine.LoadedScenes.Contains(name); }
        }
    }

    /// <summary>
    /// Scene loads run from the next frame's start.
    /// </summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Engine.Load(sceneName, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            return Engine.Load(sceneName, mode);
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            return Engine.Unload(sceneName);
        }

        public static int sceneCount
        {
            get { return Engine.LoadedScenes.Count; }
        }

        public static Scene GetSceneAt(int index)
        {
            return new Scene { name = Engine.LoadedScenes[index] };
        }

        public static Scene GetSceneByName(string name)
        {
            return new Scene { name = name };
        }
    }
}
