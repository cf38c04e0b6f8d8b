using System;

namespace ddNet.BaseLogic.ddNetMessaging.Signals.Statistics
{
    /// <summary>
    /// One line of a ranking list: its place, the account and its score.
    /// </summary>
    public class RankingEntry
    {
        public int Position { get; set; }

        public Guid AccountId { get; set; }

        public string DisplayName { get; set; }

        public int Score { get; set; }
    }
}
