namespace ddNet.BaseLogic.ddNetMessaging.Signals.Games
{
    /// <summary>
    /// The server's copy of one game.
    /// </summary>
    public class GameReplySignal<T>
    {
        public T Game { get; set; }
    }
}
