using System.Collections.Generic;
using System.Linq;
using ddNet.Logic.PXW.Model;

namespace ddNet.Logic.PXW.AI
{
    /// <summary>
    /// Hard: weighs each piece's worth for buttons and time together with how well it fits the board, and places it
    /// where it touches the most edges and covered fields.
    /// </summary>
    public class PXWHardAI : PXWAIBase
    {
        protected override Piece ChoosePiece(PXWGame game, PXWPlayer player, List<Piece> choices)
        {
            var rated = choices.Select(piece => (piece, rating: ValuePerTime(player, piece) + BestFit(player.Board, piece)))
                .OrderByDescending(choice => choice.rating).First();
            return rated.rating >= 1.5 ? rated.piece : null;
        }

        protected override Placement ChoosePlacement(GameBoard board, List<Placement> placements)
        {
            return placements.OrderByDescending(placement => Fit(board, placement)).First();
        }

        private static double BestFit(GameBoard board, Piece piece)
        {
            return LegalPlacements(board, piece).Max(placement => Fit(board, placement));
        }
    }
}
