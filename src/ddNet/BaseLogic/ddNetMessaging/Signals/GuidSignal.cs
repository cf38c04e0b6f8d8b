namespace ddNet.BaseLogic.ddNetMessaging.Signals
{
    /// <summary>
    /// One id: a game, an account or a replay, as the call names it.
    /// </summary>
    public class GuidSignal
    {
        public GuidSignal()
        {
        }

        public GuidSignal(System.Guid guid)
        {
            Guid = guid;
        }

        public System.Guid Guid { get; set; }
    }
}
