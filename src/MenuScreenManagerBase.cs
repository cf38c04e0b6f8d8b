using System;
using System.Collections.Generic;
using Assets._DDNetLibs.Net;
using ddNet.BaseLogic.BaseModel;
using ddNet.BaseLogic.ddNetApiCommands.Replys;
using ddNet.BaseLogic.ddNetMessaging.Signals;
using ddNet.BaseLogic.Social;
using ddNet.Logic.Base.ddNetMessaging;
using I2.Loc;
using Promises;
using UnityEngine;

/// <summary>
/// The main menu: shown once the intro (or a game) hands over through FullyLoaded, whose set-up runs
/// the game's own checks; it opens the lobby and the running games and starts local games.
/// </summary>
public abstract class MenuScreenManagerBase<TGame, TPlayer, TStatistics> : zfMonoBehaviourSingleton<MenuScreenManagerBase<TGame, TPlayer, TStatistics>>
    where TGame : IBaseGame<TGame, TPlayer, TStatistics>
{
    public GameObject MainScreen;
    public GameObject NewGameScreen;
    public GameObject RunningScreen;

    /// <summary>The notices of the account's chat threads (invitations, ended games) are shown here, one object each.</summary>
    public Transform NotificationsContent;
    public GameObject CustomGameNotificationPrefab;
    public GameObject EndGameNotificationPrefab;

    /// <summary>Testing aids: every local seat is played by the AI; a match-made game starts by itself.</summary>
    public bool AutoAI;
    public bool AutoMatchMake;

    public int LocalTurnTimeInMinutes = 90000;

    protected abstract void SetAutoAI();
    protected abstract void AdditionalSetup();
    protected abstract void CustomGameHandling(GameObject messageobj, ChatThreadMessage message, bool showbuttons);
    protected abstract void EndGameHandling(GameObject messageobj, ChatThreadMessage message, bool showbuttons);
    protected abstract void SetSelectedAI(int playernumber, int chosenAI);
    public abstract Promise<GuidApiReply> StartCustomGameAPICall(MenuPlayer[] players);
    protected abstract void WaitForOtherPlayer(ddNetMessageBase reply);
    public abstract void ReloadGame(IBaseGame<TGame, TPlayer, TStatistics> game);
    public abstract void InitializeTutorial();

    /// <summary>Shows the menu and sets it up; showMainMenu opens its main screen.</summary>
    public void FullyLoaded(bool showMainMenu)
    {
        gameObject.SetActive(true);
        TopPanelManager.Instance.ChangeState(TopPanelManager.GameState.InMenu);
        if (showMainMenu)
        {
            ShowScreen(MainScreen);
        }
        if (AutoAI)
        {
            SetAutoAI();
        }
        AdditionalSetup();
        InitializeTutorial();
        if (AutoMatchMake)
        {
            MessageManager.GameHub.SeekOrCreateGame(new EmptySignal());
        }
        ShowNotifications();
    }

    /// <summary>
    /// Shows the notices among the messages of the account's chat threads, with their buttons when a notice waits
    /// for this account's answer.
    /// </summary>
    private void ShowNotifications()
    {
        ddNetIdentityManager.Instance.RegisterOrLogin().Done(() => Net.Social.MyChatThreadInfosWithFriends(new EmptySignal()).Done(signal =>
        {
            for (int i = NotificationsContent.childCount - 1; i >= 0; i--)
            {
                Destroy(NotificationsContent.GetChild(i).gameObject);
            }
            foreach (ChatThread thread in signal.ChatThreads ?? new List<ChatThread>())
            {
                foreach (ChatThreadMessage message in thread.ChatMessages ?? new List<ChatThreadMessage>())
                {
                    if (message.MessageType == ChatThreadMessageType.Chat)
                    {
                        continue;
                    }
                    bool custom = message.MessageType == ChatThreadMessageType.CustomGame;
                    GameObject messageobj = (GameObject)Instantiate(custom ? CustomGameNotificationPrefab : EndGameNotificationPrefab);
                    messageobj.transform.SetParent(NotificationsContent);
                    bool showbuttons = message.AwaitsAnswerFrom == AccountInformationHolder.Instance.Id;
                    if (custom)
                    {
                        CustomGameHandling(messageobj, message, showbuttons);
                    }
                    else
                    {
                        EndGameHandling(messageobj, message, showbuttons);
                    }
                }
            }
        }));
    }

    public void MainMenuClicked()
    {
        ShowScreen(MainScreen);
    }

    /// <summary>Opens the lobby for a game on this device.</summary>
    public void LocalGameClicked()
    {
        ShowScreen(NewGameScreen);
        NewGameManager.Instance.InitLocalGame();
    }

    /// <summary>Opens the lobby for a custom game with friends.</summary>
    public void CustomGameClicked()
    {
        ShowScreen(NewGameScreen);
        NewGameManager.Instance.InitCustomGame();
    }

    /// <summary>
    /// Sends the custom game of the seated players to the server; its reply opens the running games with the new
    /// game in focus, a failure shows an error block.
    /// </summary>
    public void StartCustomGame(MenuPlayer[] players)
    {
        StartCustomGameAPICall(players).Done(reply =>
        {
            ShowScreen(RunningScreen);
            OnlinePlayManagerBase<TGame, TPlayer, TStatistics>.Instance.MyGamesAPICall(reply.Guid);
        }).Fail(reply => LoadingBlockerManager.Instance.ShowBlock(ScriptLocalization.Get("Custom game not created"), "OK", LoadingBlockerManager.Instance.HideBlock));
    }

    /// <summary>Opens the list of running games, loaded from the server.</summary>
    public void RunningClicked()
    {
        ShowScreen(RunningScreen);
        OnlinePlayManagerBase<TGame, TPlayer, TStatistics>.Instance.MyGamesAPICall(Guid.Empty);
    }

    /// <summary>
    /// Starts a game on this device between the seated players (seat 0 is player one): with a
    /// computer opponent seated it is an AI game, with two people a hot-seat game.
    /// </summary>
    public void StartLocalGame(MenuPlayer[] players)
    {
        Guid[] ids = { Guid.NewGuid(), Guid.NewGuid() };
        List<Guid> aiPlayers = new List<Guid>();
        List<Guid> localPlayers = new List<Guid>();
        for (int seat = 0; seat < 2; seat++)
        {
            if (players[seat].IsAI)
            {
                SetSelectedAI(seat, players[seat].AIIndex);
                aiPlayers.Add(ids[seat]);
            }
            else
            {
                localPlayers.Add(ids[seat]);
            }
        }
        TwoPlayerGameParameters parameters = new TwoPlayerGameParameters
        {
            Id1 = ids[0],
            Name1 = players[0].Name,
            Pic1 = players[0].ImageName,
            Id2 = ids[1],
            Name2 = players[1].Name,
            Pic2 = players[1].ImageName
        };
        GameType type = aiPlayers.Count > 0 ? GameType.AI : GameType.Hotseat;
        MessageManager.Instance.RequestStartGame(true, type, aiPlayers, Guid.NewGuid(), LocalTurnTimeInMinutes, localPlayers, parameters, null);
    }

    /// <summary>A game made by matchmaking has been created on the server.</summary>
    public void MatchMakedGameCreated(ddNetMessageBase message)
    {
        WaitForOtherPlayer(message);
    }

    private void ShowScreen(GameObject screen)
    {
        MainScreen.SetActive(screen == MainScreen);
        NewGameScreen.SetActive(screen == NewGameScreen);
        RunningScreen.SetActive(screen == RunningScreen);
    }
}
