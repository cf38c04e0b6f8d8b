// Stand-in for Unity's IDragHandler: a component implementing it receives each pointer move while its object is dragged.
namespace UnityEngine.EventSystems
{
    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }
}
