/*
 * Drives the panel that lists upcoming pieces. Show does nothing when there is no game data;
 * otherwise it fills the MiniPiecePos slots in order from the game's PiecesLeft list and blanks
 * any slots left over. ToggleShown chains the piecesTweener and pinoepelTweener transitions so
 * they run one after the other, tracking the state in piecesshown. Hide resets both tweeners and
 * that flag.
 */
using ddNet.Logic.PXW.Controller;
using UnityEngine;
using UnityEngine.UI;

public class NextPiecesManager : zfMonoBehaviourSingleton<NextPiecesManager>
{
    [SerializeField] private MiniPiecePos[] miniPiecePoses;
    [SerializeField] private zfUGUITweener pinoepelTweener;
    [SerializeField] private zfUGUITweener piecesTweener;

    private bool piecesshown;

    public void Show()
    {
        var currentGameData = zfMonoBehaviourSingleton<GameHolder<ddNet.Logic.PXW.Model.PXWGame, ddNet.Logic.PXW.Model.PXWPlayer, ddNet.Logic.PXW.Model.PXWStatistics>>.Instance.GetCurrentGameData();
        if (currentGameData == null)
        {
            return;
        }
        GetComponent<zfUGUITweener>().StartTransition("Enter");
        int i;
        // Stops at whichever runs out first: with 5 pieces left and 3 slots, only the first 3
        // pieces are shown; with 2 left, the next loop clears the remaining slots.
        for (i = 0; i < currentGameData.Data.PiecesLeft.Count && i < miniPiecePoses.Length; i++)
        {
            miniPiecePoses[i].Init(currentGameData.Data.AllPieces[currentGameData.Data.PiecesLeft[i]]);
        }
        for (; i < miniPiecePoses.Length; i++)
        {
            miniPiecePoses[i].Init(null);
        }
    }



    public void Hide()
    {
        GetComponent<zfUGUITweener>().StartTransition("Exit");
        pinoepelTweener.StartTransition("Center");
        piecesTweener.StartTransition("Exit");
        piecesshown = false;
    }

    public void ToggleShown()
    {
        zfMonoBehaviourSingleton<TutorialScreenManager>.Instance.DisableAnims();
        if (piecesshown)
        {
            // Closing lets the list exit first and recentres the other tweener only when that
            // transition completes; opening runs the same two steps in reverse order.
            piecesTweener.StartTransition("Exit", () => pinoepelTweener.StartTransition("Center"));
        }
        else
        {
            pinoepelTweener.StartTransition("Left", () => piecesTweener.StartTransition("Enter"));
        }

        piecesshown = !piecesshown;
    }
}
