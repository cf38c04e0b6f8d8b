using System;
using System.Collections.Generic;

namespace ddNet.BaseLogic.BaseModel
{
    /// <summary>
    /// A recorded game: its players (PlayerOrder[0] is player one), start and end, the game's additional data and
    /// every turn step with its actions.
    /// </summary>
    public class GameReplayData
    {
        public Guid GameId { get; set; }

        public DateTime GameStartTime { get; set; }

        public DateTime GameEndTime { get; set; }

        public List<Guid> PlayerOrder { get; set; } = new List<Guid>();

        public Dictionary<Guid, ReplayPlayerInfo> PlayerDict { get; set; } = new Dictionary<Guid, ReplayPlayerInfo>();

        public IAdditionalGameData AdditionalGameData { get; set; }

        public List<TurnStep> TurnSteps { get; set; } = new List<TurnStep>();
    }
}
