/*
 * Shows a piece placement on the game screen and, when the placing player is AI-controlled, has
 * that AI make its placement. Execute resolves at once when there is no current game. Otherwise it
 * resolves only after the screen's InteractionPlacePiece promise completes, and rejects if
 * starting that call throws.
 */
using Assets.Scripts.AIBehaveRuntime;
using Assets.Scripts.GameScreen;
using ddNet.Logic.PXW.AI;
using ddNet.Logic.PXW.Controller;
using ddNet.Logic.PXW.Messages.Signals;
using ddNet.Logic.PXW.Model;
using Promises;
using System;

namespace Assets.Scripts.Commands.Displays {
    public class InteractionPlacePieceCommand : ICommand {

        private Guid playerId;
        private int pieceIndex;
        private bool moveTimepiece;

        public InteractionPlacePieceCommand(Guid playerId, int pieceIndex, bool moveTimepiece) {
            this.playerId = playerId;
            this.pieceIndex = pieceIndex;
            this.moveTimepiece = moveTimepiece;
        }

        public Promise<Exception> Execute() {
            var deferred = new Deferred<Exception>();

            GameData<PXWGame, PXWPlayer, PXWStatistics> game = GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData();
            if (game == null) {
                deferred.Resolve();
                return deferred.Promise();
            }

            try {
                MainGameScreenManager.Instance.InteractionPlacePiece(this.playerId, this.pieceIndex, this.moveTimepiece)
                    .Done(() => {
                        // && binds tighter than ||, so the AI acts for an AI player of a local
                        // game, or for a local player when AlwaysAI is set.
                        if (game.IsLocal && game.AiPlayers.Contains(this.playerId) || AIHolder<IAIObject<IpxwAI>, IpxwAI>.Instance.AlwaysAI && game.LocalPlayers.Contains(this.playerId)) {
                            // Player one uses AI slot 0; any other id uses slot 1.
                            int aiPlayerIndex = this.playerId == game.Data.PlayerOneID ? 0 : 1;

                            // While the screen is reloading, the AI does not act. Every branch
                            // here resolves, so the command does not stay pending once the display
                            // is done.
                            if (MainGameScreenManager.Instance.Reloading == false) {
                                AIHolder<IAIObject<IpxwAI>, IpxwAI>.Instance.SelectedAI(aiPlayerIndex).AI.DoPlacePiece(game.Data, game.Data.Players[playerId], MessageManager.Instance);
                                deferred.Resolve();
                            }
                            else {
                                deferred.Resolve();
                            }
                        }
                        else {
                            deferred.Resolve();
                        }
                    });
            }
            catch (Exception error) {
                deferred.Reject(error);
            }

            return deferred.Promise();
        }
    }
}
