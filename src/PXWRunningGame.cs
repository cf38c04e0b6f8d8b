/*
 * Fills one running-game list entry from a PXWGame: the opponent's name and picture, the game
 * type, the turn or end status, both boards' minimaps and, outside training, the remaining time.
 * Init must run before the due-time call, because that call uses the stored game Id. When the
 * server replies, the game is archived and dropped from the local GameHolder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ddNet.Logic.PXW.Model;
using ddNet.BaseLogic.ddNetMessaging.Signals;
using ddNet.BaseLogic.BaseModel;
using I2.Loc;
using Promises;
using UnityEngine;
using UnityEngine.UI;

public class PXWRunningGame : RunningGameBase<PXWGame, PXWPlayer, PXWStatistics>
{
	public Text Gametype;

	public RawImage OpponentRawImage;

	public GameObject Focus;

	public Text OppenentName;

	public Text ActionPending;

	public MinimapController MinimapOne;

	public MinimapController MinimapTwo;

	public override void Init(PXWGame g, bool infocus)
	{
		this.updatetime = true;
		this.SurrenderButton.gameObject.SetActive(true);
		this.VictoryButton.gameObject.SetActive(false);
		this.Focus.SetActive(infocus);
		this.game = g;
		this.Gametype.text = ScriptLocalization.Get(g.MetaGameInfos.GameType.ToString(), false);
		this.opponent = null;
		// The opponent is the last player whose Id differs from the signed-in account; if more
		// than one player matches, the later one is kept.
		foreach (KeyValuePair<Guid, PXWPlayer> keyValuePair in g.Players)
		{
			if (keyValuePair.Value.Id != zfMonoBehaviourSingleton<AccountInformationHolder>.Instance.Id)
			{
				this.opponent = keyValuePair.Value;
			}
		}
		this.OppenentName.text = this.opponent.Name;
		if (this.opponent.ImageUrl == null)
		{
			this.opponent.ImageUrl = zfMonoBehaviourSingleton<ddNetIdentityManager>._.GamePrefix + "_STD";
		}
		if (this.opponent.Name == null)
		{
			this.opponent.Name = "NoName";
		}
		string imageUrl = this.opponent.ImageUrl;
		// Names containing these markers get a fixed AI picture instead of the stored URL. The
		// checks run in order, so a name containing both "Lula" and "Ute" gets AI_Easy.
		if (this.opponent.Name.Contains("Lula"))
		{
			imageUrl = "AI_Easy";
		}
		else if (this.opponent.Name.Contains("Hoo"))
		{
			imageUrl = "AI_Medium";
		}
		else if (this.opponent.Name.Contains("Ute"))
		{
			imageUrl = "AI_Hard";
		}
		ProfileManagerBase.GetProfileImage(imageUrl).Done(delegate(Texture d)
		{
			this.OpponentRawImage.texture = d;
		});
		if (this.game.MetaGameInfos.GameType == GameType.Training)
		{
			this.TimeLeft.gameObject.SetActive(false);
			this.ActionPending.gameObject.SetActive(false);
		}
		else if (!this.game.MetaGameInfos.GameEnded)
		{
			this.TimeLeft.gameObject.SetActive(true);
			this.ActionPending.gameObject.SetActive(true);
			// True when the player on turn is not the opponent, which means the local side must
			// act.
			bool flag = this.game.CurrentPlayer != this.opponent.Id;
			if (flag)
			{
				this.ActionPending.text = ScriptLocalization.Get("Waiting for Action", false);
				this.ActionPending.color = Color.green;
			}
			else
			{
				this.ActionPending.text = ScriptLocalization.Get("Waiting for Opponent", false);
				this.ActionPending.color = Color.white;
			}
		}
		else
		{
			this.TimeLeft.gameObject.SetActive(false);
			this.ActionPending.gameObject.SetActive(true);
			this.ActionPending.color = Color.cyan;
			this.ActionPending.text = ScriptLocalization.Get("Game Ended", false);
		}
		// The other minimap's board comes from the first entry whose key is not the opponent's Id.
		PXWPlayer pxwplayer = this.game.Players.First((KeyValuePair<Guid, PXWPlayer> pair) => pair.Key != this.opponent.Id).Value;
		this.MinimapOne.UpdateMap(pxwplayer.Board);
		this.MinimapTwo.UpdateMap(this.opponent.Board);
		if (this.game.MetaGameInfos.GameType != GameType.Training)
		{
			this.UpdateTime();
		}
	}

	protected override void EndGameBecauseOfDueTimeAPICall()
	{
		MessageManager.GameHub.EndGameBecauseOfDueTime(new GuidSignal(this.game.Id)).Done(delegate
		{
			// The archive request is sent without waiting for its reply, and the local entry is
			// removed right away.
			MessageManager.GameHub.ArchiveGame(new GuidSignal(this.game.Id));
			zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>.Instance.Games.Remove(this.game.Id);
		});
	}
}
