using System;
using ddNet.Logic.Base.ddNetMessaging;

namespace ddNet.Logic.PXW.Messages.Signals
{
    /// <summary>
    /// A player buys a piece (a move sent to the server, and a turn action).
    /// </summary>
    public class BuyPieceSignal : ddNetMessageBase
    {
        public Guid GameId { get; set; }

        public Guid PlayerId { get; set; }

        public int PieceId { get; set; }
    }
}
