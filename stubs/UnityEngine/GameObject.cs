// Stand-in for the Unity engine's API: GameObject, Component, Behaviour and MonoBehaviour, whose
// messages (Awake, OnEnable, Start, Update, ...) the engine calls by name, and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps each object's components, with its Transform first, and its active flag, and hands
    /// changes of activity, of enabled state and each added component to Engine.Refresh, which
    /// sends Awake, OnEnable and OnDisable. Coroutines are Routine entries on their MonoBehaviour
    /// that the engine steps once a frame.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool keepOnLoad;

        /// <summary>
        /// This stub accepts any string as a tag, whereas Unity rejects a tag that is not defined
        /// in the project.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeSelfValue; }
            internal set { activeSelfValue = value; }
        }

        public bool activeInHierarchy
        {
            get { return !destroyed && activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue != value)
            {
                activeSelfValue = value;
                Engine.Refresh(this, true);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            Engine.Refresh(this, false);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found && !c.destroyed)
                {
                    return found;
                }
            }
            return default;
        }

        /// <summary>
        /// By type name, the component's own type or one of its base types.
        /// </summary>
        public Component GetComponent(string type)
        {
            foreach (Component c in components)
            {
                for (Type t = c.GetType(); t != null; t = t.BaseType)
                {
                    if (t.Name == type && !c.destroyed)
                    {
                        return c;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// This object first, then its children depth first, active objects only.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
            {
                return default;
            }
            T found = GetComponent<T>();
            if (found != null)
            {
                return found;
            }
            foreach (Transform child in transform)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }

        /// <summary>
        /// If no script on the object has a method of that name, nothing happens here, whereas
        /// Unity's default SendMessage logs an error that the message has no receiver.
        /// </summary>
        public void SendMessage(string methodName)
        {
            Broadcast(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            Broadcast(methodName, value);
        }

        void Broadcast(string methodName, params object[] args)
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour b && !c.destroyed)
                {
                    Engine.Send(b, methodName, args);
                }
            }
        }

        /// <summary>
        /// The first active object of that name.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.objects.Find(go => go.name == name && go.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public Component GetComponent(string type)
        {
            return gameObject.GetComponent(type);
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledSelf = true;
        internal bool awoken, started, running;

        public bool enabled
        {
            get { return enabledSelf; }
            set
            {
                if (enabledSelf != value)
                {
                    enabledSelf = value;
                    Engine.Refresh(gameObject, false);
                }
            }
        }

        /// <summary>
        /// Called when the behaviour starts or stops running: enabled on an active object.
        /// </summary>
        internal virtual void Run(bool on)
        {
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Routine> routines = new List<Routine>();

        internal override void Run(bool on)
        {
            Engine.Send(this, on ? "OnEnable" : "OnDisable");
        }

        /// <summary>
        /// Runs the coroutine at once up to its first yield.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var r = new Routine { body = routine, owner = this };
            routines.Add(r);
            r.Step();
            // The returned Coroutine is not linked to the routine, so yielding it waits only one
            // frame here, whereas Unity waits until that coroutine finishes.
            return new Coroutine();
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, 0);
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public sealed class Coroutine
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitUntil
    {
        internal readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }
    }

    /// <summary>
    /// A running coroutine: what it waits for, and from which frame.
    /// </summary>
    internal class Routine
    {
        internal IEnumerator body;
        internal MonoBehaviour owner;
        internal bool done;
        int frame;
        double until;

        internal bool Ready()
        {
            if (done || frame >= Engine.frame)
            {
                return false;
            }
            object wait = body.Current;
            if (wait is WaitForSeconds)
            {
                return Time.timeAsDouble >= until;
            }
            if (wait is WaitUntil w)
            {
                return w.predicate();
            }
            return true;
        }

        internal void Step()
        {
            try
            {
                done = !body.MoveNext();
            }
            catch (Exception e)
            {
                done = true;
                Debug.LogException(e);
            }
            frame = Engine.frame;
            if (!done && body.Current is WaitForSeconds ws)
            {
                until = Time.timeAsDouble + ws.seconds;
            }
            if (done)
            {
                owner.routines.Remove(this);
            }
        }
    }
}
