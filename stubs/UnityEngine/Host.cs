// Stand-in for the Unity engine's player loop: the start program and the tests drive it frame by frame.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Host
    {
        private class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float due;
            public float repeat;
        }

        private static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();
        private static readonly List<Invocation> invocations = new List<Invocation>();
        private static readonly List<(Object target, float due)> destroys = new List<(Object, float)>();
        private static readonly Queue<Action> mainThread = new Queue<Action>();

        /// <summary>Run in the fixed step before FixedUpdate (2D physics).</summary>
        internal static Action FixedStep;

        /// <summary>Run before Update, where Unity handles input (the start's typed taps); what it destroys goes at the frame's end.</summary>
        public static Action InputStep;

        /// <summary>Run after LateUpdate (tweens).</summary>
        internal static Action LateStep;

        /// <summary>Run by Reset after the scene is cleared (state kept by the subsystems).</summary>
        internal static Action Cleared;

        /// <summary>Seconds of one frame when stepping on the fixed clock.</summary>
        public const float FrameTime = 1f / 60f;

        /// <summary>Runs one frame in Unity's order.</summary>
        public static void Step(float deltaTime = FrameTime)
        {
            Time.Advance(deltaTime);
            lock (mainThread)
            {
                while (mainThread.Count > 0) mainThread.Dequeue()();
            }
            MonoBehaviour[] behaviours = Behaviours();
            foreach (MonoBehaviour b in behaviours)
            {
                if (!b.started && Live(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            FixedStep?.Invoke();
            Broadcast(behaviours, "FixedUpdate");
            InputStep?.Invoke();
            Broadcast(behaviours, "Update");
            foreach (MonoBehaviour b in behaviours)
            {
                foreach (Coroutine c in b.coroutines.ToArray())
                {
                    if (!b.destroyed && b.gameObject.activeInHierarchy && !c.done && c.lastFrame != Time.frameCount) c.Advance();
                }
            }
            RunInvocations();
            Broadcast(behaviours, "LateUpdate");
            LateStep?.Invoke();
            RunDestroys();
        }

        /// <summary>Runs frames in real time until the condition holds (or forever when it is null).</summary>
        public static void Run(Func<bool> until = null)
        {
            Stopwatch clock = Stopwatch.StartNew();
            double last = 0;
            while (until == null || !until())
            {
                double now = clock.Elapsed.TotalSeconds;
                Step((float)Math.Min(now - last, 0.1));
                last = now;
                int wait = (int)((FrameTime - (clock.Elapsed.TotalSeconds - now)) * 1000);
                if (wait > 0) Thread.Sleep(wait);
            }
        }

        /// <summary>Runs frames on the fixed clock for the given game seconds.</summary>
        public static void Wait(float seconds)
        {
            for (float t = 0; t < seconds; t += FrameTime) Step();
        }

        /// <summary>Queues work from another thread to run on the frame loop.</summary>
        public static void Post(Action action)
        {
            lock (mainThread) mainThread.Enqueue(action);
        }

        /// <summary>Destroys every object and clears the clock: a fresh start for the next test.</summary>
        public static void Reset()
        {
            // A second pass takes the objects that the first one's OnDestroy messages created.
            for (int pass = 0; pass < 2; pass++)
            {
                foreach (GameObject go in GameObject.all.ToArray())
                {
                    if (go.transform.parent == null) DestroyNow(go);
                }
            }
            GameObject.all.Clear();
            invocations.Clear();
            destroys.Clear();
            lock (mainThread) mainThread.Clear();
            Time.Reset();
            Cleared?.Invoke();
        }

        private static MonoBehaviour[] Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in GameObject.all.ToArray())
            {
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour m) list.Add(m);
                }
            }
            return list.ToArray();
        }

        private static bool Live(MonoBehaviour b)
        {
            return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy;
        }

        private static void Broadcast(MonoBehaviour[] behaviours, string message)
        {
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.started && Live(b)) Send(b, message);
            }
        }

        /// <summary>The most-derived method of that name, of any visibility, taking that many arguments.</summary>
        internal static MethodInfo FindMessage(Type type, string name, int arguments)
        {
            lock (messages)
            {
                if (messages.TryGetValue((type, name, arguments), out MethodInfo found)) return found;
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == arguments);
                }
                messages[(type, name, arguments)] = found;
                return found;
            }
        }

        /// <summary>Calls a Unity message on a component; false when it has no such method.</summary>
        public static bool Send(Component target, string message, object argument = null)
        {
            MethodInfo method = FindMessage(target.GetType(), message, argument == null ? 0 : 1)
                ?? (argument != null ? FindMessage(target.GetType(), message, 0) : null);
            if (method == null) return false;
            object[] args = method.GetParameters().Length == 1 ? new[] { argument } : null;
            try
            {
                object result = method.Invoke(target, args);
                if (result is System.Collections.IEnumerator routine && target is MonoBehaviour m) m.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float delay, float repeat)
        {
            invocations.Add(new Invocation { target = target, method = method, due = Time.time + delay, repeat = repeat });
        }

        internal static void CancelInvokes(MonoBehaviour target, string method = null)
        {
            invocations.RemoveAll(i => i.target == (object)target && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            return invocations.Any(i => i.target == (object)target && i.method == method);
        }

        private static void RunInvocations()
        {
            foreach (Invocation i in invocations.ToArray())
            {
                if (i.target.destroyed)
                {
                    invocations.Remove(i);
                    continue;
                }
                if (Time.time < i.due) continue;
                if (i.repeat < 0f) invocations.Remove(i);
                else i.due += Math.Max(i.repeat, 0.0001f);
                Send(i.target, i.method);
            }
        }

        internal static void ScheduleDestroy(Object target, float due)
        {
            destroys.Add((target, due));
        }

        private static void RunDestroys()
        {
            foreach ((Object target, float due) d in destroys.ToArray())
            {
                if (Time.time < d.due) continue;
                destroys.Remove(d);
                DestroyNow(d.target);
            }
        }

        internal static void DestroyNow(Object target)
        {
            if (target.destroyed) return;
            if (target is GameObject go)
            {
                if (go.activeInHierarchy) go.Sleep();
                foreach (Transform t in go.transform.SelfAndDescendants().Reverse())
                {
                    // The transform goes last, so OnDestroy still finds the object's place (GetComponentInParent).
                    foreach (Component c in t.gameObject.components.OrderBy(c => c is Transform).ToArray()) DestroyComponent(c);
                    t.gameObject.destroyed = true;
                    GameObject.all.Remove(t.gameObject);
                }
                go.transform.Detach();
            }
            else if (target is Component c)
            {
                if (c is Transform) return;
                if (c is Behaviour b && b.enableSent)
                {
                    b.enableSent = false;
                    Send(c, "OnDisable");
                }
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else
            {
                target.destroyed = true;
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c.awoken) Send(c, "OnDestroy");
            c.destroyed = true;
            if (c is MonoBehaviour m)
            {
                m.StopAllCoroutines();
                CancelInvokes(m);
            }
        }
    }
}
