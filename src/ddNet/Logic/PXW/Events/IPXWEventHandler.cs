using System;
using ddNet.Logic.PXW.Model;

namespace ddNet.Logic.PXW.Events
{
    /// <summary>
    /// What the rules (ddNet.Logic.PXW.Controller) and the AI report and ask for. MessageManager implements it
    /// and turns each report into a display command; PXWAchievementsManager takes the same reports.
    /// </summary>
    public interface IPXWEventHandler
    {
        void DisplayButtonIncome(Guid playerId, int amount, int buttonIncomeIndex);
        void DisplayButtonExpense(Guid playerId, int amount);
        void DisplayPlayerMoved(Guid playerId, int destination);
        void DisplayMovedPieceToBack(int pieceId);
        void InteractionPlacePiece(Guid playerId, int pieceId, bool moveTimepiece);
        void DisplayEarnedBonusPiece(Guid playerId, int pieceId);
        void DisplayDiscardBonusPiece(int pieceId);
        void DisplayEarned7x7Bonus(Guid playerId);
        void DisplayPlayerTurn(Guid playerId);
        void DisplayEndGame(Guid winnerId, bool regularWin, bool surrender);
        void RequestBuyPiece(Guid playerId, int pieceId);
        void RequestPlacePiece(Guid playerId, int pieceId, int orientation, bool flipped, Coordinate coordinate, IPXWEventHandler achievements);
        void RequestAdvanceAndEarn(Guid playerId, IPXWEventHandler achievements);
    }
}
