// Stand-in of Unity's coroutine and Invoke scheduling for running the scripts off-engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Scheduler
    {
        internal sealed class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float due, repeat;
            internal bool cancelled;
        }

        internal static readonly List<Coroutine> running = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static int tick;

        internal static void Reset()
        {
            running.Clear();
            invokes.Clear();
            tick = 0;
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var c = new Coroutine(owner, routine) { methodName = methodName };
            running.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    Stop(c);
                    return;
                }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction))
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.wait = y;
                c.yieldFrame = Time.frameCount;
                c.yieldTick = tick;
                if (y is WaitForSeconds w) c.waitUntil = Time.time + w.seconds;
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            Stop(c);
            foreach (Coroutine w in running.ToArray()) if (w.wait == c && !w.done) Advance(w);
        }

        static void Stop(Coroutine c)
        {
            c.done = true;
            running.Remove(c);
        }

        static bool Ready(Coroutine c)
        {
            if (c.wait is WaitForEndOfFrame || c.wait is WaitForFixedUpdate || Time.frameCount <= c.yieldFrame) return false;
            if (c.wait is WaitForSeconds) return Time.time >= c.waitUntil;
            if (c.wait is CustomYieldInstruction cy) return !cy.keepWaiting;
            if (c.wait is Coroutine other) return other.done;
            return true;
        }

        static void Resume(Predicate<Coroutine> ready)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed) { Stop(c); continue; }
                if (ready(c)) Advance(c);
            }
        }

        internal static void FixedPhase()
        {
            int t = ++tick;
            Resume(c => c.wait is WaitForFixedUpdate && c.yieldTick < t);
        }

        internal static void FramePhase() { Resume(Ready); }

        internal static void EndOfFramePhase()
        {
            int t = ++tick;
            Resume(c => c.wait is WaitForEndOfFrame && c.yieldTick < t);
        }

        internal static void StopCoroutines(Component owner)
        {
            foreach (Coroutine c in running.ToArray()) if (ReferenceEquals(c.owner, owner)) Stop(c);
        }

        internal static void StopWhere(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in running.ToArray()) if (ReferenceEquals(c.owner, owner) && match(c)) Stop(c);
        }

        internal static void Forget(Component owner)
        {
            StopCoroutines(owner);
            foreach (Invocation i in invokes) if (ReferenceEquals(i.owner, owner)) i.cancelled = true;
            invokes.RemoveAll(i => i.cancelled);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            if (Scripts.Find(owner.GetType(), method, 0, null) == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            invokes.Add(new Invocation { owner = owner, method = method, due = Time.time + delay, repeat = repeat });
        }

        internal static void InvokePhase()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.cancelled || i.due > Time.time) continue;
                if (i.owner.destroyed) { i.cancelled = true; continue; }
                if (i.repeat < 0f) i.cancelled = true; else i.due += i.repeat;
                Scripts.Call(i.owner, Scripts.Find(i.owner.GetType(), i.method, 0, null), null);
            }
            invokes.RemoveAll(i => i.cancelled);
        }
    }
}
