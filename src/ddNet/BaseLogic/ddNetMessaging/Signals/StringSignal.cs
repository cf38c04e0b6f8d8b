namespace ddNet.BaseLogic.ddNetMessaging.Signals
{
    /// <summary>
    /// One text for a call (online report, display-name search) or its answer (a chat message sent).
    /// </summary>
    public class StringSignal
    {
    }
}
