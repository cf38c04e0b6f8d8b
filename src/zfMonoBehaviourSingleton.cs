using UnityEngine;

/// <summary>
/// Base of the scene's single managers: the instance registers itself in Awake and is then reached
/// through Instance (or its short form _).
/// </summary>
public class zfMonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T Instance { get; private set; }

    public static T _
    {
        get { return Instance; }
    }

    protected virtual void Awake()
    {
        Instance = this as T;
    }

    protected virtual void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }
}
