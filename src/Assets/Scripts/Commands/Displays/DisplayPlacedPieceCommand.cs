/*
 * Carries one placed piece to the game screen as a command: Execute passes the stored player,
 * piece, orientation, flip and start coordinate unchanged to DisplayPlacedPiece, and returns a
 * promise that the display's completion resolves.
 */
using System;
using Promises;
using Assets.Scripts.GameScreen;
using ddNet.Logic.PXW.Model;

namespace Assets.Scripts.Commands.Displays
{
    /// <summary>
    /// Shows a piece sewn onto a player's board at its start coordinate, turned and flipped as placed.
    /// </summary>
    public class DisplayPlacedPieceCommand : ICommand
    {
        private Guid playerId;
        private int pieceId;
        private int orientation;
        private bool flipped;
        private Coordinate startCoordinate;

        public DisplayPlacedPieceCommand(Guid playerId, int pieceId, int orientation, bool flipped, Coordinate startCoordinate)
        {
            this.playerId = playerId;
            this.pieceId = pieceId;
            this.orientation = orientation;
            this.flipped = flipped;
            this.startCoordinate = startCoordinate;
        }

        public Promise<Exception> Execute()
        {
            var p = new Deferred<Exception>();

            try
            {
                MainGameScreenManager.Instance.DisplayPlacedPiece(playerId, pieceId, orientation, flipped, startCoordinate).Done(p.Resolve);
            }
            catch (Exception e)
            {
                p.Reject(e);
            }

            // Returned at once: a caller waiting on it resumes only when the display is done, or
            // on a synchronous throw, which the catch turns into a rejection.
            return p.Promise();
        }
    }
}
