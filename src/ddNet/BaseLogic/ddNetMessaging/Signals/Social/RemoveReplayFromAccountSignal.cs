using System;

namespace ddNet.BaseLogic.ddNetMessaging.Signals.Social
{
    /// <summary>
    /// Names a recorded game of this game (by prefix) to remove from the account.
    /// </summary>
    public class RemoveReplayFromAccountSignal
    {
        public RemoveReplayFromAccountSignal()
        {
        }

        public RemoveReplayFromAccountSignal(string gamePrefix, Guid replayId)
        {
            GamePrefix = gamePrefix;
            ReplayId = replayId;
        }

        public string GamePrefix { get; set; }

        public Guid ReplayId { get; set; }
    }
}
