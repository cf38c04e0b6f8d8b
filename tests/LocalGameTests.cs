/*
 * Plays whole local games through the text commands that clicks, drags and method calls map to
 * (Commands.Run), lets simulated frames pass with Host.Run, and then checks the game model from
 * the GameHolder singleton against what the HUDs, buttons and tweeners show. xUnit builds a new
 * instance for each test, so the field initializer gives every test a fresh new-user scene. The
 * static helpers read whichever game and player are current, so they only make sense after
 * StartGame or the lobby commands. Until is the point of synchronisation: after any command that
 * starts an animation, AI play or a message, a test waits with it before reading the screen. The
 * longer tests end by asserting that Host.Exceptions is empty.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Scripts.AIBehaveRuntime;
using ddNet.BaseLogic.BaseModel;
using ddNet.Logic.PXW.AI;
using ddNet.Logic.PXW.Controller;
using ddNet.Logic.PXW.Model;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// A local game as a person plays it on the example's scene: the lobby, buying by drag, turning, placing with the Place
/// button, advancing with the time token, the HUD and the end screen.
/// </summary>
public class LocalGameTests
{
    /// <summary>
    /// Collects the output of every command in the test; Output below is used where an assertion
    /// must see the text of one command alone.
    /// </summary>
    private readonly StringWriter output = StartTests.NewUserScene();

    private static PXWGame Game => GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData().Data;

    private static PXWPlayer Current => Game.Players[Game.CurrentPlayer];

    /// <summary>
    /// Gives 0 or 1, the index in the names of the current player's board objects
    /// (PlayerBoardManagers0/1, their cells and Place button); player one's board is 0.
    /// </summary>
    private static int Board => Game.CurrentPlayer == Game.PlayerOneID ? 0 : 1;

    private static string Text(string path) => Commands.Find(path).GetComponent<Text>().text;

    /// <summary>
    /// The name of the tweener's current transition; the tests read "Enter" as shown and "Exit" as
    /// hidden.
    /// </summary>
    private static string Transition(string path) => Commands.Find(path).GetComponent<zfUGUITweener>().CurrentTransition;

    private static string PlaceButton => Transition("PlayerBoardManagers" + Board + "/PlaceButton");

    /// <summary>
    /// True while a bought or earned piece hangs over the board waiting to be placed: a dragged
    /// object exists and allows placing.
    /// </summary>
    private static bool Placing => PuzzlePieceDragHandler.draggedObject != null && PuzzlePieceDragHandler.draggedObject.PlaceEnabled;

    /// <summary>
    /// The tests take the time token's tweener having entered as the sign that the next turn is
    /// ready for input.
    /// </summary>
    private static bool TokenShown => Transition("AdvanceInteractionManager/tweener") == "Enter";

    private void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Commands.Run(line, output);
        }
    }

    /// <summary>Lets frames pass until the screen is ready, then a little longer for the last animation.</summary>
    internal static void Until(Func<bool> ready)
    {
        // Stops only when ready holds and every message queue is empty, so a screen that is ready
        // while messages still wait keeps running; there are at most 200 rounds of 0.5 s, which is
        // 100 s of game time.
        for (int i = 0; i < 200 && !(ready() && MessageManager.Instance.AreQueuesEmpty()); i++)
        {
            Host.Run(0.5f, Commands.FrameTime);
        }
        // Only ready is asserted, so if messages are still queued after 200 rounds the test goes
        // on.
        Assert.True(ready());
        // Two more seconds let the animation that follows the state change finish.
        Host.Run(2f, Commands.FrameTime);
    }

    private void StartGame(string opponent)
    {
        // The opponent is clicked by its shown name: "Guest" for hot-seat play, or an AI's name
        // for a game against it.
        Run("call PXWIntroManager.ContinueClicked", "call PXWMainMenu.LocalGameClicked", "click \"" + opponent + "\"", "call NewGameManager.StartGameClicked");
        Until(() => TokenShown);
    }

    /// <summary>
    /// Cells are named by the coordinate's digits, so X 3 and Y 4 give PlayerBoardManagers0_Cell34
    /// on player one's board. The argument must not be null, so callers need a fit to exist.
    /// </summary>
    private static string Cell(Coordinate at) => "PlayerBoardManagers" + Board + "_Cell" + at.X + at.Y;

    /// <summary>Where the pending piece fits as it is turned now, or null.</summary>
    private static Coordinate FitFor(Piece piece) => PXWAIBase.LegalPlacements(Current.Board, piece)
        .FirstOrDefault(p => p.Orientation == piece.Orientation && p.Flipped == piece.Flipped)?.At;

    /// <summary>Drags the pending piece onto a cell where it fits and clicks Place.</summary>
    private void PlacePending()
    {
        // The pending piece keeps its current orientation and flip; FitFor looks for a fit only in
        // that orientation.
        Piece piece = Game.AllPieces[Game.PieceToPlace];
        // The offset here is 0 0, unlike the 0 -5 used when buying from the circle.
        Run("drag Piece" + piece.ID + " 0 0 onto " + Cell(FitFor(piece)));
        // The Place button enters only over a fitting cell, so this also checks that the board saw
        // the fit.
        Assert.Equal("Enter", PlaceButton);
        Run("click PlayerBoardManagers" + Board + "/PlaceButton");
    }

    /// <summary>The first of the next three pieces the current player can pay; if none is, one is brought to the front
    /// of the circle first (set-up).</summary>
    private static Piece Affordable()
    {
        // Takes the index, in the whole circle order, of the first piece the player's buttons
        // cover. If none is covered the index is -1, the move below is skipped and First throws.
        int index = Game.PiecesLeft.FindIndex(id => Game.AllPieces[id].ButtonCost <= Current.Buttons);
        // A piece beyond the first three is moved to the front. With index 5 it is inserted at 0,
        // which shifts the old entry to 6, and RemoveAt(index + 1) then deletes that entry.
        if (index > 2)
        {
            Game.PiecesLeft.Insert(0, Game.PiecesLeft[index]);
            Game.PiecesLeft.RemoveAt(index + 1);
            // The list was edited directly on the model, so the circle's price tags and draggable
            // pieces are refreshed from it and a second of frames passes.
            PuzzleCircleManager.Instance.CheckAllPriceTags(Game.PiecesLeft);
            PuzzleCircleManager.Instance.EnablePurchaseDragging();
            Host.Run(1f, Commands.FrameTime);
        }
        // Returns the same piece as found above, now within the first three.
        return Game.AllPieces[Game.PiecesLeft.First(id => Game.AllPieces[id].ButtonCost <= Current.Buttons)];
    }

    private void Advance()
    {
        // Drags the time token 100 to the right with no drop target.
        Run("drag tokenDragHandler 100 0");
    }

    [Fact]
    public void HotSeatGameFromLobbyToEndScreen()
    {
        StartGame("Guest");
        var holder = GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData();
        // Choosing Guest makes a hot-seat game with both seats local, player one named Local
        // Player.
        Assert.Equal(GameType.Hotseat, Game.MetaGameInfos.GameType);
        Assert.Equal(2, holder.LocalPlayers.Count);
        Assert.Equal(new[] { "Local Player", "Guest" }, new[] { Game.PlayerOneID, Game.PlayerTwoID }.Select(id => Game.Players[id].Name));

        // Buy the first piece player one can pay by dragging it onto the board, then turn and flip it: the Place button
        // shows exactly where the turned piece fits.
        Piece piece = Affordable();
        Run("drag Piece" + piece.ID + " 0 -5 onto " + Cell(FitFor(piece)));
        Until(() => Placing);
        Assert.Equal(piece.ID, Game.PieceToPlace);
        // Player one starts with 5 buttons, so a piece costing 3 leaves "2" on HUD 0.
        Assert.Equal((5 - piece.ButtonCost).ToString(), Text("playerHuds0/ButtonAmount"));
        Assert.Equal("Enter", PlaceButton);
        foreach (string button in new[] { "Right", "Flip", "Left", "Right" })
        {
            Run("click PlayerBoardManagers0/manipulationButtons/" + button);
            // The piece is parented to the cell it lies on, whose collider holds that cell's
            // coordinate; the Place button must follow whether the turned piece fits there.
            var at = Commands.Find("Piece" + piece.ID).transform.parent.GetComponent<BoardPieceCollider>();
            bool fits = BoardController.Fits(Current.Board, piece, new Coordinate { X = at.X, Y = at.Y });
            Assert.Equal(fits ? "Enter" : "Exit", PlaceButton);
        }
        // Right, Left and Right leave a net one step right, and the single Flip leaves the piece
        // flipped, so a piece bought at orientation 0 and unflipped ends at 1 and flipped.
        Assert.Equal(1, piece.Orientation);
        Assert.True(piece.Flipped);
        // Asked again because the fitting cell can differ once the piece is turned.
        Coordinate target = FitFor(piece);
        Run("drag Piece" + piece.ID + " 0 0 onto " + Cell(target), "click PlayerBoardManagers0/PlaceButton");
        Until(() => TokenShown);
        // Single also checks that only this one piece was placed.
        PieceTuple placed = Game.Players[Game.PlayerOneID].Board.PieceTuples.Single();
        Assert.Equal((piece.ID, 1, true, target.X, target.Y), (placed.PieceId, placed.Orientation, placed.Flipped, placed.Coordinate.X, placed.Coordinate.Y));
        // The field score counts the empty fields of the 81, so a 5-field piece shows "76".
        Assert.Equal((81 - PieceController.GetCells(piece).Count).ToString(), Text("playerHuds0/fieldScore"));

        // Then both advance with the time token (placing the leather pieces they pass) until both are at the end.
        for (int moves = 0; moves < 80 && !Game.MetaGameInfos.GameEnded; moves++)
        {
            // -1 means no piece is pending; otherwise a piece earned on the way is placed before
            // the token is used again.
            if (Game.PieceToPlace != -1)
            {
                Until(() => Placing);
                PlacePending();
            }
            else
            {
                Advance();
            }
            // Waits for whichever comes next: the next turn's token, a new pending piece or the
            // end of the game. The 80 rounds bound the loop.
            Until(() => TokenShown || Placing || Game.MetaGameInfos.GameEnded);
        }
        Assert.True(Game.MetaGameInfos.GameEnded);
        // At the end, both players' time index is 53.
        Assert.All(Game.Players.Values, p => Assert.Equal(53, p.TimeIndex));
        Guid winner = GameLogicController.Winner(Game);
        Assert.StartsWith(Game.Players[winner].Name + " won", Text("EndGameScreenManager/winnerText"));
        foreach (var (id, line) in new[] { (Game.PlayerOneID, "playerOneScore"), (Game.PlayerTwoID, "playerTwoScore") })
        {
            // Each score line of the end screen begins with the name, the score and the buttons,
            // such as "Rita: 12 (9 buttons".
            Assert.StartsWith(Game.Players[id].Name + ": " + GameLogicController.Score(Game, id) + " (" + Game.Players[id].Buttons + " buttons", Text("EndGameScreenManager/" + line));
        }
        Assert.Equal("Enter", Transition("EndGameScreenManager/tweener"));
        Assert.Equal(new[] { "EnterLeft", "EnterRight" }, new[] { 0, 1 }.Select(i => Commands.Find("PlayerBoardManagers" + i).GetComponent<zfTransformTweener>().CurrentTransition));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void AGameAgainstHooRunsToTheEnd()
    {
        StartGame("Hoo (medium)");
        var holder = GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData();
        Assert.Equal(GameType.AI, Game.MetaGameInfos.GameType);
        // The AI holds seat two, index 1 in SelectedAI, and the medium choice gives PXWMediumAI.
        Assert.Equal(new[] { Game.PlayerTwoID }, holder.AiPlayers);
        Assert.IsType<PXWMediumAI>(AIHolder<IAIObject<IpxwAI>, IpxwAI>.Instance.SelectedAI(1));
        for (int moves = 0; moves < 80 && !Game.MetaGameInfos.GameEnded; moves++)
        {
            // The test places only player one's pending pieces and the AI places its own, so while
            // the AI plays neither branch runs and Until just lets frames pass.
            if (Placing && Game.CurrentPlayer == Game.PlayerOneID)
            {
                PlacePending();
            }
            else if (TokenShown)
            {
                Advance();
            }
            Until(() => TokenShown || Placing || Game.MetaGameInfos.GameEnded);
        }
        Assert.True(Game.MetaGameInfos.GameEnded);
        // The AI's board is not empty, so it placed pieces on its own.
        Assert.NotEmpty(Game.Players[Game.PlayerTwoID].Board.PieceTuples);
        Assert.StartsWith(Game.Players[GameLogicController.Winner(Game)].Name + " won", Text("EndGameScreenManager/winnerText"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void BetweenTwoAIsEachHudFollowsItsSeat()
    {
        // Lula is dragged onto seat 0's drop handler and Hoo is clicked for the other seat, so no
        // seat is left to a local player.
        Run("call PXWIntroManager.ContinueClicked", "call PXWMainMenu.LocalGameClicked", "drag \"Lula (easy)\" 50 0 onto DropHandlers0",
            "click \"Hoo (medium)\"", "call NewGameManager.StartGameClicked");
        // Each HUD has a marker animator whose Play flag is set while that seat's turn is marked.
        Animator[] markers = { Commands.Find("playerHuds0/MarkerAnimator").GetComponent<Animator>(), Commands.Find("playerHuds1/MarkerAnimator").GetComponent<Animator>() };
        Until(() => markers[0].GetBool("Play") || markers[1].GetBool("Play"));
        Assert.Empty(GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData().LocalPlayers);
        // Player one moves first.
        Assert.True(markers[0].GetBool("Play"));

        // Player one's move shows on HUD 0 when player two's turn is marked, before player two moves.
        for (int i = 0; i < 400 && !markers[1].GetBool("Play"); i++)
        {
            // Runs at most 400 steps of 0.1 s, which is 40 s of game time, for the turn to pass to
            // seat two.
            Host.Run(0.1f, Commands.FrameTime);
        }
        Assert.False(markers[0].GetBool("Play"));
        // HUD 0 already shows player one's buttons after its move, while HUD 1 still shows player
        // two's starting 5.
        Assert.Equal(Game.Players[Game.PlayerOneID].Buttons.ToString(), Text("playerHuds0/ButtonAmount"));
        Assert.Equal("5", Text("playerHuds1/ButtonAmount"));
    }

    [Fact]
    public void APieceDroppedWhereItDoesNotFitIsNotPlacedAndPlacingGoesOn()
    {
        StartGame("Guest");
        Piece piece = Affordable();

        // Dropped beside the board, the piece is not bought and goes back into the circle.
        Run("drag Piece" + piece.ID + " 0 -5");
        // Dropped with no target, the piece is not bought: nothing is pending and its price tag is
        // still listed in the circle.
        Assert.Equal(-1, Game.PieceToPlace);
        Assert.Contains("PriceTag" + piece.ID, Output("show PuzzleCircleManager"));

        // Bought onto the bottom right cell, where it sticks out: no Place button, nothing to click.
        Run("drag Piece" + piece.ID + " 0 -5 onto PlayerBoardManagers0_Cell88");
        Until(() => Placing);
        // The Place button stays hidden while the piece sticks out, and the click command refuses
        // it instead of placing.
        Assert.Equal("Exit", PlaceButton);
        Assert.Contains("PlaceButton cannot be clicked", Output("click PlayerBoardManagers0/PlaceButton"));
        Assert.Empty(Current.Board.PieceTuples);
        // The piece stays pending and the turn stays with player one, so PlacePending can still
        // move it.
        Assert.Equal(piece.ID, Game.PieceToPlace);
        Assert.Equal(Game.PlayerOneID, Game.CurrentPlayer);

        // Dragged on to a cell where it fits, it can be placed.
        PlacePending();
        Until(() => TokenShown);
        Assert.Equal(piece.ID, Game.Players[Game.PlayerOneID].Board.PieceTuples.Single().PieceId);
    }

    [Fact]
    public void WithTooFewButtonsTheDragDoesNotBuy()
    {
        StartGame("Guest");
        // Picks a piece with a positive cost among the first three, so 0 buttons cannot pay for
        // it; First throws if all three are free.
        int id = Game.PiecesLeft.Take(3).First(p => Game.AllPieces[p].ButtonCost > 0);
        // Set directly on the model, not through play.
        Current.Buttons = 0;
        Run("drag Piece" + id + " 0 -5 onto PlayerBoardManagers0_Cell44");
        Assert.Equal(-1, Game.PieceToPlace);
        Assert.Equal(0, Current.Buttons);
        // The piece is still parented to a circle spot, so it went back.
        Assert.NotNull(Commands.Find("Piece" + id).transform.parent.GetComponent<CircleSpot>());
        Piece piece = Game.AllPieces[id];
        // The price tag line gives the cost in buttons and in time.
        Assert.Contains("PriceTag" + id + ": " + piece.ButtonCost + " buttons, " + piece.TimeCost + " time" + Environment.NewLine, Output("show PuzzleCircleManager"));

        // Now no piece of the circle can even be picked up.
        Run("drag Piece" + id + " 0 -5 onto PlayerBoardManagers0_Cell44");
        // This time the piece is refused at pick-up, so there is no dragged object at all.
        Assert.Null(PuzzlePieceDragHandler.draggedObject);
        Assert.NotNull(Commands.Find("Piece" + id).transform.parent.GetComponent<CircleSpot>());
        Assert.Equal(-1, Game.PieceToPlace);
    }

    [Fact]
    public void IncomeAndALeatherPieceOnTheWay()
    {
        StartGame("Guest");
        PXWPlayer one = Current;
        // With player two at 20, player one's single advance goes to 21, just past it.
        Game.Players[Game.PlayerTwoID].TimeIndex = 20;
        one.ButtonIncome = 3;

        // Player one advances to 21: 21 buttons for the spaces, 3 at each of the income spaces 5, 11 and 17, and the
        // leather piece of space 20 to place at once.
        Advance();
        Until(() => Placing);
        // Adding the 5 buttons player one starts with gives 35.
        Assert.Equal(5 + 21 + 3 * 3, one.Buttons);
        Assert.Equal(one.Buttons.ToString(), Text("playerHuds0/ButtonAmount"));
        // The earned leather piece becomes the pending piece at once and is already the dragged
        // object.
        Assert.Equal(PieceController.FirstBonusPieceId, Game.PieceToPlace);
        Assert.Equal("Piece" + Game.PieceToPlace, PuzzlePieceDragHandler.draggedObject.name);

        PlacePending();
        Until(() => TokenShown);
        Assert.Equal(PieceController.FirstBonusPieceId, one.Board.PieceTuples.Single().PieceId);
        // The leather piece covers one field, which leaves 80 empty.
        Assert.Equal("80", Text("playerHuds0/fieldScore"));
        // At 21 player one is ahead of player two at 20, so the turn passes.
        Assert.Equal(Game.PlayerTwoID, Game.CurrentPlayer);
    }

    [Fact]
    public void TheSevenBySevenBonusShowsOnTheHud()
    {
        StartGame("Guest");
        PXWPlayer one = Current;
        Game.Players[Game.PlayerTwoID].TimeIndex = 20;
        for (int x = 0; x < 7; x++)
        {
            for (int y = 0; y < 7; y++)
            {
                // Every field with x and y from 0 to 6 gets piece id 99 except (0,0), which keeps
                // id 0 as the one free field.
                one.Board.Fields[x, y].PieceID = x + y == 0 ? 0 : 99;
            }
        }

        // The leather piece earned on the way fills the last field of the square.
        Advance();
        Until(() => Placing);
        // Piece1000 is dropped on Cell00, the field left free in the square.
        Run("drag Piece1000 0 0 onto PlayerBoardManagers0_Cell00", "click PlayerBoardManagers0/PlaceButton");
        Until(() => TokenShown);
        Assert.Equal(one.Id, Game.Bonus7x7);
        // The 7×7 bonus tile moves into player one's bonus7x7Place.
        Assert.Equal(Commands.Find("PlayerBoardManagers0/bonus7x7Place").transform, CenterTimelineManager.Instance.Piece7X7.transform.parent);
        Assert.Equal("7", Text("playerHuds0/bonusScore"));
        Assert.Equal("0", Text("playerHuds1/bonusScore"));
        // 32 = 81 - 49, the square now being full.
        Assert.Equal("32", Text("playerHuds0/fieldScore"));
        Assert.Equal(GameLogicController.Score(Game, one.Id).ToString(), Text("playerHuds0/totalScore"));
    }

    [Theory]
    [InlineData("ToggleClassic", false)]
    [InlineData("TogglePositive", true)]
    public void HudTotalsFollowTheScoringOption(string toggle, bool positive)
    {
        // The option is set before the game starts, so both HUDs use it.
        Run("call PXWOptionsManager." + toggle + " true");
        StartGame("Guest");
        Piece piece = Affordable();
        Run("drag Piece" + piece.ID + " 0 -5 onto " + Cell(FitFor(piece)));
        Until(() => Placing);
        PlacePending();
        Until(() => TokenShown);
        foreach (var (id, hud) in new[] { (Game.PlayerOneID, 0), (Game.PlayerTwoID, 1) })
        {
            // Each HUD's total matches the model's score under the same option.
            Assert.Equal(GameLogicController.Score(Game, id, positive).ToString(), Text("playerHuds" + hud + "/totalScore"));
        }
        // Player two has not moved and holds 5 buttons; the classic figure -157 equals 5 minus 2
        // for each of the 81 empty fields.
        Assert.Equal(positive ? "5" : "-157", Text("playerHuds1/totalScore"));
    }

    private string Output(string line)
    {
        // A fresh writer, so the result holds only this command's output.
        var writer = new StringWriter();
        Commands.Run(line, writer);
        return writer.ToString();
    }
}
