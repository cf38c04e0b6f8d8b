/*
 * Wraps the game screen's button-expense display as a command: Execute starts the display for the
 * stored player and amount, and returns a promise that the display's own completion resolves.
 */
using System;
using Promises;
using Assets.Scripts.GameScreen;

namespace Assets.Scripts.Commands.Displays
{
    /// <summary>
    /// Shows the buttons a player pays for a piece.
    /// </summary>
    public class DisplayButtonExpenseCommand : ICommand
    {
        private Guid playerId;
        private int amount;

        public DisplayButtonExpenseCommand(Guid playerId, int amount)
        {
            this.playerId = playerId;
            this.amount = amount;
        }

        public Promise<Exception> Execute()
        {
            var p = new Deferred<Exception>();

            try
            {
                MainGameScreenManager.Instance.DisplayButtonExpense(playerId, amount).Done(p.Resolve);
            }
            catch (Exception e)
            {
                // Only a throw during the synchronous call lands here, so it rejects the returned
                // promise instead of escaping Execute.
                p.Reject(e);
            }

            return p.Promise();
        }
    }
}
