using System;
using System.IO;
using System.Linq;
using Assets.Scripts.AIBehaveRuntime;
using ddNet.BaseLogic.BaseModel;
using ddNet.BaseLogic.JSONAbstraction;
using ddNet.Logic.PXW.AI;
using ddNet.Logic.PXW.Controller;
using ddNet.Logic.PXW.Model;
using UnityEngine;
using Xunit;

/// <summary>
/// Online play as a new user meets it, with the server stand-in's replies and pushes of online.json: a random
/// opponent, an unattended match-made game, a custom game with a friend and the menu's notifications.
/// </summary>
public class OnlineTests : IDisposable
{
    /// <summary>
    /// Id of the custom game placed in the replies; tests match it against the running game row and
    /// the opened game.
    /// </summary>
    private static readonly Guid CustomGameId = Guid.Parse("00000000-0000-0000-0000-0000000000c1");
    /// <summary>
    /// Goes from the intro to starting a custom game with the friend Rita.
    /// </summary>
    private static readonly string[] ToCustomGame = { "call PXWIntroManager.ContinueClicked", "call PXWTopPanelManager.MatchMakerClicked",
        "call MatchmakingSelectManager.FriendClicked", "click Rita", "call NewGameManager.StartGameClicked" };

    private readonly TextWriter console = Console.Out;
    /// <summary>What the program prints, the server stand-in's calls among it.</summary>
    private readonly StringWriter printed = new StringWriter();
    /// <summary>
    /// Null until Start sets it, so Run needs Start first.
    /// </summary>
    private StringWriter output;
    private Guid Me;

    private static GameHolder<PXWGame, PXWPlayer, PXWStatistics> Holder => GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance;

