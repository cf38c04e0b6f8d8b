using ddNet.BaseLogic.ddNetMessaging.Signals;
using ddNet.Logic.PXW.Model;
using UnityEngine;

/// <summary>
/// The panel that chooses how to find an online opponent: a random one, or (always) a friend.
/// </summary>
public class MatchmakingSelectManager : zfMonoBehaviourSingleton<MatchmakingSelectManager>
{
    public GameObject Panel;
    public GameObject RandomOpponentButton;

    /// <summary>Opens the panel; with friendsOnly a random opponent is not offered.</summary>
    public void Init(bool friendsOnly)
    {
        Panel.SetActive(true);
        RandomOpponentButton.SetActive(!friendsOnly);
    }

    public void CloseClicked()
    {
        Panel.SetActive(false);
    }

    /// <summary>Asks the server for a random opponent; the match it makes is pushed later.</summary>
    public void RandomOpponentClicked()
    {
        Panel.SetActive(false);
        MessageManager.GameHub.SeekOrCreateGame(new EmptySignal());
    }

    /// <summary>Opens the lobby for a custom game with a friend.</summary>
    public void FriendClicked()
    {
        Panel.SetActive(false);
        MenuScreenManagerBase<PXWGame, PXWPlayer, PXWStatistics>.Instance.CustomGameClicked();
    }
}
