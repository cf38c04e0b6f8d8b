/*
 * Gives the client typed wrappers for calls to the social hub, one public method per remote
 * operation. Each method passes its signal to ddNetSignalRHubRunner.Execute together with this
 * hub, a literal method name, a newly generated Guid and a boolean flag, and returns the Promise
 * that Execute produces. The Promise is typed by the expected answer signal. The class keeps no
 * state of its own between calls, so its methods need no particular calling order. Only the two
 * methods in the directlyCallable region pass true as the final flag; every other method passes
 * false.
 */
using Promises;
using BestHTTP.SignalR.Hubs;
using ddNet.BaseLogic.ddNetMessaging.Signals;
using Assets._DDNetLibs.Net.SignalRHubs;
using ddNet.BaseLogic.ddNetMessaging.Signals.Social;
using ddNet.BaseLogic.ddNetMessaging.Signals.Chat;
using ddNet.BaseLogic.ddNetMessaging.Signals.Statistics;


public class ddNetSocialHub : Hub
{

    /// <summary>
    /// The hub name given to the base constructor is a string literal, so renaming the class does
    /// not change it.
    /// </summary>
    public ddNetSocialHub() : base ("ddNetSocialHub") {}
    
	#region directlyCallable methods
	public Promise<ddNet.BaseLogic.ddNetMessaging.Signals.EmptySignal> ReportClientIdForOneSignal(DoubleStringSignal signal)
	{
		// Execute takes the answer type first and the argument type second. A fresh Guid is
		// created on every call, so two identical requests still carry different ids.
		return ddNetSignalRHubRunner.Execute<EmptySignal, DoubleStringSignal>(this, "ReportClientIdForOneSignal", signal, System.Guid.NewGuid(), true);
	}
	
	public Promise<ddNet.BaseLogic.ddNetMessaging.Signals.EmptySignal> ReportOnline(StringSignal signal)
	{
		return ddNetSignalRHubRunner.Execute<EmptySignal, StringSignal>(this, "ReportOnline", signal, System.Guid.NewGuid(), true);
	}
	#endregion
    // ------ social stuff ---------
    
    public Promise<IsSuccessSignal> SetProfileImage(SetProfileNameAndImageSignal signal)
    {
        // SetDisplayName takes this same signal type, so the literal method name is the only thing
        // that tells the two requests apart; that string must be kept exact.
        return ddNetSignalRHubRunner.Execute<IsSuccessSignal, SetProfileNameAndImageSignal>(this, "SetProfileImage", signal, System.Guid.NewGuid(), false);
    }
    
        public Promise< AvailableProfilePicsSignal> AvailableProfilePics(EmptySignal signal)
    {
        // Even with nothing to send, an EmptySignal argument is still passed, because Execute
        // always takes an argument of its second type parameter.
        return ddNetSignalRHubRunner.Execute< AvailableProfilePicsSignal, EmptySignal>(this, "AvailableProfilePics", signal, System.Guid.NewGuid(), false);
    }
    
    public Promise<ddNet.BaseLogic.ddNetMessaging.Signals.EmptySignal> SetFriendFavourite(FriendInfoSignal signal)
    {
        // PublishFriendRequest also takes a FriendInfoSignal, and both answer with an EmptySignal,
        // so these two calls differ only in their method-name string.
        return ddNetSignalRHubRunner.Execute<EmptySignal, FriendInfoSignal>(this, "SetFriendFavourite", signal, System.Guid.NewGuid(), false);
    }
    
        public Promise<ddNet.BaseLogic.ddNetMessaging.Signals.Statistics.ReplaysSignal> Replays(GuidAndPrefixSignal signal)
    {
        // A Guid plus a prefix selects the replays here, while ConcreteReplay below takes a plain
        // GuidSignal and answers with the data for a single replay.
        return ddNetSignalRHubRunner.Execute<ReplaysSignal, GuidAndPrefixSignal>(this, "Replays", signal, System.Guid.NewGuid(), false);
    }
    
        public Promise<GameReplayDataSignal> ConcreteReplay(GuidSignal signal)
    {
        return ddNetSignalRHubRunner.Execute<GameReplayDataSignal, GuidSignal>(this, "ConcreteReplay", signal, System.Guid.NewGuid(), false);
    }
    
    public Promise<ddNet.BaseLogic.ddNetMessaging.Signals.EmptySignal> RemoveReplayFromAccount(RemoveReplayFromAccountSignal signal)
    {
        return ddNetSignalRHubRunner.Execute<EmptySignal, RemoveReplayFromAccountSignal>(this, "RemoveReplayFromAccount", signal, System.Guid.NewGuid(), false);
    }
    
    public Promise<ddNet.BaseLogic.ddNetMessaging.Signals.EmptySignal> SetReplayPublic(SetReplayFavouriteOrPublicSignal signal)
    {
        // SetReplayFavourite takes the same signal type with the same EmptySignal answer, so only
        // the method-name string decides which setting is sent.
        return ddNetSignalRHubRunner.Execute<EmptySignal, SetReplayFavouriteOrPublicSignal>(this, "SetReplayPublic", signal, System.Guid.NewGuid(), false);
    }    
    public Promise<ddNet.BaseLogic.ddNetMessaging.Signals.EmptySignal> SetReplayFavourite(SetReplayFavouriteOrPublicSignal signal)
    {
        return ddNetSignalRHubRunner.Execute<EmptySignal, SetReplayFavouriteOrPublicSignal>(this, "SetReplayFavourite", signal, System.Guid.NewGuid(), false);
    }
    
