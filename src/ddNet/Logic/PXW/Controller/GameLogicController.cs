using System;
using System.Collections.Generic;
using System.Linq;
using ddNet.BaseLogic.BaseModel;
using ddNet.Logic.PXW.Events;
using ddNet.Logic.PXW.Model;
using Newtonsoft.Json;

namespace ddNet.Logic.PXW.Controller
{
    /// <summary>
    /// The course of a game: creating it, the moves (buy, place, advance and earn), the time track, whose turn it is,
    /// the end, surrender and the return to the previous state of an online game. Each move reports what happened
    /// to the handler, in order.
    /// </summary>
    public static class GameLogicController
    {
        public const int StartButtons = 5;
        public const int EndSpace = 53;
        public const int BonusPoints = 7;
        public static readonly int[] IncomeSpaces = { 5, 11, 17, 23, 29, 35, 41, 47, 53 };
        /// <summary>
        /// The spaces of the leather pieces 1000..1004, in that order.
        /// </summary>
        public static readonly int[] LeatherSpaces = { 20, 26, 32, 44, 50 };

        private static readonly Random random = new Random();

        /// <summary>
        /// A new game: two players with 5 buttons on space 0 and empty boards, the pieces shuffled with piece 1 last,
        /// player one to move.
        /// </summary>
        public static PXWGame CreateNewGame(GameType gameType, string name1, string name2, Guid player1Id, Guid player2Id, Guid gameId, int turnTimeMinutes)
        {
            var game = new PXWGame
            {
                Id = gameId,
                PlayerOneID = player1Id,
                PlayerTwoID = player2Id,
                CurrentPlayer = player1Id,
                AllPieces = PieceController.CreateAllPieces(),
                PiecesLeft = Enumerable.Range(2, 32).OrderBy(id => random.Next()).Concat(new[] { 1 }).ToList(),
                BonusPiecesLeft = Enumerable.Range(PieceController.FirstBonusPieceId, PieceController.BonusPieceCount).ToList(),
                MetaGameInfos = new MetaGameInfos { GameType = gameType, TimeForTurn = TimeSpan.FromMinutes(turnTimeMinutes) }
            };
            game.Players[player1Id] = new PXWPlayer { Id = player1Id, Name = name1, Buttons = StartButtons };
            game.Players[player2Id] = new PXWPlayer { Id = player2Id, Name = name2, Buttons = StartButtons };
            return game;
        }

        public static Guid OtherPlayer(PXWGame game, Guid playerId)
        {
            return playerId == game.PlayerOneID ? game.PlayerTwoID : game.PlayerOneID;
        }

        /// <summary>
        /// Works out whose turn it is and reports it: the player further back on the time track, on a tie the one who
        /// got there last. A pending piece keeps the turn with the current player (reported as a placement); both
        /// players on the last space end the game, which is reported to the achievements too.
        /// </summary>
        public static void CheckPlayerChange(PXWGame game, IPXWEventHandler handler, IPXWEventHandler achievements = null)
        {
            if (game.MetaGameInfos.GameEnded)
            {
                return;
            }
            if (game.PieceToPlace != -1)
            {
                handler.InteractionPlacePiece(game.CurrentPlayer, game.PieceToPlace, false);
                return;
            }
            var one = game.Players[game.PlayerOneID];
            var two = game.Players[game.PlayerTwoID];
            if (one.TimeIndex >= EndSpace && two.TimeIndex >= EndSpace)
            {
                game.MetaGameInfos.GameEnded = true;
                Report(handler, achievements, h => h.DisplayEndGame(Winner(game), true, false));
                return;
            }
            if (one.TimeIndex != two.TimeIndex)
            {
                game.CurrentPlayer = one.TimeIndex < two.TimeIndex ? one.Id : two.Id;
            }
            else if (game.LastMovedPlayer != Guid.Empty)
            {
                game.CurrentPlayer = game.LastMovedPlayer;
            }
            handler.DisplayPlayerTurn(game.CurrentPlayer);
        }

        /// <summary>
        /// Buys one of the next three pieces: the pieces before it go to the back of the circle, the player pays and the
        /// piece waits to be placed. False (and no change) unless it is the player's turn with nothing pending and the
        /// player can pay the piece and place it.
        /// </summary>
        public static bool BuyPiece(PXWGame game, Guid playerId, int pieceId, IPXWEventHandler handler)
        {
            var player = game.Players[playerId];
            int index = game.PiecesLeft.IndexOf(pieceId);
            if (!IsPlayersMove(game, playerId) || index < 0 || index > 2)
            {
                return false;
            }
            var piece = game.AllPieces[pieceId];
            if (!CanBuy(player, piece))
            {
                return false;
            }
            for (int i = 0; i < index; i++)
            {
                int skipped = game.PiecesLeft[0];
                game.PiecesLeft.RemoveAt(0);
                game.PiecesLeft.Add(skipped);
                handler.DisplayMovedPieceToBack(skipped);
            }
            game.PiecesLeft.Remove(pieceId);
            player.Buttons -= piece.ButtonCost;
            if (piece.ButtonCost > 0)
            {
                handler.DisplayButtonExpense(playerId, piece.ButtonCost);
            }
            game.PieceToPlace = pieceId;
            handler.InteractionPlacePiece(playerId, pieceId, true);
            return true;
        }

