/*
 * Each report reaches Queue, which adds an achievement name only when a current game exists, the
 * reporting player is local to it and the name is not already queued. Names then wait in
 * QueuedAchievements until UnlockQueuedAchievements writes each one as PlayerPrefs key
 * "Achievement_" plus the name set to 1 and empties the list; IsUnlocked reads the same keys.
 */
using System;
using System.Collections.Generic;
using ddNet.Logic.PXW.Events;
using ddNet.Logic.PXW.Model;
using UnityEngine;

/// <summary>
/// Takes the rules' reports of a local player's moves and queues the achievements they earn;
/// UnlockQueuedAchievements unlocks the queued ones once a live game ends, keeping them in PlayerPrefs.
/// </summary>
public class PXWAchievementsManager : zfMonoBehaviourSingleton<PXWAchievementsManager>, IPXWEventHandler
{
    /// <summary>
    /// These values are the suffixes of the PlayerPrefs keys, so renaming one makes an earned
    /// achievement read as locked.
    /// </summary>
    public const string Bonus7x7 = "7x7Bonus";
    public const string LeatherPatch = "LeatherPatch";
    public const string Victory = "Victory";
    public const string FullPurse = "FullPurse";

    /// <summary>Buttons a player must hold for FullPurse.</summary>
    public int FullPurseButtons = 50;

    /// <summary>
    /// Holds each name at most once while it waits for UnlockQueuedAchievements.
    /// </summary>
    public List<string> QueuedAchievements = new List<string>();

    public bool IsUnlocked(string achievement)
    {
        // A key never written reads as 0, so any name not yet unlocked, known or not, counts as
        // locked.
        return PlayerPrefs.GetInt("Achievement_" + achievement, 0) == 1;
    }

    public void UnlockQueuedAchievements()
    {
        foreach (string achievement in QueuedAchievements)
        {
            // Names already stored are skipped, so they are neither written nor logged again.
            if (!IsUnlocked(achievement))
            {
                PlayerPrefs.SetInt("Achievement_" + achievement, 1);
                Debug.Log("Achievement unlocked: " + achievement);
            }
        }
        // The whole queue is emptied, whether each name was newly unlocked or already stored.
        QueuedAchievements.Clear();
    }

    private void Queue(Guid playerId, string achievement)
    {
        GameData<PXWGame, PXWPlayer, PXWStatistics> game = GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData();
        // A remote or AI player's move, or a report with no current game, queues nothing.
        if (game != null && game.LocalPlayers.Contains(playerId) && !QueuedAchievements.Contains(achievement))
        {
            QueuedAchievements.Add(achievement);
        }
    }

    public void DisplayButtonIncome(Guid playerId, int amount, int buttonIncomeIndex)
    {
        GameData<PXWGame, PXWPlayer, PXWStatistics> game = GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData();
        PXWPlayer player;
        // Compares the player's held Buttons at report time with FullPurseButtons: at 50, a player
        // holding 50 queues FullPurse, one holding 49 does not.
        if (game != null && game.Data.Players.TryGetValue(playerId, out player) && player.Buttons >= FullPurseButtons)
        {
            Queue(playerId, FullPurse);
        }
    }

    public void DisplayEarnedBonusPiece(Guid playerId, int pieceId)
    {
        Queue(playerId, LeatherPatch);
    }

    public void DisplayEarned7x7Bonus(Guid playerId)
    {
        Queue(playerId, Bonus7x7);
    }

    public void DisplayEndGame(Guid winnerId, bool regularWin, bool surrender)
    {
        // Victory goes to the winner only on a regular win; other endings queue nothing.
        if (regularWin)
        {
            Queue(winnerId, Victory);
        }
    }

    // The other reports earn nothing, and the requests for moves are for MessageManager alone.
    public void DisplayButtonExpense(Guid playerId, int amount) { }
    public void DisplayPlayerMoved(Guid playerId, int destination) { }
    public void DisplayMovedPieceToBack(int pieceId) { }
    public void InteractionPlacePiece(Guid playerId, int pieceId, bool moveTimepiece) { }
    public void DisplayDiscardBonusPiece(int pieceId) { }
    public void DisplayPlayerTurn(Guid playerId) { }
    public void RequestBuyPiece(Guid playerId, int pieceId) { }
    public void RequestPlacePiece(Guid playerId, int pieceId, int orientation, bool flipped, Coordinate coordinate, IPXWEventHandler achievements) { }
    public void RequestAdvanceAndEarn(Guid playerId, IPXWEventHandler achievements) { }
}
