using System;
using Promises;
using Assets.Scripts.GameScreen;

namespace Assets.Scripts.Commands.Displays
{
    /// <summary>
    /// Shows a leather piece leaving the game because its player has no empty field for it.
    /// </summary>
    public class DisplayDiscardBonusPieceCommand : ICommand
    {
        private int pieceId;

        public DisplayDiscardBonusPieceCommand(int pieceId)
        {
            this.pieceId = pieceId;
        }

        public Promise<Exception> Execute()
        {
            var p = new Deferred<Exception>();

            try
            {
                MainGameScreenManager.Instance.DisplayDiscardBonusPiece(pieceId).Done(p.Resolve);
            }
            catch (Exception e)
            {
                p.Reject(e);
            }

            return p.Promise();
        }
    }
}
