/*
 * Starts the tutorial as a local match against an AI and plays the opening animations. Execute
 * creates fresh ids and builds a TutorialGame named after the stored profile. It registers that
 * game as current, with a fixed piece list and fixed pictures, then swaps the menu for the game
 * screen. The promise resolves only at the end of the chain InitGameScreen, board entry
 * transition, PlayStart queue and patch animation. Exceptions thrown before that chain starts
 * reject it.
 */
using Assets.Scripts.AIBehaveRuntime;
using Assets.Scripts.GameScreen;
using ddNet.BaseLogic.BaseModel;
using ddNet.Logic.PXW.AI;
using ddNet.Logic.PXW.Controller;
using ddNet.Logic.PXW.Model;
using I2.Loc;
using Promises;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Commands.Displays {
    public class DisplayStartTutorialCommand : ICommand {

        public DisplayStartTutorialCommand() {

        }

        public Promise<Exception> Execute() {
            var deferred = new Deferred<Exception>();

            try {
                Guid gameid = Guid.NewGuid();

                Guid p1 = Guid.NewGuid();
                Guid aip = Guid.NewGuid();

                // An empty or unset ProfileName falls back to the localized Local Player text.
                string name = PlayerPrefs.GetString("ProfileName");
                if (name == string.Empty) {
                    name = ScriptLocalization.Get("Local Player");
                }

                // The opponent is named Hoo and is given AI_Medium below, matching the naming rule
                // in DisplayStartGameCommand. The turn time argument is a fixed 90000.
                GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.Games[gameid] = new GameData<PXWGame, PXWPlayer, PXWStatistics> {
                    Data = GameLogicController.CreateNewGame(GameType.TutorialGame, name, "Hoo", p1, aip, gameid, 90000),
                    IsLocal = true,
                    AiPlayers = new List<Guid>(),
                    LocalPlayers = new List<Guid>()
                };

                // Entry 1 is the AI slot for the second player, which is the index
                // InteractionPlacePieceCommand computes for any player who is not PlayerOneID.
                AIHolder<IAIObject<IpxwAI>, IpxwAI>.Instance.SelectedAIIndex[1] = 0;
                GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.Games[gameid].LocalPlayers.Add(p1);
                GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.Games[gameid].AiPlayers.Add(aip);
                // This fixed list replaces the pieces CreateNewGame set, so every tutorial run
                // offers the same pieces.
                GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.Games[gameid].Data.PiecesLeft = new List<Int32> {
                    5,
                    20, 18, 27, 4, 13, 28, 21, 24, 30,
                    1, 2, 3,
                    6, 7, 8, 9, 10, 11, 12, 14,
                    15, 16, 17, 19, 22, 23, 25, 26, 29,
                    31, 32, 33
                };

                GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.CurrentGameGuid = gameid;

                // Pictures are assigned through the ids stored in the created game: the AI
                // opponent first, then the profile picture for player one.
                GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.Games[gameid].Data.Players[GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.Games[gameid].Data.PlayerTwoID].ImageUrl = "AI_Medium";
                GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.Games[gameid].Data.Players[GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.Games[gameid].Data.PlayerOneID].ImageUrl = PlayerPrefs.GetString("ProfileImage", ddNetIdentityManager._.GamePrefix + "_STD");

                MenuScreenManagerBase<PXWGame, PXWPlayer, PXWStatistics>.Instance.gameObject.SetActive(false);
                MainGameScreenManager.Instance.gameObject.SetActive(true);
                // The menu is hidden before the game screen is shown and initialized for gameid.
                // Each animation step starts only when the previous one reports done.
                MainGameScreenManager.Instance.InitGameScreen(false, true, gameid).Done(() => {
                    MainGameScreenManager.Instance.PlayerBoardManagers[0].GetComponent<zfTransformTweener>().StartTransition("Enter", null, false);

                    zfTransitionQueueManager._.Play("PlayStart", () => {
                        MainGameScreenManager.Instance.DoPatchAnimation().Done(() => {
                            deferred.Resolve();
                        });
                    });
                });
            }
            catch (Exception e) {
                deferred.Reject(e);
            }

            return deferred.Promise();
        }
    }
}
