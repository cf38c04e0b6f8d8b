using System;
using Promises;
using Assets.Scripts.GameScreen;

namespace Assets.Scripts.Commands.Displays
{
    /// <summary>
    /// Shows the 7x7 bonus going to the first player who covered a 7x7 square.
    /// </summary>
    public class DisplayEarned7x7BonusCommand : ICommand
    {
        private Guid playerId;

        public DisplayEarned7x7BonusCommand(Guid playerId)
        {
            this.playerId = playerId;
        }

        public Promise<Exception> Execute()
        {
            var p = new Deferred<Exception>();

            try
            {
                MainGameScreenManager.Instance.DisplayEarned7x7Bonus(playerId).Done(p.Resolve);
            }
            catch (Exception e)
            {
                p.Reject(e);
            }

            return p.Promise();
        }
    }
}
