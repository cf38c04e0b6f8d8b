using System;
using Promises;
using Assets.Scripts.GameScreen;

namespace Assets.Scripts.Commands.Displays
{
    /// <summary>
    /// Shows the end of the game: both boards and the end screen with the winner and the scores.
    /// </summary>
    public class DisplayEndGameCommand : ICommand
    {
        private Guid winnerId;
        private bool regularWin;
        private bool surrender;

        public DisplayEndGameCommand(Guid winnerId, bool regularWin, bool surrender)
        {
            this.winnerId = winnerId;
            this.regularWin = regularWin;
            this.surrender = surrender;
        }

        public Promise<Exception> Execute()
        {
            var p = new Deferred<Exception>();

            try
            {
                MainGameScreenManager.Instance.DisplayEndGame(winnerId, regularWin, surrender).Done(p.Resolve);
            }
            catch (Exception e)
            {
                p.Reject(e);
            }

            return p.Promise();
        }
    }
}
