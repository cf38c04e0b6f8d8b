using System;
using System.Collections;
using ddNet.BaseLogic.BaseModel;
using UnityEngine;

/// <summary>
/// The intro: shows the product logo while the player's identity and options load; then
/// OnLoadComplete lets Continue hand over to the menu. A click before that shortens the wait.
/// </summary>
public abstract class IntroManagerBase<TGame, TPlayer, TStatistics> : MonoBehaviour
    where TGame : IBaseGame<TGame, TPlayer, TStatistics>
{
    public GameObject MenuMask;
    public CanvasGroup ProductLogo;
    public float TransitionTime = 1f;

    /// <summary>Seconds the logo shows at least, unless skipped.</summary>
    public float MinimumShowTime = 2f;

    /// <summary>Run after the intro instead of opening the menu, when set.</summary>
    public Action AfterStartAction;

    public float logoalpha = 1f;

    protected bool acceptcontinue;
    private bool skipped;

    protected virtual void Start()
    {
        StartCoroutine(Load());
    }

    private IEnumerator Load()
    {
        bool identityLoaded = false;
        zfMonoBehaviourSingleton<ddNetIdentityManager>.Instance.RegisterOrLogin().Done(() => identityLoaded = true);
        OptionsManager.Instance.Init();
        float shown = 0f;
        while (!identityLoaded || (shown < MinimumShowTime && !skipped))
        {
            shown += Time.deltaTime;
            yield return null;
        }
        OnLoadComplete();
    }

    protected virtual void OnLoadComplete()
    {
        acceptcontinue = true;
    }

    /// <summary>Ends the logo's wait early.</summary>
    protected void Skipped()
    {
        skipped = true;
    }
}
