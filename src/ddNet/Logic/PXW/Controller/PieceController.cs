using System.Collections.Generic;
using System.Linq;
using ddNet.Logic.PXW.Model;

namespace ddNet.Logic.PXW.Controller
{
    /// <summary>
    /// Makes the pieces and turns them the way PieceHandler shows them.
    /// </summary>
    public static class PieceController
    {
        /// <summary>
        /// The first id of the five 1x1 leather pieces (1000..1004).
        /// </summary>
        public const int FirstBonusPieceId = 1000;
        public const int BonusPieceCount = 5;

        /// <summary>
        /// Buttons, time, income and shape of pieces 1..33 (index = id - 1).
        /// </summary>
        private static readonly (int Buttons, int Time, int Income, string Shape)[] pieceData =
        {
            (2, 1, 0, "##"), (2, 2, 0, "###"), (3, 1, 0, "##/#."), (1, 3, 0, "##/.#"),
            (3, 3, 1, "####"), (6, 5, 2, "##/##"), (2, 2, 0, "###/.#."), (4, 2, 1, "###/#.."),
            (4, 6, 2, "###/..#"), (3, 2, 1, ".##/##."), (7, 6, 3, "##./.##"), (7, 1, 1, "#####"),
            (1, 2, 0, "#.#/###"), (2, 2, 0, "##/##/#."), (2, 2, 1, "###/.#./.#."), (10, 4, 3, "#../#../###"),
            (10, 5, 3, "#../##./.##"), (5, 4, 2, ".#./###/.#."), (3, 4, 1, "####/.#.."), (2, 3, 1, "##./.#./.##"),
            (2, 3, 1, "###./..##"), (0, 3, 1, ".##/##./.#."), (7, 4, 2, "####/#..."), (8, 6, 3, "###/###"),
            (1, 5, 1, "#..#/####"), (4, 2, 0, ".#./###/.#./.#."), (3, 6, 2, "##../.###/..#."), (5, 3, 1, "###/#.#/#.#"),
            (1, 4, 1, ".#../####/..#."), (10, 3, 2, "##../.##./..##"), (7, 2, 2, ".##./####/.##."), (2, 1, 0, "#..#/####/#..#"),
            (5, 5, 2, ".#./###/#.#")
        };

        /// <summary>
        /// A fresh set of pieces by id, all unturned: the ones named, or every piece (1..33 and the leather pieces)
        /// when none are named.
        /// </summary>
        public static Dictionary<int, Piece> CreateAllPieces(IEnumerable<int> pieceIds = null)
        {
            var ids = pieceIds ?? Enumerable.Range(1, pieceData.Length).Concat(Enumerable.Range(FirstBonusPieceId, BonusPieceCount));
            var pieces = new Dictionary<int, Piece>();
            foreach (var id in ids)
            {
                pieces[id] = CreatePiece(id);
            }
            return pieces;
        }

        public static Piece CreatePiece(int id)
        {
            if (id >= FirstBonusPieceId)
            {
                return new Piece { ID = id, Shape = "#" };
            }
            var data = pieceData[id - 1];
            return new Piece { ID = id, ButtonCost = data.Buttons, TimeCost = data.Time, ButtonIncome = data.Income, Shape = data.Shape };
        }

        /// <summary>
        /// Unflipped, clockwise counts the orientation up; flipped, down (the mirrored turn runs the other way).
        /// </summary>
        public static void TurnClockwise(Piece piece)
        {
            piece.Orientation = (piece.Orientation + (piece.Flipped ? 3 : 1)) % 4;
        }

        public static void TurnCounterClockwise(Piece piece)
        {
            piece.Orientation = (piece.Orientation + (piece.Flipped ? 1 : 3)) % 4;
        }

        /// <summary>
        /// Mirrors the piece; the orientation stays.
        /// </summary>
        public static void Flip(Piece piece)
        {
            piece.Flipped = !piece.Flipped;
        }

        /// <summary>
        /// The piece's cells as offsets from its anchor, turned clockwise Orientation times (x right, y down:
        /// (x, y) -> (-y, x)), then mirrored left to right when Flipped.
        /// </summary>
        public static List<Coordinate> GetCells(Piece piece)
        {
            var rows = piece.Shape.Split('/');
            var cells = new List<Coordinate>();
            int anchorX = -1, anchorY = -1;
            for (int y = 0; y < rows.Length; y++)
            {
                for (int x = 0; x < rows[y].Length; x++)
                {
                    if (rows[y][x] != '#')
                    {
                        continue;
                    }
                    if (anchorX < 0)
                    {
                        anchorX = x;
                        anchorY = y;
                    }
                    int dx = x - anchorX, dy = y - anchorY;
                    for (int turn = 0; turn < piece.Orientation; turn++)
                    {
                        int oldX = dx;
                        dx = -dy;
                        dy = oldX;
                    }
                    cells.Add(new Coordinate { X = piece.Flipped ? -dx : dx, Y = dy });
                }
            }
            return cells;
        }
    }
}
