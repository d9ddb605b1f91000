// Stands in for the Unity engine's coroutine scheduler (Coroutine, YieldInstruction, WaitForSeconds).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        // What it waits for: the frame it may go on from, a game time, or another coroutine.
        internal int resumeFrame;
        internal float resumeTime = float.NegativeInfinity;
        internal Coroutine waitingFor;
        internal readonly List<Coroutine> waiters = new List<Coroutine>();

        internal Coroutine()
        {
        }
    }

    // Runs coroutines: started ones run at once to their first yield; `null` and anything unknown go on
    // in the next frame after Update, WaitForSeconds once that much scaled time has passed, a nested
    // IEnumerator runs in place, a Coroutine is waited for. They stop with their object (destroyed or
    // deactivated), and an exception ends the coroutine after being logged.
    internal static class Coroutines
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine c = new Coroutine();
            c.owner = owner;
            c.root = routine;
            c.methodName = methodName;
            c.stack.Push(routine);
            running.Add(c);
            Step(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.owner == owner && !c.done && which(c))
                    Finish(c);
            }
        }

        internal static void StopAllOf(MonoBehaviour owner)
        {
            Stop(owner, c => true);
        }

        static void Finish(Coroutine c)
        {
            if (c.done)
                return;
            c.done = true;
            c.stack.Clear();
            running.Remove(c);
            foreach (Coroutine w in c.waiters.ToArray())
            {
                if (!w.done && w.waitingFor == c)
                {
                    w.waitingFor = null;
                    Step(w);
                }
            }
            c.waiters.Clear();
        }

        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                if (Object.ReferenceEquals(c.owner, null) || c.owner.destroyed)
                {
                    Finish(c);
                    return;
                }
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c);
                    return;
                }
                if (c.done)
                    return;
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        Finish(c);
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                c.resumeFrame = Time.frameCount + 1;
                c.resumeTime = float.NegativeInfinity;
                WaitForSeconds wait = y as WaitForSeconds;
                if (wait != null)
                {
                    c.resumeTime = Time.time + wait.seconds;
                    return;
                }
                Coroutine other = y as Coroutine;
                if (other != null)
                {
                    if (other.done)
                        continue;
                    c.waitingFor = other;
                    other.waiters.Add(c);
                    return;
                }
                IEnumerator nested = y as IEnumerator;
                if (nested != null)
                {
                    c.stack.Push(nested);
                    continue;
                }
                return;
            }
        }

        // The coroutine phase of a frame, after Update.
        internal static void Resume()
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.done || c.waitingFor != null)
                    continue;
                if (Object.ReferenceEquals(c.owner, null) || c.owner.destroyed)
                {
                    Finish(c);
                    continue;
                }
                if (Time.frameCount < c.resumeFrame || Time.time < c.resumeTime)
                    continue;
                Step(c);
            }
        }

        internal static void Clear()
        {
            foreach (Coroutine c in running)
                c.done = true;
            running.Clear();
        }
    }
}
