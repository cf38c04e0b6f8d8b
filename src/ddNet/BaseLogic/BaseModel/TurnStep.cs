using System.Collections.Generic;
using ddNet.Logic.Base.ddNetMessaging;

namespace ddNet.BaseLogic.BaseModel
{
    /// <summary>
    /// One player's turn as recorded by the server: the messages of its actions, in order.
    /// </summary>
    public class TurnStep
    {
        public List<ddNetMessageBase> Actions { get; set; } = new List<ddNetMessageBase>();
    }
}
