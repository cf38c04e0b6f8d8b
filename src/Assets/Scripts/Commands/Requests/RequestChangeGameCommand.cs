/*
 * Reloads one game from the server and shows it. Execute asks the game hub for the game, rebuilds
 * its full piece set locally, swaps it into the existing GameHolder entry and has the menu screen
 * reload it. The loading blocker is hidden whether the request succeeds or fails, and the promise
 * is settled only by the hub reply.
 */
using Assets.Scripts.GameScreen;
using ddNet.BaseLogic.ddNetMessaging.Signals.Games;
using ddNet.Logic.PXW.Controller;
using ddNet.Logic.PXW.Model;
using Promises;
using System;

namespace Assets.Scripts.Commands.Requests {
    public class RequestChangeGameCommand : ICommand {

        private Guid gameid;
        public RequestChangeGameCommand(Guid gameid) {
            this.gameid = gameid;
        }
        public Promise<Exception> Execute() {
            var deferred = new Deferred<Exception>();

            try {
                MainGameScreenManager.Instance.SkipAnimations = false;
                MessageManager.GameHub.Game(new GameSignal() { GameId = this.gameid }).Done(delegate(GameReplySignal<PXWGame> reply) {
                    // CreateAllPieces(null) is applied to the previous state too, when there is
                    // one, so both states carry a freshly built AllPieces set.
                    if (reply.Game.PreviousState != null) {
                        reply.Game.PreviousState.AllPieces = PieceController.CreateAllPieces(null);
                    }
                    reply.Game.AllPieces = PieceController.CreateAllPieces(null);
                    // Only Data is replaced, so the entry for gameid must already exist in
                    // GameHolder; its IsLocal flag and player lists stay as they were.
                    GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.Games[this.gameid].Data = reply.Game;

                    MenuScreenManagerBase<PXWGame, PXWPlayer, PXWStatistics>.Instance.ReloadGame(GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.Games[this.gameid].Data);
                    LoadingBlockerManager.Instance.HideBlock();
                    deferred.Resolve();
                }).Fail(delegate(GameReplySignal<PXWGame> reply) {
                    LoadingBlockerManager.Instance.HideBlock();
                    deferred.Reject(new Exception("Game " + this.gameid + " not loaded"));
                });
            }
            catch (Exception error) {
                deferred.Reject(error);
            }

            return deferred.Promise();
        }
    }
}
