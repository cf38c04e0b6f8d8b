/// <summary>
/// Base of the game's downloadable-content manager (board skins); the scene's one is reached
/// through Instance.
/// </summary>
public class DLCManagerBase : zfMonoBehaviourSingleton<DLCManagerBase>
{
}
