namespace ddNet.BaseLogic.ddNetMessaging.Signals.Social
{
    /// <summary>
    /// Marks a recorded game favourite or public.
    /// </summary>
    public class SetReplayFavouriteOrPublicSignal
    {
    }
}
