// Stand-in for Unity's IPointerClickHandler: a component implementing it receives pointer clicks on its object.
namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
