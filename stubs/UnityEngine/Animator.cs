// Stand-in for the Unity engine's Animator (UnityEngine.Animator, AnimatorStateInfo): states by name with their lengths
// and animation events, as the prefab data gives them; the current state advances each frame and fires its events.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>An animation event: at a time in the clip, a method called on the object's components.</summary>
    [Serializable]
    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public int intParameter;
        public float floatParameter;
        public string stringParameter;
    }

    /// <summary>A state of the controller: its clip's length in seconds, whether it loops, and its events.</summary>
    [Serializable]
    public class AnimatorState
    {
        public string name;
        public float length = 1f;
        public bool loop;
        public List<AnimationEvent> events = new List<AnimationEvent>();
    }

    public struct AnimatorStateInfo
    {
        public float length { get; internal set; }
    }

    public class Animator : Behaviour
    {
        /// <summary>The states, filled from the prefab data.</summary>
        public List<AnimatorState> states = new List<AnimatorState>();
        public float speed = 1f;
        [NonSerialized] private AnimatorState current;
        [NonSerialized] private float stateTime;
        [NonSerialized] private bool begun;

        [ModuleInitializer]
        internal static void Register()
        {
            Host.LateStep += StepAll;
        }

        /// <summary>The state playing: the first one (the default state) until Play names another.</summary>
        private AnimatorState Current
        {
            get { return current ?? (current = states.Count > 0 ? states[0] : null); }
        }

        /// <summary>Goes to the state; one already playing goes on from where it is.</summary>
        public void Play(string stateName)
        {
            AnimatorState state = states.Find(s => s.name == stateName);
            if (state == null)
            {
                if (states.Count > 0) Debug.LogWarning("Animator: no state " + stateName + " on " + name);
                return;
            }
            if (state == Current) return;
            current = state;
            stateTime = 0f;
            begun = false;
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration)
        {
            Play(stateName);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorState state = Current;
            float length = state == null ? 0f : speed == 0f ? float.PositiveInfinity : state.length / Math.Abs(speed);
            return new AnimatorStateInfo { length = length };
        }

        /// <summary>No parameter is ever set, so every one reads 0.</summary>
        public float GetFloat(string name)
        {
            return 0f;
        }

        private static void StepAll()
        {
            foreach (GameObject go in GameObject.all.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (c is Animator a && a.enabled && !a.destroyed) a.Advance(Time.deltaTime * a.speed);
                }
            }
        }

        /// <summary>Moves the state's clock on and fires the events it passes (those at 0 when the clip starts or loops).</summary>
        private void Advance(float dt)
        {
            AnimatorState state = Current;
            if (state == null || dt <= 0f) return;
            bool loop = state.loop && state.length > 0f;
            while (dt > 0f && current == state && !destroyed)
            {
                if (!loop && stateTime >= state.length && begun) return;
                float end = Math.Min(stateTime + dt, state.length);
                Fire(state, stateTime, end, !begun);
                begun = true;
                dt -= end - stateTime;
                stateTime = end;
                if (end < state.length || !loop) return;
                stateTime = 0f;
                begun = false;
            }
        }

        /// <summary>Calls the event's method on the object's scripts with the argument its parameter takes.</summary>
        private void Fire(AnimatorState state, float from, float to, bool includeStart)
        {
            foreach (AnimationEvent e in state.events.ToArray())
            {
                if (!(e.time > from || includeStart && e.time == from) || e.time > to || current != state || destroyed) continue;
                foreach (Component c in gameObject.components.ToArray())
                {
                    if (!(c is MonoBehaviour) || c.destroyed) continue;
                    Type p = Host.FindMessage(c.GetType(), e.functionName, 1)?.GetParameters()[0].ParameterType;
                    object argument = p == typeof(int) ? e.intParameter : p == typeof(float) ? e.floatParameter : p == typeof(string) ? e.stringParameter ?? "" : null;
                    Host.Send(c, e.functionName, argument);
                }
            }
        }
    }
}
