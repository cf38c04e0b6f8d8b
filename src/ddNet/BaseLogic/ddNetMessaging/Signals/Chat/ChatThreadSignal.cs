using ddNet.BaseLogic.Social;

namespace ddNet.BaseLogic.ddNetMessaging.Signals.Chat
{
    /// <summary>
    /// A chat thread with its messages.
    /// </summary>
    public class ChatThreadSignal
    {
        public ChatThread ChatThread { get; set; }
    }
}
