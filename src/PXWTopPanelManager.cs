/*
 * Drives the PXW top panel: the back button's confirm dialogs, the turn timer, the victory offer
 * when the player on turn runs out of time, and the matchmaking button. UpdateData reads the
 * current game from GameHolder on each call and compares its due time with the time held by
 * ServerTimeHolder. After SetVictoryState enables victory, DoVictory shows the end screen locally,
 * asks the server to end the game, and switches to GameEnded when the server replies.
 */
using System;
using ddNet.Logic.PXW.Model;
using ddNet.BaseLogic.ddNetMessaging.Signals;
using ddNet.BaseLogic.ddNetMessaging.Signals.Games;
using ddNet.BaseLogic.BaseModel;
using I2.Loc;
using UnityEngine;

public class PXWTopPanelManager : TopPanelManager
{
	protected override void BackPressed()
	{
		// All four in-game states ask before leaving to the menu, the menu state asks before
		// quitting the application, and any other state ignores the back press.
		switch (this.State)
		{
		case TopPanelManager.GameState.InGame:
		case TopPanelManager.GameState.GameEnded:
		case TopPanelManager.GameState.Calculation:
		case TopPanelManager.GameState.Skip:
			zfMonoBehaviourSingleton<YesNoActionPanelManager>.Instance.Init(ScriptLocalization.Get("Really Menu", false), delegate
			{
				zfMonoBehaviourSingleton<MessageManager>.Instance.RequestBackToMenu(false);
			}, delegate
			{
			}, "Cancel", "OK", false);
			break;
		case TopPanelManager.GameState.InMenu:
			zfMonoBehaviourSingleton<YesNoActionPanelManager>.Instance.Init(ScriptLocalization.Get("Really quit", false), delegate
			{
				Application.Quit();
			}, delegate
			{
			}, "Cancel", "OK", false);
			break;
		}
	}

	protected override void UpdateData()
	{
		if (this.State == TopPanelManager.GameState.InGame)
		{
			// An in-game state with no current game falls back to the menu state.
			if (zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>._.CurrentGameGuid == Guid.Empty)
			{
				this.ChangeState(TopPanelManager.GameState.InMenu);
			}
			else if (zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>.Instance.Games.ContainsKey(zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>._.CurrentGameGuid) && (zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>.Instance.Games[zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>._.CurrentGameGuid].Data.MetaGameInfos.GameType == GameType.OnlinePvP || zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>.Instance.Games[zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>._.CurrentGameGuid].Data.MetaGameInfos.GameType == GameType.Hotseat) && !zfMonoBehaviourSingleton<Assets.Scripts.GameScreen.MainGameScreenManager>.Instance.Reloading)
			{
				// Remaining time is the turn's due time, converted to UTC, minus the time held by
				// ServerTimeHolder.
				TimeSpan timeSpan = zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>.Instance.Games[zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>._.CurrentGameGuid].Data.MetaGameInfos.NextTurnDueTime.ToUniversalTime() - zfMonoBehaviourSingleton<ServerTimeHolder>.Instance.Time;
				// Cyan marks player one's turn and yellow the other player's turn.
				if (zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>.Instance.GetCurrentGameData().Data.CurrentPlayer == zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>.Instance.GetCurrentGameData().Data.PlayerOneID)
				{
					this.timer.color = Color.cyan;
				}
				else
				{
					this.timer.color = Color.yellow;
				}
				if (timeSpan.TotalMilliseconds < 0.0)
				{
					this.timer.text = ScriptLocalization.Get("Out of Time", false);
					GameData<PXWGame, PXWPlayer, PXWStatistics> gameData = zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>.Instance.Games[zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>._.CurrentGameGuid];
					// Victory is offered only when the overdue turn belongs to a player who is not
					// local, the screen is not reloading, and the game has not already ended.
					if (!gameData.LocalPlayers.Contains(gameData.Data.CurrentPlayer) && !zfMonoBehaviourSingleton<Assets.Scripts.GameScreen.MainGameScreenManager>.Instance.Reloading && !gameData.Data.MetaGameInfos.GameEnded)
					{
						this.SetVictoryState(true);
					}
				}
				else if (zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>.Instance.Games[zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>._.CurrentGameGuid].Data.MetaGameInfos.NextTurnDueTime == DateTime.MaxValue)
				{
					// A due time of DateTime.MaxValue means there is no deadline, so the timer is
					// blank and victory is withdrawn.
					this.SetVictoryState(false);
					this.timer.text = string.Empty;
				}
				else
				{
					// Hours come from TotalHours so that long turns do not wrap: 26 h 5 min 3 s
					// shows as 26:05:03.
					this.timer.text = ((int)timeSpan.TotalHours).ToString("00") + ":" + timeSpan.Minutes.ToString("00") + ":" + timeSpan.Seconds.ToString("00");
					this.SetVictoryState(false);
				}
			}
			else if (zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>.Instance.GetCurrentGameData() == null || zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>.Instance.GetCurrentGameData().Data.MetaGameInfos.GameType != GameType.TutorialGame)
			{
				// Reached for other game types or while the screen is reloading; a tutorial game
				// leaves the timer as it was.
				this.timer.text = string.Empty;
				this.SetVictoryState(false);
			}
		}
	}

	public override void MatchMakerClicked()
	{
		zfMonoBehaviourSingleton<SoundManager>.Instance.Play("Click");
		zfMonoBehaviourSingleton<MatchmakingSelectManager>._.Init(false);
	}

	protected override void DoVictory()
	{
		GameData<PXWGame, PXWPlayer, PXWStatistics> currentGameData = zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>._.GetCurrentGameData();
		if (currentGameData == null)
		{
			return;
		}
		// wonPlayer is 1 when the player on turn is PlayerOneID and 0 otherwise; this value is
		// passed to the end screen.
		int wonPlayer = 0;
		if (currentGameData.Data.CurrentPlayer == currentGameData.Data.PlayerOneID)
		{
			wonPlayer = 1;
		}
		// The end screen is shown before the server confirms, and the state changes to GameEnded
		// only after a successful reply.
		zfMonoBehaviourSingleton<MessageManager>._.DisplayEndGameBecauseOfDueTime(wonPlayer, currentGameData.Data.Id, false);
		MessageManager.GameHub.EndGameBecauseOfDueTime(new GuidSignal(zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>._.CurrentGameGuid)).Done(delegate(GameCommandReplySignal signal)
		{
			this.ChangeState(TopPanelManager.GameState.GameEnded);
		});
	}
}
