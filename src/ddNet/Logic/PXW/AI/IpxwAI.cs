using ddNet.Logic.PXW.Events;
using ddNet.Logic.PXW.Model;

namespace ddNet.Logic.PXW.AI
{
    /// <summary>
    /// A computer player. It moves through the handler's Request* methods, as a person's clicks do.
    /// </summary>
    public interface IpxwAI
    {
        /// <summary>
        /// The player's turn: buy a piece or advance and earn.
        /// </summary>
        void DoPlayerTurn(PXWGame game, PXWPlayer player, IPXWEventHandler handler);

        /// <summary>
        /// Place the game's PieceToPlace on the player's board.
        /// </summary>
        void DoPlacePiece(PXWGame game, PXWPlayer player, IPXWEventHandler handler);
    }
}
