using System;
using _DDNetLibs;
using BestHTTP.SignalR.Hubs;
using ddNet.BaseLogic.ddNetMessaging.Signals.Matchmaking;
using ddNet.BaseLogic.JSONAbstraction;
using ddNet.Logic.Base.ddNetMessaging;
using ddNet.Logic.PXW.Messages.Signals;
using ddNet.Logic.PXW.Model;

/// <summary>
/// Where messages reach the game: those the server pushes (a match-made game, a player's move) and the recorded
/// actions of a turn step that a reload or a replay plays again. Each becomes the matching call: a move goes to
/// MessageManager's display of it, a match-made game to the menu.
/// </summary>
public class LPManager : zfMonoBehaviourSingleton<LPManager>
{
    protected override void Awake()
    {
        base.Awake();
        MessageManager.GameHub.OnMethodCall += OnPushed;
    }

    protected override void OnDestroy()
    {
        MessageManager.GameHub.OnMethodCall -= OnPushed;
        base.OnDestroy();
    }

    /// <summary>
    /// Hands message on. A move counts only in the open game; replayed moves are all shown, while a pushed move
    /// of a player on this device is skipped, as it was shown when it was made. A pushed move in another held
    /// game has that game loaded again from the server.
    /// </summary>
    public void HandleMessage(ddNetMessageBase message, bool replayed)
    {
        if (message is MatchMakedGameCreatedStreamMessage)
        {
            MenuScreenManagerBase<PXWGame, PXWPlayer, PXWStatistics>.Instance.MatchMakedGameCreated(message);
            return;
        }
        BuyPieceSignal buy = message as BuyPieceSignal;
        PlacePieceSignal place = message as PlacePieceSignal;
        AdvanceAndEarnSignal advance = message as AdvanceAndEarnSignal;
        if (buy == null && place == null && advance == null)
        {
            Db.LogError("LPManager: no handling for " + (message == null ? "null" : message.GetType().Name));
            return;
        }
        Guid gameId = buy != null ? buy.GameId : place != null ? place.GameId : advance.GameId;
        Guid playerId = buy != null ? buy.PlayerId : place != null ? place.PlayerId : advance.PlayerId;
        GameHolder<PXWGame, PXWPlayer, PXWStatistics> holder = GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance;
        GameData<PXWGame, PXWPlayer, PXWStatistics> game;
        if (!holder.Games.TryGetValue(gameId, out game))
        {
            Db.Log("LPManager: move for game " + gameId + ", which is not held.");
            return;
        }
        if (gameId != holder.CurrentGameGuid)
        {
            if (!replayed && OnlinePlayManagerBase<PXWGame, PXWPlayer, PXWStatistics>.Instance != null)
            {
                OnlinePlayManagerBase<PXWGame, PXWPlayer, PXWStatistics>.Instance.UpdateGame(gameId);
            }
            return;
        }
        bool ownMove = game.LocalPlayers != null && game.LocalPlayers.Contains(playerId);
        if (!replayed && ownMove)
        {
            return;
        }
        if (buy != null)
        {
            MessageManager.Instance.DisplayBuyPiece(buy.PlayerId, buy.PieceId, ownMove);
        }
        else if (place != null)
        {
            MessageManager.Instance.DisplayPlacePiece(place.PlayerId, place.PieceId, place.Orientation, place.Flipped, place.Coordinate, ownMove);
        }
        else
        {
            MessageManager.Instance.DisplayAdvanceAndEarn(advance.PlayerId, ownMove);
        }
    }

    /// <summary>
    /// A message pushed by the server through the game hub: the client method it calls names the message's class
    /// (full or simple name), its argument is the message's JSON.
    /// </summary>
    private void OnPushed(Hub hub, string typeName, params object[] args)
    {
        string json = (string)args[0];
        Type type = JsonHelper.FindType(typeName);
        if (type == null || !typeof(ddNetMessageBase).IsAssignableFrom(type))
        {
            Db.LogError("LPManager: pushed message of unknown type " + typeName);
            return;
        }
        ddNetMessageBase message;
        try
        {
            message = (ddNetMessageBase)JsonHelper.Deserialize(json, type);
        }
        catch (Exception e)
        {
            Db.LogError("LPManager: pushed " + typeName + " not read: " + e.Message);
            return;
        }
        HandleMessage(message, false);
    }
}
