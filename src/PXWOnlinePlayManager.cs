/*
 * Keeps the running-games list in step with the server. UpdateGame re-fetches one game into the
 * shared GameHolder, and MyGamesAPICall loads all games, merges them with saved AI games and fills
 * the list. AddGame registers a game in the holder and spawns its list entry. RefitGame rebuilds
 * piece sets on every game received before it is stored.
 */
using UnityEngine;
using ddNet.Logic.PXW.Model;
using ddNet.BaseLogic.Social;
using ddNet.BaseLogic.BaseModel;
using System;
using System.Linq;
using ddNet.BaseLogic.ddNetMessaging.Signals.Games;
using ddNet.Logic.PXW.Controller;
using I2.Loc;
using _DDNetLibs;


public class PXWOnlinePlayManager : OnlinePlayManagerBase<PXWGame, PXWPlayer, PXWStatistics>
{
	public override void UpdateGame(Guid gameid)
	{
		// Test that the game still is in the dict, fix for WP8 issue
		if(!this.zfInstantReference<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>().Games.ContainsKey(gameid))
		{
			Db.LogError("OnlinePlayManagerBase::UpdateGame with GameId that is not in gameslist.");
			return;
		}

		// Update the game
		GameSignal gamecall = new GameSignal{GameId = gameid};
		// The id is checked again in the callback because the game can leave the holder while the
		// request is pending.
		MessageManager.GameHub.Game(gamecall).Done(reply => 
        {
			// Test that the game still is in the dict, fix for WP8 issue
			if(!this.zfInstantReference<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>().Games.ContainsKey(gameid))
			{
				Db.LogError("OnlinePlayManagerBase::UpdateGame::MessageManager.GameHub.Game::Done with GameId that is not in gameslist.");
				return;
			}
			
            	// Pieces are rebuilt before the game replaces the stored data.
            	RefitGame(reply.Game);
			
            	this.zfInstantReference<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>().Games[gameid].Data = reply.Game;
			base.UpdateGame(gameid);
			
			// The next-game view is refreshed only while a game is open.
			if(this.zfInstantReference<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>().CurrentGameGuid != Guid.Empty)
			{
				this.zfInstantReference<GoToNextGameManager>().UpdateData();
			}
        });
	}
	
	public override void MyGamesAPICall(Guid focusid)
	{
		this.zfInstantReference<ddNetIdentityManager>().RegisterOrLogin().Done(() =>
		{
			this.zfInstantReference<LoadingBlockerManager>().ShowBlock(ScriptLocalization.Get("Loading running games"), ScriptLocalization.Get("Cancel"), () => 
			{
				// Cancelling the blocker restarts the app.
				this.zfInstantReference<MessageManager>().RestartApp();
			}, 7.0f);
	        MessageManager.GameHub.MyGames(new ddNet.BaseLogic.ddNetMessaging.Signals.EmptySignal()).Done(signal =>
	        {
				// Server time and account id are stored before any game is processed.
				this.zfInstantReference<ServerTimeHolder>().Time = signal.ServerTime.ToUniversalTime();
				this.zfInstantReference<AccountInformationHolder>().Id = signal.UserId;
				Guid playerid = this.zfInstantReference<ddNetIdentityManager>().ddNetId;
				
				// Ended but unarchived games may be null and are then replaced by an empty list;
				// they come before running games in the combined list.
				System.Collections.Generic.List<PXWGame> unended = signal.UnarchivedEndedGames;
				// Keeps games not yet ended, and descending order on a bool puts true first, so
				// games where it is this player's turn are listed first.
				System.Collections.Generic.List<PXWGame> newlist = (from game in signal.Games
				                                               where !game.MetaGameInfos.GameEnded
				                                               orderby (game.CurrentPlayer == playerid) descending
				                                               select game).ToList<PXWGame>();
				if(unended == null)
				{
					unended = new System.Collections.Generic.List<PXWGame>();
				}
				this.ReadSavedGames();
				System.Collections.Generic.List<PXWGame> nonAIPvPgames = new System.Collections.Generic.List<PXWGame>();
				// Collects saved games whose type is AI; they go to Fill alongside the server
				// games.
				foreach(PXWGame game in this.allgames.Values)
				{
					if(game.MetaGameInfos.GameType == GameType.AI)
					{
						nonAIPvPgames.Add(game);
					}
				}
				System.Collections.Generic.List<PXWGame> games = new System.Collections.Generic.List<PXWGame>(unended.Concat(newlist));
				foreach(PXWGame game in games)
				{
					RefitGame(game);
					// A server game replaces any saved entry with the same id.
					this.allgames[game.Id] = game;
				}
				StartCoroutine(Fill(games, nonAIPvPgames, focusid));
	        }).Always(() => {
				this.zfInstantReference<LoadingBlockerManager>().HideBlock();
			});
		});
	}
	
	/// <summary>
	/// Both the game and its previous state, when present, get a new set of all pieces.
	/// </summary>
	protected override void RefitGame(PXWGame g)
	{
		if(g.PreviousState != null)
		{
			g.PreviousState.AllPieces = PieceController.CreateAllPieces();
		}
		g.AllPieces = PieceController.CreateAllPieces();
	}
	
	protected override void AddGame(PXWGame game, Guid focusid)
	{
		this.zfInstantReference<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>().Games[game.Id] = new GameData<PXWGame, PXWPlayer, PXWStatistics>();
		this.zfInstantReference<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>().Games[game.Id].Data = game;
		int emptyids = 0;
		// The game is registered in the holder before this check, so a game with a null first or
		// last player name is stored but gets no list entry.
		if(game.Players.First().Value.Name == null || game.Players.Last().Value.Name == null)
		{
			Debug.Log("Player name is null");
			return;
		}
		// The loop breaks after the first player, so each game gets one list entry, marked as
		// focused when its id equals focusid.
		foreach(System.Collections.Generic.KeyValuePair<Guid, PXWPlayer > p in game.Players)
		{
			if(p.Value.Id == Guid.Empty)
			{
				++emptyids;
			}
			GameObject runninggame = TrashMan.spawn(RunningGamePrefab);
			PXWRunningGame rungame = runninggame.GetComponent<PXWRunningGame>();
			rungame.Init (game, game.Id == focusid);
			runninggame.transform.SetParent(RunningGamesContent);
			runninggame.transform.localScale = new Vector3(1f, 1f, 1f);
			break;
		}
	}
}
