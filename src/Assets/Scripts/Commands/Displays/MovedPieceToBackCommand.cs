/*
 * Plays the screen's moved-to-back display for one piece id and resolves only when that display's
 * promise completes. If starting the display throws, the promise is rejected instead.
 */
using Assets.Scripts.AIBehaveRuntime;
using Assets.Scripts.GameScreen;
using ddNet.Logic.PXW.Controller;
using ddNet.Logic.PXW.Messages.Signals;
using Promises;
using System;

namespace Assets.Scripts.Commands.Displays {
    public class MovedPieceToBackCommand : ICommand {

        private int pieceId;

        public MovedPieceToBackCommand(int pieceId) {
            this.pieceId = pieceId;
        }

        public Promise<Exception> Execute() {
            var deferred = new Deferred<Exception>();

            try {
                MainGameScreenManager.Instance.DisplayMovedPieceToBack(this.pieceId).Done(() => {
                    deferred.Resolve();
                });
            }
            catch (Exception error) {
                deferred.Reject(error);
            }

            return deferred.Promise();
        }
    }
}
