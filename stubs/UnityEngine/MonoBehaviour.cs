// Stand-in for Unity's MonoBehaviour: a script component whose Awake/OnEnable/Start/Update/OnDisable the host calls
// (found by name, as Unity does) and which runs coroutines over frames.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool enableCalled;
        internal bool started;

        /// <summary>Runs the routine at once up to its first yield; the host's frames resume it.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            Host.coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }
    }
}
