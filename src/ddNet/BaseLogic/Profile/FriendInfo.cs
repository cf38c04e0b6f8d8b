using System;

namespace ddNet.BaseLogic.Profile
{
    /// <summary>
    /// Another account as this account knows it: id, display name, picture, and whether this account has accepted
    /// the friendship.
    /// </summary>
    public class FriendInfo
    {
        public Guid ddNetId { get; set; }

        public string DisplayName { get; set; }

        public string ProfilePicUrl { get; set; }

        public bool AcceptedSelf { get; set; }
    }
}
