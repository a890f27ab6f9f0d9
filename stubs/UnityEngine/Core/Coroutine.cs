// Stand-in for UnityEngine.Coroutine, YieldInstruction, WaitForSeconds, WaitForSecondsRealtime,
// WaitForEndOfFrame, WaitForFixedUpdate, WaitUntil, WaitWhile, CustomYieldInstruction and
// AsyncOperation (engine stand-in; see README). A coroutine runs its first step at once, then is
// resumed by Host's player loop as its yield value asks: null or any other value on the next
// frame; WaitForSeconds by scaled time; WaitForFixedUpdate after a fixed step; WaitForEndOfFrame at
// the end of the frame; AsyncOperation, CustomYieldInstruction and Coroutine when done; a nested
// IEnumerator runs in place and its caller goes on when it ends.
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
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;

        public WaitForSecondsRealtime(float time)
        {
            until = Time.realtimeSinceStartup + time;
        }

        public override bool keepWaiting
        {
            get { return Time.realtimeSinceStartup < until; }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !predicate(); }
        }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return predicate(); }
        }
    }

    /// <summary>
    /// In this stub, isDone is fixed at true and progress at 1, so waiting on a plain
    /// AsyncOperation ends at the next main pass; Unity's operations report their real state.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone
        {
            get { return true; }
        }

        public virtual float progress
        {
            get { return isDone ? 1f : 0f; }
        }

        public int priority { get; set; }

        /// <summary>
        /// This stub only stores allowSceneActivation and never reads it; in Unity, setting it to
        /// false holds a scene load at 0.9 progress with isDone false until it is set back to true.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Phase
        {
            Next,
            Seconds,
            Fixed,
            EndOfFrame,
            Poll,
        }

        static readonly List<Coroutine> running = new List<Coroutine>();

        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string method;
        internal bool done;
        object waitOn;
        Phase phase;
        int frame;
        float until;

        Coroutine()
        {
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
        {
            var c = new Coroutine { owner = owner, root = routine, method = method };
            c.stack.Push(routine);
            running.Add(c);
            c.Step();
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in running)
            {
                if (ReferenceEquals(c.owner, owner) && match(c))
                {
                    c.done = true;
                }
            }
        }

        internal static void Clear()
        {
            running.Clear();
        }

        // Resumes every coroutine whose wait ends in this part of the frame (Next covers the
        // main pass after Update: next-frame, seconds and polled waits).
        internal static void Run(Phase part)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.done)
                {
                    continue;
                }
                if (c.owner == null || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                    continue;
                }
                bool ready;
                try
                {
                    ready = c.Ready(part);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.done = true;
                    continue;
                }
                if (ready)
                {
                    c.Step();
                }
            }
            running.RemoveAll(c => c.done);
        }

        bool Ready(Phase part)
        {
            if (part == Phase.Fixed || part == Phase.EndOfFrame)
            {
                return phase == part;
            }
            if (frame >= Time.frameCount)
            {
                return false;
            }
            switch (phase)
            {
                case Phase.Next:
                    return true;
                case Phase.Seconds:
                    return Time.time >= until;
                case Phase.Poll:
                    if (waitOn is AsyncOperation op)
                    {
                        return op.isDone;
                    }
                    if (waitOn is CustomYieldInstruction custom)
                    {
                        return !custom.keepWaiting;
                    }
                    return ((Coroutine)waitOn).done;
                default:
                    return false;
            }
        }

        void Step()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                    return;
                }
                if (done)
                {
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    done = stack.Count == 0;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction))
                {
                    stack.Push(nested);
                    continue;
                }
                Hold(y);
                return;
            }
        }

        void Hold(object y)
        {
            waitOn = y;
            frame = Time.frameCount;
            if (y is WaitForSeconds w)
            {
                phase = Phase.Seconds;
                until = Time.time + w.seconds;
            }
            else if (y is WaitForFixedUpdate)
            {
                phase = Phase.Fixed;
            }
            else if (y is WaitForEndOfFrame)
            {
                phase = Phase.EndOfFrame;
            }
            else if (y is AsyncOperation || y is CustomYieldInstruction || y is Coroutine)
            {
                phase = Phase.Poll;
            }
            else
            {
                phase = Phase.Next;
            }
        }
    }
}
