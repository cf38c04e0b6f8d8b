/*
 * Requests the purchase of a piece by a player in the current game. The signal, carrying player
 * and piece ids, is built at construction with whatever game is current at that moment. Execute
 * sends it to the game hub only for non-local games and resolves or rejects on the server reply;
 * local games resolve at once.
 */
using Assets.Scripts.GameScreen;
using ddNet.BaseLogic.ddNetMessaging.Signals.Games;
using ddNet.Logic.PXW.Messages.Signals;
using ddNet.Logic.PXW.Model;
using Promises;
using System;

namespace Assets.Scripts.Commands.Requests {
    public class RequestBuyPieceCommand : ICommand {

        private BuyPieceSignal signal;

        public RequestBuyPieceCommand(Guid playerId, int pieceId) {
            // GameId is fixed here, so if the current game changes before Execute runs, the
            // purchase still targets the earlier game.
            this.signal = new BuyPieceSignal() { GameId = GameHolder<PXWGame, PXWPlayer, PXWStatistics>._.CurrentGameGuid };
            this.signal.PlayerId = playerId;
            this.signal.PieceId = pieceId;
        }

        public Promise<Exception> Execute() {
            var deferred = new Deferred<Exception>();

            try {
                // With no current game there is nothing to send or show.
                if (GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.CurrentGameGuid == Guid.Empty) {
                    deferred.Resolve();
                    return deferred.Promise();
                }

                if (!GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData().IsLocal) {
                    MessageManager.GameHub.BuyPiece(signal).Done(delegate (GameCommandReplySignal err) {
                        deferred.Resolve();
                    }).Fail(delegate (GameCommandReplySignal err) {
                        deferred.Reject(new Exception("BuyPiece refused by the server"));
                    });
                }
                else {
                    deferred.Resolve();
                }

                // The purchase is displayed right after the request is sent, without waiting for
                // the reply. It therefore appears even if the server later refuses and the promise
                // is rejected.
                MessageManager.Instance.DisplayBuyPiece(signal.PlayerId, signal.PieceId, true);
            }
            catch (Exception error) {
                deferred.Reject(error);
            }

            return deferred.Promise();
        }
    }
}
