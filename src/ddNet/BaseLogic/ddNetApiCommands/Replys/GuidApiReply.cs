using System;

namespace ddNet.BaseLogic.ddNetApiCommands.Replys
{
    /// <summary>
    /// The id an API call answers with (the game a custom game call created).
    /// </summary>
    public class GuidApiReply
    {
        public GuidApiReply(Guid guid)
        {
            Guid = guid;
        }

        public Guid Guid { get; private set; }
    }
}
