using ddNet.BaseLogic.Social;
using ddNet.Logic.PXW.Model;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A main-menu notice of an invitation to a custom game: its text, and its buttons when they are to be shown.
/// </summary>
public class PXWGameInviteNotification : MonoBehaviour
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

    /// <summary>Opens the invitation's game, loaded from the server.</summary>
    public void PlayClicked()
    {
        GameHolder<PXWGame, PXWPlayer, PXWStatistics> holder = GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance;
        if (!holder.Games.ContainsKey(message.GameId))
        {
            holder.Games[message.GameId] = new GameData<PXWGame, PXWPlayer, PXWStatistics>();
        }
        MessageManager.Instance.RequestChangeGame(message.GameId);
    }
}
