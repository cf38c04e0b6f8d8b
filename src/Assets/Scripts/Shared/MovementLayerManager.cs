namespace Assets.Scripts.Shared
{
    /// <summary>
    /// The layer above the screens that objects in flight (moving buttons) are parented to.
    /// </summary>
    public class MovementLayerManager : zfMonoBehaviourSingleton<MovementLayerManager>
    {
    }
}
