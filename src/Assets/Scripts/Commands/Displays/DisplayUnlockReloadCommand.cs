/*
 * Finishes a reload of the current game by storing the next turn deadline and clearing the
 * screen's Reloading flag, which InteractionPlacePieceCommand checks before letting the AI move.
 */
using Assets.Scripts.GameScreen;
using ddNet.Logic.PXW.Controller;
using ddNet.Logic.PXW.Model;
using Promises;
using System;

namespace Assets.Scripts.Commands.Displays {
    public class DisplayUnlockReloadCommand : ICommand {

        private DateTime timeleft;

        public DisplayUnlockReloadCommand(DateTime timeleft) {
            this.timeleft = timeleft;
        }

        public Promise<Exception> Execute() {
            var deferred = new Deferred<Exception>();

            var currgame = GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData();

            if (currgame != null) {
                currgame.Data.MetaGameInfos.NextTurnDueTime = this.timeleft;
                MainGameScreenManager.Instance.Reloading = false;

                // The player change check runs only when no messages are queued and the game has
                // not ended; with no current game, nothing changes. There is no try block, so an
                // exception escapes Execute instead of rejecting the promise.
                if (MessageManager.Instance.AreQueuesEmpty() && !currgame.Data.MetaGameInfos.GameEnded) {
                    GameLogicController.CheckPlayerChange(currgame.Data, MessageManager.Instance);
                }
            }

            deferred.Resolve();

            return deferred.Promise();
        }
    }
}
