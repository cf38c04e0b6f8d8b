using ddNet.Logic.Base.ddNetMessaging;
using ddNet.Logic.PXW.Model;
using UnityEngine;

namespace Assets.Scripts.GameScreen
{
    /// <summary>
    /// Plays a recorded game back: walks the recorded actions of its turn steps in order.
    /// </summary>
    public class ReplayManager : zfMonoBehaviourSingleton<ReplayManager>
    {
        [SerializeField]
        private zfUGUITweener controls;

        /// <summary>While true, each shown action queues the next one.</summary>
        public bool Playing;
        public int TurnStepIndex;
        public int ActionIndex;

        public void ToggleControls(bool shown)
        {
            controls.StartTransition(shown ? "Enter" : "Exit");
        }

        public void Pause()
        {
            Playing = false;
        }

        /// <summary>The action at TurnStepIndex and ActionIndex, moving both on; null once all are shown.</summary>
        public ddNetMessageBase NextAction(PXWGame game)
        {
            while (game.TurnSteps != null && TurnStepIndex < game.TurnSteps.Count)
            {
                var actions = game.TurnSteps[TurnStepIndex].Actions;
                if (actions != null && ActionIndex < actions.Count)
                {
                    return actions[ActionIndex++];
                }
                TurnStepIndex++;
                ActionIndex = 0;
            }
            return null;
        }
    }
}
