/*
 * Overrides game invitations with an empty body, so InvitePlayerForGame does nothing for any
 * player id.
 */
using UnityEngine;
using ddNet.BaseLogic.Social;
using ddNet.Logic.PXW.MatchMaking;
using ddNet.BaseLogic.Profile;
using ddNet.BaseLogic.BaseModel;
using ddNet.Logic.PXW.Model;
using Promises;
using ddNet.Logic.PXW.AI;

public class PXWMatchmakingManager : MatchMakingManagerBase<PXWGame, PXWPlayer, PXWStatistics>
{
	public override void InvitePlayerForGame(string playerid)
	{
		
	}
}
