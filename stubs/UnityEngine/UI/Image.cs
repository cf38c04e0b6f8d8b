// Stand-in for Unity UI's Image (colour only).
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
    }
}
