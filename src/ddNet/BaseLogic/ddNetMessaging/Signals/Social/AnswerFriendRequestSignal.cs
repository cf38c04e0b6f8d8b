namespace ddNet.BaseLogic.ddNetMessaging.Signals.Social
{
    /// <summary>
    /// The answer to a friend request, sent to the server.
    /// </summary>
    public class AnswerFriendRequestSignal
    {
    }
}
