// Stand-in for Unity's PointerEventData: the objects under the pointer (what the raycast hit, what it entered).
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public RaycastResult pointerCurrentRaycast { get; set; }
        public GameObject pointerEnter { get; set; }
    }
}
