using System;

namespace ddNet.BaseLogic.ddNetMessaging.Signals
{
    /// <summary>
    /// An account id and a game prefix ("pxw"): asks for that account's data of that game.
    /// </summary>
    public class GuidAndPrefixSignal
    {
        public GuidAndPrefixSignal()
        {
        }

        public GuidAndPrefixSignal(Guid guid, string prefix)
        {
            Guid = guid;
            Prefix = prefix;
        }

        public Guid Guid { get; set; }

        public string Prefix { get; set; }
    }
}
