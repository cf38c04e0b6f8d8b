using System;
using Promises;
using Assets.Scripts.GameScreen;
using ddNet.Logic.PXW.Model;

namespace Assets.Scripts.Commands.Displays
{
    /// <summary>
    /// Hands the replay's next recorded action to LPManager, as a pushed message would come. While the replay plays,
    /// the next step is queued behind the displays this action queued; at the end the replay stops.
    /// </summary>
    public class InteractionAdvanceReplayCommand : ICommand
    {
        public Promise<Exception> Execute()
        {
            var p = new Deferred<Exception>();

            try
            {
                var game = GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData();
                var action = game == null ? null : ReplayManager.Instance.NextAction(game.Data);
                if (action == null)
                {
                    ReplayManager.Instance.Pause();
                }
                else
                {
                    LPManager.Instance.HandleMessage(action, true);
                    if (ReplayManager.Instance.Playing)
                    {
                        MessageManager.Instance.InteractionAdvanceReplay();
                    }
                }
                p.Resolve();
            }
            catch (Exception e)
            {
                p.Reject(e);
            }

            return p.Promise();
        }
    }
}
