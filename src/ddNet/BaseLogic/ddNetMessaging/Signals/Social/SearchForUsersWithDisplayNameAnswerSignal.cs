namespace ddNet.BaseLogic.ddNetMessaging.Signals.Social
{
    /// <summary>
    /// The accounts found for a display name.
    /// </summary>
    public class SearchForUsersWithDisplayNameAnswerSignal
    {
    }
}
