/*
 * Shows whose turn it is and, for computer-controlled players, starts the AI's move. Execute loads
 * the current player's profile image, plays the turn overlay animation, then lets the main game
 * screen display the turn; each step starts only after the previous one completes. Only then does
 * it decide whether an AI must act, so the AI never moves before the turn is visibly announced.
 */
using System;
using ddNet.Logic.PXW.AI;
using ddNet.Logic.PXW.Controller;
using ddNet.Logic.PXW.MatchMaking;
using ddNet.Logic.PXW.Model;
using Promises;
using Assets.Scripts.GameScreen;
using Assets.Scripts.AIBehaveRuntime;
using UnityEngine;

namespace Assets.Scripts.Commands.Displays
{
    public class DisplayPlayerTurnCommand : ICommand
    {
        private Guid CurrentPlayer;

        public DisplayPlayerTurnCommand(Guid currentPlayer)
        {
            CurrentPlayer = currentPlayer;
        }

        public Promise<Exception> Execute()
        {
            var p = new Deferred<Exception>();

            try
            {
                var game = GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData();

                // With no current game there is nothing to show, so the command completes at once
                // rather than failing.
                if (game == null)
                {
                    p.Resolve();
                    return p.Promise();
                }

                ProfileManagerBase.GetProfileImage(game.Data.Players[CurrentPlayer].ImageUrl).Done(texture =>
                {
                    GameOverlaysManager.Instance.DoTurnAnimation(game.Data.Players[CurrentPlayer].Name, texture).Done(() =>
                    {
                        MainGameScreenManager.Instance.DisplayPlayerTurn(CurrentPlayer).Done(() =>
                        {
                            // An AI moves when the game is local and this player is an AI, or when
                            // the AI is forced on for every local player.
                            if ((game.IsLocal && (game.AiPlayers.Contains(CurrentPlayer)) || ((AIHolder<IAIObject<IpxwAI>, IpxwAI>.Instance.AlwaysAI && game.LocalPlayers.Contains(CurrentPlayer)))))
                            {
                                // While the screen is reloading, no AI move is started and the
                                // command just resolves.
                                if (!MainGameScreenManager.Instance.Reloading) {
                                    // Player one uses AI slot 0; any other player uses slot 1.
                                    var i = CurrentPlayer == game.Data.PlayerOneID ? 0 : 1;
                                    var ai = AIHolder<IAIObject<IpxwAI>, IpxwAI>.Instance.SelectedAI(i);
                                    ai.AI.DoPlayerTurn(game.Data,game.Data.Players[CurrentPlayer], MessageManager.Instance);
                                    p.Resolve();
                                    return;
                                }
                            }
                        
                            p.Resolve();
                        });
                    });
                });
            }
            catch (Exception e) {
                p.Reject(e);
            }
            return p.Promise();
        }
    }
}
