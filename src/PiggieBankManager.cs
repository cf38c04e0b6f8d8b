/*
 * Singleton that gives other scripts access to the Piggie3D tweener.
 */
using UnityEngine;

public class PiggieBankManager : zfMonoBehaviourSingleton<PiggieBankManager> 
{
    public zfTransformTweener Piggie3D;
}
