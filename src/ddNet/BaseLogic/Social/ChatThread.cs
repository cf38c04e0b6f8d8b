using System.Collections.Generic;

namespace ddNet.BaseLogic.Social
{
    /// <summary>
    /// A chat thread's messages, oldest first.
    /// </summary>
    public class ChatThread
    {
        public List<ChatThreadMessage> ChatMessages { get; set; }
    }
}
