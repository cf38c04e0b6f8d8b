/*
 * Holds every start-game setting until Execute hands them all to the message manager's start
 * display, then resolves at once. An error thrown by that call rejects the promise instead.
 */
using System;
using System.Collections.Generic;
using ddNet.BaseLogic.BaseModel;
using ddNet.BaseLogic.ddNetMessaging.Signals.Games;
using ddNet.Logic.PXW.Messages.Signals;
using ddNet.Logic.PXW.Model;

namespace Assets.Scripts.Commands.Requests
{
    public class RequestStartGameCommand : ICommand
    {
        /// <summary>
        /// The lists are kept by reference, so changes the caller makes to them before Execute runs
        /// are seen by Execute.
        /// </summary>
        private bool local;
        private List<Guid> aiplayers;
        private TwoPlayerGameParameters tpgp;
        private List<Guid> localplayerguids;
        private Guid gameId;
        private GameType gameType;
        private int turntimeminutes;
        private IAdditionalGameData additionalGameData;

        /// <summary>
        /// The parameter order differs from DisplayStartGame's: here gameType and aiplayers come
        /// before tpgp, while the display call takes gameId and turntimeminutes before
        /// localplayerguids and tpgp.
        /// </summary>
        public RequestStartGameCommand(bool local, GameType gameType, List<Guid> aiplayers, TwoPlayerGameParameters tpgp, List<Guid> localplayerguids, Guid gameid, int turntimeminutes, IAdditionalGameData pxwadddata)
        {
            this.local = local;
            this.aiplayers = aiplayers;
            this.tpgp = tpgp;
            this.localplayerguids = localplayerguids;
            gameId = gameid;
            this.gameType = gameType;
            this.turntimeminutes = turntimeminutes;
            additionalGameData = pxwadddata;
        }

        #region ICommand Members

        public Promises.Promise<Exception> Execute()
        {
            var def = new Promises.Deferred<Exception>();
            try
            {
                // The call is the same for local and online games. The local flag itself is passed
                // on to DisplayStartGame, and no server request is made here.
                if (!local)
                {
                    MessageManager.Instance.DisplayStartGame(local, gameType, aiplayers, gameId, turntimeminutes, localplayerguids, tpgp, additionalGameData);
                    def.Resolve();
                }
                else
                {
                    MessageManager.Instance.DisplayStartGame(local, gameType, aiplayers, gameId, turntimeminutes, localplayerguids, tpgp, additionalGameData);
                    def.Resolve();
                }
            }
            catch (Exception ex)
            {
                def.Reject(ex);
            }
            return def.Promise();
        }

        #endregion
    }
}
