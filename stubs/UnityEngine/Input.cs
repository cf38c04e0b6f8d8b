// Stand-in for Unity's Input: the pointer position, which the host sets (the setter is the host's addition).
namespace UnityEngine
{
    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
    }
}
