namespace ddNet.BaseLogic.ddNetMessaging.Signals.Social
{
    /// <summary>
    /// One friend entry for a call (set favourite, publish a friend request).
    /// </summary>
    public class FriendInfoSignal
    {
    }
}
