using System;
using ddNet.BaseLogic.BaseModel;
using ddNet.BaseLogic.Profile;
using ddNet.Logic.Base.ddNetMessaging;

namespace ddNet.BaseLogic.ddNetMessaging.Signals.Matchmaking
{
    /// <summary>
    /// Pushed by the server when matchmaking has made a game: the game, both players (own seat index 0 or 1),
    /// the time for a turn and the game's additional data.
    /// </summary>
    public class MatchMakedGameCreatedStreamMessage : ddNetMessageBase
    {
        public Guid GameId { get; set; }

        public int OwnPlayerIndex { get; set; }

        public FriendInfo OwnPlayerInfo { get; set; }

        public FriendInfo OtherPlayerInfo { get; set; }

        public int TurnTimeInMinutes { get; set; }

        public IAdditionalGameData AdditionalGameData { get; set; }
    }
}
