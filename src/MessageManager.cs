using System;
using System.Collections.Generic;
using Assets.Scripts.Commands;
using Assets.Scripts.Commands.Displays;
using Assets.Scripts.Commands.Requests;
using Assets.Scripts.GameScreen;
using ddNet.BaseLogic.BaseModel;
using ddNet.Logic.PXW.Controller;
using ddNet.Logic.PXW.Events;
using ddNet.Logic.PXW.Model;
using UnityEngine;

/// <summary>
/// The single entry of moves. Request* methods queue request commands, Display* and Interaction* methods queue
/// display commands; the commands run one after another, each when the previous one's promise settles. As the
/// rules' report handler, it turns every report into a display command.
/// </summary>
public class MessageManager : zfMonoBehaviourSingleton<MessageManager>, IPXWEventHandler
{
    /// <summary>The server's game hub, through which online moves are sent.</summary>
    public static ddNetGameHub GameHub = new ddNetGameHub();

    private readonly List<ICommand> commands = new List<ICommand>();
    private bool running;
    /// <summary>Raised by EmptyQueues, so that a command still running from before no longer starts the next one.</summary>
    private int generation;

    private void Enqueue(ICommand command)
    {
        commands.Add(command);
        RunNext();
    }

    private void RunNext()
    {
        if (running || commands.Count == 0)
        {
            return;
        }
        var command = commands[0];
        commands.RemoveAt(0);
        running = true;
        int started = generation;
        bool finished = false;
        Action next = () =>
        {
            if (finished || started != generation)
            {
                return;
            }
            finished = true;
            running = false;
            RunNext();
        };
        try
        {
            command.Execute().Fail(error => Debug.LogError(command.GetType().Name + " failed: " + error)).Always(next);
        }
        catch (Exception error)
        {
            Debug.LogError(command.GetType().Name + " failed: " + error);
            next();
        }
    }

    /// <summary>Drops every waiting command and lets the next queued one start at once.</summary>
    public void EmptyQueues()
    {
        commands.Clear();
        running = false;
        generation++;
    }

    /// <summary>True when no command is waiting (the running one does not count).</summary>
    public bool AreQueuesEmpty()
    {
        return commands.Count == 0;
    }

    private static GameData<PXWGame, PXWPlayer, PXWStatistics> CurrentGame
    {
        get { return GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData(); }
    }

    /// <summary>
    /// Only a live game's moves count for the achievements, neither the tutorial's nor a replay's; the achievements
    /// take only a local player's (a move of the other player may end the game that a local player wins).
    /// </summary>
    private static IPXWEventHandler AchievementsFor(GameData<PXWGame, PXWPlayer, PXWStatistics> game)
    {
        GameType type = game.Data.MetaGameInfos.GameType;
        return type != GameType.TutorialGame && type != GameType.Reloaded ? PXWAchievementsManager.Instance : null;
    }

    #region Requests

    public void RequestStartGame(bool local, GameType gameType, List<Guid> aiPlayers, Guid gameId, int turnTimeMinutes, List<Guid> localPlayers, TwoPlayerGameParameters parameters, IAdditionalGameData additionalGameData)
    {
        Enqueue(new RequestStartGameCommand(local, gameType, aiPlayers, parameters, localPlayers, gameId, turnTimeMinutes, additionalGameData));
    }

    public void RequestReadyToPlay(Guid gameId)
    {
        Enqueue(new RequestReadyToPlayCommand(gameId));
    }

    public void RequestBuyPiece(Guid playerId, int pieceId)
    {
        Enqueue(new RequestBuyPieceCommand(playerId, pieceId));
    }

    /// <summary>The achievements are taken again when the move is applied (only a local human's moves count).</summary>
    public void RequestPlacePiece(Guid playerId, int pieceId, int orientation, bool flipped, Coordinate coordinate, IPXWEventHandler achievements)
    {
        Enqueue(new RequestPlacePieceCommand(playerId, pieceId, orientation, flipped, coordinate));
    }

