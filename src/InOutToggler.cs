/*
 * Switches a tweened view between zoomed-in and zoomed-out when clicked. A click is ignored unless
 * the game screen's interaction state is NONE and no switch is running. Each branch sets the
 * shared flag, then starts a tween whose completion callback clears it and shows either the price
 * tags or the puzzle blocker.
 */
using UnityEngine;

public class InOutToggler : MonoBehaviour, UnityEngine.EventSystems.IPointerClickHandler
{
	[SerializeField]private zfTransformTweener tweener;
	/// <summary>
	/// Static, so every toggler shares it: while one is tweening, clicks on all of them are
	/// ignored.
	/// </summary>
	public static bool moving = false;

	// Start is called before the first frame update
	void Start()
	{
		if (tweener == null)
		{
			tweener = GetComponent<zfTransformTweener>();
		}
	}

	public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
	{
		if (Assets.Scripts.GameScreen.MainGameScreenManager.Instance.InteractionState != Assets.Scripts.GameScreen.InteractionState.NONE || moving) return;

		var curTransition = tweener.CurrentTransition;

		// Any other transition value, including the initial one, takes the zoom-in branch.
		if (curTransition == "EnterIn")
		{
			moving = true;

			Assets.Scripts.GameScreen.MainGameScreenManager.Instance.Blocker.SetActive(false);
			
			PuzzleCircleManager.Instance.HideBlocker();

			SoundManager.Instance.Play("ZoomOut");

			tweener.StartTransition("Enter", () => {
				moving = false;

				PuzzleCircleManager.Instance.ShowPriceTags();
			}, false);
		}
		else
		{
			moving = true;

			Assets.Scripts.GameScreen.MainGameScreenManager.Instance.Blocker.SetActive(true);

			SoundManager.Instance.Play("ZoomIn");
			
			PuzzleCircleManager.Instance.HidePriceTags();

			tweener.StartTransition("EnterIn", () => {
				moving = false;

				PuzzleCircleManager.Instance.ShowBlocker();
			}, false);
		}

	}
}
