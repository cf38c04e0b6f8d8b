/*
 * Restores a saved game onto the game screen, either local or online. Execute registers the game
 * in the shared game holder, applies both players' skins and makes it the current game, then
 * branches. The local path rebuilds player lists and portraits and resumes at the pending
 * interaction. The online path rolls the game back to a previous state, replays the recorded
 * actions of one turn step with a delay between them and then unlocks the reload with the saved
 * turn due time. Both paths hide the menu and run the same screen setup chain before continuing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ddNet.BaseLogic.BaseModel;
using ddNet.Logic.Base.ddNetMessaging;
using ddNet.Logic.PXW.Controller;
using ddNet.Logic.PXW.MatchMaking;
using ddNet.Logic.PXW.Model;
using Promises;
using Assets.Scripts.GameScreen;
using UnityEngine;

namespace Assets.Scripts.Commands.Displays
{
    class DisplayReloadGameCommand : ICommand
    {
        private PXWGame game;
        private bool isLocal;

        public DisplayReloadGameCommand(PXWGame game, bool isLocal)
        {
            this.game = game;
            this.isLocal = isLocal;
        }

        public Promise<Exception> Execute()
        {
            var p = new Deferred<Exception>();

            try
            {
                // Any entry already stored under this id is replaced, and both player lists start
                // empty so the two reload paths can fill them.
                GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.Games[game.Id] = new GameData<PXWGame, PXWPlayer, PXWStatistics>
                {
                    Data = game,
                    IsLocal = isLocal,
                    AiPlayers = new List<Guid>(),
                    LocalPlayers = new List<Guid>()
                };

                // The local account's skin comes first and the first other player's skin second; a
                // missing key, a missing opponent or an invalid cast all throw.
                try
                {
                    ((PXWDLCManager)DLCManagerBase.Instance).SetSkins(((PXWAdditionalGameData)game.NetworkGameInfos.AdditionalGameData).SelectedSkins[AccountInformationHolder.Instance.Id],
    ((PXWAdditionalGameData)game.NetworkGameInfos.AdditionalGameData).SelectedSkins.First(pair => pair.Key != AccountInformationHolder.Instance.Id).Value,
    true);
                }
                catch(Exception)
                {
                    // On any failure both sides fall back to the skin stored in player
                    // preferences, or to the default when none is stored.
                    Debug.LogWarning("Reverting to base DLC because of error");
                    ((PXWDLCManager)DLCManagerBase.Instance).SetSkins(PlayerPrefs.GetString("iap_selectedskin", "com.ixmetia.pxw.default"), PlayerPrefs.GetString("iap_selectedskin", "com.ixmetia.pxw.default"),
                                                                  true);
                }

                GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.CurrentGameGuid = game.Id;

                if (!isLocal)
                {
                    ReloadOnlineGame(p);
                }
                else
                {
                    ReloadLocalGame(p);
                }
            }
            catch (Exception e)
            {
                p.Reject(e);
            }

            return p.Promise();
        }


        /// <summary>
        /// Rebuilds the player lists for a local game and resumes play. Both players start as
        /// local; names containing an opening parenthesis are treated as AI players and then
        /// removed from the local list, so each player ends in exactly one list.
        /// </summary>
        private void ReloadLocalGame(Deferred<Exception> def)
        {
            //Setup player profile urls.

            GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.Games[game.Id].LocalPlayers = new List<Guid>()
            {
                game.PlayerOneID,game.PlayerTwoID
            };

            GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.Games[game.Id].AiPlayers = new List<Guid>()
            { };

            foreach (var pair in game.Players)
            {
                // The name fragment checked next chooses the AI portrait, and a name matching none
                // of them keeps its existing image.
                if (pair.Value.Name.Contains("("))
                {
                    GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.Games[game.Id].AiPlayers.Add(pair.Key);
                    if (pair.Value.Name.Contains("Lula"))
                        pair.Value.ImageUrl = "AI_Easy";
                    else if (pair.Value.Name.Contains("Hoo"))
                        pair.Value.ImageUrl = "AI_Medium";
                    else if (pair.Value.Name.Contains("Ute"))
                        pair.Value.ImageUrl = "AI_Hard";
                }
                else if (pair.Value.Name != "Guest")
                {
                    // A named human gets the stored profile image, or the game's standard portrait
                    // when none is stored.
                    pair.Value.ImageUrl = PlayerPrefs.GetString("ProfileImage", ddNetIdentityManager.Instance.GamePrefix + "_STD");
                }
                else
                {
                    // The upper bound of the integer Random.Range is exclusive, so a guest gets
                    // one of portraits 0 to 10 at random.
                    pair.Value.ImageUrl = ddNetIdentityManager.Instance.GamePrefix + "_" + UnityEngine.Random.Range(0, 11);
                }
            }

            // The AI list is iterated while only the local list is modified, so removal during the
            // loop is allowed.
            foreach (var aiPlayer in GameHolder<PXWGame ,PXWPlayer , PXWStatistics>.Instance.Games[game.Id].AiPlayers)
            {
                GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.Games[game.Id].LocalPlayers.Remove(aiPlayer);
            }

            MenuScreenManagerBase<PXWGame, PXWPlayer, PXWStatistics>.Instance.gameObject.SetActive(false);

            MainGameScreenManager.Instance.gameObject.SetActive(true);
            MainGameScreenManager.Instance.InitGameScreen(true, false, game.Id).Done(() =>
            {
                zfTransitionQueueManager.Instance.Play("PlayStart", () =>
                {
                    MainGameScreenManager.Instance.DoPatchAnimation().Done(() =>
                    {
                        GameOverlaysManager.Instance.DoStartAnimation(game.Players[game.PlayerOneID].Name, game.Players[game.PlayerTwoID].Name,
                            game.Players[game.PlayerOneID].ImageUrl, game.Players[game.PlayerTwoID].ImageUrl).Done(() =>
                            {
                                MainGameScreenManager.Instance.Reloading = false;
                                // A PieceToPlace of -1 means no piece is pending, so play resumes
                                // with a plain turn display; otherwise the placement interaction
                                // is restarted for the current player.
                                if (game.PieceToPlace != -1)
                                {
                                    MessageManager.Instance.InteractionPlacePiece(game.CurrentPlayer, game.PieceToPlace, false);
                                }
                                else
                                {
                                    MessageManager.Instance.DisplayPlayerTurn(game.CurrentPlayer);
                                }
                                def.Resolve();
                            });
                    });
                });
            });
        }

        /// <summary>
        /// Restores an online game: only the signed-in account's player is added as local, then the
        /// game is rolled back and the chosen turn step is replayed after the intro animations.
        /// </summary>
        private void ReloadOnlineGame(Deferred<Exception> def)
        {
            foreach (var pair in game.Players)
            {
                if (pair.Key == AccountInformationHolder.Instance.Id) {//Add local guys to localplayers list since local game gets initialised above
                    GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.Games[game.Id].LocalPlayers.Add(pair.Key);
                }
            }

            // The due time is copied from its ticks before the rollback runs, and it is what
            // UnlockReload receives once the replay finishes.
            var time = new DateTime(game.MetaGameInfos.NextTurnDueTime.Ticks);

            // The returned flag decides which turn step is replayed after the intro.
            bool newturn = GameLogicController.SetGameToPreviousState(game);

            GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.Games[game.Id].Data = game;

            MainGameScreenManager.Instance.Reloading = true;

            MenuScreenManagerBase<PXWGame, PXWPlayer, PXWStatistics>.Instance.gameObject.SetActive(false);

            MainGameScreenManager.Instance.gameObject.SetActive(true);
            MainGameScreenManager.Instance.InitGameScreen(true, false, game.Id).Done(() =>
            {
                zfTransitionQueueManager.Instance.Play("PlayStart", () =>
                {
                    MainGameScreenManager.Instance.DoPatchAnimation().Done(() =>
                    {
                        GameOverlaysManager.Instance.DoStartAnimation(game.Players[game.PlayerOneID].Name, game.Players[game.PlayerTwoID].Name,
                            game.Players[game.PlayerOneID].ImageUrl, game.Players[game.PlayerTwoID].ImageUrl).Done(() =>
                            {
                                ddNet.Logic.PXW.Controller.GameLogicController.CheckPlayerChange(game, MessageManager.Instance);

                                // When the flag is set and at least two steps exist, the
                                // second-to-last step is replayed; otherwise the last one. With
                                // three steps, for example, indices 1 or 2.
                                if (newturn && game.TurnSteps.Count > 1)
                                {
                                    var turnstep = game.TurnSteps[game.TurnSteps.Count - 2];

                                    DoReplay(0, turnstep.Actions, () =>
                                    {
                                        MessageManager.Instance.UnlockReload(time);
                                    });

                                }
                                else {

                                    var turnstep = game.TurnSteps[game.TurnSteps.Count - 1];

                                    DoReplay(0, turnstep.Actions, () =>
                                    {
                                        MessageManager.Instance.UnlockReload(time);
                                    });

                                }

                                // The deferred resolves as soon as the replay starts; the delayed
                                // actions and UnlockReload run afterwards.
                                def.Resolve();
                            });
                    });
                });
            });
        }

        /// <summary>
        /// Replays messages recursively from index until the end of the list, then calls
        /// oncomplete. The first message runs at once and each later one 0.6 seconds after the
        /// previous, so three messages run at about 0, 0.6 and 1.2 seconds before oncomplete fires.
        /// An empty list calls oncomplete immediately.
        /// </summary>
        public void DoReplay(int index, List<ddNetMessageBase> messages, Action oncomplete)
        {

            if (index == messages.Count)
            {
                oncomplete();
                return;
            }
            else if (index == 0)
            {
                // Index 0 skips the delay so the first action appears straight after the intro.
                LPManager.Instance.HandleMessage(messages[index],true);
                DoReplay(++index, messages,oncomplete);
                return;
            }

            Run.After(0.6f, () => {
                LPManager.Instance.HandleMessage(messages[index],true);
                DoReplay(++index, messages,oncomplete);
                return;
            });
        }
    }
}
