/*
 * Fills and shows the end-of-game panel. Init reads the open game from GameHolder, writes the
 * winner line and one score line for each player, switches the top panel to its ended state and
 * plays the Enter transition. MenuClicked plays Exit and hands control back to the main game
 * screen. Init expects a game to be open, because it reads Data from GetCurrentGameData without a
 * null check.
 */
using System;
using ddNet.Logic.PXW.Controller;
using ddNet.Logic.PXW.Model;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.GameScreen
{
    /// <summary>
    /// The end of a game: who won and how, and both players' scores as the rules count them with the chosen scoring.
    /// </summary>
    public class EndGameScreenManager : zfMonoBehaviourSingleton<EndGameScreenManager>
    {
        [SerializeField]
        private zfUGUITweener tweener;
        [SerializeField]
        private Text winnerText;
        [SerializeField]
        private Text playerOneScore;
        [SerializeField]
        private Text playerTwoScore;

        public void Init(Guid winnerId, bool regularWin, bool surrender)
        {
            var game = GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData().Data;
            // positive is true only when the classic score setting is off, and the same value goes
            // to GameLogicController.Score for both players.
            bool positive = !((PXWOptionsManager)OptionsManager.Instance).ClassicScoreSetting;
            // Surrender wins over regularWin, so surrender gives the surrender text whatever
            // regularWin is. Otherwise a false regularWin means the other player's time ran out.
            // The English phrase chosen here is used as the localization key.
            string how = surrender ? "won, the other player surrendered" : regularWin ? "won" : "won, the other player's time ran out";
            winnerText.text = game.Players[winnerId].Name + " " + ScriptLocalization.Get(how);
            playerOneScore.text = ScoreLine(game, game.PlayerOneID, positive);
            playerTwoScore.text = ScoreLine(game, game.PlayerTwoID, positive);
            TopPanelManager.Instance.ChangeState(TopPanelManager.GameState.GameEnded);
            tweener.StartTransition("Enter");
        }

        private static string ScoreLine(PXWGame game, Guid playerId, bool positive)
        {
            var player = game.Players[playerId];
            // Only the player whose id Bonus7x7 holds gets the bonus. For example, if it holds
            // player one's id, player one's line shows GameLogicController.BonusPoints and player
            // two's line shows 0.
            int bonus = game.Bonus7x7 == playerId ? GameLogicController.BonusPoints : 0;
            return player.Name + ": " + GameLogicController.Score(game, playerId, positive) + " (" + player.Buttons + " buttons, "
                + BoardController.EmptyFields(player.Board) + " empty fields, " + bonus + " bonus)";
        }

        /// <summary>The end screen's button: it closes and the game screen returns to the main menu.</summary>
        public void MenuClicked()
        {
            tweener.StartTransition("Exit");
            MainGameScreenManager.Instance.ToMainMenuClicked();
        }
    }
}
