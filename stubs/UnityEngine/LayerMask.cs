// Stand-in for Unity's LayerMask: Unity's built-in layer names keep their numbers; other names get the user layers
// 8, 9, ... in the order they are first asked for.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly List<string> layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        public static int NameToLayer(string layerName)
        {
            int index = layers.IndexOf(layerName);
            if (index < 0 && layers.Count < 32)
            {
                layers.Add(layerName);
                index = layers.Count - 1;
            }
            return index;
        }
    }
}
