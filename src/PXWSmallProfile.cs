/*
 * Fills the small profile card with the rank image and the four match counters, using two GameHub
 * requests. On failure, a blocking message appears whose button only hides it, with no reload.
 */
using System;
using ddNet.Logic.PXW.Model;
using ddNet.BaseLogic.ddNetMessaging.Signals;
using ddNet.BaseLogic.ddNetMessaging.Signals.Statistics;

public class PXWSmallProfile : SmallProfileManager
{
	protected override void GetRank()
	{
		MessageManager.GameHub.Ranking(new GuidSignal(this.ID)).Done(delegate(RankingReplySignal signal)
		{
			// Rank parsing works as in the full profile: the text after the first four characters
			// of MyRankName selects the single RankImages entry that stays active.
			int num = Convert.ToInt32(signal.RankingInfo.MyRankName.Substring(4));
			for (int i = 0; i < this.RankImages.Length; i++)
			{
				this.RankImages[i].gameObject.SetActive(i == num);
			}
		}).Fail(delegate(RankingReplySignal signal)
		{
			string title = "An error occured";
			zfMonoBehaviourSingleton<LoadingBlockerManager>.Instance.ShowBlock(title, "Ok", delegate()
			{
				zfMonoBehaviourSingleton<LoadingBlockerManager>.Instance.HideBlock();
			}, 0f, false);
		});
	}

	protected override void GetStatistics()
	{
		// Only the shared StatisticsManager is cleared here. Its Init is not called in this
		// method, so its own texts stay empty after this load.
		zfMonoBehaviourSingleton<StatisticsManager<PXWStatistics>>.Instance.Clear();
		MessageManager.GameHub.Statistics(new GuidSignal(this.ID)).Done(delegate(StatisticsReplySignal signal)
		{
			this.ELOText.text = signal.GameStatistics.CurrentELOScore.ToString();
			this.GamesWonText.text = signal.GameStatistics.WonMatches.ToString();
			this.GamesLostText.text = signal.GameStatistics.LostMatches.ToString();
			this.GamesPlayedText.text = signal.GameStatistics.PlayedMatches.ToString();
		}).Fail(delegate(StatisticsReplySignal reply)
		{
			string title = "An error occured";
			zfMonoBehaviourSingleton<LoadingBlockerManager>.Instance.ShowBlock(title, "Ok", delegate()
			{
				zfMonoBehaviourSingleton<LoadingBlockerManager>.Instance.HideBlock();
			}, 0f, false);
		});
	}
}
