using System.Collections.Generic;
using ddNet.BaseLogic.BaseModel;

namespace ddNet.BaseLogic.ddNetMessaging.Signals.Statistics
{
    /// <summary>
    /// An account's recorded games.
    /// </summary>
    public class ReplaysSignal
    {
        public List<GameReplayData> Replays { get; set; }
    }
}
