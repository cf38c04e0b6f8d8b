namespace ddNet.BaseLogic.ddNetMessaging.Signals
{
    /// <summary>
    /// Two texts for a call (the client id reported for push notifications).
    /// </summary>
    public class DoubleStringSignal
    {
    }
}
