// Stand-in for the Promises library's Deferred: the settling side of a Promise.
namespace Promises
{
    public class Deferred
    {
        private readonly Promise promise = new Promise();

        public void Resolve()
        {
            promise.Settle(true);
        }

        public Promise Promise()
        {
            return promise;
        }
    }
}
