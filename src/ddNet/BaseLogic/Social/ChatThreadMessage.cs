using System;

namespace ddNet.BaseLogic.Social
{
    /// <summary>
    /// One message of a chat thread (also a game invitation or end-of-game notice): who sent it and its text; a
    /// notice names its game and the account whose answer it waits for (none: Guid.Empty).
    /// </summary>
    public class ChatThreadMessage
    {
        public Guid Id { get; set; }

        public Guid Sender { get; set; }

        public string Message { get; set; }

        public ChatThreadMessageType MessageType { get; set; }

        public Guid GameId { get; set; }

        public Guid AwaitsAnswerFrom { get; set; }
    }

    /// <summary>What a chat thread's message is: chat, an invitation to a custom game, or the notice of an ended game.</summary>
    public enum ChatThreadMessageType
    {
        Chat,
        CustomGame,
        EndGame
    }
}
