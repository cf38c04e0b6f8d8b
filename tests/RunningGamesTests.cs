/*
 * Drives the app's screens through text commands, on a scene built for a new user whose server
 * replies come from RunningGames.json next to the test binaries. One test starts a local game
 * against a medium AI and plays until a bought piece waits for placement. It then leaves the game,
 * rebuilds the scene on the same data folder and checks that the game's row brings back the same
 * game JSON, AI player, dragged piece and button display. The other test opens the first online
 * game's row and checks its id, its local player and the minimap.
 */
using System;
using System.IO;
using System.Linq;
using ddNet.BaseLogic.JSONAbstraction;
using ddNet.Logic.PXW.Model;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The running games as a user sees them: the server's games (tests/RunningGames.json) and the saved AI games,
/// listed after a restart, each row opening its game.
/// </summary>
public class RunningGamesTests
{
    private static readonly string Replies = Path.Combine(AppContext.BaseDirectory, "RunningGames.json");

    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own new-user scene and a
    /// data folder of its own.
    /// </summary>
    private readonly StringWriter output = StartTests.NewUserScene(Replies);

    private static GameData<PXWGame, PXWPlayer, PXWStatistics> Current => GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData();

    /// <summary>
    /// True when the advance token's tweener has entered, which is how these tests tell that a move
    /// is awaited.
    /// </summary>
    private static bool TokenShown => Commands.Find("AdvanceInteractionManager/tweener").GetComponent<zfUGUITweener>().CurrentTransition == "Enter";

    private void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Commands.Run(line, output);
        }
    }

    /// <summary>Opens the running games and returns the opponents' names the rows show, in order.</summary>
    private string[] Rows()
    {
        // Continue leads from the intro to the main menu, and Running opens the list; names are
        // read in child order.
        Run("call PXWIntroManager.ContinueClicked", "call PXWMainMenu.RunningClicked");
        return Commands.Find("RunningGamesContent").GetComponentsInChildren<PXWRunningGame>().Select(row => row.OppenentName.text).ToArray();
    }

    [Fact]
    public void ASavedAIGameIsListedAfterARestartAndGoesOnWhereItWasLeft()
    {
        Run("call PXWIntroManager.ContinueClicked", "call PXWMainMenu.LocalGameClicked", "click \"Hoo (medium)\"", "call NewGameManager.StartGameClicked");
        LocalGameTests.Until(() => TokenShown);
        PXWGame game = Current.Data;
        Run("drag tokenDragHandler 100 0");
        // Waits until the AI has moved once and the turn is back with the human player.
        LocalGameTests.Until(() => TokenShown && game.CurrentPlayer == game.PlayerOneID && game.Players[game.PlayerTwoID].TimeIndex > 0);
        // Twenty buttons and refreshed price tags and dragging make the first piece in the circle
        // buyable.
        game.Players[game.CurrentPlayer].Buttons = 20;
        PuzzleCircleManager.Instance.CheckAllPriceTags(game.PiecesLeft);
        PuzzleCircleManager.Instance.EnablePurchaseDragging();
        Run("drag Piece" + game.PiecesLeft[0] + " 0 -5 onto PlayerBoardManagers0_Cell44");
        LocalGameTests.Until(() => PuzzlePieceDragHandler.draggedObject != null && PuzzlePieceDragHandler.draggedObject.PlaceEnabled);
        // The game is serialized while its piece still waits for placement, before the player
        // leaves the screen.
        string saved = JsonHelper.Serialize(game);
        string hud = Commands.Find("playerHuds1/ButtonAmount").GetComponent<Text>().text;
        Run("call MainGameScreenManager.ToRunningGamesClicked");

        // A restart: a new scene on the same data folder.
        Scene.Build(Replies, UnifiedIO.Storage.DataFolder);
        Host.Run(Commands.Settle, Commands.FrameTime);
        // The two server games come before the saved AI game, so its row is the third.
        Assert.Equal(new[] { "Anna", "Bert", "Hoo (medium)" }, Rows());
        Run("click \"RunningGamePrefab(Clone)#3\"");
        LocalGameTests.Until(() => PuzzlePieceDragHandler.draggedObject != null && PuzzlePieceDragHandler.draggedObject.PlaceEnabled);
        Assert.Equal(saved, JsonHelper.Serialize(Current.Data));
        Assert.Equal(new[] { game.PlayerTwoID }, Current.AiPlayers);
        Assert.Equal("Piece" + game.PieceToPlace, PuzzlePieceDragHandler.draggedObject.name);
        Assert.Equal(hud, Commands.Find("playerHuds1/ButtonAmount").GetComponent<Text>().text);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ARowOpensItsOnlineGame()
    {
        Assert.Equal(new[] { "Anna", "Bert" }, Rows());
        Run("click \"RunningGamePrefab(Clone)#1\"");
        LocalGameTests.Until(() => TokenShown);
        Assert.Equal(Guid.Parse("a0000000-0000-4000-8000-00000000000a"), Current.Data.Id);
        Assert.Equal(new[] { Current.Data.PlayerOneID }, Current.LocalPlayers);
        Assert.Equal(1, Commands.Find("playerHuds0/Minimap/Pieces").transform.childCount);
        Assert.Empty(Host.Exceptions);
    }
}
