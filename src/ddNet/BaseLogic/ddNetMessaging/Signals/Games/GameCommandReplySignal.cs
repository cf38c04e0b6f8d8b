namespace ddNet.BaseLogic.ddNetMessaging.Signals.Games
{
    /// <summary>
    /// The server's answer to a move or another command on a game.
    /// </summary>
    public class GameCommandReplySignal
    {
    }
}
