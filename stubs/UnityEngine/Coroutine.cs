// Stand-in for Unity's Coroutine: an IEnumerator stepped by the host's frames. yield return null (or any other
// value) waits one frame; a yielded IEnumerator runs to its end first.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal bool finished;
        private readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
        private int lastFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            routines.Push(routine);
        }

        /// <summary>Whether the frame loop should resume it now (it has not run yet in this frame).</summary>
        internal bool Ready
        {
            get { return lastFrame != Time.frameCount; }
        }

        /// <summary>Runs the routine up to its next yield.</summary>
        internal void Advance()
        {
            lastFrame = Time.frameCount;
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
                }
                else if (top.Current is IEnumerator)
                {
                    routines.Push((IEnumerator)top.Current);
                }
                else
                {
                    return;
                }
            }
        }
    }
}
