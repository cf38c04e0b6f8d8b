/*
 * Surrenders a game. Online games ask the server hub and, on success, drop the game from the
 * holder and archive it. The surrender is displayed in both the local and the online case.
 */
using System;
using System.Collections.Generic;
using ddNet.BaseLogic.ddNetMessaging.Signals;
using ddNet.BaseLogic.ddNetMessaging.Signals.Games;
using ddNet.Logic.PXW.Messages.Signals;
using ddNet.Logic.PXW.Model;

namespace Assets.Scripts.Commands.Requests
{
    public class RequestSurrenderCommand : ICommand
    {
        private Guid surrenderid;
        private Guid gameId;
        /// <summary>
        /// The signal carries only the game id. surrenderid is used just for the display call.
        /// </summary>
        private GuidSignal signal = new GuidSignal();

        public RequestSurrenderCommand(Guid surrenderid, Guid gameid)
        {
            this.surrenderid = surrenderid;
            gameId = gameid;
            signal.Guid = gameid;
        }

        #region ICommand Members

        public Promises.Promise<Exception> Execute()
        {
            var def = new Promises.Deferred<Exception>();
            try
            {
                if (!GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.Games[gameId].IsLocal)
                {
                    MessageManager.GameHub.SurrenderGame(signal)
                        .Done(() =>
                        {
                            GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.Games.Remove(signal.Guid);
                            MessageManager.GameHub.ArchiveGame(signal);
                        });
                    // Resolves right away rather than waiting for the server. The removal and
                    // archive happen later, and only if the hub reports success.
                    def.Resolve();
                }
                else
                {
                    // Local games stay in the holder's Games collection.
                    def.Resolve();
                }
                MessageManager.Instance.DisplaySurrender(surrenderid, gameId);
            }
            catch (Exception ex)
            {
                def.Reject(ex);
            }
            return def.Promise();
        }
        #endregion ICommand Members
    }
}
