using System;
using Promises;
using Assets.Scripts.GameScreen;

namespace Assets.Scripts.Commands.Displays
{
    /// <summary>
    /// Shows buttons a player earns; an income index of -1 means buttons not paid from a timeline income space.
    /// </summary>
    public class DisplayButtonIncomeCommand : ICommand
    {
        private Guid playerId;
        private int amount;
        private int buttonIncomeIndex;

        public DisplayButtonIncomeCommand(Guid playerId, int amount, int buttonIncomeIndex)
        {
            this.playerId = playerId;
            this.amount = amount;
            this.buttonIncomeIndex = buttonIncomeIndex;
        }

        public Promise<Exception> Execute()
        {
            var p = new Deferred<Exception>();

            try
            {
                MainGameScreenManager.Instance.DisplayButtonIncome(playerId, amount, buttonIncomeIndex).Done(p.Resolve);
            }
            catch (Exception e)
            {
                p.Reject(e);
            }

            return p.Promise();
        }
    }
}
