using System;
using ddNet.Logic.Base.ddNetMessaging;
using ddNet.Logic.PXW.Model;

namespace ddNet.Logic.PXW.Messages.Signals
{
    /// <summary>
    /// A player places a piece at a coordinate, turned and maybe flipped (a move and a turn action).
    /// </summary>
    public class PlacePieceSignal : ddNetMessageBase
    {
        public Guid GameId { get; set; }

        public Guid PlayerId { get; set; }

        public int PieceId { get; set; }

        public int Orientation { get; set; }

        public bool Flipped { get; set; }

        public Coordinate Coordinate { get; set; }
    }
}
