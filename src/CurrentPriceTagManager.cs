/*
 * Shows a tag with a button cost and a time cost, resolving a promise once its Enter transition
 * ends. Either figure can be pulsed through its own animator.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrentPriceTagManager : zfMonoBehaviourSingleton<CurrentPriceTagManager>
{
    public Animator ButtonAnimator;
    public Animator TimeAnimator;
    public Text ButtonText;
    public Text TimeText;
    private zfUGUITweener tweener;

    protected override void Awake()
    {
        tweener = GetComponent<zfUGUITweener>();
        base.Awake();
    }

    public Promises.Promise Enter(int buttons, int time)
    {
        Promises.Deferred def = new Promises.Deferred();
        TimeText.text = time.ToString();
        ButtonText.text = buttons.ToString();
        tweener.StartTransition("Enter", () =>
        {
            def.Resolve();
        });
        return def.Promise();
    }

    public void AnimateButtons()
    {
        // AnimateButtons and AnimateTime each start one animator and stop the other, so only one
        // figure pulses at a time.
        ButtonAnimator.SetTrigger("Start");
        TimeAnimator.SetTrigger("Stop");
    }

    public void AnimateTime()
    {
        ButtonAnimator.SetTrigger("Stop");
        TimeAnimator.SetTrigger("Start");
    }

    public void StopAnimations()
    {
        ButtonAnimator.SetTrigger("Stop");
        TimeAnimator.SetTrigger("Stop");
    }

    public void Exit()
    {
        // Exit stops both animations before leaving and does not wait for the transition.
        StopAnimations();
        tweener.StartTransition("Exit");
    }
}
