using System.Collections.Generic;
using System.Linq;
using ddNet.Logic.PXW.Model;

namespace ddNet.Logic.PXW.AI
{
    /// <summary>
    /// Medium: buys the piece worth most for its buttons and time when it beats advancing; places it at the first
    /// legal field.
    /// </summary>
    public class PXWMediumAI : PXWAIBase
    {
        protected override Piece ChoosePiece(PXWGame game, PXWPlayer player, List<Piece> choices)
        {
            var best = choices.OrderByDescending(piece => ValuePerTime(player, piece)).First();
            return ValuePerTime(player, best) >= 1 ? best : null;
        }

        protected override Placement ChoosePlacement(GameBoard board, List<Placement> placements)
        {
            return placements[0];
        }
    }
}
