namespace ddNet.BaseLogic.ddNetMessaging.Signals.Statistics
{
    /// <summary>
    /// The ranking around an account.
    /// </summary>
    public class RankingReplySignal
    {
        public RankingInfo RankingInfo { get; set; }
    }
}
