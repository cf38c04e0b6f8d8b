using System.Collections.Generic;
using ddNet.BaseLogic.Social;

namespace ddNet.BaseLogic.ddNetMessaging.Signals.Chat
{
    /// <summary>
    /// The account's chat threads with its friends.
    /// </summary>
    public class ChatThreadInfosWithFriendsSignal
    {
        public List<ChatThread> ChatThreads { get; set; }
    }
}
