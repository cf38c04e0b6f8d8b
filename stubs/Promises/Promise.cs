// Stand-in for the Promises library's non-generic Promise: a result that is resolved or rejected once;
// callbacks added before settling run when it settles, callbacks added after run at once.
using System;
using System.Collections.Generic;

namespace Promises
{
    public class Promise
    {
        private enum State
        {
            Pending,
            Resolved,
            Rejected
        }

        private State state = State.Pending;
        private readonly List<KeyValuePair<Action, Action>> callbacks = new List<KeyValuePair<Action, Action>>();

        protected bool IsPending
        {
            get { return state == State.Pending; }
        }

        public Promise Done(Action callback)
        {
            AddCallbacks(callback, null);
            return this;
        }

        public Promise Always(Action callback)
        {
            AddCallbacks(callback, callback);
            return this;
        }

        /// <summary>Runs onResolved or onRejected (either may be null) when the promise settles.</summary>
        protected void AddCallbacks(Action onResolved, Action onRejected)
        {
            if (state == State.Pending)
            {
                callbacks.Add(new KeyValuePair<Action, Action>(onResolved, onRejected));
                return;
            }
            Action callback = state == State.Resolved ? onResolved : onRejected;
            if (callback != null)
            {
                callback();
            }
        }

        /// <summary>Settles the promise once and runs the waiting callbacks in the order they were added.</summary>
        internal void Settle(bool resolved)
        {
            if (state != State.Pending)
            {
                return;
            }
            state = resolved ? State.Resolved : State.Rejected;
            List<KeyValuePair<Action, Action>> waiting = new List<KeyValuePair<Action, Action>>(callbacks);
            callbacks.Clear();
            foreach (KeyValuePair<Action, Action> pair in waiting)
            {
                Action callback = resolved ? pair.Key : pair.Value;
                if (callback != null)
                {
                    callback();
                }
            }
        }
    }
}
