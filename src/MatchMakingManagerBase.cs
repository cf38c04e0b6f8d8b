using ddNet.BaseLogic.BaseModel;
using UnityEngine;

/// <summary>
/// Matchmaking: the game decides how an invitation of a player by id is made.
/// </summary>
public abstract class MatchMakingManagerBase<TGame, TPlayer, TStatistics> : MonoBehaviour
    where TGame : IBaseGame<TGame, TPlayer, TStatistics>
{
    public abstract void InvitePlayerForGame(string playerid);
}
