using System;
using ddNet.Logic.Base.ddNetMessaging;

namespace ddNet.Logic.PXW.Messages.Signals
{
    /// <summary>
    /// A player advances past the opponent and earns buttons (a move and a turn action).
    /// </summary>
    public class AdvanceAndEarnSignal : ddNetMessageBase
    {
        public Guid GameId { get; set; }

        public Guid PlayerId { get; set; }
    }
}