    /// <summary>The scene of a new user with online.json's replies (extra entries first), where "GAME" is the custom
    /// game, a new game of Me and Rita, and Me is this user's account (set-up).</summary>
    private void Start(string extra = "")
    {
        // Redirected before the scene is built, so calls made at start-up are printed too.
        Console.SetOut(printed);
        output = StartTests.NewUserScene();
        Me = ddNetIdentityManager.Instance.ddNetId;
        // The custom game is Me against Rita under CustomGameId, with one turn step added before
        // it is serialized.
        PXWGame game = GameLogicController.CreateNewGame(GameType.OnlinePvP, "Me", "Rita", Me, Guid.NewGuid(), CustomGameId, 1440);
        game.TurnSteps.Add(new TurnStep());
        // The file's opening brace is dropped and "{" plus extra takes its place, so extra
        // entries, each ending in a comma, become the object's first members: extra "\"a\": 1,"
        // and file "{ \"b\": 2 }" give "{\"a\": 1, \"b\": 2 }". The quoted "GAME" becomes the
        // game's JSON, and the fixed account id becomes Me's.
        GameServer.Load("{" + extra + File.ReadAllText("online.json").Trim().Substring(1).Replace("\"GAME\"", JsonHelper.Serialize(game))
            .Replace("00000000-0000-0000-0000-000000000001", Me.ToString()));
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    private void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Commands.Run(line, output);
        }
    }

    [Fact]
    public void RandomOpponentAsksTheGameHubAndThePushedMatchReachesWaitForOtherPlayer()
    {
        Start();
        Run("call PXWIntroManager.ContinueClicked", "call PXWTopPanelManager.MatchMakerClicked");
        // Set once the menu has loaded, so that only WaitForOtherPlayer's waiting block tells that the match came.
        PXWMainMenu.Instance.AutoMatchMake = true;
        Run("call MatchmakingSelectManager.RandomOpponentClicked");
        // The random-opponent click sends SeekOrCreateGame with an empty body, and the blocker
        // shows the waiting message.
        Assert.Contains("Server: ddNetGameHub.SeekOrCreateGame {}", printed.ToString());
        Assert.Contains("AUTOMATCHMAKE: WAITING FOR PLAYER", LoadingBlockerManager.Instance.ShownMessages);
    }

    [Fact]
    public void WithTheAutoOptionTheMenuAsksForAMatchAndTheAIPlaysTheOwnSeatOnline()
    {
        Start();
        // Set before the intro's Continue, so the menu match-makes and the AI plays without any
        // click.
        PXWMainMenu.Instance.AutoAI = PXWMainMenu.Instance.AutoMatchMake = true;
        Run("call PXWIntroManager.ContinueClicked");
        // Runs up to 60 s of frames, until the AI has sent a PlacePiece call.
        for (int i = 0; i < 60 && !printed.ToString().Contains("ddNetGameHub.PlacePiece"); i++)
        {
            Host.Run(1f, Commands.FrameTime);
        }
        // Ends the unattended play, and lets the last calls be answered.
        AIHolder<IAIObject<IpxwAI>, IpxwAI>.Instance.AlwaysAI = false;
        Host.Run(10f, Commands.FrameTime);
        Assert.Contains("Server: ddNetGameHub.SeekOrCreateGame {}", printed.ToString());
        // The game named in the match reply is the current one.
        Assert.Equal(Guid.Parse("00000000-0000-0000-0000-0000000000a1"), Holder.CurrentGameGuid);
        // The buy and place calls carry Me's id, so the AI played this user's own seat.
        Assert.Matches("ddNetGameHub.BuyPiece .*\"PlayerId\":\"" + Me, printed.ToString());
        Assert.Matches("ddNetGameHub.PlacePiece .*\"PlayerId\":\"" + Me, printed.ToString());
    }

    [Fact]
    public void ACustomGameWithAFriendIsSentAndOpensTheRunningGamesOnIt()
    {
        Start();
        Run(ToCustomGame);
        // The request invites Me and names Rita by display name.
        Assert.Matches("ddNetGameHub.CustomGame .*\"Invitees\":\\[\\{\"ddNetId\":\"" + Me + ".*\"DisplayName\":\"Rita\"", printed.ToString());
        Assert.True(PXWMainMenu.Instance.RunningScreen.activeSelf);
        // Single requires exactly one running game row: the new custom game, shown focused.
        PXWRunningGame row = PXWOnlinePlayManager.Instance.RunningGamesContent.GetComponentsInChildren<PXWRunningGame>().Single();
        Assert.Equal(CustomGameId, row.game.Id);
        Assert.True(row.Focus.activeSelf);
    }

    [Fact]
    public void AFailedCustomGameShowsAnErrorBlock()
    {
        Start("\"ddNetGameHub.CustomGame\": { \"error\": \"Rita is busy\" },");
        Run(ToCustomGame);
        // The error reply ends on the blocker's error message, and the running games screen is not
        // opened.
        Assert.Equal("Custom game not created", LoadingBlockerManager.Instance.ShownMessages.Last());
        Assert.False(PXWMainMenu.Instance.RunningScreen.activeSelf);
    }

    [Fact]
    public void AGameTheServerFailsToSendLetsTheNextRequestRun()
    {
        Start("\"ddNetGameHub.Game\": { \"error\": \"not found\" },");
        // Play is clicked twice with a second between, and both requests get the Game error reply.
        Run("call PXWIntroManager.ContinueClicked", "call PXWGameInviteNotification.PlayClicked", "wait 1", "call PXWGameInviteNotification.PlayClicked", "wait 1");
        // Split gives one more part than there are matches, so two Game requests give three parts;
        // the first failure did not stop the second request.
        Assert.Equal(2, printed.ToString().Split("Server: ddNetGameHub.Game ").Length - 1);
    }

    [Fact]
    public void AnInvitationAndAnEndedGameAppearInTheMenuWithWorkingButtons()
    {
        Start();
        Run("call PXWIntroManager.ContinueClicked", "show NotificationsContent");
        Assert.Contains("MessageText: Rita invites you", output.ToString());
        Assert.Contains("MessageText: Your game with Rita has ended", output.ToString());
        Assert.DoesNotContain("hello", output.ToString());
        Assert.True(Commands.Find("CustomGameNotificationPrefab(Clone)/Buttons").activeInHierarchy);
        Assert.True(Commands.Find("EndGameNotificationPrefab(Clone)/Buttons").activeInHierarchy);

        // Removing the ended-game notification asks the social hub to delete it by id and takes it
        // out of the scene.
        Run("call PXWGameEndGameNotification.RemoveClicked");
        Assert.Contains("Server: ddNetSocialHub.RemovePersistedNotification {\"NotificationId\":\"00000000-0000-0000-0000-0000000000f2\"}", printed.ToString());
        Assert.Null(Host.Find("EndGameNotificationPrefab(Clone)"));

        // Clicking Play on the invitation, then 10 s of waiting, opens the custom game's main
        // screen.
        Run("call PXWGameInviteNotification.PlayClicked", "wait 10");
        Assert.Equal(CustomGameId, Holder.CurrentGameGuid);
        Assert.True(Commands.Find("MainGameScreenManager").activeSelf);
        Assert.Empty(Host.Exceptions);
    }
}
