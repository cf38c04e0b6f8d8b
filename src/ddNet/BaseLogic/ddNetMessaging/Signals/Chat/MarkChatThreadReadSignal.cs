namespace ddNet.BaseLogic.ddNetMessaging.Signals.Chat
{
    /// <summary>
    /// Names a chat thread to mark read.
    /// </summary>
    public class MarkChatThreadReadSignal
    {
    }
}
