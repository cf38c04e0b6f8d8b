using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The small profile card of a player in the game: name, picture, and rank and statistics loaded
/// by the game unless the player is a computer or the game is offline; friend buttons as asked.
/// </summary>
public abstract class SmallProfileManager : zfMonoBehaviourSingleton<SmallProfileManager>
{
    public Text NameText;
    public RawImage Picture;
    public Text ELOText;
    public Text GamesWonText;
    public Text GamesLostText;
    public Text GamesPlayedText;
    public Image[] RankImages = new Image[0];
    public GameObject StatisticsPanel;
    public GameObject AIPanel;
    public GameObject FriendButton;
    public GameObject AcceptRejectFriendButtons;

    public Guid ID;

    protected abstract void GetRank();
    protected abstract void GetStatistics();

    public void Init(bool isAi, bool offline, Guid playerId, string name, string imageUrl, bool isOwn, bool showFriendButton, bool showAcceptRejectFriend)
    {
        ID = playerId;
        NameText.text = name;
        ProfileManagerBase.GetProfileImage(imageUrl).Done(texture => Picture.texture = texture);
        AIPanel.SetActive(isAi);
        StatisticsPanel.SetActive(!isAi && !offline);
        FriendButton.SetActive(showFriendButton);
        AcceptRejectFriendButtons.SetActive(showAcceptRejectFriend);
        ELOText.text = GamesWonText.text = GamesLostText.text = GamesPlayedText.text = string.Empty;
        foreach (Image rank in RankImages)
        {
            rank.gameObject.SetActive(false);
        }
        if (!isAi && !offline)
        {
            GetRank();
            GetStatistics();
        }
    }
}
