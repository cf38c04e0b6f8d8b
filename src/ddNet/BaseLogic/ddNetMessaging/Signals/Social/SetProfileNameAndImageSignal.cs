namespace ddNet.BaseLogic.ddNetMessaging.Signals.Social
{
    /// <summary>
    /// A display name or profile image to set.
    /// </summary>
    public class SetProfileNameAndImageSignal
    {
    }
}
