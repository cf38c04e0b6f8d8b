using System;
using System.Collections.Generic;
using System.Linq;
using ddNet.Logic.PXW.Controller;
using ddNet.Logic.PXW.Events;
using ddNet.Logic.PXW.Model;

namespace ddNet.Logic.PXW.AI
{
    /// <summary>
    /// The moves every AI level makes; the levels differ only in how they choose the piece and its placement.
    /// </summary>
    public abstract class PXWAIBase : IpxwAI, IAIObject<IpxwAI>
    {
        protected readonly Random Random = new Random();

        public IpxwAI AI => this;

        /// <summary>
        /// Buys a piece it can pay and place, or advances and earns.
        /// </summary>
        public void DoPlayerTurn(PXWGame game, PXWPlayer player, IPXWEventHandler handler)
        {
            var choices = game.PiecesLeft.Take(3).Select(id => game.AllPieces[id])
                .Where(piece => GameLogicController.CanBuy(player, piece)).ToList();
            var chosen = choices.Count == 0 ? null : ChoosePiece(game, player, choices);
            if (chosen != null)
            {
                handler.RequestBuyPiece(player.Id, chosen.ID);
            }
            else
            {
                handler.RequestAdvanceAndEarn(player.Id, null);
            }
        }

        /// <summary>
        /// Places the pending piece at a legal place of its choice.
        /// </summary>
        public void DoPlacePiece(PXWGame game, PXWPlayer player, IPXWEventHandler handler)
        {
            if (game.PieceToPlace == -1)
            {
                return;
            }
            var placements = LegalPlacements(player.Board, game.AllPieces[game.PieceToPlace]);
            if (placements.Count == 0)
            {
                return;
            }
            var chosen = ChoosePlacement(player.Board, placements);
            handler.RequestPlacePiece(player.Id, chosen.ID, chosen.Orientation, chosen.Flipped, chosen.At, null);
        }

        /// <summary>
        /// The piece to buy among those it can pay and place, or null to advance and earn instead.
        /// </summary>
        protected abstract Piece ChoosePiece(PXWGame game, PXWPlayer player, List<Piece> choices);

        protected abstract Placement ChoosePlacement(GameBoard board, List<Placement> placements);

        /// <summary>
        /// Buttons a piece is worth per space of time: 2 per covered field, its income at each income space still ahead
        /// after the move, less its price. Advancing earns 1 per space.
        /// </summary>
        protected static double ValuePerTime(PXWPlayer player, Piece piece)
        {
            int incomeSpacesAhead = GameLogicController.IncomeSpaces.Count(space => space > player.TimeIndex + piece.TimeCost);
            double value = 2 * PieceController.GetCells(piece).Count + piece.ButtonIncome * incomeSpacesAhead - piece.ButtonCost;
            return value / Math.Max(1, piece.TimeCost);
        }

        /// <summary>
        /// How well a placement fits: the share of its cells' sides that touch the board's edge or a covered field.
        /// </summary>
        protected static double Fit(GameBoard board, Placement placement)
        {
            var cells = PieceController.GetCells(placement.AsPiece());
            int touching = 0;
            foreach (var cell in cells)
            {
                foreach (var (dx, dy) in new[] { (1, 0), (-1, 0), (0, 1), (0, -1) })
                {
                    int x = placement.At.X + cell.X + dx, y = placement.At.Y + cell.Y + dy;
                    bool inside = x >= 0 && y >= 0 && x < GameBoard.Size && y < GameBoard.Size;
                    if (!inside || board.Fields[x, y].PieceID != 0)
                    {
                        touching++;
                    }
                }
            }
            return touching / (4.0 * cells.Count);
        }

        /// <summary>
        /// Every orientation, flip and field at which the piece fits on the board.
        /// </summary>
        public static List<Placement> LegalPlacements(GameBoard board, Piece piece)
        {
            var placements = new List<Placement>();
            for (int turn = 0; turn < 8; turn++)
            {
                for (int x = 0; x < GameBoard.Size; x++)
                {
                    for (int y = 0; y < GameBoard.Size; y++)
                    {
                        var placement = new Placement { ID = piece.ID, Shape = piece.Shape, Orientation = turn % 4, Flipped = turn >= 4, At = new Coordinate { X = x, Y = y } };
                        if (BoardController.Fits(board, placement.AsPiece(), placement.At))
                        {
                            placements.Add(placement);
                        }
                    }
                }
            }
            return placements;
        }

        /// <summary>
        /// A piece turned a certain way with its anchor on a field.
        /// </summary>
        public class Placement
        {
            public int ID;
            public string Shape;
            public int Orientation;
            public bool Flipped;
            public Coordinate At;

            public Piece AsPiece()
            {
                return new Piece { ID = ID, Shape = Shape, Orientation = Orientation, Flipped = Flipped };
            }
        }
    }
}
