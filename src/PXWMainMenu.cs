/*
 * Sets up the main menu. It sets AI flags and per-seat AI choices in the shared AI holder and runs
 * launch checks that can raise blocking dialogs. It routes chat messages to the invite and
 * end-game notification views and starts custom games through the game hub behind a promise. In
 * auto-matchmaking mode it starts the matched online game, and it reloads saved games, restoring
 * AI choices from player names when the game is against the AI.
 */
using UnityEngine;
using ddNet.BaseLogic.ddNetMessaging.Signals;
using ddNet.BaseLogic.ddNetMessaging.Signals.Matchmaking;
using ddNet.BaseLogic.BaseModel;
using ddNet.BaseLogic.ddNetApiCommands.Replys;
using ddNet.BaseLogic.Profile;
using ddNet.BaseLogic.Social;
using ddNet.Logic.Base.ddNetMessaging;
using ddNet.Logic.PXW.AI;
using ddNet.Logic.PXW.MatchMaking;
using ddNet.Logic.PXW.Model;
using I2.Loc;
using Promises;
using System;
using System.Collections.Generic;
using Assets.Scripts.AIBehaveRuntime;
using System.Linq;

public class PXWMainMenu : MenuScreenManagerBase<PXWGame, PXWPlayer, PXWStatistics>
{
	private static System.Action acs;
	private static System.Action act;
	private static System.Action acu;
	/// <summary>
	/// Passed as the key argument of the bundle check.
	/// </summary>
	private string mainKey = "MySalt";

	protected override void SetAutoAI()
	{
		this.zfInstantReference<AIHolder<IAIObject<IpxwAI>, IpxwAI>>().AlwaysAI = true;
	}

	protected override void AdditionalSetup()
	{
		Camera.main.GetComponent<zfTransformTweener>().StartTransition("MenuView");
		Camera.main.transparencySortMode = TransparencySortMode.Perspective;

		// A random index from 1 to 99 (the int Random.Range excludes its upper bound) goes with
		// each check, and the expected replies are hashed with the same index, so the reply is
		// compared to per-call values rather than to fixed strings.
		string index = UnityEngine.Random.Range(1, 100).ToString();
		string HashReply = AndroidProtector.CheckBundle("69017f60dd991a7f90fd946dd5394b9718c3cb3686e3687833378fbc8de5b7a4", this.mainKey, index);
		Debug.Log("Check 1: " + HashReply);
		// A reply matching neither hash shows nothing. The store check runs only when the bundle
		// check matched the "true" hash.
		if (HashReply.Equals(AndroidProtector.GetHash("false", index)))
		{
			this.zfInstantReference<LoadingBlockerManager>().ShowBlock("Pirated App detected. Please purchase the app if you enjoy it.", "OK", delegate
			{
				this.zfInstantReference<LoadingBlockerManager>().HideBlock();
			});
		}
		else if (HashReply.Equals(AndroidProtector.GetHash("true", index)))
		{
			// A fresh index is drawn for the second check, so its expected hashes differ from
			// those of the first.
			index = UnityEngine.Random.Range(1, 100).ToString();
			HashReply = AndroidProtector.CheckStore(index);
			Debug.Log("Check 2: " + HashReply);
			if (HashReply.Equals(AndroidProtector.GetHash("false", index)))
			{
				this.zfInstantReference<LoadingBlockerManager>().ShowBlock("Pirated App detected. Please purchase the app if you enjoy it.", "OK", delegate
				{
					this.zfInstantReference<LoadingBlockerManager>().HideBlock();
				});
			}
		}
		// This check runs regardless of the outcome of the checks above; its OK button quits the
		// application instead of just hiding the block.
		if (System.DateTime.UtcNow > new System.DateTime(2016, 3, 18))
		{
			this.zfInstantReference<LoadingBlockerManager>().ShowBlock("Your test version has expired. Please buy the game to continue playing", "OK", delegate ()
			{
				Application.Quit();
			});
		}
	}

	protected override void CustomGameHandling(GameObject messageobj, ChatThreadMessage message, bool showbuttons)
	{
		messageobj.GetComponent<PXWGameInviteNotification>().Init(message, showbuttons);
	}

	protected override void EndGameHandling(GameObject messageobj, ChatThreadMessage message, bool showbuttons)
	{
		messageobj.GetComponent<PXWGameEndGameNotification>().Init(message, showbuttons);
	}

	protected override void SetSelectedAI(int playernumber, int chosenAI)
	{
		this.zfInstantReference<AIHolder<IAIObject<IpxwAI>, IpxwAI>>().SelectedAIIndex[playernumber] = chosenAI;
	}

	/// <summary>
	/// Wraps the hub call in a Deferred so the caller gets a GuidApiReply promise instead of the
	/// hub's signal type.
	/// </summary>
	public override Promise<GuidApiReply> StartCustomGameAPICall(MenuPlayer[] players)
	{
		Deferred<GuidApiReply> deferred = new Deferred<GuidApiReply>();
		// Only players[0] and players[1] become invitees, so the array needs at least two entries,
		// each with its FriendInfo set.
		CustomGameDescription description = new CustomGameDescription { Invitees = new List<FriendInfo> { players[0].FriendInfo, players[1].FriendInfo } };
		CustomGameSignal signal = new CustomGameSignal { CustomGameDescription = description };
		MessageManager.GameHub.CustomGame(new CustomGameSignal(description)).Done(delegate (GuidSignal reply)
		{
			// Success resolves with the new game's Guid; failure rejects with no value, so callers
			// learn only that it failed.
			deferred.Resolve(new GuidApiReply(reply.Guid));
		}).Fail(delegate (GuidSignal reply)
		{
			deferred.Reject();
		});
		return deferred.Promise();
	}

