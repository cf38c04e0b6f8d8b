using System;
using System.Collections.Generic;

namespace ddNet.BaseLogic.ddNetMessaging.Signals.Games
{
    /// <summary>
    /// The account's running games as the server holds them, with the server's clock and the account id.
    /// </summary>
    public class MyGamesReplySignal<T>
    {
        public DateTime ServerTime { get; set; }

        public Guid UserId { get; set; }

        public List<T> Games { get; set; }

        /// <summary>
        /// Ended games not yet archived; may be null.
        /// </summary>
        public List<T> UnarchivedEndedGames { get; set; }
    }
}
