using System;
using ddNet.Logic.PXW.Events;
using ddNet.Logic.PXW.Model;

namespace ddNet.Logic.PXW.Controller
{
    /// <summary>
    /// Placing pieces on a player's board.
    /// </summary>
    public static class BoardController
    {
        public const int BonusSquareSize = 7;

        /// <summary>
        /// Places the piece, as it is turned, with its anchor on the coordinate of the player's board: every cell must lie
        /// on the board and on an empty field, else false. With checkOnly it only checks. Placing writes the piece id
        /// into the fields, adds the tuple and the piece's income; the first player with a full 7x7 square gets the bonus.
        /// </summary>
        public static bool PlacePiece(PXWGame game, Guid playerId, Piece piece, Coordinate coordinate, bool checkOnly, IPXWEventHandler handler, IPXWEventHandler achievements)
        {
            var player = game.Players[playerId];
            var board = player.Board;
            if (!Fits(board, piece, coordinate))
            {
                return false;
            }
            if (checkOnly)
            {
                return true;
            }
            foreach (var cell in PieceController.GetCells(piece))
            {
                board.Fields[coordinate.X + cell.X, coordinate.Y + cell.Y].PieceID = piece.ID;
            }
            board.PieceTuples.Add(new PieceTuple
            {
                PieceId = piece.ID,
                Coordinate = new Coordinate { X = coordinate.X, Y = coordinate.Y },
                Orientation = piece.Orientation,
                Flipped = piece.Flipped
            });
            player.ButtonIncome += piece.ButtonIncome;
            if (game.Bonus7x7 == Guid.Empty && HasFullSquare(board, BonusSquareSize))
            {
                game.Bonus7x7 = playerId;
                handler.DisplayEarned7x7Bonus(playerId);
                achievements?.DisplayEarned7x7Bonus(playerId);
            }
            return true;
        }

        /// <summary>
        /// Whether every cell of the piece, as it is turned, lies on an empty field of the board.
        /// </summary>
        public static bool Fits(GameBoard board, Piece piece, Coordinate coordinate)
        {
            foreach (var cell in PieceController.GetCells(piece))
            {
                int x = coordinate.X + cell.X, y = coordinate.Y + cell.Y;
                if (x < 0 || y < 0 || x >= GameBoard.Size || y >= GameBoard.Size || board.Fields[x, y].PieceID != 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Whether the piece fits somewhere on the board in any orientation, flipped or not. The piece is left as it was.
        /// </summary>
        public static bool CanPlaceAnywhere(GameBoard board, Piece piece)
        {
            var probe = new Piece { ID = piece.ID, Shape = piece.Shape };
            for (int turn = 0; turn < 8; turn++)
            {
                probe.Orientation = turn % 4;
                probe.Flipped = turn >= 4;
                for (int x = 0; x < GameBoard.Size; x++)
                {
                    for (int y = 0; y < GameBoard.Size; y++)
                    {
                        if (Fits(board, probe, new Coordinate { X = x, Y = y }))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public static int EmptyFields(GameBoard board)
        {
            int empty = 0;
            foreach (var field in board.Fields)
            {
                if (field.PieceID == 0)
                {
                    empty++;
                }
            }
            return empty;
        }

        /// <summary>
        /// Whether some size x size square of the board is fully covered.
        /// </summary>
        public static bool HasFullSquare(GameBoard board, int size)
        {
            for (int left = 0; left + size <= GameBoard.Size; left++)
            {
                for (int top = 0; top + size <= GameBoard.Size; top++)
                {
                    bool full = true;
                    for (int x = left; x < left + size && full; x++)
                    {
                        for (int y = top; y < top + size && full; y++)
                        {
                            full = board.Fields[x, y].PieceID != 0;
                        }
                    }
                    if (full)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