	/// <summary>
	/// Does nothing unless AutoMatchMake is set, and expects reply to be a
	/// MatchMakedGameCreatedStreamMessage, since the cast inside the callback would otherwise
	/// throw.
	/// </summary>
	protected override void WaitForOtherPlayer(ddNetMessageBase reply)
	{
		if (AutoMatchMake)
		{
			// Cancel quits the application, because in this mode there is no menu to return to.
			this.zfInstantReference<LoadingBlockerManager>().ShowBlock("AUTOMATCHMAKE: WAITING FOR PLAYER", ScriptLocalization.Get("Cancel"), new Action(Application.Quit), 15f, false);
			// After 2 seconds the message queues are emptied before the game is requested.
			Run.After(2f, delegate ()
			{
				this.zfInstantReference<MessageManager>().EmptyQueues();
				MatchMakedGameCreatedStreamMessage seekorcreate = (MatchMakedGameCreatedStreamMessage)reply;
				List<Guid> logpostitions = new List<Guid>();
				List<Guid> urgenteventids = new List<Guid>();
				// Slot 1 always holds the player whose index is 0: when the own index is 0 the own
				// info fills Name1, Id1 and Pic1, otherwise the other player's does. The own id is
				// the urgent event id in both branches.
				if(seekorcreate.OwnPlayerIndex == 0)
				{
					TwoPlayerGameParameters Players = new TwoPlayerGameParameters
					{
						Name1 = seekorcreate.OwnPlayerInfo.DisplayName,
						Id1 = seekorcreate.OwnPlayerInfo.ddNetId,
						Name2 = seekorcreate.OtherPlayerInfo.DisplayName,
						Id2 = seekorcreate.OtherPlayerInfo.ddNetId,
						Pic1 = seekorcreate.OwnPlayerInfo.ProfilePicUrl,
						Pic2 = seekorcreate.OtherPlayerInfo.ProfilePicUrl
					};
					urgenteventids.Add(seekorcreate.OwnPlayerInfo.ddNetId);
					this.zfInstantReference<MessageManager>().RequestStartGame(false, GameType.OnlinePvP, logpostitions, seekorcreate.GameId, seekorcreate.TurnTimeInMinutes, urgenteventids, Players, (PXWAdditionalGameData) seekorcreate.AdditionalGameData);
				}
				else
				{
					TwoPlayerGameParameters Players = new TwoPlayerGameParameters
					{
						Name1 = seekorcreate.OtherPlayerInfo.DisplayName,
						Id1 = seekorcreate.OtherPlayerInfo.ddNetId,
						Name2 = seekorcreate.OwnPlayerInfo.DisplayName,
						Id2 = seekorcreate.OwnPlayerInfo.ddNetId,
						Pic1 = seekorcreate.OtherPlayerInfo.ProfilePicUrl,
						Pic2 = seekorcreate.OwnPlayerInfo.ProfilePicUrl
					};
					PXWAdditionalGameData gameData = (PXWAdditionalGameData) seekorcreate.AdditionalGameData;
					urgenteventids.Add(seekorcreate.OwnPlayerInfo.ddNetId);
					this.zfInstantReference<MessageManager>().RequestStartGame(false, GameType.OnlinePvP, logpostitions, seekorcreate.GameId, seekorcreate.TurnTimeInMinutes, urgenteventids, Players, gameData);
				}
			});
		}
	}

	/// <summary>
	/// Swaps the theme for game music, hides any blocker, and only after the "ToLoadingScreen"
	/// transition asks the message manager to reload; the second argument is true only for AI
	/// games.
	/// </summary>
	public override void ReloadGame(IBaseGame<PXWGame, PXWPlayer, PXWStatistics> game)
	{
		zfMonoBehaviourSingleton<SoundManager>.Instance.Stop("Theme");
		zfMonoBehaviourSingleton<SoundManager>.Instance.StartPlayingGameMusic();
		this.zfInstantReference<LoadingBlockerManager>().HideBlock();
		this.zfInstantReference<zfTransitionQueueManager>().Play("ToLoadingScreen", delegate ()
		{
			if (game.MetaGameInfos.GameType != GameType.AI)
			{
				this.zfInstantReference<MessageManager>().NotifyReloadGame((PXWGame) game, false);
			}
			else
			{
				foreach (KeyValuePair<Guid, PXWPlayer> keyValuePair in game.Players)
				{
					int chosenAI = 0;
					// Player one always maps to AI seat 0 and every other player to seat 1.
					if (keyValuePair.Key != game.PlayerOneID)
					{
						chosenAI = 1;
					}
					// The name substrings match the labels of the AI entries in the new-game
					// lobby, giving AI index 0, 1 or 2. For example, a second player named "Hoo
					// medium" gives SetSelectedAI(1, 1). A name matching none leaves that seat's
					// choice unchanged.
					if (keyValuePair.Value.Name.Contains("Lula"))
					{
						this.SetSelectedAI(chosenAI, 0);
					}
					else if (keyValuePair.Value.Name.Contains("Hoo"))
					{
						this.SetSelectedAI(chosenAI, 1);
					}
					else if (keyValuePair.Value.Name.Contains("Ute"))
					{
						this.SetSelectedAI(chosenAI, 2);
					}
				}
				this.zfInstantReference<MessageManager>().NotifyReloadGame((PXWGame) game, true);
			}
		});
	}

	public override void InitializeTutorial()
	{
		this.zfInstantReference<TutorialMenuManager>().Init();
	}
}
