// Stand-in for Unity's RectTransform. Every stand-in game object carries one as its transform, so UI code finds it;
// the anchored position is the local x/y position.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
    }
}
