// Stand-in for the game's SignalR server. It prints each call it receives (hub, method, the signal's JSON), answers
// hub methods from data the host gives it (Load) and pushes messages through the hub the call came on: it calls the
// client method named after the message's type with the message's JSON (Hub.OnMethodCall). Answers and pushes arrive
// on the next frame, as a network reply would.
//
// Data (a JSON object): method name (or "HubName.MethodName", looked up first) -> an entry, or an array of entries
// used in turn for successive calls (the last one repeats). An entry:
//   { "reply": <reply JSON, default {}>,
//     "error": "text"                      (optional: the call fails with this text instead of replying),
//     "push": [ { "type": "MessageTypeName", "message": { ... } }, ... ]   (optional: sent after the answer) }
// Example: { "MyGames": { "reply": { "Games": [] } }, "PlacePiece": [ { "reply": {}, "push": [ ... ] }, { "error": "late" } ] }
// A method with no entry fails with "No reply for <method>".
using System;
using System.Collections.Generic;
using BestHTTP.SignalR.Hubs;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static class GameServer
{
    private static JObject data = new JObject();
    private static readonly Dictionary<string, int> callCounts = new Dictionary<string, int>();

    public static void Load(string json)
    {
        data = JObject.Parse(json);
        callCounts.Clear();
    }

    /// <summary>Answers hub.method on the next frame: onReply with the reply JSON or onError with the error text.</summary>
    public static void Call(Hub hub, string method, string jsonArgs, Action<string> onReply, Action<string> onError)
    {
        string hubName = hub.Name;
        Console.WriteLine("Server: " + hubName + "." + method + " " + jsonArgs);
        string key = data[hubName + "." + method] != null ? hubName + "." + method : method;
        JToken entry = data[key];
        if (entry is JArray entries)
        {
            int count;
            callCounts.TryGetValue(key, out count);
            callCounts[key] = count + 1;
            entry = entries.Count == 0 ? null : entries[Math.Min(count, entries.Count - 1)];
        }
        Run.After(0f, () => Answer(hub, method, entry, onReply, onError));
    }

    private static void Answer(Hub hub, string method, JToken entry, Action<string> onReply, Action<string> onError)
    {
        if (entry == null || entry.Type != JTokenType.Object)
        {
            onError("No reply for " + method);
            return;
        }
        if (entry["error"] != null)
        {
            onError((string)entry["error"]);
        }
        else
        {
            JToken reply = entry["reply"] ?? new JObject();
            onReply(reply.ToString(Formatting.None));
        }
        if (entry["push"] is JArray pushes)
        {
            foreach (JToken push in pushes)
            {
                hub.OnMethod((string)push["type"], (push["message"] ?? new JObject()).ToString(Formatting.None));
            }
        }
    }
}
