using UnityEngine;
using garvoVo.BaseLogic.Social;
using garvoVo.Logic.PXW.MatchMaking;
using garvoVo.BaseLogic.Profile;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.BaseLogic.garvoVoMessaging.Signals.Contacts;
using garvoVo.Logic.PXW.Model;
using Promises;
using garvoVo.Logic.PXW.AI;

/// <summary>
/// Matchmaking for this game; direct invites are not handled here.
/// </summary>
public class PXWMatchmakingManager : MatchMakingManagerBase<PXWGame, PXWPlayer, PXWStatistics>
{
	/// <summary>
	/// Invites by player id do nothing.
	/// </summary>
	public override void InvitePlayerForGame(string playerid)
	{
		
	}
}
