using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.GameScreen
{
    /// <summary>
    /// The chat of an online game: the lines said so far, the local player's on their own side, and a mark on the chat
    /// button when a new line comes while the chat is closed.
    /// </summary>
    public class GameChatManager : zfMonoBehaviourSingleton<GameChatManager>
    {
        public Image AvailableCharMessageImage;
        public GameObject ChatButton;
        [HideInInspector]
        public bool Shown;
        [SerializeField]
        private Transform content;
        /// <summary>How far a line is moved to its side.</summary>
        public float SideOffset = 100f;

        private int localSide;

        /// <summary>The chat of a game whose local player sits on localSide (0 or 1).</summary>
        public void Setup(string localPlayerName, Guid gameId, int localSide, bool chatEnabled, Guid localPlayerId)
        {
            this.localSide = localSide;
            ChatButton.SetActive(chatEnabled);
        }

        public void Clear()
        {
            foreach (Transform line in content)
            {
                Destroy(line.gameObject);
            }
        }

        /// <summary>Adds a line on the side of its sender; a new line marks the closed chat.</summary>
        public void AddChat(string message, int side, string senderName, bool isNew)
        {
            var line = new GameObject("ChatLine");
            line.transform.SetParent(content, false);
            line.transform.localPosition = new Vector3(side == localSide ? SideOffset : -SideOffset, 0, 0);
            line.AddComponent<Text>().text = senderName + ": " + message;
            if (isNew && !Shown)
            {
                AvailableCharMessageImage.gameObject.SetActive(true);
                ChatButton.GetComponent<Animator>().SetBool("Running", true);
            }
        }
    }
}
