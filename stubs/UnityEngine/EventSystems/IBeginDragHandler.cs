// Stand-in for Unity's IBeginDragHandler: a component implementing it is told when a drag of its object begins.
namespace UnityEngine.EventSystems
{
    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }
}