    public void RequestAdvanceAndEarn(Guid playerId, IPXWEventHandler achievements)
    {
        Enqueue(new RequestAdvanceAndEarnCommand(playerId));
    }

    public void RequestSurrenderAction(Guid surrenderingPlayerId, Guid gameId)
    {
        Enqueue(new RequestSurrenderCommand(surrenderingPlayerId, gameId));
    }

    public void RequestBackToMenu(bool toRunning)
    {
        Enqueue(new RequestBackToMenuCommand(toRunning));
    }

    /// <summary>Loads the game from the server again and opens it.</summary>
    public void RequestChangeGame(Guid gameId)
    {
        Enqueue(new RequestChangeGameCommand(gameId));
    }

    #endregion

    #region Displays of whole games

    public void DisplayStartGame(bool local, GameType gameType, List<Guid> aiPlayers, Guid gameId, int turnTimeMinutes, List<Guid> localPlayers, TwoPlayerGameParameters parameters, IAdditionalGameData additionalGameData)
    {
        Enqueue(new DisplayStartGameCommand(local, gameType, aiPlayers, parameters, localPlayers, gameId, turnTimeMinutes, additionalGameData));
    }

    public void DisplayReadyToPlay(Guid gameId)
    {
        Enqueue(new DisplayReadyToPlayCommand(gameId));
    }

    public void DisplayStartTutorial()
    {
        Enqueue(new DisplayStartTutorialCommand());
    }

    public void DisplayReplayGame(GameReplayData replay)
    {
        Enqueue(new DisplayReplayGameCommand(replay));
    }

    /// <summary>Opens a saved local game or an online game again.</summary>
    public void NotifyReloadGame(PXWGame game, bool isLocal)
    {
        Enqueue(new DisplayReloadGameCommand(game, isLocal));
    }

    public void UnlockReload(DateTime nextTurnDueTime)
    {
        Enqueue(new DisplayUnlockReloadCommand(nextTurnDueTime));
    }

    public void DisplaySurrender(Guid surrenderingPlayerId, Guid gameId)
    {
        Enqueue(new DisplaySurrenderCommand(surrenderingPlayerId, gameId));
    }

    /// <summary>The turn time ran out: the game ends and player wonPlayer (0 = player one) wins, not as a regular win.</summary>
    public void DisplayEndGameBecauseOfDueTime(int wonPlayer, Guid gameId, bool surrender)
    {
        GameData<PXWGame, PXWPlayer, PXWStatistics> game;
        if (!GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.Games.TryGetValue(gameId, out game) || game.Data.MetaGameInfos.GameEnded)
        {
            return;
        }
        game.Data.MetaGameInfos.GameEnded = true;
        Enqueue(new DisplayEndGameCommand(wonPlayer == 0 ? game.Data.PlayerOneID : game.Data.PlayerTwoID, false, surrender));
    }

    /// <summary>Shows the next recorded action of the replay; while the replay plays, the one after follows it.</summary>
    public void InteractionAdvanceReplay()
    {
        Enqueue(new InteractionAdvanceReplayCommand());
    }

    /// <summary>Leaves whatever is going on (a stalled load) and starts over from the main menu.</summary>
    public void RestartApp()
    {
        EmptyQueues();
        LoadingBlockerManager.Instance.HideBlock();
        MainGameScreenManager.Instance.SkipAnimations = false;
        if (MainGameScreenManager.Instance.gameObject.activeSelf)
        {
            MainGameScreenManager.Instance.EndGame(false);
        }
        else
        {
            GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.CurrentGameGuid = Guid.Empty;
            MenuScreenManagerBase<PXWGame, PXWPlayer, PXWStatistics>.Instance.FullyLoaded(true);
        }
    }

    #endregion

    #region Moves applied to the held game

