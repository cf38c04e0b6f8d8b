namespace ddNet.BaseLogic.ddNetMessaging.Signals.Chat
{
    /// <summary>
    /// The account's chat threads with its friends.
    /// </summary>
    public class ChatThreadInfosWithFriendsSignal
    {
    }
}
