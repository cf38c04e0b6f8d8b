using ddNet.BaseLogic.Profile;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A player card in the new-game lobby: a local person, a friend or a computer opponent.
/// </summary>
public class MenuPlayer : MonoBehaviour
{
    public Text NameText;
    public RawImage Picture;

    public bool IsAI;
    /// <summary>The computer opponent's index in the AI holder (0 easy, 1 medium, 2 hard).</summary>
    public int AIIndex;
    public string Name;
    public FriendInfo FriendInfo;
    public string ImageName;

    public void Init(bool isLocal, bool isAI, int aiIndex, string name, FriendInfo friendInfo, string imageName)
    {
        IsAI = isAI;
        AIIndex = aiIndex;
        Name = name;
        FriendInfo = friendInfo;
        ImageName = imageName;
        gameObject.name = name;
        NameText.text = name;
        ProfileManagerBase.GetProfileImage(imageName).Done(texture => Picture.texture = texture);
    }
}
