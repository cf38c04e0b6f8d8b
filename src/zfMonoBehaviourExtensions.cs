using UnityEngine;

/// <summary>
/// Lets any behaviour reach a scene singleton as this.zfInstantReference&lt;T&gt;().
/// </summary>
public static class zfMonoBehaviourExtensions
{
    public static T zfInstantReference<T>(this MonoBehaviour self) where T : MonoBehaviour
    {
        return zfMonoBehaviourSingleton<T>.Instance;
    }
}
