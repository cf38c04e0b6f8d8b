using System;
using Promises;
using Assets.Scripts.GameScreen;

namespace Assets.Scripts.Commands.Displays
{
    /// <summary>
    /// Shows a leather piece a player earned on the time track moving to that player's board.
    /// </summary>
    public class DisplayEarnedBonusPieceCommand : ICommand
    {
        private Guid playerId;
        private int pieceId;

        public DisplayEarnedBonusPieceCommand(Guid playerId, int pieceId)
        {
            this.playerId = playerId;
            this.pieceId = pieceId;
        }

        public Promise<Exception> Execute()
        {
            var p = new Deferred<Exception>();

            try
            {
                MainGameScreenManager.Instance.DisplayEarnedBonusPiece(playerId, pieceId).Done(p.Resolve);
            }
            catch (Exception e)
            {
                p.Reject(e);
            }

            return p.Promise();
        }
    }
}
