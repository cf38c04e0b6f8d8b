namespace ddNet.BaseLogic.ddNetMessaging.Signals.Chat
{
    /// <summary>
    /// A chat message to send to an account.
    /// </summary>
    public class ChatToUserSignal
    {
    }
}
