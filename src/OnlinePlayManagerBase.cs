using System;
using System.Collections;
using System.Collections.Generic;
using ddNet.BaseLogic.BaseModel;
using ddNet.BaseLogic.JSONAbstraction;
using UnityEngine;

/// <summary>
/// The running-games list: one row per game, filled from the server's games and the local AI games.
/// </summary>
public abstract class OnlinePlayManagerBase<TGame, TPlayer, TStatistics> : zfMonoBehaviourSingleton<OnlinePlayManagerBase<TGame, TPlayer, TStatistics>>
    where TGame : IBaseGame<TGame, TPlayer, TStatistics>
{
    public GameObject RunningGamePrefab;
    public Transform RunningGamesContent;

    protected Dictionary<Guid, TGame> allgames = new Dictionary<Guid, TGame>();

    public abstract void MyGamesAPICall(Guid focusid);
    protected abstract void RefitGame(TGame g);
    protected abstract void AddGame(TGame game, Guid focusid);

    /// <summary>Reads the local games saved on this device (MainGameScreenManager.SaveLocalGame) into allgames.</summary>
    protected void ReadSavedGames()
    {
        if (!UnifiedIO.Directory.Exists("/games"))
        {
            return;
        }
        foreach (string file in UnifiedIO.Directory.GetFiles("/games", "*.gam"))
        {
            TGame game = JsonHelper.Deserialize<TGame>(UnifiedIO.File.ReadText(file));
            allgames[game.Id] = game;
        }
    }

    /// <summary>Shows the held data of the game again in its row.</summary>
    public virtual void UpdateGame(Guid gameid)
    {
        TGame game = GameHolder<TGame, TPlayer, TStatistics>.Instance.Games[gameid].Data;
        allgames[gameid] = game;
        foreach (Transform row in RunningGamesContent)
        {
            RunningGameBase<TGame, TPlayer, TStatistics> running = row.GetComponent<RunningGameBase<TGame, TPlayer, TStatistics>>();
            if (running != null && running.game != null && running.game.Id == gameid)
            {
                running.Init(game, false);
            }
        }
    }

    /// <summary>Replaces the rows with the given games, one per frame; focusid marks one of them.</summary>
    public IEnumerator Fill(List<TGame> games, List<TGame> localGames, Guid focusid)
    {
        List<Transform> rows = new List<Transform>();
        foreach (Transform row in RunningGamesContent)
        {
            rows.Add(row);
        }
        foreach (Transform row in rows)
        {
            TrashMan.despawn(row.gameObject);
        }
        List<TGame> shown = new List<TGame>(games);
        shown.AddRange(localGames);
        foreach (TGame game in shown)
        {
            AddGame(game, focusid);
            yield return null;
        }
    }
}
