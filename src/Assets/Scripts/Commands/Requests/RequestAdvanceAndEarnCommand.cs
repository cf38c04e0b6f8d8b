/*
 * Requests an advance-and-earn action for a player in the current game. The signal is built at
 * construction with whatever game is current at that moment. Execute sends it to the game hub only
 * for non-local games and resolves or rejects on the server reply; local games resolve at once.
 */
using Assets.Scripts.GameScreen;
using ddNet.BaseLogic.ddNetMessaging.Signals.Games;
using ddNet.Logic.PXW.Messages.Signals;
using ddNet.Logic.PXW.Model;
using Promises;
using System;

namespace Assets.Scripts.Commands.Requests {
    public class RequestAdvanceAndEarnCommand : ICommand {
        private AdvanceAndEarnSignal signal;

        public RequestAdvanceAndEarnCommand(Guid playerId) {
            // GameId is fixed here, so if the current game changes before Execute runs, the signal
            // still names the earlier game.
            this.signal = new AdvanceAndEarnSignal() { GameId = GameHolder<PXWGame, PXWPlayer, PXWStatistics>._.CurrentGameGuid };
            this.signal.PlayerId = playerId;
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
                    MessageManager.GameHub.AdvanceAndEarn(signal).Done(delegate (GameCommandReplySignal err) {
                        deferred.Resolve();
                    }).Fail(delegate (GameCommandReplySignal err) {
                        deferred.Reject(new Exception("AdvanceAndEarn refused by the server"));
                    });
                }
                else {
                    deferred.Resolve();
                }

                // The local display runs right after the request is sent, without waiting for the
                // reply. It therefore appears even if the server later refuses and the promise is
                // rejected.
                MessageManager.Instance.DisplayAdvanceAndEarn(signal.PlayerId, true);
            }
            catch (Exception error) {
                deferred.Reject(error);
            }

            return deferred.Promise();
        }
    }
}
