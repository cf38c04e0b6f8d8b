namespace ddNet.BaseLogic.BaseModel
{
    /// <summary>
    /// A player's statistics as the server keeps them for every game (StatisticsReplySignal.GameStatistics).
    /// </summary>
    public class BaseStatistics
    {
        public int CurrentELOScore { get; set; }
        public int WonMatches { get; set; }
        public int LostMatches { get; set; }
        public int PlayedMatches { get; set; }
        public int WonFriendlyMatches { get; set; }
        public int LostFriendlyMatches { get; set; }
        public int PlayedFriendlyMatches { get; set; }
    }
}
