using System;
using System.Collections.Generic;
using ddNet.BaseLogic.BaseModel;

namespace ddNet.Logic.PXW.Model
{
    /// <summary>
    /// The whole state of one game. GameLogicController changes it; it is saved and sent as JSON.
    /// </summary>
    public class PXWGame : IBaseGame<PXWGame, PXWPlayer, PXWStatistics>
    {
        public Guid Id { get; set; }
        public MetaGameInfos MetaGameInfos { get; set; } = new MetaGameInfos();
        public NetworkGameInfos NetworkGameInfos { get; set; }
        public Guid PlayerOneID { get; set; }
        public Guid PlayerTwoID { get; set; }
        public Guid CurrentPlayer { get; set; }
        public Dictionary<Guid, PXWPlayer> Players { get; set; } = new Dictionary<Guid, PXWPlayer>();
        /// <summary>
        /// Every piece by its id (1..33, leather pieces 1000..1004).
        /// </summary>
        public Dictionary<int, Piece> AllPieces { get; set; }
        /// <summary>
        /// The circle of pieces still to buy; the next three are 0..2.
        /// </summary>
        public List<int> PiecesLeft { get; set; } = new List<int>();
        /// <summary>
        /// The piece the current player has to place now, -1 for none.
        /// </summary>
        public int PieceToPlace { get; set; } = -1;
        /// <summary>
        /// The leather pieces still on the time track.
        /// </summary>
        public List<int> BonusPiecesLeft { get; set; } = new List<int>();
        /// <summary>
        /// The leather pieces the current player earned in the last move and has not placed yet.
        /// </summary>
        public List<int> BonusPiecesToPlace { get; set; } = new List<int>();
        /// <summary>
        /// The player who got the 7x7 bonus, Guid.Empty while nobody has it.
        /// </summary>
        public Guid Bonus7x7 { get; set; }
        /// <summary>
        /// The player who moved last on the time track (on a tie, that one is on top and moves first).
        /// </summary>
        public Guid LastMovedPlayer { get; set; }
        /// <summary>
        /// The player who reached the last space first (wins a tied score).
        /// </summary>
        public Guid FirstAtEnd { get; set; }
        public List<TurnStep> TurnSteps { get; set; } = new List<TurnStep>();
        /// <summary>
        /// The game as it was when its latest turn step began (online games, set by the server).
        /// </summary>
        public PXWGame PreviousState { get; set; }
    }
}
