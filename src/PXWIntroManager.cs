/*
 * Plays the theme once loading completes. On a continue click it either fades out the product logo
 * and hands control on to the menu, or skips the intro when continuing is not yet accepted. The
 * hand-off waits for the side-bar exit transition and then runs AfterStartAction if one is set.
 */
using UnityEngine;
using ddNet.BaseLogic.ddNetMessaging.Signals.Matchmaking;
using ddNet.BaseLogic.BaseModel;
using I2.Loc;
using System.Timers;
using ddNet.Logic.PXW.Controller;
using ddNet.Logic.PXW.MatchMaking;
using ddNet.Logic.PXW.Model;
using Promises;
using ddNet.BaseLogic.Profile;
using ddNet.Logic.PXW.Events;
using ddNet.Logic.Base.ddNetMessaging;
using ddNet.BaseLogic.Social;

public class PXWIntroManager : IntroManagerBase<PXWGame, PXWPlayer, PXWStatistics>
{
	

	protected override void OnLoadComplete()
	{
		zfMonoBehaviourSingleton<SoundManager>.Instance.Play ("Theme");
		base.OnLoadComplete();
	}
	
	public void ContinueClicked()
	{
		if(acceptcontinue)
		{
			MenuMask.SetActive(true);

			// The tween drives the logoalpha field from its current value to 0 over
			// TransitionTime, and onUpdate copies it to the logo each frame so the logo fades
			// rather than vanishing.
			Go.to(this, TransitionTime, new GoTweenConfig().floatProp("logoalpha", 0, false).onUpdate((abstractGoTween) =>
			{
				ProductLogo.alpha = logoalpha;
			}
			).onComplete((abstractGoTween) =>
			{
				ProductLogo.gameObject.SetActive(false);
				this.zfInstantReference<zfTransitionQueueManager>().Play("ExitSideBars", () =>
				{
					// With no pending start action, the menu is told it is fully loaded; otherwise
					// the action replaces that call.
					if(AfterStartAction == null)
					{
						this.zfInstantReference<MenuScreenManagerBase<PXWGame, PXWPlayer, PXWStatistics>>().FullyLoaded(true);
					}
					else
					{
						AfterStartAction();
					}
				}
				);
			}
			
			
			));
		}
		else
		{
			Skipped();
		}
	}
}