    public Promise<ddNet.BaseLogic.ddNetMessaging.Signals.Social.SetDisplayNameAnswerSignal> SetDisplayName(SetProfileNameAndImageSignal signal)
    {
        // Unlike SetProfileImage, which takes the same input, this call answers with its own
        // SetDisplayNameAnswerSignal rather than an IsSuccessSignal.
        return ddNetSignalRHubRunner.Execute<SetDisplayNameAnswerSignal, SetProfileNameAndImageSignal>(this, "SetDisplayName", signal, System.Guid.NewGuid(), false);
    }
    
    public Promise<SearchForUsersWithDisplayNameAnswerSignal> SearchForUsersWithDisplayName(StringSignal signal)
    {
        return ddNetSignalRHubRunner.Execute<SearchForUsersWithDisplayNameAnswerSignal, StringSignal>(this, "SearchForUsersWithDisplayName", signal, System.Guid.NewGuid(), false);
    }

    public Promise< ddNet.BaseLogic.ddNetMessaging.Signals.Social.FriendInfosSignal> Friends(GuidSignal signal)
    {
        return ddNetSignalRHubRunner.Execute< FriendInfosSignal, GuidSignal>(this, "Friends", signal, System.Guid.NewGuid(), false);
    }

    public Promise< AccountInfoSignal> Profile(GuidSignal signal)
    {
        // Profile and MyProfile both resolve to an AccountInfoSignal. Profile is given a
        // GuidSignal, while MyProfile sends only an EmptySignal.
        return ddNetSignalRHubRunner.Execute< AccountInfoSignal, GuidSignal>(this, "Profile", signal, System.Guid.NewGuid(), false);
    }

    public Promise< AccountInfoSignal> MyProfile(EmptySignal signal)
    {
        return ddNetSignalRHubRunner.Execute< AccountInfoSignal, EmptySignal>(this, "MyProfile", signal, System.Guid.NewGuid(), false);
    }

    public Promise< ddNet.BaseLogic.ddNetMessaging.Signals.StringSignal > ChatToUser(ChatToUserSignal signal)
    {
        // The answer type is written with its full namespace here, but it is the same StringSignal
        // type used as the argument of ReportOnline.
        return ddNetSignalRHubRunner.Execute< ddNet.BaseLogic.ddNetMessaging.Signals.StringSignal, ChatToUserSignal>(this, "ChatToUser", signal, System.Guid.NewGuid(), false);
    }

    public Promise<ddNet.BaseLogic.ddNetMessaging.Signals.EmptySignal> MarkChatThreadRead(MarkChatThreadReadSignal signal)
    {
        return ddNetSignalRHubRunner.Execute<EmptySignal, MarkChatThreadReadSignal>(this, "MarkChatThreadRead", signal, System.Guid.NewGuid(), false);
    }

    public Promise<ddNet.BaseLogic.ddNetMessaging.Signals.EmptySignal> RemovePersistedNotification(RemovePersistedNotificationSignal signal)
    {
        return ddNetSignalRHubRunner.Execute<EmptySignal, RemovePersistedNotificationSignal>(this, "RemovePersistedNotification", signal, System.Guid.NewGuid(), false);
    }

    public Promise< ddNet.BaseLogic.ddNetMessaging.Signals.Chat.ChatThreadInfosWithFriendsSignal > MyChatThreadInfosWithFriends(EmptySignal signal)
    {
        // Like MyProfile, this call sends no data of its own and relies on the hub's answer alone.
        return ddNetSignalRHubRunner.Execute< ddNet.BaseLogic.ddNetMessaging.Signals.Chat.ChatThreadInfosWithFriendsSignal, EmptySignal>(this, "MyChatThreadInfosWithFriends", signal, System.Guid.NewGuid(), false);
    }

    public Promise<ddNet.BaseLogic.ddNetMessaging.Signals.EmptySignal> PublishFriendRequest(FriendInfoSignal signal)
    {
        return ddNetSignalRHubRunner.Execute<EmptySignal, FriendInfoSignal>(this, "PublishFriendRequest", signal, System.Guid.NewGuid(), false);
    }

    public Promise<ddNet.BaseLogic.ddNetMessaging.Signals.EmptySignal> AnswerFriendRequest(AnswerFriendRequestSignal signal)
    {
        return ddNetSignalRHubRunner.Execute<EmptySignal, AnswerFriendRequestSignal>(this, "AnswerFriendRequest", signal, System.Guid.NewGuid(), false);
    }
    
    public Promise<ddNet.BaseLogic.ddNetMessaging.Signals.EmptySignal> RemoveFriend(GuidSignal signal)
    {
        // RemoveFriend takes only a GuidSignal, whereas the other friend calls take a
        // FriendInfoSignal or an AnswerFriendRequestSignal.
        return ddNetSignalRHubRunner.Execute<EmptySignal, GuidSignal>(this, "RemoveFriend", signal, System.Guid.NewGuid(), false);
    }
    
    public Promise<ddNet.BaseLogic.ddNetMessaging.Signals.Chat.ChatThreadSignal> RequestChatThreadForUser(GuidSignal signal)
    {
        // The answer is a ChatThreadSignal for the given Guid; the friend and chat calls in this
        // class all use the same Execute pattern.
        return ddNetSignalRHubRunner.Execute< ddNet.BaseLogic.ddNetMessaging.Signals.Chat.ChatThreadSignal, GuidSignal>(this, "RequestChatThreadForUser", signal, System.Guid.NewGuid(), false);
    }

}
