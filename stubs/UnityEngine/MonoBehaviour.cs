// Stand-in for the Unity engine (not Unity itself): MonoBehaviour, its messages, coroutines and
// Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        readonly List<Coroutine> routines = new List<Coroutine>();
        readonly List<Invocation> invokes = new List<Invocation>();

        class Invocation
        {
            public string name;
            public float at;
            public float rate;
        }

        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Loop.behaviours.Add(this);
                Call("Awake");
            }
            if (enabledValue && !destroyed && gameObject.activeInHierarchy)
            {
                Call("OnEnable");
            }
        }

        static readonly Dictionary<(Type, string, Type), MethodInfo> methods = new Dictionary<(Type, string, Type), MethodInfo>();

        /// <summary>
        /// The method Unity would call for a message: public or private, declared here or in a base
        /// script; with a value, one taking it is preferred to one taking nothing.
        /// </summary>
        internal static MethodInfo FindMethod(Type type, string name, object value)
        {
            var key = (type, name, value == null ? null : value.GetType());
            MethodInfo found;
            if (methods.TryGetValue(key, out found))
            {
                return found;
            }
            MethodInfo none = null, one = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethod) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0 && none == null) none = m;
                    if (ps.Length == 1 && one == null && value != null && ps[0].ParameterType.IsInstanceOfType(value)) one = m;
                }
            }
            found = one ?? none;
            methods[key] = found;
            return found;
        }

        /// <summary>
        /// Runs the script's method of that name (one of the engine's messages, or a SendMessage) with no
        /// argument or the value; a method that returns IEnumerator is started as a coroutine. Says
        /// whether the script has the method.
        /// </summary>
        internal bool Call(string name, object value = null)
        {
            MethodInfo m = FindMethod(GetType(), name, value);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { value });
                if (result is IEnumerator)
                {
                    StartCoroutine((IEnumerator)result);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return StartCoroutine(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = FindMethod(GetType(), methodName, value);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { value });
            return StartCoroutine(e, methodName);
        }

        Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(routine, methodName);
            routines.Add(c);
            c.Step();
            if (c.done)
            {
                routines.Remove(c);
            }
            return c;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in routines.ToArray())
            {
                if (c.methodName == methodName) Stop(c);
            }
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in routines.ToArray())
            {
                if (c.Holds(routine)) Stop(c);
            }
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) Stop(routine);
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in routines.ToArray())
            {
                Stop(c);
            }
        }

        void Stop(Coroutine c)
        {
            c.done = true;
            routines.Remove(c);
        }

        public void Invoke(string methodName, float time)
        {
            invokes.Add(new Invocation { name = methodName, at = Time.time + time });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invokes.Add(new Invocation { name = methodName, at = Time.time + time, rate = repeatRate });
        }

        public void CancelInvoke()
        {
            invokes.Clear();
        }

        public void CancelInvoke(string methodName)
        {
            invokes.RemoveAll(i => i.name == methodName);
        }

        public bool IsInvoking(string methodName)
        {
            return invokes.Exists(i => i.name == methodName);
        }

        /// <summary>One frame of this script's coroutines and due Invoke calls.</summary>
        internal void Tick()
        {
            foreach (Coroutine c in routines.ToArray())
            {
                if (destroyed) return;
                if (!c.done && c.Ready())
                {
                    c.Step();
                }
                if (c.done)
                {
                    routines.Remove(c);
                }
            }
            foreach (Invocation i in invokes.ToArray())
            {
                if (destroyed || i.at > Time.time || !invokes.Contains(i)) continue;
                if (i.rate > 0f) i.at += i.rate;
                else invokes.Remove(i);
                // A name with no matching method is dropped silently here, since Call only returns
                // false; Unity logs an error that the invoked method couldn't be called.
                Call(i.name);
            }
        }
    }

    /// <summary>A running coroutine: a stack of iterators and what the top one waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly string methodName;
        internal bool done;
        object waitingFor;
        float resumeAt;
        int yieldFrame;

        internal Coroutine(IEnumerator routine, string methodName)
        {
            stack.Push(routine);
            this.methodName = methodName;
        }

        internal bool Holds(IEnumerator routine)
        {
            return stack.Contains(routine);
        }

        internal bool Ready()
        {
            object w = waitingFor;
            if (w is WaitForSeconds) return Time.time >= resumeAt;
            if (w is Coroutine) return ((Coroutine)w).done;
            if (w is WWW) return ((WWW)w).isDone;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            // Any other yielded value, null included, resumes on a later frame here; Unity resumes
            // a WaitForEndOfFrame in the same frame, after rendering.
            return Time.frameCount > yieldFrame;
        }

        internal void Step()
        {
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    stack.Push((IEnumerator)current);
                    continue;
                }
                waitingFor = current;
                yieldFrame = Time.frameCount;
                if (current is WaitForSeconds)
                {
                    resumeAt = Time.time + ((WaitForSeconds)current).seconds;
                }
                return;
            }
            done = true;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
