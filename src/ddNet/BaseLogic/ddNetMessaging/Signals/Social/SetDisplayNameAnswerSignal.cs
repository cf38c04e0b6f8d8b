namespace ddNet.BaseLogic.ddNetMessaging.Signals.Social
{
    /// <summary>
    /// The answer to setting the display name.
    /// </summary>
    public class SetDisplayNameAnswerSignal
    {
    }
}
