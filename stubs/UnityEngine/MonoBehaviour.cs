// Stand-in for the Unity engine, written from what src/ calls: scripts, coroutines and Invoke.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        // A method returning IEnumerator runs as a coroutine; any other method is just called and null
        // comes back.
        public Coroutine StartCoroutine(string methodName)
        {
            return PlayerLoop.StartCoroutine(this, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            PlayerLoop.StopCoroutines(this, methodName);
        }

        public void StopAllCoroutines()
        {
            PlayerLoop.StopCoroutines(this, null);
        }

        public void Invoke(string methodName, float time)
        {
            PlayerLoop.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            PlayerLoop.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke(string methodName)
        {
            PlayerLoop.invokes.ForEach(i => i.cancelled |= i.owner == this && i.methodName == methodName);
        }

        public bool IsInvoking(string methodName)
        {
            return PlayerLoop.invokes.Exists(i => !i.cancelled && i.owner == this && i.methodName == methodName);
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal IEnumerator routine;
        internal bool done;
        // What the routine last yielded, and the frame or game time that it waits for.
        internal object waitingFor;
        internal int yieldFrame;
        internal double resumeTime;
    }
}
