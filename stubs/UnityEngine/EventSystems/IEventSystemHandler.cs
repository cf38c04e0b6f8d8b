// Stand-in for Unity's IEventSystemHandler: base of the event-system handler interfaces.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }
}
