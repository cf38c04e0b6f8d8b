using ddNet.BaseLogic.Social;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A main-menu notice of the end of a game: its text, and its buttons when they are to be shown.
/// </summary>
public class PXWGameEndGameNotification : MonoBehaviour
{
    public Text MessageText;
    public GameObject Buttons;

    public void Init(ChatThreadMessage message, bool showButtons)
    {
        MessageText.text = message.Message;
        Buttons.SetActive(showButtons);
    }
}
