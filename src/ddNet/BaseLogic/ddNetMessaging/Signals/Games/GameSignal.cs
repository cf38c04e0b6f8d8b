using System;

namespace ddNet.BaseLogic.ddNetMessaging.Signals.Games
{
    /// <summary>
    /// Names the game a call is about.
    /// </summary>
    public class GameSignal
    {
        public Guid GameId { get; set; }
    }
}
