// Stand-in of Unity's coroutine yield instructions for running the scripts off-engine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal object wait;
        internal float waitUntil;
        internal int yieldFrame, yieldTick;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            stack.Push(routine);
        }
    }
}