    /// <summary>Applies a purchase through the rules; their reports queue its display.</summary>
    public void DisplayBuyPiece(Guid playerId, int pieceId, bool ownMove)
    {
        var game = CurrentGame;
        if (game == null)
        {
            return;
        }
        if (!GameLogicController.BuyPiece(game.Data, playerId, pieceId, this))
        {
            Debug.LogWarning("Piece " + pieceId + " cannot be bought now.");
            // The piece goes back into the circle and, for a local player, can be dragged again.
            PuzzlePieceDragHandler.draggedObject = null;
            PuzzleCircleManager.Instance.CheckAllPriceTags(game.Data.PiecesLeft);
            if (game.LocalPlayers.Contains(playerId) && playerId == game.Data.CurrentPlayer)
            {
                PuzzleCircleManager.Instance.EnablePurchaseDragging();
            }
        }
    }

    /// <summary>
    /// Applies a placement through the rules. The placed piece is shown first; the rules' reports of what follows
    /// (7x7 bonus, time move, income, leather pieces, next turn) are queued after it.
    /// </summary>
    public void DisplayPlacePiece(Guid playerId, int pieceId, int orientation, bool flipped, Coordinate coordinate, bool ownMove)
    {
        var game = CurrentGame;
        if (game == null)
        {
            return;
        }
        var data = game.Data;
        if (!GameLogicController.CanPlacePiece(data, playerId, pieceId, orientation, flipped, coordinate))
        {
            Debug.LogWarning("Piece " + pieceId + " does not fit at " + coordinate.X + "," + coordinate.Y + ".");
            // A local player goes on placing the piece.
            if (game.LocalPlayers.Contains(playerId) && pieceId == data.PieceToPlace)
            {
                Enqueue(new InteractionPlacePieceCommand(playerId, pieceId, false));
            }
            return;
        }
        Enqueue(new DisplayPlacedPieceCommand(playerId, pieceId, orientation, flipped, coordinate));
        GameLogicController.PlacePiece(data, playerId, pieceId, orientation, flipped, coordinate, this, AchievementsFor(game));
    }

    /// <summary>Applies an advance and earn through the rules; their reports queue its display.</summary>
    public void DisplayAdvanceAndEarn(Guid playerId, bool ownMove)
    {
        var game = CurrentGame;
        if (game == null)
        {
            return;
        }
        // No piece can be bought any more in this turn.
        PuzzleCircleManager.Instance.ClearEffects(true);
        if (!GameLogicController.AdvanceAndEarn(game.Data, playerId, this, AchievementsFor(game)))
        {
            Debug.LogWarning("The player cannot advance now.");
        }
    }

    #endregion

    #region Reports of the rules (IPXWEventHandler)

    public void DisplayButtonIncome(Guid playerId, int amount, int buttonIncomeIndex)
    {
        Enqueue(new DisplayButtonIncomeCommand(playerId, amount, buttonIncomeIndex));
    }

    public void DisplayButtonExpense(Guid playerId, int amount)
    {
        Enqueue(new DisplayButtonExpenseCommand(playerId, amount));
    }

    public void DisplayPlayerMoved(Guid playerId, int destination)
    {
        Enqueue(new DisplayPlayerMovedCommand(playerId, destination));
    }

    public void DisplayMovedPieceToBack(int pieceId)
    {
        Enqueue(new MovedPieceToBackCommand(pieceId));
    }

    public void InteractionPlacePiece(Guid playerId, int pieceId, bool moveTimepiece)
    {
        Enqueue(new InteractionPlacePieceCommand(playerId, pieceId, moveTimepiece));
    }

    public void DisplayEarnedBonusPiece(Guid playerId, int pieceId)
    {
        Enqueue(new DisplayEarnedBonusPieceCommand(playerId, pieceId));
    }

    public void DisplayDiscardBonusPiece(int pieceId)
    {
        Enqueue(new DisplayDiscardBonusPieceCommand(pieceId));
    }

    public void DisplayEarned7x7Bonus(Guid playerId)
    {
        Enqueue(new DisplayEarned7x7BonusCommand(playerId));
    }

    public void DisplayPlayerTurn(Guid playerId)
    {
        Enqueue(new DisplayPlayerTurnCommand(playerId));
    }

    public void DisplayEndGame(Guid winnerId, bool regularWin, bool surrender)
    {
        Enqueue(new DisplayEndGameCommand(winnerId, regularWin, surrender));
    }

    #endregion
}
