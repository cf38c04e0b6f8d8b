// Stand-in for Unity's Mesh: only its texture coordinates. uv gets and sets copies, as Unity's does.
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        private Vector2[] coordinates = new Vector2[0];

        public Vector2[] uv
        {
            get { return (Vector2[])coordinates.Clone(); }
            set { coordinates = (Vector2[])value.Clone(); }
        }
    }
}
