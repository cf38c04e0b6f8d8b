/*
 * Displays the ready-to-play state for a given game and resolves its promise synchronously. An
 * exception from the game lookup or the display call rejects it instead.
 */
using System;
using ddNet.Logic.PXW.Messages.Signals;
using ddNet.Logic.PXW.Model;

namespace Assets.Scripts.Commands.Requests
{
    public class RequestReadyToPlayCommand : ICommand
    {
        private Guid gameId;

        public RequestReadyToPlayCommand(Guid gameid)
        {
            gameId = gameid;
        }

        #region ICommand Members

        public Promises.Promise<Exception> Execute()
        {
            var def = new Promises.Deferred<Exception>();
            try
            {
                // Local and online games take the same display path, and nothing is sent to the
                // server here.
                if (!GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.Games[gameId].IsLocal)
                {
                    MessageManager.Instance.DisplayReadyToPlay(gameId);
                }
                else
                {
                    MessageManager.Instance.DisplayReadyToPlay(gameId);
                }
                def.Resolve();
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
