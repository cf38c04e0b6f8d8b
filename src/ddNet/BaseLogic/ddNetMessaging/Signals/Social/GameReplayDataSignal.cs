using ddNet.BaseLogic.BaseModel;

namespace ddNet.BaseLogic.ddNetMessaging.Signals.Social
{
    /// <summary>
    /// One recorded game.
    /// </summary>
    public class GameReplayDataSignal
    {
        public GameReplayData Replay { get; set; }
    }
}
