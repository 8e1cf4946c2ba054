// Stand-in for the Unity engine's API: an Animator with no clips to play. It keeps its bool
// parameters, and the events that the host gives it, as a clip's events: each calls a method by
// name on the scripts of its object after a delay in scaled game time, starting when the object is
// enabled (the default clip) or when a bool parameter changes to a given value (a transition).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly List<(AnimationEvent, double)> playing = new List<(AnimationEvent, double)>();
        List<AnimationEvent> events = new List<AnimationEvent>();

        /// <summary>
        /// Host side: an event that starts when the object is enabled, or, with a parameter, when
        /// that parameter changes to the value.
        /// </summary>
        public void AddEvent(string method, float delay, string parameter = null, bool value = true)
        {
            events.Add(new AnimationEvent { method = method, delay = delay, parameter = parameter, value = value });
        }

        /// <summary>
        /// Setting the value it already has starts nothing.
        /// </summary>
        public void SetBool(string name, bool value)
        {
            if (GetBool(name) == value)
            {
                return;
            }
            bools[name] = value;
            Play(name, value);
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool value) && value;
        }

        internal override void Run(bool on)
        {
            playing.Clear();
            if (on)
            {
                Play(null, true);
            }
        }

        void Play(string parameter, bool value)
        {
            foreach (AnimationEvent e in events)
            {
                if (e.parameter == parameter && e.value == value)
                {
                    playing.Add((e, Time.timeAsDouble + e.delay));
                }
            }
        }

        /// <summary>
        /// Fires the events that are due, while the object is active.
        /// </summary>
        internal void Tick()
        {
            foreach ((AnimationEvent e, double at) in playing.ToArray())
            {
                if (running && at <= Time.timeAsDouble && playing.Remove((e, at)))
                {
                    gameObject.SendMessage(e.method);
                }
            }
        }

        class AnimationEvent
        {
            internal string method, parameter;
            internal float delay;
            internal bool value;
        }
    }
}
