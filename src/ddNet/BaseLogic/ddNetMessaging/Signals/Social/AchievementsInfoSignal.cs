using ddNet.BaseLogic.Social;

namespace ddNet.BaseLogic.ddNetMessaging.Signals.Social
{
    /// <summary>
    /// The achievements the account has triggered.
    /// </summary>
    public class AchievementsInfoSignal
    {
        public AchievementInfo AchievementInfo { get; set; }
    }
}
