// Stand-in for the Promises library's Promise<T>: like Promise, with a value handed to Done and Fail callbacks
// (the resolved value, or the rejection's value; default(T) when settled without one).
using System;

namespace Promises
{
    public class Promise<T> : Promise
    {
        private T value;

        public Promise<T> Done(Action<T> callback)
        {
            AddCallbacks(() => callback(value), null);
            return this;
        }

        public Promise<T> Fail(Action<T> callback)
        {
            AddCallbacks(null, () => callback(value));
            return this;
        }

        public new Promise<T> Always(Action callback)
        {
            base.Always(callback);
            return this;
        }

        internal void Settle(bool resolved, T value)
        {
            if (IsPending)
            {
                this.value = value;
                Settle(resolved);
            }
        }
    }
}
