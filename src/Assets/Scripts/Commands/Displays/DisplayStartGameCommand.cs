/*
 * Sets up a new match in the shared GameHolder and tells the message layer that this client is
 * ready to play it. Execute creates the game through GameLogicController and registers it under
 * the given id. It then fills the game's local and AI player lists and attaches skin data, taken
 * either from the supplied additional game data or built from the stored skin selection. Finally
 * it makes the game current, assigns each player's picture and calls RequestReadyToPlay. The
 * returned promise is settled before Execute returns: resolved after the ready request, or
 * rejected with any exception thrown on the way.
 */
using Assets.Scripts.AIBehaveRuntime;
using ddNet.BaseLogic.BaseModel;
using ddNet.Logic.PXW.AI;
using ddNet.Logic.PXW.Controller;
using ddNet.Logic.PXW.MatchMaking;
using ddNet.Logic.PXW.Messages.Signals;
using ddNet.Logic.PXW.Model;
using I2.Loc;
using Promises;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Commands.Displays {
    public class DisplayStartGameCommand : ICommand {
        private bool local;
        /// <summary>
        /// Players driven by the AI. In Execute each id here is moved out of the local list, and a
        /// non-empty list selects the AI picture rule for every player.
        /// </summary>
        private List<Guid> aiplayers = new List<Guid>();
        private TwoPlayerGameParameters tpgp;
        /// <summary>
        /// Players controlled on this device. Exactly two of them, with no AI players, selects the
        /// guest picture rule.
        /// </summary>
        private List<Guid> localPlayers = new List<Guid>();
        private Guid gameId;
        private GameType gameType;
        private int turntimeminutes;
        /// <summary>
        /// Null means no data was supplied, and Execute then builds default skin data itself.
        /// </summary>
        private PXWAdditionalGameData additionalGameData;


        /// <summary>
        /// The cast throws InvalidCastException here at construction if another IAdditionalGameData
        /// type is passed; null passes through unchanged.
        /// </summary>
        public DisplayStartGameCommand(bool local, GameType gameType, List<Guid> aiplayers, TwoPlayerGameParameters tpgp, List<Guid> localplayers, Guid gameid, int turntimeminutes, IAdditionalGameData additionalGameData) {
            this.local = local;
            this.aiplayers = aiplayers;
            this.tpgp = tpgp;
            this.localPlayers = localplayers;
            this.gameId = gameid;
            this.gameType = gameType;
            this.turntimeminutes = turntimeminutes;
            this.additionalGameData = (PXWAdditionalGameData) additionalGameData;
        }

        public Promise<Exception> Execute() {
            Deferred<Exception> deferred = new Deferred<Exception>();

            try {
                // The entry has to be registered first because every later step reads it back
                // through Games[gameId].
                GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.Games[gameId] = new GameData<PXWGame, PXWPlayer, PXWStatistics>() {
                    Data = GameLogicController.CreateNewGame(gameType, tpgp.Name1, tpgp.Name2, tpgp.Id1, tpgp.Id2, gameId, turntimeminutes),
                    IsLocal = local,
                    AiPlayers = new List<Guid>(),
                    LocalPlayers = new List<Guid>()
                };

                foreach (Guid playerId in localPlayers) {
                    GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.Games[gameId].LocalPlayers.Add(playerId);
                }

                // AI ids are applied after the local ones, so a player named in both lists ends up
                // only as AI. For example, localPlayers {A, B} and aiplayers {B} give LocalPlayers
                // {A} and AiPlayers {B}. List.Remove does nothing when the id is absent.
                foreach(Guid playerId in aiplayers) {
                    GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.Games[gameId].AiPlayers.Add(playerId);
                    GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.Games[gameId].LocalPlayers.Remove(playerId);
                }

                // Supplied data provides the remaining pieces and both skins. NetworkGameInfos is
                // created only if CreateNewGame left it null.
                if (additionalGameData != null) {
                    if (GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.Games[gameId].Data.NetworkGameInfos == null) {
                        GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.Games[gameId].Data.NetworkGameInfos = new NetworkGameInfos();
                    }

                    GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.Games[gameId].Data.NetworkGameInfos.AdditionalGameData = additionalGameData;
                    GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.Games[gameId].Data.PiecesLeft = additionalGameData.Pieces;

                    PXWDLCManager pxwDLC = (PXWDLCManager) DLCManagerBase.Instance;

                    // This account's skin is looked up by its own id, and the opponent's skin is
                    // the first entry with any other id. If the own key is missing or no other
                    // entry exists, the lookup throws and the promise is rejected.
                    string skin1 = additionalGameData.SelectedSkins[AccountInformationHolder.Instance.Id];
                    var item = additionalGameData.SelectedSkins.First<KeyValuePair<Guid, string>>(pair => pair.Key != AccountInformationHolder.Instance.Id);
                    pxwDLC.SetSkins(skin1, item.Value, true);
                }
                else {
                    if (GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.Games[gameId].Data.NetworkGameInfos == null) {
                        GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.Games[gameId].Data.NetworkGameInfos = new NetworkGameInfos();
                    }

                    // Without supplied data, fresh skin data is built and both players get the
                    // same skin stored in PlayerPrefs, or the built-in default when none is
                    // stored. PiecesLeft keeps whatever CreateNewGame set.
                    GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.Games[gameId].Data.NetworkGameInfos.AdditionalGameData = new PXWAdditionalGameData();

                    PXWAdditionalGameData pxwAdditionalGameData = (PXWAdditionalGameData) GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.Games[gameId].Data.NetworkGameInfos.AdditionalGameData;

                    pxwAdditionalGameData.ActiveSkin = PlayerPrefs.GetString("iap_selectedskin", "com.ixmetia.pxw.default");
                    pxwAdditionalGameData.SelectedSkins = new Dictionary<Guid, string>() {
                        { tpgp.Id1, PlayerPrefs.GetString("iap_selectedskin", "com.ixmetia.pxw.default") },
                        { tpgp.Id2, PlayerPrefs.GetString("iap_selectedskin", "com.ixmetia.pxw.default") },
                    };
                }

                // From here on, GetCurrentGameData, which other commands use, returns this game.
                GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.CurrentGameGuid = gameId;

                // Pictures follow one of three rules, checked in this order: any AI player
                // present, then exactly two local players, then a non-local game. A local game
                // with one local player and no AI keeps the pictures CreateNewGame gave.
                if (aiplayers.Count != 0) {
                    var values = GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.Games[gameId].Data.Players.Values;
                    
                    foreach (PXWPlayer player in values) {
                        if (aiplayers.Contains(player.Id)) {
                            // AI pictures are chosen by a substring of the player name, so a name
                            // containing Hoo maps to AI_Medium. An AI name that matches none gets
                            // the game prefix plus _STD.
                            if (player.Name.Contains("Lula")) {
                                player.ImageUrl = "AI_Easy";
                            }
                            else if (player.Name.Contains("Hoo")) {
                                player.ImageUrl = "AI_Medium";
                            }
                            else if (player.Name.Contains("Ute")) {
                                player.ImageUrl = "AI_Hard";
                            }
                            else {
                                player.ImageUrl = ddNetIdentityManager._.GamePrefix + "_STD";
                            }
                        }
                        else {
                            // Every non-AI player in this game gets the stored profile picture,
                            // falling back to the prefix plus _STD.
                            player.ImageUrl = PlayerPrefs.GetString("ProfileImage", ddNetIdentityManager._.GamePrefix + "_STD");
                        }
                    }
                }
                else if (localPlayers.Count == 2) {
                    foreach (PXWPlayer player in GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.Games[gameId].Data.Players.Values) {
                        // A player whose name equals the localized Guest text gets a random
                        // numbered picture. UnityEngine.Random.Range with int arguments excludes
                        // the upper bound, so the suffix is 0 to 10. Every other player gets the
                        // stored profile picture.
                        if (player.Name != ScriptLocalization.Get("Guest")) {
                            player.ImageUrl = PlayerPrefs.GetString("ProfileImage", ddNetIdentityManager._.GamePrefix + "_STD");
                        }
                        else {
                            player.ImageUrl = ddNetIdentityManager._.GamePrefix + "_" + UnityEngine.Random.Range(0, 11);
                        }
                    }
                }
                else if (!local) {
                    // Online pictures come from the match parameters. The indexer throws if either
                    // id is not a player key, which rejects the promise.
                    GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.Games[gameId].Data.Players[tpgp.Id1].ImageUrl = tpgp.Pic1;
                    GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.Games[gameId].Data.Players[tpgp.Id2].ImageUrl = tpgp.Pic2;
                }

                // Readiness for gameId is signalled only after all setup above has completed.
                MessageManager.Instance.RequestReadyToPlay(gameId);
                deferred.Resolve();
            }
            catch (Exception ex) {
                deferred.Reject(ex);
            }

            return deferred.Promise();
        }
    }
}