        /// <summary>
        /// Places the pending piece, turned as given. A bought piece then moves its owner on by its time cost; after
        /// that the turn goes on (earned leather pieces, then the next turn). False (and no change) when the piece is
        /// not the pending one of this player or does not fit there.
        /// </summary>
        public static bool PlacePiece(PXWGame game, Guid playerId, int pieceId, int orientation, bool flipped, Coordinate coordinate, IPXWEventHandler handler, IPXWEventHandler achievements = null)
        {
            if (!CanPlacePiece(game, playerId, pieceId, orientation, flipped, coordinate))
            {
                return false;
            }
            var piece = game.AllPieces[pieceId];
            piece.Orientation = orientation;
            piece.Flipped = flipped;
            BoardController.PlacePiece(game, playerId, piece, coordinate, false, handler, achievements);
            game.PieceToPlace = -1;
            if (pieceId < PieceController.FirstBonusPieceId)
            {
                MovePlayer(game, playerId, game.Players[playerId].TimeIndex + piece.TimeCost, handler, achievements);
            }
            ContinueTurn(game, playerId, handler, achievements);
            return true;
        }

        /// <summary>
        /// Whether the player can pay the piece and place it somewhere on their board.
        /// </summary>
        public static bool CanBuy(PXWPlayer player, Piece piece)
        {
            return piece.ButtonCost <= player.Buttons && BoardController.CanPlaceAnywhere(player.Board, piece);
        }

        /// <summary>
        /// Whether PlacePiece would place the piece: it is this player's pending piece and, turned as given, fits there.
        /// Nothing changes.
        /// </summary>
        public static bool CanPlacePiece(PXWGame game, Guid playerId, int pieceId, int orientation, bool flipped, Coordinate coordinate)
        {
            if (game.MetaGameInfos.GameEnded || playerId != game.CurrentPlayer || pieceId == -1 || pieceId != game.PieceToPlace)
            {
                return false;
            }
            var probe = new Piece { ID = pieceId, Shape = game.AllPieces[pieceId].Shape, Orientation = orientation, Flipped = flipped };
            return BoardController.Fits(game.Players[playerId].Board, probe, coordinate);
        }

        /// <summary>
        /// Moves the player to the space just past the other player (at most the last space) and pays a button for each
        /// space moved; then the turn goes on. False (and no change) unless it is the player's turn with nothing pending.
        /// </summary>
        public static bool AdvanceAndEarn(PXWGame game, Guid playerId, IPXWEventHandler handler, IPXWEventHandler achievements = null)
        {
            if (!IsPlayersMove(game, playerId))
            {
                return false;
            }
            var player = game.Players[playerId];
            int destination = Math.Min(EndSpace, game.Players[OtherPlayer(game, playerId)].TimeIndex + 1);
            int spaces = Math.Max(0, destination - player.TimeIndex);
            MovePlayer(game, playerId, destination, handler, achievements, spaces);
            ContinueTurn(game, playerId, handler, achievements);
            return true;
        }

        /// <summary>
        /// The player gives up: the game ends and the other player wins, not as a regular win.
        /// </summary>
        public static void Surrender(PXWGame game, Guid surrenderingPlayerId, IPXWEventHandler handler)
        {
            if (game.MetaGameInfos.GameEnded)
            {
                return;
            }
            game.MetaGameInfos.GameEnded = true;
            handler.DisplayEndGame(OtherPlayer(game, surrenderingPlayerId), false, true);
        }

        /// <summary>
        /// Puts the game back to its PreviousState (copied, so the previous state stays as it was) and says whether a
        /// new turn step has begun since that state was taken.
        /// </summary>
        public static bool SetGameToPreviousState(PXWGame game)
        {
            var previous = game.PreviousState;
            if (previous == null)
            {
                return false;
            }
            game.Players = Copy(previous.Players);
            game.AllPieces = Copy(previous.AllPieces ?? PieceController.CreateAllPieces());
            game.PiecesLeft = new List<int>(previous.PiecesLeft);
            game.BonusPiecesLeft = new List<int>(previous.BonusPiecesLeft);
            game.BonusPiecesToPlace = new List<int>(previous.BonusPiecesToPlace);
            game.PieceToPlace = previous.PieceToPlace;
            game.CurrentPlayer = previous.CurrentPlayer;
            game.Bonus7x7 = previous.Bonus7x7;
            game.LastMovedPlayer = previous.LastMovedPlayer;
            game.FirstAtEnd = previous.FirstAtEnd;
            game.MetaGameInfos.GameEnded = previous.MetaGameInfos.GameEnded;
            int previousSteps = previous.TurnSteps?.Count ?? 0;
            return game.TurnSteps != null && game.TurnSteps.Count > previousSteps;
        }

