// Stand-in for Unity's IEndDragHandler: a component implementing it is told when a drag of its object ends.
namespace UnityEngine.EventSystems
{
    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
