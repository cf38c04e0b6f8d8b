// Stand-in for BestHTTP's SignalR Hub: a named server hub. Calls go to the game-server stand-in (GameServer)
// instead of a connection; the reply or error comes back later on the frame loop.
using System;

namespace BestHTTP.SignalR.Hubs
{
    public class Hub
    {
        public Hub(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        /// <summary>
        /// Calls a server method with its argument as JSON. onReply gets the reply as JSON; onError gets the
        /// error text. Exactly one of them runs, on a later frame.
        /// </summary>
        public void Call(string method, string jsonArgs, Action<string> onReply, Action<string> onError)
        {
            GameServer.Call(Name, method, jsonArgs, onReply, onError);
        }
    }
}
