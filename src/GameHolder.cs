using System;
using System.Collections.Generic;

/// <summary>
/// Holds every known game by id and which one is open on the game screen.
/// </summary>
public class GameHolder<TGame, TPlayer, TStatistics> : zfMonoBehaviourSingleton<GameHolder<TGame, TPlayer, TStatistics>>
{
    public Dictionary<Guid, GameData<TGame, TPlayer, TStatistics>> Games = new Dictionary<Guid, GameData<TGame, TPlayer, TStatistics>>();

    /// <summary>Guid.Empty while no game is open.</summary>
    public Guid CurrentGameGuid { get; set; }

    /// <summary>The open game's data, or null when none is open or it is no longer held.</summary>
    public GameData<TGame, TPlayer, TStatistics> GetCurrentGameData()
    {
        GameData<TGame, TPlayer, TStatistics> data;
        if (CurrentGameGuid == Guid.Empty || !Games.TryGetValue(CurrentGameGuid, out data))
        {
            return null;
        }
        return data;
    }
}
