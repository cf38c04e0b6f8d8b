// Stand-in for Unity's Texture: an image held by name only.
namespace UnityEngine
{
    public class Texture : Object
    {
    }
}
