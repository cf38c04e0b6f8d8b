using System;
using System.Collections.Generic;

/// <summary>
/// One held game: its rules data and which of its players play on this device, by hand or by AI.
/// </summary>
public class GameData<TGame, TPlayer, TStatistics>
{
    public TGame Data { get; set; }

    public bool IsLocal { get; set; }

    public List<Guid> AiPlayers { get; set; }

    public List<Guid> LocalPlayers { get; set; }

    public GameData()
    {
        AiPlayers = new List<Guid>();
        LocalPlayers = new List<Guid>();
    }
}
