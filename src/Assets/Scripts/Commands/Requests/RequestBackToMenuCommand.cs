/*
 * Leaves the game screen. Execute re-enables animations, hides the loading blocker and ends the
 * game, passing torunning through to EndGame, then resolves at once.
 */
using Promises;
using System;

using Assets.Scripts.GameScreen;

namespace Assets.Scripts.Commands.Requests {
    public class RequestBackToMenuCommand : ICommand {
        bool torunning;
        public RequestBackToMenuCommand(bool torunning) {
            this.torunning = torunning;
        }
        public Promise<Exception> Execute() {
            var deferred = new Deferred<Exception>();

            try {
                MainGameScreenManager.Instance.SkipAnimations = false;
                LoadingBlockerManager.Instance.HideBlock();
                MainGameScreenManager.Instance.EndGame(torunning);
                deferred.Resolve();
            }
            catch (Exception error) {
                deferred.Reject(error);
            }

            return deferred.Promise();
        }

    }
}
