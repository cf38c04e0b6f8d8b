using Assets._DDNetLibs.Net;
using ddNet.BaseLogic.ddNetMessaging.Signals.Social;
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

    private ChatThreadMessage message;

    public void Init(ChatThreadMessage message, bool showButtons)
    {
        this.message = message;
        MessageText.text = message.Message;
        Buttons.SetActive(showButtons);
    }

    /// <summary>Removes the notice on the server, then from the menu.</summary>
    public void RemoveClicked()
    {
        Net.Social.RemovePersistedNotification(new RemovePersistedNotificationSignal { NotificationId = message.Id }).Done(reply => Destroy(gameObject));
    }
}
