// Stand-in for Unity's TransparencySortMode.
namespace UnityEngine
{
    public enum TransparencySortMode
    {
        Perspective
    }
}
