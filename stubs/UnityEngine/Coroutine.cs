// Stand-in for Unity's Coroutine: an IEnumerator stepped over frames. yield return null waits one frame,
// WaitForSeconds waits frame time, a nested IEnumerator runs to its end first, a Coroutine is waited for.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal bool finished;
        private readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
        private float resumeTime;
        private Coroutine awaited;
        private int lastFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            routines.Push(routine);
        }

        /// <summary>Whether the frame loop should resume it now (not already stepped this frame, its wait over).</summary>
        internal bool Ready
        {
            get { return lastFrame != Time.frameCount && Time.time >= resumeTime && (awaited == null || awaited.finished); }
        }

        /// <summary>Runs the routine up to its next yield.</summary>
        internal void Advance()
        {
            lastFrame = Time.frameCount;
            awaited = null;
            while (!finished)
            {
                IEnumerator top = routines.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception exception)
                {
                    // As in Unity, a failing coroutine is reported and ends; its caller goes on.
                    Host.Report(exception);
                    finished = true;
                    return;
                }
                if (!more)
                {
                    routines.Pop();
                    finished = routines.Count == 0;
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    routines.Push((IEnumerator)current);
                    continue;
                }
                if (current is WaitForSeconds)
                {
                    resumeTime = Time.time + ((WaitForSeconds)current).seconds;
                }
                awaited = current as Coroutine;
                return;
            }
        }
    }
}
