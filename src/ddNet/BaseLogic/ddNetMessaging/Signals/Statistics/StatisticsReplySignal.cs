using ddNet.BaseLogic.BaseModel;

namespace ddNet.BaseLogic.ddNetMessaging.Signals.Statistics
{
    /// <summary>
    /// An account's statistics; the game's own statistics type travels here, named in JSON by "$type".
    /// </summary>
    public class StatisticsReplySignal
    {
        public BaseStatistics GameStatistics { get; set; }
    }
}
