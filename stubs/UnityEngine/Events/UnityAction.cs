// Stand-in for Unity's UnityAction: a parameterless callback.
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
