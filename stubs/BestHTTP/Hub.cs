// Stand-in for BestHTTP's SignalR Hub: a named server hub. Calls go to the game-server stand-in (GameServer)
// instead of a connection; the reply or error comes back later on the frame loop. What the server sends (its calls
// of a client method) reaches OnMethodCall, as over BestHTTP's connection.
using System;

namespace BestHTTP.SignalR.Hubs
{
    /// <summary>A call of a client method by the server: the hub, the method's name and its arguments.</summary>
    public delegate void OnMethodCallDelegate(Hub hub, string method, params object[] args);

    public class Hub
    {
        public Hub(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        /// <summary>Raised for every client method the server calls on this hub.</summary>
        public event OnMethodCallDelegate OnMethodCall;

        /// <summary>
        /// Calls a server method with its argument as JSON. onReply gets the reply as JSON; onError gets the
        /// error text. Exactly one of them runs, on a later frame.
        /// </summary>
        public void Call(string method, string jsonArgs, Action<string> onReply, Action<string> onError)
        {
            GameServer.Call(this, method, jsonArgs, onReply, onError);
        }

        /// <summary>The connection's side (here the server stand-in's): the server calls a client method of this hub.</summary>
        internal void OnMethod(string method, params object[] args)
        {
            if (OnMethodCall != null)
            {
                OnMethodCall(this, method, args);
            }
        }
    }
}
