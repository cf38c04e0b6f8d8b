/*
 * Asks the main game screen to show a player moving to a destination and wraps that as a command
 * whose promise resolves when the screen's display completes, or rejects if starting the display
 * throws.
 */
using System;
using Promises;
using Assets.Scripts.GameScreen;

namespace Assets.Scripts.Commands.Displays
{
    public class DisplayPlayerMovedCommand : ICommand
    {
        private Guid playerId;
        private int destination;

        public DisplayPlayerMovedCommand(Guid playerId, int destination)
        {
            this.playerId = playerId;
            this.destination = destination;
        }

        public Promise<Exception> Execute()
        {
            var p = new Deferred<Exception>();

            try
            {
                MainGameScreenManager.Instance.DisplayPlayerMoved(playerId,destination).Done(p.Resolve);
            }
            catch (Exception e)
            {
                p.Reject(e);
            }

            return p.Promise();
        }
    }
}
