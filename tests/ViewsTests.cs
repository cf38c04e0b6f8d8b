/*
 * Builds scenes for a new user and drives them through text commands as a person would. One test
 * drags the game screen's ring and follows its inertia, the spots it hides and its return to the
 * marker. Another serves a recorded game through a temporary server file, replays it, then wins a
 * hot-seat game, checking that only the win earns an achievement. The third walks the tutorial's
 * 20 steps and checks which panels each step shows and that its image greys after a rebuild on the
 * same data folder. Until advances simulated time while waiting for each state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ddNet.BaseLogic.BaseModel;
using ddNet.BaseLogic.JSONAbstraction;
using ddNet.Logic.Base.ddNetMessaging;
using ddNet.Logic.PXW.Controller;
using ddNet.Logic.PXW.MatchMaking;
using ddNet.Logic.PXW.Messages.Signals;
using ddNet.Logic.PXW.Model;
using UnityEngine;
using Xunit;

/// <summary>
/// The game screen's ring, the achievements a game earns (and a replay does not) and the tutorial's end, each run from
/// the start as a person does.
/// </summary>
public class ViewsTests
{
    /// <summary>
    /// All commands of one test write to this one writer.
    /// </summary>
    private readonly StringWriter output = new StringWriter();

    private static GameData<PXWGame, PXWPlayer, PXWStatistics> Current => GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData();

    /// <summary>
    /// Tutorial progress as shown on screen, as in "1/20".
    /// </summary>
    private static string Progress => Commands.Find("TutorialScreenManager/progressText").GetComponent<UnityEngine.UI.Text>().text;

    private void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Commands.Run(line, output);
        }
    }

    /// <summary>
    /// Advances host time in 0.5 s steps, at most 400 of them (200 s), until the condition holds
    /// and every message queue is empty; the final assert checks only the condition.
    /// </summary>
    private static void Until(Func<bool> ready)
    {
        for (int i = 0; i < 400 && !(ready() && MessageManager.Instance.AreQueuesEmpty()); i++)
        {
            Host.Run(0.5f, Commands.FrameTime);
        }
        Assert.True(ready());
    }

    private void StartHotSeatGame()
    {
        // A local game against Guest; after the token enters, two more seconds let the screen
        // settle.
        Run("call PXWMainMenu.LocalGameClicked", "click Guest", "call NewGameManager.StartGameClicked");
        Until(() => Commands.Find("AdvanceInteractionManager/tweener").GetComponent<zfUGUITweener>().CurrentTransition == "Enter");
        Host.Run(2f, Commands.FrameTime);
    }

    [Fact]
    public void ADragTurnsTheRingWhichSlowsDownHidesItsBackSpotsAndTurnsBackToTheMarker()
    {
        StartTests.NewUserScene();
        Run("call PXWIntroManager.ContinueClicked");
        StartHotSeatGame();
        Circleplacer circle = PuzzleCircleManager.Instance.Circle;
        CircleSpot[] spots = PuzzleCircleManager.Instance.Spots;
        Assert.Equal(0f, circle.Rotation);

        // A 50-unit drag turns the ring forward and leaves it spinning under inertia.
        Commands.Drag(Commands.Find("CircleRotator"), 50, 0, null, output);
        float dragged = circle.Rotation, speed = circle.InertiaSpeed;
        Assert.True(dragged > 0 && circle.Inertia);
        Host.Step(Commands.FrameTime);
        // Each frame without a drag keeps turning the ring and lowers the speed.
        Assert.True(circle.Rotation > dragged && circle.InertiaSpeed < speed);
        Host.Run(3f, Commands.FrameTime);
        Assert.False(circle.Inertia);
        // Once the ring stops, a spot is shown exactly when its local z is below -10, and at least
        // one spot is hidden.
        Assert.All(spots, spot => Assert.Equal(spot.transform.localPosition.z < -10, spot.gameObject.activeSelf));
        Assert.Contains(spots, spot => !spot.gameObject.activeSelf);

        Run("call PuzzleCircleManager.RotateToMarker");
        Assert.Equal(0f, circle.Rotation);
        // Turning to the marker sets the rotation back to 0 and shows the first four spots again.
        Assert.All(spots.Take(4), spot => Assert.True(spot.gameObject.activeSelf));
    }

    [Fact]
    public void AReplayEarnsNothingAndAWonGameEarnsVictory()
    {
        // A recorded game: player one buys a piece of two time, then both advance in turn until player one reaches
        // the leather piece of space 20.
        Guid one = Guid.NewGuid(), two = Guid.NewGuid(), id = Guid.NewGuid();
        // Piece 7 goes first in the circle, so player one can buy it at once.
        var pieces = new PXWAdditionalGameData { Pieces = new[] { 7 }.Concat(Enumerable.Range(1, 33).Where(p => p != 7)).ToList() };
        var replay = new GameReplayData { GameId = id, PlayerOrder = { one, two }, AdditionalGameData = pieces };
        replay.PlayerDict[one] = new ReplayPlayerInfo { Name = "Ann", ProfilePic = "Ann" };
        replay.PlayerDict[two] = new ReplayPlayerInfo { Name = "Bob", ProfilePic = "Bob" };
        var actions = new List<ddNetMessageBase>
        {
            new BuyPieceSignal { GameId = id, PlayerId = one, PieceId = 7 },
            new PlacePieceSignal { GameId = id, PlayerId = one, PieceId = 7, Coordinate = new Coordinate { X = 4, Y = 4 } }
        };
        // Eighteen advances alternate, starting with player two because i = 0 is even.
        actions.AddRange(Enumerable.Range(0, 18).Select(i => new AdvanceAndEarnSignal { GameId = id, PlayerId = i % 2 == 0 ? two : one }));
        replay.TurnSteps.Add(new TurnStep { Actions = actions });
        string json = JsonHelper.Serialize(replay);
        string server = Path.GetTempFileName();
        // One file serves both the replay list and the single replay, under the two reply keys the
        // scene reads.
        File.WriteAllText(server, "{ \"Replays\": { \"reply\": { \"Replays\": [" + json + "] } },"
            + " \"ConcreteReplay\": { \"reply\": { \"Replay\": " + json + " } } }");
        StartTests.NewUserScene(server);

        Run("call PXWIntroManager.ContinueClicked", "call PXWProfileManager.ProfileClicked", "call PXWReplay.Clicked");
        // The replay has played far enough once a bonus piece waits for placement, which should be
        // player one's.
        Until(() => Current?.Data.PieceToPlace == PieceController.FirstBonusPieceId);
        Assert.Equal((id, one), (Current.Data.Id, Current.Data.CurrentPlayer));
        Assert.Empty(PXWAchievementsManager.Instance.QueuedAchievements);

        // Then a hot-seat game that player one wins by reaching the last space after player two (set-up).
        Run("call MainGameScreenManager.ToMainMenuClicked");
        StartHotSeatGame();
        // With Two already on 53, one drag of the token moves One to the end and the game ends.
        Current.Data.Players[Current.Data.PlayerOneID].TimeIndex = 52;
        Current.Data.Players[Current.Data.PlayerTwoID].TimeIndex = 53;
        Run("drag tokenDragHandler 100 0");
        Until(() => Current.Data.MetaGameInfos.GameEnded);
        Host.Run(5f, Commands.FrameTime);
        Assert.True(PXWAchievementsManager.Instance.IsUnlocked(PXWAchievementsManager.Victory));
        // Only Victory is unlocked by the win; LeatherPatch stays locked.
        Assert.False(PXWAchievementsManager.Instance.IsUnlocked(PXWAchievementsManager.LeatherPatch));
    }

    [Fact]
    public void TheTutorialShowsOnlyEachStepsPanelsAndItsLastStepGreysItsImageAtTheNextStart()
    {
        StartTests.NewUserScene();
        string data = UnifiedIO.Storage.DataFolder;
        Run("call PXWIntroManager.ContinueClicked", "call TutorialMenuManager.StartTutorial");
        Until(() => Progress == "1/20");
        string[] panels = { "buyAnim", "useAnim", "pointsExplanation", "buttonExplanation", "holesExplanation",
            "nextPiecesExplanation", "incomeExplanation", "bonusExplanation", "menuExplanation" };
        // At step 1 none of the nine panels is shown.
        Assert.All(panels, panel => Assert.False(Commands.Find("TutorialScreenManager/" + panel).activeSelf));
        Run("call TutorialScreenManager.ContinueClicked", "call TutorialScreenManager.ContinueClicked");
        // Two continues reach step 3, which shows only the points and button panels.
        Assert.Equal(new[] { "pointsExplanation", "buttonExplanation" },
            panels.Where(panel => Commands.Find("TutorialScreenManager/" + panel).activeSelf));

        // Seventeen more continues take the tutorial from step 3 to step 20.
        for (int step = 3; step < 20; step++)
        {
            Run("call TutorialScreenManager.ContinueClicked");
        }
        Assert.Equal("20/20", Progress);
        Assert.Equal(new[] { "menuExplanation" }, panels.Where(panel => Commands.Find("TutorialScreenManager/" + panel).activeSelf));
        // Right after the tutorial, the image's red channel is still at full 1.
        Assert.Equal(1f, TutorialMenuManager.Instance.TutorialImage.color.r);

        // Rebuilding on the same data folder stands in for a new start with the same saved data.
        Scene.Build(null, data);
        Host.Run(Commands.Settle, Commands.FrameTime);
        Run("call PXWIntroManager.ContinueClicked");
        Assert.Equal(0.5f, TutorialMenuManager.Instance.TutorialImage.color.r);
    }
}
