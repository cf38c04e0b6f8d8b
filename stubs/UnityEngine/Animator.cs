// Stand-in for Unity's Animator: records the triggers set (in order), the bools and the speed; nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        /// <summary>Host's addition: the triggers set so far, oldest first.</summary>
        public readonly List<string> TriggersSet = new List<string>();

        public float speed { get; set; } = 1f;

        public void SetTrigger(string name)
        {
            TriggersSet.Add(name);
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            return bools.TryGetValue(name, out value) && value;
        }
    }
}
