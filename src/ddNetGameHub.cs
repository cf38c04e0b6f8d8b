using Promises;
using BestHTTP.SignalR.Hubs;
using ddNet.BaseLogic.ddNetMessaging.Signals;
using ddNet.BaseLogic.ddNetMessaging.Signals.Chat;
using ddNet.BaseLogic.ddNetMessaging.Signals.Games;
using ddNet.BaseLogic.ddNetMessaging.Signals.Matchmaking;
using ddNet.BaseLogic.ddNetMessaging.Signals.Statistics;
using ddNet.Logic.PXW.Messages.Signals;
using ddNet.Logic.PXW.Model;
using Assets._DDNetLibs.Net.SignalRHubs;

/// <summary>
/// Client proxy for this game's hub (MessageManager.GameHub): moves, games, matchmaking, ranking and statistics.
/// Each method passes its signal to the hub runner under the server method's name.
/// </summary>
public class ddNetGameHub : Hub
{
    public ddNetGameHub() : base("ddNetGameHub")
    {
    }

    // ------ moves ---------

    public Promise<GameCommandReplySignal> BuyPiece(BuyPieceSignal signal)
    {
        return ddNetSignalRHubRunner.Execute<GameCommandReplySignal, BuyPieceSignal>(this, "BuyPiece", signal, System.Guid.NewGuid(), false);
    }

    public Promise<GameCommandReplySignal> PlacePiece(PlacePieceSignal signal)
    {
        return ddNetSignalRHubRunner.Execute<GameCommandReplySignal, PlacePieceSignal>(this, "PlacePiece", signal, System.Guid.NewGuid(), false);
    }

    public Promise<GameCommandReplySignal> AdvanceAndEarn(AdvanceAndEarnSignal signal)
    {
        return ddNetSignalRHubRunner.Execute<GameCommandReplySignal, AdvanceAndEarnSignal>(this, "AdvanceAndEarn", signal, System.Guid.NewGuid(), false);
    }

    /// <summary>
    /// The signal names the game; the server takes the caller as the one who gives up.
    /// </summary>
    public Promise<GameCommandReplySignal> SurrenderGame(GuidSignal signal)
    {
        return ddNetSignalRHubRunner.Execute<GameCommandReplySignal, GuidSignal>(this, "SurrenderGame", signal, System.Guid.NewGuid(), false);
    }

    /// <summary>
    /// Ends the named game because the player to move has run out of time.
    /// </summary>
    public Promise<GameCommandReplySignal> EndGameBecauseOfDueTime(GuidSignal signal)
    {
        return ddNetSignalRHubRunner.Execute<GameCommandReplySignal, GuidSignal>(this, "EndGameBecauseOfDueTime", signal, System.Guid.NewGuid(), false);
    }

    // ------ games ---------

    public Promise<GameReplySignal<PXWGame>> Game(GameSignal signal)
    {
        return ddNetSignalRHubRunner.Execute<GameReplySignal<PXWGame>, GameSignal>(this, "Game", signal, System.Guid.NewGuid(), false);
    }

    public Promise<MyGamesReplySignal<PXWGame>> MyGames(EmptySignal signal)
    {
        return ddNetSignalRHubRunner.Execute<MyGamesReplySignal<PXWGame>, EmptySignal>(this, "MyGames", signal, System.Guid.NewGuid(), false);
    }

    /// <summary>
    /// Takes an ended game off the running-games list.
    /// </summary>
    public Promise<EmptySignal> ArchiveGame(GuidSignal signal)
    {
        return ddNetSignalRHubRunner.Execute<EmptySignal, GuidSignal>(this, "ArchiveGame", signal, System.Guid.NewGuid(), false);
    }

    public Promise<ChatThreadSignal> RequestChatThreadForGame(GuidSignal signal)
    {
        return ddNetSignalRHubRunner.Execute<ChatThreadSignal, GuidSignal>(this, "RequestChatThreadForGame", signal, System.Guid.NewGuid(), false);
    }

    // ------ matchmaking ---------

    /// <summary>
    /// Asks for a game with a random opponent; the server pushes the game (MatchMakedGameCreatedStreamMessage)
    /// once it is made.
    /// </summary>
    public Promise<EmptySignal> SeekOrCreateGame(EmptySignal signal)
    {
        return ddNetSignalRHubRunner.Execute<EmptySignal, EmptySignal>(this, "SeekOrCreateGame", signal, System.Guid.NewGuid(), false);
    }

    /// <summary>
    /// Creates a game by invitation; the reply holds the new game's id.
    /// </summary>
    public Promise<GuidSignal> CustomGame(CustomGameSignal signal)
    {
        return ddNetSignalRHubRunner.Execute<GuidSignal, CustomGameSignal>(this, "CustomGame", signal, System.Guid.NewGuid(), false);
    }

    // ------ ranking and statistics ---------

    public Promise<RankingReplySignal> Ranking(GuidSignal signal)
    {
        return ddNetSignalRHubRunner.Execute<RankingReplySignal, GuidSignal>(this, "Ranking", signal, System.Guid.NewGuid(), false);
    }

    /// <summary>
    /// The reply's GameStatistics names its type "PXWStatistics" with "$type", as the profile reads it as such.
    /// </summary>
    public Promise<StatisticsReplySignal> Statistics(GuidSignal signal)
    {
        return ddNetSignalRHubRunner.Execute<StatisticsReplySignal, GuidSignal>(this, "Statistics", signal, System.Guid.NewGuid(), false);
    }
}
