/*
 * Fills the PXW profile screen from server calls: achievement icons, rank image and ranking list,
 * replay entries and statistics texts. Each loader clears or resets its part of the UI, sends one
 * request through Net or MessageManager.GameHub, and updates the UI only in that request's Done
 * callback, so results arrive later and in no fixed order. When the ranking or statistics request
 * fails, a blocking message appears; its button hides the message and calls ProfileClicked.
 */
using System;
using Assets._DDNetLibs.Net;
using Assets.Scripts.UIScripts;
using ddNet.BaseLogic.BaseModel;
using ddNet.BaseLogic.ddNetMessaging.Signals;
using ddNet.BaseLogic.ddNetMessaging.Signals.Social;
using ddNet.BaseLogic.ddNetMessaging.Signals.Statistics;
using ddNet.Logic.PXW.Model;
using UnityEngine;

public class PXWProfileManager : ProfileManagerBase
{
	protected override void LoadAchievements()
	{
		Net.Achievements.MyAchievementsForGame(new EmptySignal()).Done(delegate(AchievementsInfoSignal signal)
		{
			foreach (AchievementHolder achievementHolder in zfMonoBehaviourSingleton<AchievementsDisplayManager>.Instance.AchievementIconsList)
			{
				// An icon counts as earned only when the "pxw" entry exists and lists this
				// holder's name; if the "pxw" entry is missing, every icon is shown as not earned.
				zfMonoBehaviourSingleton<AchievementsDisplayManager>.Instance.SetAchievementIcon((signal.AchievementInfo.TriggeredAchievements.ContainsKey("pxw") && signal.AchievementInfo.TriggeredAchievements["pxw"].ContainsKey(achievementHolder.Name)), achievementHolder.Name);
			}
		});
	}

	protected override void LoadRanking()
	{
		zfMonoBehaviourSingleton<RankingManager>.Instance.Clear();
		MessageManager.GameHub.Ranking(new GuidSignal(this.ID)).Done(delegate(RankingReplySignal signal)
		{
			// The rank number is the text after the first four characters of MyRankName. If that
			// tail is "3", only RankImages[3] stays active; a number outside the array's range
			// leaves every image hidden.
			int num = Convert.ToInt32(signal.RankingInfo.MyRankName.Substring(4));
			for (int i = 0; i < this.RankImages.Length; i++)
			{
				this.RankImages[i].gameObject.SetActive(i == num);
			}
			zfMonoBehaviourSingleton<RankingManager>.Instance.Init(signal.RankingInfo.Top10, signal.RankingInfo.MySegment, this.ID);
		}).Fail(delegate(RankingReplySignal signal)
		{
			string title = "An error occured";
			zfMonoBehaviourSingleton<LoadingBlockerManager>.Instance.ShowBlock(title, "Ok", delegate()
			{
				zfMonoBehaviourSingleton<LoadingBlockerManager>.Instance.HideBlock();
				this.ProfileClicked();
			}, 0f, false);
		});
	}

	protected override void LoadReplays()
	{
		// Existing entries are cleared first so that a repeated load does not stack duplicate
		// entries.
		this.ClearReplays();
		Net.Social.Replays(new GuidAndPrefixSignal(this.ID, "pxw")).Done(delegate(ReplaysSignal signal)
		{
			foreach (GameReplayData gameReplayData in signal.Replays)
			{
				// Each replay gets its own prefab instance, parented with worldPositionStays false
				// so that it takes its place from the content's layout.
				GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.ReplayPrefab);
				gameObject.GetComponent<PXWReplay>().Init(gameReplayData);
				gameObject.transform.SetParent(this.ReplaysContent, false);
			}
		});
	}

	protected override void LoadStatistics()
	{
		zfMonoBehaviourSingleton<StatisticsManager<PXWStatistics>>.Instance.Clear();
		MessageManager.GameHub.Statistics(new GuidSignal(this.ID)).Done(delegate(StatisticsReplySignal signal)
		{
			// Each chained assignment writes the same string to both the profile text and the
			// StatisticsManager text.
			this.ELOText.text = (zfMonoBehaviourSingleton<StatisticsManager<PXWStatistics>>.Instance.HighestELOText.text = signal.GameStatistics.CurrentELOScore.ToString());
			this.GamesWonText.text = (zfMonoBehaviourSingleton<StatisticsManager<PXWStatistics>>.Instance.WonMatchesText.text = signal.GameStatistics.WonMatches.ToString());
			this.GamesLostText.text = (zfMonoBehaviourSingleton<StatisticsManager<PXWStatistics>>.Instance.LostMatchesText.text = signal.GameStatistics.LostMatches.ToString());
			this.GamesPlayedText.text = (zfMonoBehaviourSingleton<StatisticsManager<PXWStatistics>>.Instance.PlayedMatchesText.text = signal.GameStatistics.PlayedMatches.ToString());
			this.FriendlyGamesLostText.text = signal.GameStatistics.LostFriendlyMatches.ToString();
			this.FriendlyGamesPlayedText.text = signal.GameStatistics.PlayedFriendlyMatches.ToString();
			this.FriendlyGamesWonText.text = signal.GameStatistics.WonFriendlyMatches.ToString();
			// The cast expects the reply's statistics object to be a PXWStatistics.
			zfMonoBehaviourSingleton<StatisticsManager<PXWStatistics>>.Instance.Init((PXWStatistics)signal.GameStatistics);
		}).Fail(delegate(StatisticsReplySignal reply)
		{
			string title = "An error occured";
			zfMonoBehaviourSingleton<LoadingBlockerManager>.Instance.ShowBlock(title, "Ok", delegate()
			{
				zfMonoBehaviourSingleton<LoadingBlockerManager>.Instance.HideBlock();
				this.ProfileClicked();
			}, 0f, false);
		});
	}
}
