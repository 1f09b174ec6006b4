// Stand-in of Unity's MonoBehaviour (coroutines, Invoke) for running the scripts off-engine.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return StartRoutine(routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Scripts.FindForArg(GetType(), methodName, value);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return StartRoutine(routine, methodName);
        }

        Coroutine StartRoutine(IEnumerator routine, string methodName)
        {
            if (go != null && !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Scheduler.Start(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine) { Scheduler.StopWhere(this, c => c.routine == routine); }
        public void StopCoroutine(string methodName) { Scheduler.StopWhere(this, c => c.methodName == methodName); }
        public void StopCoroutine(Coroutine routine) { Scheduler.StopWhere(this, c => c == routine); }
        public void StopAllCoroutines() { Scheduler.StopCoroutines(this); }

        public void Invoke(string methodName, float time) { Scheduler.Invoke(this, methodName, time, -1f); }
        /// <summary>
        /// Any repeatRate is accepted, where Unity rejects rates at or below 0.00001; a rate of
        /// zero fires on every frame, and a negative one fires once like Invoke.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Scheduler.Invoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { CancelInvoke(null); }
        public void CancelInvoke(string methodName)
        {
            foreach (Scheduler.Invocation i in Scheduler.invokes)
                if (ReferenceEquals(i.owner, this) && (methodName == null || i.method == methodName)) i.cancelled = true;
            Scheduler.invokes.RemoveAll(i => i.cancelled);
        }
        public bool IsInvoking() { return IsInvoking(null); }
        public bool IsInvoking(string methodName)
        {
            return Scheduler.invokes.Exists(i => !i.cancelled && ReferenceEquals(i.owner, this) && (methodName == null || i.method == methodName));
        }
    }
}
