/*
 * Starts playback of a recorded game from replay data. Execute switches to game music, then,
 * inside the start transition, builds a new game from the recorded players, pieces, skins and turn
 * steps and registers it as the current game. It then initialises the screen, plays the board and
 * intro animations, resets the replay manager to the first action of the first turn step and
 * advances it once to begin playback.
 */
using System;
using ddNet.BaseLogic.BaseModel;
using ddNet.Logic.PXW.Controller;
using ddNet.Logic.PXW.MatchMaking;
using ddNet.Logic.PXW.Model;
using Promises;
using Assets.Scripts.GameScreen;

namespace Assets.Scripts.Commands.Displays
{
    public class DisplayReplayGameCommand : ICommand
    {
        private GameReplayData data;

        public DisplayReplayGameCommand(GameReplayData data)
        {
            this.data = data;
        }

        public Promise<Exception> Execute()
        {
            // The music changes before the try block, so it has already switched even when setup
            // later fails.
            SoundManager.Instance.Stop("Theme");
            SoundManager.Instance.StartPlayingGameMusic();

            var p = new Deferred<Exception>();

            try
            {
                zfTransitionQueueManager.Instance.Play("PlayStart", () =>
                {
                    // Player one is always the first id in PlayerOrder and player two the second,
                    // so the order needs at least two entries.
                    var p1 = data.PlayerDict[data.PlayerOrder[0]];
                    var p2 = data.PlayerDict[data.PlayerOrder[1]];

                    // A fresh game state replaces any stored game with this id; its turn steps and
                    // pieces are then overwritten from the recording.
                    GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.Games[data.GameId] = new GameData<PXWGame, PXWPlayer, PXWStatistics>
                    {
                        Data = GameLogicController.CreateNewGame(GameType.Reloaded, p1.Name, p2.Name, data.PlayerOrder[0], data.PlayerOrder[1], data.GameId, 30),
                        IsLocal = true,
                        AiPlayers = new System.Collections.Generic.List<Guid>(),
                        LocalPlayers = new System.Collections.Generic.List<Guid>()
                    };

                    // Only the first player in the order is registered as local, and no AI players
                    // are registered.
                    GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.Games[data.GameId].LocalPlayers.Add(data.PlayerOrder[0]);
                    GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.CurrentGameGuid = data.GameId;

                    var game = GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.Games[data.GameId].Data;
                    var adddata = (PXWAdditionalGameData)data.AdditionalGameData;

                    game.PiecesLeft = adddata.Pieces;
                    game.Players[game.PlayerOneID].ImageUrl = p1.ProfilePic;
                    game.Players[game.PlayerTwoID].ImageUrl = p2.ProfilePic;

                    string p1skin, p2skin;

                    // TryGetValue leaves the skin null when a player has no entry, which the
                    // checks below turn into the default skin.
                    adddata.SelectedSkins.TryGetValue(game.PlayerOneID, out p1skin);
                    adddata.SelectedSkins.TryGetValue(game.PlayerTwoID, out p2skin);

                    if (string.IsNullOrEmpty(p1skin))
                    {
                        p1skin = "com.ixmetia.pxw.default";
                    }

                    if (string.IsNullOrEmpty(p2skin))
                    {
                        p2skin = "com.ixmetia.pxw.default";
                    }

                    ((PXWDLCManager)DLCManagerBase.Instance).SetSkins(p1skin, p2skin,true);

                    // The recorded turn steps are what the replay manager steps through.
                    game.TurnSteps = data.TurnSteps;

                    MainGameScreenManager.Instance.Reloading = true;

                    MenuScreenManagerBase<PXWGame, PXWPlayer, PXWStatistics>.Instance.gameObject.SetActive(false);

                    MainGameScreenManager.Instance.gameObject.SetActive(true);
                    MainGameScreenManager.Instance.InitGameScreen(true, false,game.Id).Done(() =>
                    {
                        MainGameScreenManager.Instance.DoPatchAnimation().Done(() =>
                        {
                            GameOverlaysManager.Instance.DoStartAnimation(game.Players[game.PlayerOneID].Name, game.Players[game.PlayerTwoID].Name, game.Players[game.PlayerOneID].ImageUrl, game.Players[game.PlayerTwoID].ImageUrl).Done(() => {
                                ddNet.Logic.PXW.Controller.GameLogicController.CheckPlayerChange(game, MessageManager.Instance);
                                // Playback starts at action 0 of turn step 0 with the replay
                                // controls shown.
                                ReplayManager.Instance.Playing = true;
                                ReplayManager.Instance.ActionIndex = 0;
                                ReplayManager.Instance.TurnStepIndex = 0;
                                ReplayManager.Instance.ToggleControls(true);
                                // This single advance starts playback after the intro animation,
                                // and the command then resolves.
                                MessageManager.Instance.InteractionAdvanceReplay();
                                p.Resolve();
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
