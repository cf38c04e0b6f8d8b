/*
 * Applies a surrender to a stored game. Execute hands the game's data, the surrendering id and the
 * MessageManager to GameLogicController.Surrender and resolves at once. It rejects with whatever
 * that lookup or call throws, for example when gameId is not held in GameHolder.
 */
using ddNet.Logic.PXW.Controller;
using Promises;
using System;

namespace Assets.Scripts.Commands.Displays {
    public class DisplaySurrenderCommand : ICommand {
        private Guid surrenderid;
        private Guid gameId;
        public DisplaySurrenderCommand(Guid surrenderid, Guid gameid) {
            this.surrenderid = surrenderid;
            this.gameId = gameid;
        }

        public Promise<Exception> Execute() {
            var deferred = new Deferred<Exception>();

            try {
                GameLogicController.Surrender(GameHolder<ddNet.Logic.PXW.Model.PXWGame, ddNet.Logic.PXW.Model.PXWPlayer, ddNet.Logic.PXW.Model.PXWStatistics>.Instance.Games[gameId].Data, this.surrenderid, MessageManager.Instance);

                deferred.Resolve();
            }
            catch (Exception error) {
                deferred.Reject(error);
            }

            return deferred.Promise();
        }
    }
}
