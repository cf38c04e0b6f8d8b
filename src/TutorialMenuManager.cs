using Promises;
using ddNet.BaseLogic.ddNetMessaging.Signals.Social;
using UnityEngine;
using UnityEngine.UI;

public class TutorialMenuManager : zfMonoBehaviourSingleton<TutorialMenuManager>
{
	public Image TutorialImage;

	public void Init()
	{
		// A stored value of 1 for "Tutorial" greys the image to mark it as already played; the
		// tutorial's last step sets that value.
		if (PlayerPrefs.GetInt("Tutorial", 0) == 1)
		{
			this.TutorialImage.color = new Color(0.5f, 0.5f, 0.5f);
		}
	}

	public void StartTutorial()
	{
		// The menu theme is stopped before game music starts so the two do not overlap.
		zfMonoBehaviourSingleton<SoundManager>.Instance.Stop("Theme");
		zfMonoBehaviourSingleton<SoundManager>.Instance.StartPlayingGameMusic();
		zfMonoBehaviourSingleton<zfTransitionQueueManager>.Instance.Play("ToLoadingScreen", delegate
		{
			zfMonoBehaviourSingleton<MessageManager>.Instance.DisplayStartTutorial();
		});
	}
}
