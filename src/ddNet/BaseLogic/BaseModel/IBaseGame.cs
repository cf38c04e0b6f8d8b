using System;
using System.Collections.Generic;

namespace ddNet.BaseLogic.BaseModel
{
    /// <summary>
    /// What every two-player game of the framework offers its menus and holders.
    /// </summary>
    public interface IBaseGame<TGame, TPlayer, TStatistics>
    {
        Guid Id { get; }
        MetaGameInfos MetaGameInfos { get; }
        Guid PlayerOneID { get; }
        Guid CurrentPlayer { get; }
        Dictionary<Guid, TPlayer> Players { get; }
    }
}
