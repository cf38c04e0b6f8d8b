using System.Collections.Generic;

namespace ddNet.BaseLogic.ddNetMessaging.Signals.Statistics
{
    /// <summary>
    /// The ranking list's top ten, the segment around the account, and the account's rank name ("rank" followed by
    /// the rank's number).
    /// </summary>
    public class RankingInfo
    {
        public string MyRankName { get; set; }

        public List<RankingEntry> Top10 { get; set; }

        public List<RankingEntry> MySegment { get; set; }
    }
}
