namespace ddNet.BaseLogic.ddNetMessaging.Signals.Social
{
    /// <summary>
    /// An account's profile (answer of Profile and MyProfile).
    /// </summary>
    public class AccountInfoSignal
    {
    }
}
