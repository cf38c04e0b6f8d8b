/*
 * Picks uniformly at random among the buyable pieces and advancing, then among all legal
 * placements.
 */
using System.Collections.Generic;
using ddNet.Logic.PXW.Model;

namespace ddNet.Logic.PXW.AI
{
    /// <summary>
    /// Easy: any legal choice, at random.
    /// </summary>
    public class PXWEasyAI : PXWAIBase
    {
        protected override Piece ChoosePiece(PXWGame game, PXWPlayer player, List<Piece> choices)
        {
            // The extra value stands for advancing: with two choices, index 2 (one chance in
            // three) returns null.
            int index = Random.Next(choices.Count + 1);
            return index < choices.Count ? choices[index] : null;
        }

        protected override Placement ChoosePlacement(GameBoard board, List<Placement> placements)
        {
            return placements[Random.Next(placements.Count)];
        }
    }
}
