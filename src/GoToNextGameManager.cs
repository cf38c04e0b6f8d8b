using System;
using ddNet.Logic.PXW.Model;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offers the next online game in which it is the local player's turn, with the number of such games.
/// </summary>
public class GoToNextGameManager : zfMonoBehaviourSingleton<GoToNextGameManager>
{
    [SerializeField]
    private Text countText;
    private Guid nextGameId;

    public void UpdateData()
    {
        var holder = GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance;
        int count = 0;
        nextGameId = Guid.Empty;
        foreach (var pair in holder.Games)
        {
            var game = pair.Value;
            if (pair.Key != holder.CurrentGameGuid && !game.IsLocal && !game.Data.MetaGameInfos.GameEnded && game.Data.CurrentPlayer == AccountInformationHolder.Instance.Id)
            {
                if (count == 0)
                {
                    nextGameId = pair.Key;
                }
                count++;
            }
        }
        countText.text = count.ToString();
        GetComponent<zfUGUITweener>().StartTransition(count > 0 ? "Enter" : "Exit");
    }

    /// <summary>The panel's button: the next game is loaded and opened.</summary>
    public void Clicked()
    {
        if (nextGameId != Guid.Empty)
        {
            MessageManager.Instance.RequestChangeGame(nextGameId);
        }
    }
}
