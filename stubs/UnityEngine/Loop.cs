// Stand-in for the Unity engine (not Unity itself): the player loop. The host (the start, a test)
// runs the game one frame at a time through Loop.Frame.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace UnityEngine
{
    public static class Loop
    {
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Action> posted = new List<Action>();

        /// <summary>
        /// One frame: messages posted from outside, Start for new scripts, FixedUpdate, Update,
        /// coroutines and Invoke timers, LateUpdate, then the end of frame (destroys, level change,
        /// PlayerPrefs written).
        /// </summary>
        public static void Frame()
        {
            Time.Advance();
            Action[] actions;
            lock (posted)
            {
                actions = posted.ToArray();
                posted.Clear();
            }
            foreach (Action a in actions)
            {
                a();
            }
            behaviours.RemoveAll(b => b.destroyed);
            MonoBehaviour[] all = behaviours.ToArray();
            foreach (MonoBehaviour b in all)
            {
                if (!b.started && !b.destroyed && b.isActiveAndEnabled)
                {
                    b.started = true;
                    b.Call("Start");
                }
            }
            Run(all, "FixedUpdate");
            Run(all, "Update");
            foreach (MonoBehaviour b in all)
            {
                if (!b.destroyed) b.Tick();
            }
            Run(all, "LateUpdate");
            Scene.DestroyDue();
            Scene.LoadPending();
            PlayerPrefs.Save();
        }

        static void Run(MonoBehaviour[] all, string message, object value = null)
        {
            foreach (MonoBehaviour b in all)
            {
                if (b.started && !b.destroyed && b.isActiveAndEnabled)
                {
                    b.Call(message, value);
                }
            }
        }

        /// <summary>The game goes to the background (true) or comes back (false): OnApplicationPause, as the device sends it.</summary>
        public static void Pause(bool paused)
        {
            Run(behaviours.ToArray(), "OnApplicationPause", paused);
        }

        /// <summary>Runs n frames.</summary>
        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Frame();
            }
        }

        /// <summary>Runs frames until the condition holds or the real seconds run out; says which.</summary>
        public static bool Until(Func<bool> condition, float seconds = 10f)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed.TotalSeconds > seconds) return false;
                Frame();
                Thread.Sleep(1);
            }
            return true;
        }

        /// <summary>Queues work for the start of the next frame, as a device's messages arrive.</summary>
        public static void Post(Action action)
        {
            lock (posted)
            {
                posted.Add(action);
            }
        }

        /// <summary>
        /// Clears the scene between runs: every object not kept on load goes at once, with pending
        /// destroys, level loads and posted messages.
        /// </summary>
        public static void Reset()
        {
            Scene.Unload();
            lock (posted)
            {
                posted.Clear();
            }
        }
    }
}
