// Stand-in for the Unity engine's API: the engine's loop, which Unity keeps to itself, and Host, the
// small host side that the example and the tests use to load a scene and run frames.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// What a host does in Unity's place: load a scene from a builder, run frames, press input.
    /// </summary>
    public static class Host
    {
        /// <summary>
        /// A fresh start: every object goes, kept ones too, then the builder makes the scene. The
        /// objects it makes get Awake and OnEnable after it returns, in creation order.
        /// SceneManager.LoadScene calls the same builder again.
        /// </summary>
        public static void Load(Action build)
        {
            foreach (GameObject go in Engine.objects.ToArray())
            {
                Engine.DestroyNow(go);
            }
            Engine.destroyQueue.Clear();
            Engine.frame = 0;
            Engine.loadPending = false;
            Time.timeAsDouble = 0;
            Time.timeScale = 1;
            Input.Clear();
            Application.quitting = false;
            Engine.build = build;
            Engine.Load(false);
        }

        /// <summary>
        /// Start, the physics step, Update, coroutines, animation events, deferred destroys, a
        /// pending scene load, then the input of this frame is cleared. What the host did between
        /// frames is settled first.
        /// </summary>
        public static void Frame()
        {
            Engine.Frame();
        }

        public static void Press(KeyCode key)
        {
            Input.keys.Add(key);
        }

        public static void PressMouse(int button)
        {
            Input.mouse.Add(button);
        }

        /// <summary>
        /// The text file where PlayerPrefs are kept; its values are read now.
        /// </summary>
        public static void UsePrefs(string path)
        {
            PlayerPrefs.Open(path);
        }

        public static void SetScreen(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        /// <summary>
        /// True once the game called Application.Quit.
        /// </summary>
        public static bool QuitRequested
        {
            get { return Application.quitting; }
        }

        /// <summary>
        /// Exceptions thrown by the scripts, which the engine logs and goes on, as Unity does.
        /// </summary>
        public static int Exceptions
        {
            get { return Debug.exceptions; }
        }
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static int hold, frame;
        internal static bool loadPending;
        internal static Action build;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static void Load(bool keepMarked)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && !(keepMarked && go.keepOnLoad))
                {
                    DestroyNow(go);
                }
            }
            hold++;
            build();
            hold--;
            foreach (GameObject go in objects.ToArray())
            {
                Refresh(go, false);
            }
        }

        /// <summary>
        /// Brings each behaviour in line with its object's activity: Awake once when first active,
        /// OnEnable or OnDisable on a change. Coroutines stop on an inactive object.
        /// </summary>
        internal static void Refresh(GameObject go, bool tree)
        {
            if (hold > 0 || go.destroyed)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is Behaviour b && !b.destroyed)
                {
                    if (!b.awoken && go.activeInHierarchy)
                    {
                        b.awoken = true;
                        if (b is MonoBehaviour m)
                        {
                            Send(m, "Awake");
                        }
                    }
                    bool run = go.activeInHierarchy && b.enabledSelf;
                    if (run != b.running)
                    {
                        b.running = run;
                        b.Run(run);
                    }
                    if (!go.activeInHierarchy && b is MonoBehaviour stopped)
                    {
                        stopped.routines.Clear();
                    }
                }
            }
            if (tree)
            {
                foreach (Transform child in go.transform)
                {
                    Refresh(child.gameObject, true);
                }
            }
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            if (!methods.TryGetValue((type, name, parameters), out MethodInfo found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length == parameters)
                        {
                            found = m;
                        }
                    }
                }
                methods[(type, name, parameters)] = found;
            }
            return found;
        }

        /// <summary>
        /// Calls a message by name, private or public. An exception is logged and the engine goes
        /// on.
        /// </summary>
        internal static void Send(MonoBehaviour target, string name, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), name, args.Length);
            if (m == null)
            {
                return;
            }
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        static List<T> All<T>() where T : Component
        {
            var all = new List<T>();
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.components)
                {
                    if (c is T t)
                    {
                        all.Add(t);
                    }
                }
            }
            return all;
        }

        internal static void Frame()
        {
            EndOfFrame();
            frame++;
            Time.timeAsDouble += Time.deltaTime;
            foreach (MonoBehaviour m in All<MonoBehaviour>())
            {
                if (m.running && !m.started)
                {
                    m.started = true;
                    Send(m, "Start");
                }
            }
            Physics2D.Step();
            foreach (MonoBehaviour m in All<MonoBehaviour>())
            {
                if (m.running && m.started)
                {
                    Send(m, "Update");
                }
            }
            foreach (MonoBehaviour m in All<MonoBehaviour>())
            {
                foreach (Routine r in m.routines.ToArray())
                {
                    if (m.gameObject.activeInHierarchy && r.Ready())
                    {
                        r.Step();
                    }
                }
            }
            foreach (Animator a in All<Animator>())
            {
                a.Tick();
            }
            EndOfFrame();
            Input.Clear();
        }

        /// <summary>
        /// Deferred destroys, then a pending scene load. Also run before a frame, for what the host
        /// did between frames, as Unity's input comes within a frame.
        /// </summary>
        static void EndOfFrame()
        {
            Object[] queue = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (Object o in queue)
            {
                DestroyNow(o);
            }
            if (loadPending)
            {
                loadPending = false;
                Load(true);
            }
        }

        /// <summary>
        /// OnDisable first, then the object and its children compare equal to null.
        /// </summary>
        internal static void DestroyNow(Object o)
        {
            if (o.destroyed)
            {
                return;
            }
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform)
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in go.components.ToArray())
                {
                    DestroyNow(c);
                }
                go.transform.parent?.Unlink(go.transform);
                go.destroyed = true;
                objects.Remove(go);
                return;
            }
            if (o is Behaviour b && b.running)
            {
                b.running = false;
                b.Run(false);
            }
            if (o is MonoBehaviour m)
            {
                m.routines.Clear();
            }
            o.destroyed = true;
            var component = (Component)o;
            if (!(o is Transform))
            {
                component.gameObject.components.Remove(component);
            }
        }
    }
}
