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
}
