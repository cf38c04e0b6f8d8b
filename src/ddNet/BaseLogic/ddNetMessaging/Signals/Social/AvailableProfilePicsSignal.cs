namespace ddNet.BaseLogic.ddNetMessaging.Signals.Social
{
    /// <summary>
    /// The profile pictures an account may choose from.
    /// </summary>
    public class AvailableProfilePicsSignal
    {
    }
}
