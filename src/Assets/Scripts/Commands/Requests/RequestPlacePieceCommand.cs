/*
 * Builds a piece placement request and runs it. Online games send it to the server hub, local
 * games skip the server, and in both cases the placement is displayed right away.
 */
using System;
using Assets.Scripts.Commands;
using ddNet.BaseLogic.ddNetMessaging.Signals;
using ddNet.BaseLogic.ddNetMessaging.Signals.Games;
using ddNet.Logic.PXW.Messages.Signals;
using ddNet.Logic.PXW.Model;

namespace Assets.Scripts.Commands.Requests
{
    public class RequestPlacePieceCommand : ICommand
    {
        private PlacePieceSignal signal;

        public RequestPlacePieceCommand(Guid playerId, int pieceId, int orientation, bool flipped, Coordinate startCoordinate)
        {
            // The game id is read when the command is built, while Execute checks the current game
            // id again when it runs.
            signal = new PlacePieceSignal {GameId = GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.CurrentGameGuid};
            signal.PlayerId = playerId;
            signal.PieceId = pieceId;
            signal.Orientation = orientation;
            signal.Flipped = flipped;
            signal.Coordinate = startCoordinate;
        }

        #region ICommand Members

        public Promises.Promise<Exception> Execute()
        {
            var def = new Promises.Deferred<Exception>();
            try
            {
                // With no current game there is nothing to send or show.
                if (GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.CurrentGameGuid == Guid.Empty)
                {
                    def.Resolve();
                    return def.Promise();
                }
                if (!GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData().IsLocal)
                {
                    // The promise follows the server reply: Done resolves it, and Fail rejects it
                    // with a fixed message and drops the server's error value.
                    MessageManager.GameHub.PlacePiece(signal)
                        .Done((err) =>
                        {
                            def.Resolve();
                        })
                        .Fail((err) =>
                        {
                            def.Reject(new Exception("PlacePiece refused by the server"));
                        });
                }
                else
                {
                    def.Resolve();
                }
                // Runs right after the request is sent, without waiting for the reply, so the
                // piece is shown even if the server later refuses it.
                MessageManager.Instance.DisplayPlacePiece(signal.PlayerId, signal.PieceId, signal.Orientation, signal.Flipped, signal.Coordinate, true);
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
