/*
 * Shows and hides an animated panel tinted for whichever player is to move. Show prepares the
 * token drag handler, picks the colour set from the current game data and plays the Enter
 * transition. Hide stops the puzzle circle's Playing animation and plays Exit.
 */
using System;
using ddNet.Logic.PXW.Messages.Signals;
using ddNet.Logic.PXW.Model;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class AdvanceInteractionManager : zfMonoBehaviourSingleton<AdvanceInteractionManager>
{
    [SerializeField]
    private zfUGUITweener tweener;
    [SerializeField]
    private Image[] fromColors;
    [SerializeField]
    private Image[] toColors;
    [SerializeField]
    private Player2DTokenDragHandler tokenDragHandler;

    public void Show()
    {
        tokenDragHandler.Setup();
        GameData<PXWGame, PXWPlayer, PXWStatistics> data = GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData();
        int ptr = 0;
        // Player two gets colour index 1 and anyone else gets index 0. toColors must be at least
        // as long as fromColors.
        if (data.Data.PlayerTwoID == data.Data.CurrentPlayer)
        {
            ptr = 1;
        }
        for (int i = 0; i < fromColors.Length; i++)
        {
            fromColors[i].gameObject.SetActive(ptr == i);
            toColors[i].gameObject.SetActive(ptr == i);
        }
        tweener.StartTransition("Enter");
    }

    public void Hide()
    {
        PuzzleCircleManager.Instance.AdvanceAndEarnAnimator.SetBool("Playing", false);
        tweener.StartTransition("Exit");
    }
}
