/*
 * Acts on a single replay entry: deleting removes it on the server and then from the profile list,
 * and clicking fetches the full replay and shows it after the loading-screen transition.
 */
using Assets._DDNetLibs.Net;
using ddNet.BaseLogic.ddNetMessaging.Signals;
using ddNet.BaseLogic.ddNetMessaging.Signals.Social;

public class PXWReplay : ReplayBase
{
	public override void DeleteReplay()
	{
		Net.Social.RemoveReplayFromAccount(new RemoveReplayFromAccountSignal(zfMonoBehaviourSingleton<ddNetIdentityManager>._.GamePrefix, this.ReplayId)).Done(delegate(EmptySignal signal)
		{
			zfMonoBehaviourSingleton<ProfileManagerBase>.Instance.RemoveReplay(this.ReplayId);
		});
	}

	public override void Clicked()
	{
		Net.Social.ConcreteReplay(new GuidSignal(this.ReplayId)).Done(delegate(GameReplayDataSignal signal)
		{
			// The replay is displayed in the transition's callback, once the loading screen is up.
			zfMonoBehaviourSingleton<zfTransitionQueueManager>.Instance.Play("ToLoadingScreen", delegate
			{
				zfMonoBehaviourSingleton<MessageManager>.Instance.DisplayReplayGame(signal.Replay);
			});
		});
	}
}
