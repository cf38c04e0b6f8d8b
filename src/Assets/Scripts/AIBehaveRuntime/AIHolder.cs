using System.Collections.Generic;
using ddNet.Logic.PXW.AI;

namespace Assets.Scripts.AIBehaveRuntime
{
    /// <summary>
    /// The computer opponents (easy, medium, hard) and which one plays each seat (0 = player one).
    /// With AlwaysAI every local player is moved by its seat's AI.
    /// </summary>
    public class AIHolder<TAIObject, TAI> : zfMonoBehaviourSingleton<AIHolder<TAIObject, TAI>> where TAIObject : IAIObject<TAI>
    {
        public bool AlwaysAI;

        /// <summary>Index into AIs of the opponent chosen for each seat.</summary>
        public int[] SelectedAIIndex = new int[2];

        public List<TAIObject> AIs = new List<TAIObject>();

        protected override void Awake()
        {
            base.Awake();
            AIs.Clear();
            foreach (object ai in new object[] { new PXWEasyAI(), new PXWMediumAI(), new PXWHardAI() })
            {
                AIs.Add((TAIObject)ai);
            }
        }

        public TAIObject SelectedAI(int seatIndex)
        {
            return AIs[SelectedAIIndex[seatIndex]];
        }
    }
}
