using System;
using System.Collections.Generic;
using _DDNetLibs;
using BestHTTP.SignalR.Hubs;
using ddNet.BaseLogic.JSONAbstraction;
using Promises;

namespace Assets._DDNetLibs.Net.SignalRHubs
{
    /// <summary>
    /// Sends hub calls: the signal goes out as JSON, the JSON reply comes back as the reply type. Calls are sent
    /// one after another, each when the previous one is answered; direct calls (reports made on connecting) are
    /// sent at once, past the waiting ones.
    /// </summary>
    public static class ddNetSignalRHubRunner
    {
        private static readonly Queue<Action> waiting = new Queue<Action>();
        private static bool callInFlight;

        /// <summary>
        /// Calls method on hub with signal. The promise resolves with the reply read as TReply, or rejects when the
        /// server answers with an error or the reply cannot be read as TReply. callId names the call in the log.
        /// </summary>
        public static Promise<TReply> Execute<TReply, TSignal>(Hub hub, string method, TSignal signal, Guid callId, bool direct)
        {
            Deferred<TReply> deferred = new Deferred<TReply>();
            if (direct)
            {
                Send(hub, method, signal, callId, deferred, null);
            }
            else
            {
                waiting.Enqueue(() => Send(hub, method, signal, callId, deferred, SendNext));
                if (!callInFlight)
                {
                    SendNext();
                }
            }
            return deferred.Promise();
        }

        private static void SendNext()
        {
            callInFlight = waiting.Count > 0;
            if (callInFlight)
            {
                waiting.Dequeue()();
            }
        }

        /// <summary>
        /// onAnswered (may be null) runs when the call is answered, before the promise settles, so that a callback
        /// that throws does not hold up the calls that wait.
        /// </summary>
        private static void Send<TReply, TSignal>(Hub hub, string method, TSignal signal, Guid callId, Deferred<TReply> deferred, Action onAnswered)
        {
            string json;
            try
            {
                json = JsonHelper.Serialize(signal);
            }
            catch (Exception e)
            {
                Db.LogError(hub.Name + "." + method + " (" + callId + "): signal not sent: " + e.Message);
                if (onAnswered != null)
                {
                    onAnswered();
                }
                deferred.Reject();
                return;
            }
            hub.Call(method, json, reply =>
            {
                if (onAnswered != null)
                {
                    onAnswered();
                }
                TReply value;
                try
                {
                    value = JsonHelper.Deserialize<TReply>(reply);
                }
                catch (Exception e)
                {
                    Db.LogError(hub.Name + "." + method + " (" + callId + "): reply not read as " + typeof(TReply).Name + ": " + e.Message);
                    deferred.Reject();
                    return;
                }
                deferred.Resolve(value);
            }, error =>
            {
                if (onAnswered != null)
                {
                    onAnswered();
                }
                Db.LogError(hub.Name + "." + method + " (" + callId + ") failed: " + error);
                deferred.Reject();
            });
        }
    }
}
