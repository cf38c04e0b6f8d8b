using System;

namespace ddNet.BaseLogic.Social
{
    /// <summary>
    /// One message of a chat thread (also a game invitation or end-of-game notice): who sent it and its text.
    /// </summary>
    public class ChatThreadMessage
    {
        public Guid Sender { get; set; }

        public string Message { get; set; }
    }
}
