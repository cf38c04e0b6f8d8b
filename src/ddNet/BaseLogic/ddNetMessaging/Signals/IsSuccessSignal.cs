namespace ddNet.BaseLogic.ddNetMessaging.Signals
{
    /// <summary>
    /// The answer of a call that succeeds or not (setting the profile image).
    /// </summary>
    public class IsSuccessSignal
    {
    }
}
