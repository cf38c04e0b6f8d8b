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

    public ChatThreadMessage Message;

    public void Init(ChatThreadMessage message, bool showButtons)
    {
        Message = message;
        MessageText.text = message.Message;
        Buttons.SetActive(showButtons);
    }

    public void CloseClicked()
    {
        Destroy(gameObject);
    }
}
