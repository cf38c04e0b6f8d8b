/*
 * Plays the game rules in GameLogicController, BoardController and PieceController directly and
 * checks both the state they leave and the reports they send to an IPXWEventHandler. Recorder
 * turns each handler call into one short text line, so a test can compare the whole sequence of
 * reports at once. Driver builds on Recorder to run a whole game between two AIs, queuing each AI
 * answer and each request so it runs after the current rule call returns. Most tests first set
 * player fields or board cells by hand to reach a position, then call one rule and check its
 * reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ddNet.BaseLogic.BaseModel;
using ddNet.Logic.PXW.AI;
using ddNet.Logic.PXW.Controller;
using ddNet.Logic.PXW.Events;
using ddNet.Logic.PXW.Model;
using Newtonsoft.Json;
using Xunit;

/// <summary>
/// The rules (ddNet.Logic.PXW.Controller) played through their own classes, with the reports they make in order.
/// </summary>
public class RulesTests
{
    /// <summary>
    /// The two player ids that every game here is created with; Recorder prints them as "one" and
    /// "two".
    /// </summary>
    private static readonly Guid One = new Guid("00000000-0000-0000-0000-000000000001");
    private static readonly Guid Two = new Guid("00000000-0000-0000-0000-000000000002");

    /// <summary>
    /// Writes each report as a short line; the requests are written too.
    /// </summary>
    private class Recorder : IPXWEventHandler
    {
        /// <summary>
        /// One entry per handler call, in the order the rules made the calls.
        /// </summary>
        public readonly List<string> Log = new List<string>();

        /// <summary>
        /// Any id other than One or Two is printed as its Guid text, so a stray id still shows up
        /// in a failing log.
        /// </summary>
        protected static string Name(Guid id) => id == One ? "one" : id == Two ? "two" : id.ToString();

        /// <summary>
        /// Every handler method is virtual so that Driver can log the call through the base method
        /// and then queue its own follow-up work.
        /// </summary>
        public virtual void DisplayButtonIncome(Guid playerId, int amount, int buttonIncomeIndex) => Log.Add($"income {Name(playerId)} {amount} {buttonIncomeIndex}");
        public virtual void DisplayButtonExpense(Guid playerId, int amount) => Log.Add($"expense {Name(playerId)} {amount}");
        public virtual void DisplayPlayerMoved(Guid playerId, int destination) => Log.Add($"moved {Name(playerId)} {destination}");
        public virtual void DisplayMovedPieceToBack(int pieceId) => Log.Add($"back {pieceId}");
        public virtual void InteractionPlacePiece(Guid playerId, int pieceId, bool moveTimepiece) => Log.Add($"place {Name(playerId)} {pieceId} {moveTimepiece}");
        public virtual void DisplayEarnedBonusPiece(Guid playerId, int pieceId) => Log.Add($"bonus {Name(playerId)} {pieceId}");
        public virtual void DisplayDiscardBonusPiece(int pieceId) => Log.Add($"discard {pieceId}");
        public virtual void DisplayEarned7x7Bonus(Guid playerId) => Log.Add($"7x7 {Name(playerId)}");
        public virtual void DisplayPlayerTurn(Guid playerId) => Log.Add($"turn {Name(playerId)}");
        public virtual void DisplayEndGame(Guid winnerId, bool regularWin, bool surrender) => Log.Add($"end {Name(winnerId)} {regularWin} {surrender}");
        public virtual void RequestBuyPiece(Guid playerId, int pieceId) => Log.Add($"request buy {Name(playerId)} {pieceId}");
        /// <summary>
        /// Only the player and the piece reach the log; orientation, flip, coordinate and
        /// achievements handler are left out of the line.
        /// </summary>
        public virtual void RequestPlacePiece(Guid playerId, int pieceId, int orientation, bool flipped, Coordinate coordinate, IPXWEventHandler achievements) => Log.Add($"request place {Name(playerId)} {pieceId}");
        public virtual void RequestAdvanceAndEarn(Guid playerId, IPXWEventHandler achievements) => Log.Add($"request advance {Name(playerId)}");
    }

    /// <summary>
    /// Plays a game between two AIs: the AIs answer turn and placement reports, the requests go to the rules.
    /// </summary>
    private class Driver : Recorder
    {
        private readonly PXWGame game;
        /// <summary>
        /// Maps each player id to the AI that answers for that player.
        /// </summary>
        private readonly Dictionary<Guid, IpxwAI> ais;
        /// <summary>
        /// Rule calls report to this driver while they are still running, so follow-ups wait here
        /// and run in report order, never inside another rule call.
        /// </summary>
        private readonly Queue<Action> work = new Queue<Action>();

        /// <summary>
        /// The first AI plays One, the second plays Two.
        /// </summary>
        public Driver(PXWGame game, IpxwAI first, IpxwAI second)
        {
            this.game = game;
            ais = new Dictionary<Guid, IpxwAI> { { One, first }, { Two, second } };
        }

        public void Run()
        {
            // CheckPlayerChange reports the first turn, and that report queues the first AI move;
            // from then on each dequeued action can queue more.
            GameLogicController.CheckPlayerChange(game, this);
            // The 10000-step cap stops a game that never ends; the test then fails on its
            // GameEnded check.
            for (int steps = 0; work.Count > 0 && steps < 10000; steps++)
            {
                work.Dequeue()();
            }
        }

        public override void DisplayPlayerTurn(Guid playerId)
        {
            base.DisplayPlayerTurn(playerId);
            // The AI of the player whose turn it is decides the move and answers through one of
            // the Request methods below.
            work.Enqueue(() => ais[playerId].DoPlayerTurn(game, game.Players[playerId], this));
        }

        public override void InteractionPlacePiece(Guid playerId, int pieceId, bool moveTimepiece)
        {
            base.InteractionPlacePiece(playerId, pieceId, moveTimepiece);
            // The AI chooses where the piece goes and answers through RequestPlacePiece.
            work.Enqueue(() => ais[playerId].DoPlacePiece(game, game.Players[playerId], this));
        }

        public override void RequestBuyPiece(Guid playerId, int pieceId)
        {
            base.RequestBuyPiece(playerId, pieceId);
            // The rule must accept every request an AI makes; a refusal fails the assert inside
            // Run and so fails the test.
            work.Enqueue(() => Assert.True(GameLogicController.BuyPiece(game, playerId, pieceId, this)));
        }

        public override void RequestPlacePiece(Guid playerId, int pieceId, int orientation, bool flipped, Coordinate coordinate, IPXWEventHandler achievements)
        {
            base.RequestPlacePiece(playerId, pieceId, orientation, flipped, coordinate, achievements);
            work.Enqueue(() => Assert.True(GameLogicController.PlacePiece(game, playerId, pieceId, orientation, flipped, coordinate, this, achievements)));
        }

        public override void RequestAdvanceAndEarn(Guid playerId, IPXWEventHandler achievements)
        {
            base.RequestAdvanceAndEarn(playerId, achievements);
            work.Enqueue(() => Assert.True(GameLogicController.AdvanceAndEarn(game, playerId, this, achievements)));
        }
    }

    /// <summary>
    /// Deals a Hotseat game with 30-minute turns and moves the given pieces to the front of the
    /// circle in the order given, leaving the rest in their dealt order: NewGame(16, 3, 5, 2)
    /// starts the circle 16, 3, 5, 2.
    /// </summary>
    private static PXWGame NewGame(params int[] firstPieces)
    {
        var game = GameLogicController.CreateNewGame(GameType.Hotseat, "A", "B", One, Two, Guid.NewGuid(), 30);
        game.PiecesLeft = firstPieces.Concat(game.PiecesLeft.Except(firstPieces)).ToList();
        return game;
    }

    private static Coordinate At(int x, int y) => new Coordinate { X = x, Y = y };

    /// <summary>
    /// Lists the piece's cells for its current orientation and flip as "x,y" pairs, in the order
    /// GetCells returns them.
    /// </summary>
    private static string Cells(Piece piece) => string.Join(" ", PieceController.GetCells(piece).Select(c => $"{c.X},{c.Y}"));

    /// <summary>
    /// Marks the top-left size by size square as taken with piece id 99 by writing the fields
    /// directly, which skips placement and so makes no income change and no report.
    /// </summary>
    private static void Cover(PXWGame game, Guid player, int size)
    {
        for (int x = 0; x < size; x++)
        {
            for (int y = 0; y < size; y++)
            {
                game.Players[player].Board.Fields[x, y].PieceID = 99;
            }
        }
    }

    [Fact]
    public void NewGameDealsPiecesWithPieceOneLastAndPlayerOneToMove()
    {
        // Each of pieces 1 to 33 appears exactly once in the circle with piece 1 at its end;
        // AllPieces holds 38, more than the 33 in the circle. Both players start with 5 buttons,
        // time index 0 and no income, and a fresh game reports only One's turn.
        var game = GameLogicController.CreateNewGame(GameType.AI, "A", "B", One, Two, Guid.NewGuid(), 30);
        Assert.Equal(Enumerable.Range(1, 33), game.PiecesLeft.OrderBy(id => id));
        Assert.Equal(1, game.PiecesLeft.Last());
        Assert.Equal(38, game.AllPieces.Count);
        Assert.Equal(One, game.CurrentPlayer);
        Assert.All(game.Players.Values, p => Assert.Equal((5, 0, 0), (p.Buttons, p.TimeIndex, p.ButtonIncome)));
        Assert.Equal(TimeSpan.FromMinutes(30), game.MetaGameInfos.TimeForTurn);
        var recorder = new Recorder();
        GameLogicController.CheckPlayerChange(game, recorder);
        Assert.Equal(new[] { "turn one" }, recorder.Log);
    }

    [Fact]
    public void TurnsAndFlipsFollowPieceHandler()
    {
        // Piece 4 starts with cells (0,0), (1,0), (1,1); a clockwise turn maps (x,y) to (-y,x),
        // giving (0,0), (0,1), (-1,1).
        var piece = PieceController.CreatePiece(4); // ##/.#
        Assert.Equal("0,0 1,0 1,1", Cells(piece));
        PieceController.TurnClockwise(piece);
        Assert.Equal(1, piece.Orientation);
        Assert.Equal("0,0 0,1 -1,1", Cells(piece));
        PieceController.TurnCounterClockwise(piece);
        // Orientation wraps within 0 to 3: starting from 1, two counter-clockwise turns give 3.
        PieceController.TurnCounterClockwise(piece);
        Assert.Equal(3, piece.Orientation);
        PieceController.Flip(piece);
        Assert.Equal((3, true), (piece.Orientation, piece.Flipped));
        // Once flipped, a clockwise turn lowers the orientation (3 to 2) where unflipped it raised
        // it.
        PieceController.TurnClockwise(piece);
        Assert.Equal(2, piece.Orientation);
        PieceController.TurnClockwise(piece);
        Assert.Equal("0,0 0,1 1,1", Cells(piece));
        PieceController.TurnCounterClockwise(piece);
        PieceController.TurnCounterClockwise(piece);
        PieceController.TurnCounterClockwise(piece);
        Assert.Equal((0, true), (piece.Orientation, piece.Flipped));
        // Back at orientation 0 and flipped, the cells are the unflipped shape mirrored in x.
        Assert.Equal("0,0 -1,0 -1,1", Cells(piece));
    }

    [Fact]
    public void PlacementNeedsEveryCellOnTheBoardAndOnAnEmptyField()
    {
        var game = NewGame();
        var board = game.Players[One].Board;
        var recorder = new Recorder();
        var piece = PieceController.CreatePiece(4);
        PieceController.TurnClockwise(piece);
        // Turned once, piece 4 at (0,0) would need cell (-1,1), which is off the board, so the
        // call is refused.
        Assert.False(BoardController.PlacePiece(game, One, piece, At(0, 0), true, recorder, null));
        // At (1,0) every cell is on the board, but with the fifth argument true the call only
        // checks: it returns true and the board stays empty.
        Assert.True(BoardController.PlacePiece(game, One, piece, At(1, 0), true, recorder, null));
        Assert.Empty(board.PieceTuples);
        Assert.Equal(81, BoardController.EmptyFields(board));

        PieceController.TurnCounterClockwise(piece);
        // With false the piece is written: each cell takes its piece id and one tuple records
        // coordinate, orientation and flip.
        Assert.True(BoardController.PlacePiece(game, One, piece, At(0, 0), false, recorder, null));
        Assert.Equal(new[] { 4, 4, 4 }, new[] { board.Fields[0, 0].PieceID, board.Fields[1, 0].PieceID, board.Fields[1, 1].PieceID });
        var tuple = Assert.Single(board.PieceTuples);
        Assert.Equal((4, 0, 0, 0, false), (tuple.PieceId, tuple.Coordinate.X, tuple.Coordinate.Y, tuple.Orientation, tuple.Flipped));

        var line = PieceController.CreatePiece(5); // ####, income 1
        // Lying flat at (0,1), the line would cover (1,1), which piece 4 already holds; turned
        // once it runs down the free column from (0,1) to (0,4).
        Assert.False(BoardController.PlacePiece(game, One, line, At(0, 1), false, recorder, null));
        PieceController.TurnClockwise(line);
        Assert.True(BoardController.PlacePiece(game, One, line, At(0, 1), false, recorder, null));
        Assert.Equal(1, game.Players[One].ButtonIncome);

        var corner = PieceController.CreatePiece(3); // ##/#.
        // The flip mirrors the corner to cells (0,0), (-1,0), (0,1), so at (8,8) it would need row
        // 9 and is refused; at (8,7) it fits.
        PieceController.Flip(corner);
        Assert.False(BoardController.PlacePiece(game, One, corner, At(8, 8), true, recorder, null));
        Assert.True(BoardController.PlacePiece(game, One, corner, At(8, 7), false, recorder, null));
        Assert.Equal(new[] { 3, 3, 3 }, new[] { board.Fields[8, 7].PieceID, board.Fields[7, 7].PieceID, board.Fields[8, 8].PieceID });
        Assert.False(BoardController.PlacePiece(game, One, PieceController.CreatePiece(12), At(5, 0), true, recorder, null));
        // Board placement of these pieces reports nothing, whether it succeeds or is refused.
        Assert.Empty(recorder.Log);
    }

    [Fact]
    public void BuyingPaysMovesSkippedPiecesToBackAndWaitsForPlacement()
    {
        var game = NewGame(16, 3, 5, 2);
        var recorder = new Recorder();
        // Each refusal below leaves both the log and the circle unchanged.
        Assert.False(GameLogicController.BuyPiece(game, One, 16, recorder)); // costs 10, has 5
        Assert.False(GameLogicController.BuyPiece(game, One, 2, recorder)); // fourth in the circle
        Assert.False(GameLogicController.BuyPiece(game, Two, 3, recorder)); // not player two's turn
        Assert.Empty(recorder.Log);
        Assert.Equal(16, game.PiecesLeft[0]);

        Assert.True(GameLogicController.BuyPiece(game, One, 5, recorder));
        // The pieces ahead of the bought one go to the back in their order before the payment is
        // reported; then the buyer is asked to place the piece with the flag true.
        Assert.Equal(new[] { "back 16", "back 3", "expense one 3", "place one 5 True" }, recorder.Log);
        Assert.Equal(2, game.PiecesLeft[0]);
        Assert.Equal(new[] { 16, 3 }, game.PiecesLeft.Skip(game.PiecesLeft.Count - 2));
        Assert.Equal(32, game.PiecesLeft.Count);
        // 5 buttons minus the price of 3 leaves 2, and PieceToPlace holds the bought piece until
        // it is placed.
        Assert.Equal((2, 5), (game.Players[One].Buttons, game.PieceToPlace));
        // While a piece is waiting, buying, advancing and placing any other piece are all refused,
        // and none of them reports.
        Assert.False(GameLogicController.BuyPiece(game, One, 2, recorder));
        Assert.False(GameLogicController.AdvanceAndEarn(game, One, recorder));
        Assert.False(GameLogicController.PlacePiece(game, One, 2, 0, false, At(0, 0), recorder));
        Assert.Equal(4, recorder.Log.Count);
    }

    [Fact]
    public void PlacingBoughtPieceMovesOnAndPaysIncomeSpacesPassed()
    {
        var game = NewGame(5);
        game.Players[One].TimeIndex = 3;
        game.Players[One].ButtonIncome = 1;
        game.Players[Two].TimeIndex = 10;
        var recorder = new Recorder();
        Assert.True(GameLogicController.BuyPiece(game, One, 5, recorder));
        recorder.Log.Clear();
        Assert.False(GameLogicController.PlacePiece(game, One, 5, 0, false, At(6, 0), recorder)); // off the board
        // Orientation 1 stands the line upright, so it fits at (0,0) while lying flat at (6,0) it
        // would run past x 8. Placing moves One from 3 to 6 and reports income 2, the income after
        // the piece added 1; 2 buttons plus 2 gives 4. One still moves next because 6 is behind
        // Two at 10.
        Assert.True(GameLogicController.PlacePiece(game, One, 5, 1, false, At(0, 0), recorder));
        Assert.Equal(new[] { "moved one 6", "income one 2 0", "turn one" }, recorder.Log);
        Assert.Equal((6, 2, 4, -1), (game.Players[One].TimeIndex, game.Players[One].ButtonIncome, game.Players[One].Buttons, game.PieceToPlace));
        Assert.Equal(1, game.Players[One].Board.PieceTuples[0].Orientation);
    }

    [Fact]
    public void LeatherPiecesPassedArePlacedAtOnceOrDiscarded()
    {
        var game = NewGame();
        game.Players[One].TimeIndex = 19;
        game.Players[Two].TimeIndex = 30;
        var recorder = new Recorder();
        // Advancing puts One one space past Two, 30 to 31, and pays one button per space moved (31
        // - 19 = 12); the -1 index sets this payment apart from income paid on an income space.
        Assert.True(GameLogicController.AdvanceAndEarn(game, One, recorder));
        Assert.Equal(new[] { "moved one 31", "income one 12 -1", "bonus one 1000", "place one 1000 False" }, recorder.Log);
        // Bonus pieces 1000 and 1001 are both taken out of BonusPiecesLeft here, but only 1000 is
        // reported; 1001 follows once 1000 is placed.
        Assert.Equal(new[] { 1002, 1003, 1004 }, game.BonusPiecesLeft);
        recorder.Log.Clear();
        Assert.True(GameLogicController.PlacePiece(game, One, 1000, 0, false, At(0, 0), recorder));
        Assert.Equal(new[] { "bonus one 1001", "place one 1001 False" }, recorder.Log);
        // 1000 now holds (0,0), so 1001 is refused there.
        Assert.False(GameLogicController.PlacePiece(game, One, 1001, 0, false, At(0, 0), recorder));
        Assert.True(GameLogicController.PlacePiece(game, One, 1001, 0, false, At(1, 0), recorder));
        Assert.Equal("turn two", recorder.Log.Last());
        // Once the bonus pieces are placed, Two moves, because 31 is past 30; 5 + 12 gives 17
        // buttons.
        Assert.Equal((31, 17), (game.Players[One].TimeIndex, game.Players[One].Buttons));

        Cover(game, Two, 9);
        game.Players[One].TimeIndex = 33;
        recorder.Log.Clear();
        Assert.True(GameLogicController.AdvanceAndEarn(game, Two, recorder)); // 30 -> 34 passes 32
        // With Two's whole board covered, the bonus piece Two earns cannot be placed and is
        // discarded instead; One moves next, because 33 is behind 34.
        Assert.Equal(new[] { "moved two 34", "income two 4 -1", "discard 1002", "turn one" }, recorder.Log);
        Assert.Equal(new[] { 1003, 1004 }, game.BonusPiecesLeft);
    }

    [Fact]
    public void SevenBySevenBonusGoesToTheFirstPlayerOnly()
    {
        var game = NewGame();
        var recorder = new Recorder();
        var achievements = new Recorder();
        // Each board gets a 7 by 7 square with one hole: One's at (6,6), Two's at (0,0).
        Cover(game, One, 7);
        game.Players[One].Board.Fields[6, 6].PieceID = 0;
        Cover(game, Two, 7);
        game.Players[Two].Board.Fields[0, 0].PieceID = 0;
        // A piece outside the square does not complete it, so Bonus7x7 stays empty.
        Assert.True(BoardController.PlacePiece(game, One, PieceController.CreatePiece(1001), At(7, 7), false, recorder, achievements));
        Assert.Equal(Guid.Empty, game.Bonus7x7);
        Assert.True(BoardController.PlacePiece(game, One, PieceController.CreatePiece(1000), At(6, 6), false, recorder, achievements));
        // Two completes its square after One already holds the bonus, so nothing is reported and
        // the bonus stays with One.
        Assert.True(BoardController.PlacePiece(game, Two, PieceController.CreatePiece(1002), At(0, 0), false, recorder, achievements));
        Assert.Equal(One, game.Bonus7x7);
        Assert.Equal(new[] { "7x7 one" }, recorder.Log);
        Assert.Equal(new[] { "7x7 one" }, achievements.Log);
        // One's board has 48 covered fields plus pieces 1000 and 1001, 50 in all: 5 - 2 * 31 + 7 =
        // -50 counts two per empty field, while the true flag counts two per filled field, 5 + 100
        // + 7 = 112.
        Assert.Equal(5 - 2 * (81 - 50) + 7, GameLogicController.Score(game, One));
        Assert.Equal(5 + 2 * 50 + 7, GameLogicController.Score(game, One, true));
    }

    [Fact]
    public void OnATieThePlayerWhoArrivedLastMoves()
    {
        var game = NewGame(2);
        game.Players[One].TimeIndex = 3;
        game.Players[Two].TimeIndex = 5;
        var recorder = new Recorder();
        Assert.True(GameLogicController.BuyPiece(game, One, 2, recorder));
        Assert.True(GameLogicController.PlacePiece(game, One, 2, 0, false, At(0, 0), recorder));
        // Skip(2) passes over the expense and place lines; One reaches 5 and ties with Two, and
        // One keeps the turn as the player who moved last.
        Assert.Equal(new[] { "moved one 5", "turn one" }, recorder.Log.Skip(2));
        game.LastMovedPlayer = Two;
        // With LastMovedPlayer set to Two, the same tie hands the turn to Two.
        GameLogicController.CheckPlayerChange(game, recorder);
        Assert.Equal(("turn two", Two), (recorder.Log.Last(), game.CurrentPlayer));
    }

    [Fact]
    public void GameEndsWhenBothReachTheEnd_HigherScoreWins_TieGoesToTheFirstThere()
    {
        var game = NewGame();
        game.Players[One].TimeIndex = 52;
        game.Players[One].Buttons = 7;
        game.Players[Two].TimeIndex = 50;
        var recorder = new Recorder();
        // Two moves first, being behind at 50.
        GameLogicController.CheckPlayerChange(game, recorder);
        Assert.True(GameLogicController.AdvanceAndEarn(game, Two, recorder)); // 50 -> 53, ends with 8 buttons
        Assert.True(GameLogicController.AdvanceAndEarn(game, One, recorder)); // 52 -> 53, ends with 8 buttons
        // Each advance stops at 53 and pays for the spaces moved, 3 and 1, leaving both with 8
        // buttons and empty boards; equal scores go to Two, the first to arrive, and the game ends
        // as soon as both reach 53.
        Assert.Equal(new[] { "turn two", "moved two 53", "income two 3 -1", "turn one", "moved one 53", "income one 1 -1", "end two True False" }, recorder.Log);
        Assert.True(game.MetaGameInfos.GameEnded);
        // Once the game has ended, rules are refused and CheckPlayerChange reports nothing more.
        Assert.False(GameLogicController.AdvanceAndEarn(game, One, recorder));
        GameLogicController.CheckPlayerChange(game, recorder);
        Assert.Equal(7, recorder.Log.Count);

        var other = NewGame();
        other.Players[One].TimeIndex = other.Players[Two].TimeIndex = 53;
        other.FirstAtEnd = Two;
        // One scores 6 - 2 * 80 = -154 against Two's 5 - 2 * 81 = -157, so One wins even though
        // Two arrived first.
        other.Players[One].Buttons = 6;
        other.Players[One].Board.Fields[4, 4].PieceID = 1000;
        GameLogicController.CheckPlayerChange(other, recorder);
        Assert.Equal("end one True False", recorder.Log.Last());
    }

    [Fact]
    public void SurrenderEndsTheGameForTheOtherPlayer()
    {
        var game = NewGame(3);
        var recorder = new Recorder();
        // The first surrender ends the game with the other player winning, not as a regular win;
        // the second surrender and the later buy change nothing.
        GameLogicController.Surrender(game, One, recorder);
        GameLogicController.Surrender(game, Two, recorder);
        Assert.Equal(new[] { "end two False True" }, recorder.Log);
        Assert.True(game.MetaGameInfos.GameEnded);
        Assert.False(GameLogicController.BuyPiece(game, One, 3, recorder));
    }

    [Fact]
    public void PreviousStateIsRestoredAndTellsWhetherANewTurnStepBegan()
    {
        var game = NewGame(4);
        // With no previous state stored, nothing is restored and the call returns false.
        Assert.False(GameLogicController.SetGameToPreviousState(game));
        game.TurnSteps.Add(new TurnStep());
        // A JSON round trip gives PreviousState its own copy of the game, taken with one turn step
        // recorded.
        var before = JsonConvert.SerializeObject(game);
        game.PreviousState = JsonConvert.DeserializeObject<PXWGame>(before);
        var recorder = new Recorder();
        Assert.True(GameLogicController.BuyPiece(game, One, 4, recorder));
        Assert.True(GameLogicController.PlacePiece(game, One, 4, 2, true, At(4, 4), recorder));
        Assert.Equal((3, 4), (game.Players[One].TimeIndex, game.Players[One].Buttons));

        // The turn step count is the same as in the snapshot, so the call returns false, yet the
        // whole state is still restored: time, buttons, pending piece, empty board and the circle.
        Assert.False(GameLogicController.SetGameToPreviousState(game));
        Assert.Equal((0, 5, -1, One), (game.Players[One].TimeIndex, game.Players[One].Buttons, game.PieceToPlace, game.CurrentPlayer));
        Assert.Equal(81, BoardController.EmptyFields(game.Players[One].Board));
        Assert.Equal(4, game.PiecesLeft[0]);
        // Changing the game after the restore leaves PreviousState as it was, so the two do not
        // share player data.
        game.Players[One].Buttons = 99;
        Assert.Equal(5, game.PreviousState.Players[One].Buttons);

        game.TurnSteps.Add(new TurnStep());
        // With one turn step more than the snapshot, the call returns true; the restore puts 5
        // buttons back, and the list keeps its two entries.
        Assert.True(GameLogicController.SetGameToPreviousState(game));
        Assert.Equal(5, game.Players[One].Buttons);
        Assert.Equal(2, game.TurnSteps.Count);
    }

    [Theory]
    [InlineData(0, 2)]
    [InlineData(1, 1)]
    [InlineData(2, 0)]
    public void TwoAIsPlayAWholeGameThroughTheRules(int first, int second)
    {
        // The three data rows pair the levels easy against hard, medium against medium and hard
        // against easy.
        IpxwAI[] levels = { new PXWEasyAI(), new PXWMediumAI(), new PXWHardAI() };
        var game = NewGame();
        var driver = new Driver(game, levels[first], levels[second]);
        driver.Run();
        Assert.True(game.MetaGameInfos.GameEnded);
        Assert.Single(driver.Log, line => line.StartsWith("end "));
        Assert.StartsWith("end ", driver.Log.Last());
        // A full game ends with both players on 53, one end report as the last line, the winner
        // that Winner computes, and at least one buy along the way.
        Assert.All(game.Players.Values, p => Assert.Equal(53, p.TimeIndex));
        Assert.Equal($"end {(GameLogicController.Winner(game) == One ? "one" : "two")} True False", driver.Log.Last());
        Assert.Contains(driver.Log, line => line.StartsWith("request buy"));
    }
}
