using System.Collections.Generic;
using ddNet.BaseLogic.Profile;

namespace ddNet.BaseLogic.ddNetMessaging.Signals.Social
{
    /// <summary>
    /// An account's friend entries.
    /// </summary>
    public class FriendInfosSignal
    {
        public List<FriendInfo> Friends { get; set; }
    }
}
