using System;
using System.Collections.Generic;
using ddNet.BaseLogic.ddNetMessaging.Signals;
using ddNet.BaseLogic.Profile;
using Promises;

namespace Assets._DDNetLibs.Net
{
    /// <summary>
    /// Profile data from the social hub, in the shape the screens look it up.
    /// </summary>
    public class ProfileRepo
    {
        private static ProfileRepo instance;

        public static ProfileRepo Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ProfileRepo();
                }
                return instance;
            }
        }

        /// <summary>
        /// The account's friend entries by the friend's id; rejects when the server call fails.
        /// </summary>
        public Promise<Dictionary<Guid, FriendInfo>> Friends(Guid accountId)
        {
            Deferred<Dictionary<Guid, FriendInfo>> deferred = new Deferred<Dictionary<Guid, FriendInfo>>();
            Net.Social.Friends(new GuidSignal(accountId)).Done(signal =>
            {
                Dictionary<Guid, FriendInfo> friends = new Dictionary<Guid, FriendInfo>();
                if (signal != null && signal.Friends != null)
                {
                    foreach (FriendInfo friend in signal.Friends)
                    {
                        friends[friend.ddNetId] = friend;
                    }
                }
                deferred.Resolve(friends);
            }).Fail(signal => deferred.Reject());
            return deferred.Promise();
        }
    }
}
