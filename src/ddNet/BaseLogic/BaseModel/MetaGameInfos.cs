using System;

namespace ddNet.BaseLogic.BaseModel
{
    public class MetaGameInfos
    {
        public GameType GameType { get; set; }
        public bool GameEnded { get; set; }
        /// <summary>
        /// When the current turn runs out; DateTime.MaxValue while there is no deadline.
        /// </summary>
        public DateTime NextTurnDueTime { get; set; } = DateTime.MaxValue;
        public TimeSpan TimeForTurn { get; set; }
    }
}
