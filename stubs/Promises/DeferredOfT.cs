// Stand-in for the Promises library's Deferred<T>: the settling side of a Promise<T>, with or without a value.
namespace Promises
{
    public class Deferred<T>
    {
        private readonly Promise<T> promise = new Promise<T>();

        public void Resolve()
        {
            promise.Settle(true, default(T));
        }

        public void Resolve(T value)
        {
            promise.Settle(true, value);
        }

        public void Reject()
        {
            promise.Settle(false, default(T));
        }

        public void Reject(T value)
        {
            promise.Settle(false, value);
        }

        public Promise<T> Promise()
        {
            return promise;
        }
    }
}
