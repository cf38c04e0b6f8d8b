/*
 * Moves from the menu to a freshly started match and hands control to game logic. Execute swaps
 * the theme for game music, removes the loading blocker and plays a loading transition. In that
 * transition's callback it hides the menu, shows and initialises the game screen, then chains the
 * start transition, board animation and player intro overlay. Only after the intro does it check
 * which player moves and set the first turn deadline, so the turn timer does not run during the
 * animations.
 */
using System;
using Promises;
using Assets.Scripts.GameScreen;
using ddNet.Logic.PXW.Controller;
using ddNet.Logic.PXW.MatchMaking;
using ddNet.Logic.PXW.Model;

namespace Assets.Scripts.Commands.Displays
{
    public class DisplayReadyToPlayCommand : ICommand
    {
        private Guid gameId;

        public DisplayReadyToPlayCommand(Guid gameid)
        {
            gameId = gameid;
        }

        public Promise<Exception> Execute()
        {

            var p = new Deferred<Exception>();

            try
            {
                SoundManager.Instance.Stop("Theme");
                SoundManager.Instance.StartPlayingGameMusic();

                LoadingBlockerManager.Instance.HideBlock();
                // Everything below runs in this transition's callback, so the menu stays visible
                // until the transition reaches that point.
                zfTransitionQueueManager.Instance.Play("ToLoadingScreen", () =>
                {
                    MenuScreenManagerBase<PXWGame, PXWPlayer, PXWStatistics>.Instance.gameObject.SetActive(false);

                    MainGameScreenManager.Instance.gameObject.SetActive(true);
                    MainGameScreenManager.Instance.InitGameScreen(false, false, gameId).Done(() =>
                    {
                        zfTransitionQueueManager.Instance.Play("PlayStart", () =>
                        {
                            // The game data is looked up only now, after the screen has been
                            // initialised for this game id.
                            var game = GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.Games[gameId].Data;
                            MainGameScreenManager.Instance.DoPatchAnimation().Done(() => {
                                GameOverlaysManager.Instance.DoStartAnimation(game.Players[game.PlayerOneID].Name, game.Players[game.PlayerTwoID].Name, game.Players[game.PlayerOneID].ImageUrl, game.Players[game.PlayerTwoID].ImageUrl).Done(() =>
                                {
                                    GameLogicController.CheckPlayerChange(GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.Games[gameId].Data, MessageManager.Instance);
                                    // The deadline counts from the end of the intro, so for
                                    // example a server time of 100 and TimeForTurn of 30 give a
                                    // due time of 130.
                                    GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.Games[gameId].Data.MetaGameInfos.NextTurnDueTime = ServerTimeHolder.Instance.Time + GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.Games[gameId].Data.MetaGameInfos.TimeForTurn;
                                    p.Resolve();
                                });
                            });
                        });
                    });
                });
            }
            catch (Exception e)
            {
                p.Reject(e);
            }

            return p.Promise();
        }
    }
}
