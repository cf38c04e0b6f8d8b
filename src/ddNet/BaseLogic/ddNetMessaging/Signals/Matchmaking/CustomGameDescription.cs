using System.Collections.Generic;
using ddNet.BaseLogic.Profile;

namespace ddNet.BaseLogic.ddNetMessaging.Signals.Matchmaking
{
    /// <summary>
    /// A game set up by invitation: who is invited.
    /// </summary>
    public class CustomGameDescription
    {
        public List<FriendInfo> Invitees { get; set; }
    }
}
