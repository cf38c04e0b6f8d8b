using Promises;
using BestHTTP.SignalR.Hubs;
using ddNet.BaseLogic.ddNetMessaging.Signals;
using ddNet.BaseLogic.ddNetMessaging.Signals.Social;
using Assets._DDNetLibs.Net.SignalRHubs;

/// <summary>
/// Client proxy for the achievements hub (Net.Achievements).
/// </summary>
public class ddNetAchievementsHub : Hub
{
    public ddNetAchievementsHub() : base("ddNetAchievementsHub")
    {
    }

    /// <summary>
    /// The achievements the signed-in account has triggered, by game prefix.
    /// </summary>
    public Promise<AchievementsInfoSignal> MyAchievementsForGame(EmptySignal signal)
    {
        return ddNetSignalRHubRunner.Execute<AchievementsInfoSignal, EmptySignal>(this, "MyAchievementsForGame", signal, System.Guid.NewGuid(), false);
    }
}