        /// <summary>
        /// Buttons - 2 per empty field, + 7 with the 7x7 bonus; with the positive count, buttons + 2 per covered field
        /// (+ 7). Both counts differ by the same amount for both players, so they rank alike.
        /// </summary>
        public static int Score(PXWGame game, Guid playerId, bool positive = false)
        {
            var player = game.Players[playerId];
            int empty = BoardController.EmptyFields(player.Board);
            int bonus = game.Bonus7x7 == playerId ? BonusPoints : 0;
            return positive ? player.Buttons + 2 * (GameBoard.Size * GameBoard.Size - empty) + bonus : player.Buttons - 2 * empty + bonus;
        }

        /// <summary>
        /// The player with the higher score; on a tie, the one who reached the last space first.
        /// </summary>
        public static Guid Winner(PXWGame game)
        {
            int one = Score(game, game.PlayerOneID), two = Score(game, game.PlayerTwoID);
            if (one != two)
            {
                return one > two ? game.PlayerOneID : game.PlayerTwoID;
            }
            return game.FirstAtEnd != Guid.Empty ? game.FirstAtEnd : game.PlayerOneID;
        }

        private static bool IsPlayersMove(PXWGame game, Guid playerId)
        {
            return !game.MetaGameInfos.GameEnded && playerId == game.CurrentPlayer && game.PieceToPlace == -1 && game.BonusPiecesToPlace.Count == 0;
        }

        /// <summary>
        /// Moves the player on the time track (never past the last space), reports it with the earned buttons, then
        /// each space reached or passed: income spaces pay the button income, leather pieces still there are earned.
        /// </summary>
        private static void MovePlayer(PXWGame game, Guid playerId, int destination, IPXWEventHandler handler, IPXWEventHandler achievements, int earned = 0)
        {
            var player = game.Players[playerId];
            int start = player.TimeIndex;
            destination = Math.Min(EndSpace, destination);
            player.TimeIndex = destination;
            game.LastMovedPlayer = playerId;
            if (destination == EndSpace && game.FirstAtEnd == Guid.Empty)
            {
                game.FirstAtEnd = playerId;
            }
            Report(handler, achievements, h => h.DisplayPlayerMoved(playerId, destination));
            if (earned > 0)
            {
                player.Buttons += earned;
                Report(handler, achievements, h => h.DisplayButtonIncome(playerId, earned, -1));
            }
            for (int space = start + 1; space <= destination; space++)
            {
                int marker = Array.IndexOf(IncomeSpaces, space);
                if (marker >= 0 && player.ButtonIncome > 0)
                {
                    player.Buttons += player.ButtonIncome;
                    Report(handler, achievements, h => h.DisplayButtonIncome(playerId, player.ButtonIncome, marker));
                }
                int leather = Array.IndexOf(LeatherSpaces, space);
                if (leather >= 0 && game.BonusPiecesLeft.Remove(PieceController.FirstBonusPieceId + leather))
                {
                    game.BonusPiecesToPlace.Add(PieceController.FirstBonusPieceId + leather);
                }
            }
        }

        /// <summary>
        /// After a move: the next earned leather piece is handed to the player to place (or discarded when the board has
        /// no empty field); with none left, the next turn.
        /// </summary>
        private static void ContinueTurn(PXWGame game, Guid playerId, IPXWEventHandler handler, IPXWEventHandler achievements)
        {
            while (game.BonusPiecesToPlace.Count > 0)
            {
                int bonusPiece = game.BonusPiecesToPlace[0];
                game.BonusPiecesToPlace.RemoveAt(0);
                if (BoardController.EmptyFields(game.Players[playerId].Board) > 0)
                {
                    game.PieceToPlace = bonusPiece;
                    Report(handler, achievements, h => h.DisplayEarnedBonusPiece(playerId, bonusPiece));
                    handler.InteractionPlacePiece(playerId, bonusPiece, false);
                    return;
                }
                Report(handler, achievements, h => h.DisplayDiscardBonusPiece(bonusPiece));
            }
            CheckPlayerChange(game, handler, achievements);
        }

        private static void Report(IPXWEventHandler handler, IPXWEventHandler achievements, Action<IPXWEventHandler> report)
        {
            report(handler);
            if (achievements != null && achievements != handler)
            {
                report(achievements);
            }
        }

        private static T Copy<T>(T value)
        {
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(value));
        }
    }
}
