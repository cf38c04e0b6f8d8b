using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves a UI element between named states (position, scale and, with a CanvasGroup, alpha) over
/// frame time. A name without a state only takes the time, so the flow that waits on it goes on.
/// </summary>
public class zfUGUITweener : MonoBehaviour
{
    [Serializable]
    public class Transition
    {
        public string Name;
        public Vector3 LocalPosition;
        public Vector3 LocalScale = Vector3.one;
        public float Alpha = 1f;
        public float Duration = 0.3f;
    }

    public List<Transition> Transitions = new List<Transition>();

    /// <summary>Time taken by a transition that has no state here.</summary>
    public float Duration = 0.3f;

    public string CurrentTransition { get; private set; }

    public void StartTransition(string transitionName, Action onComplete = null)
    {
        CurrentTransition = transitionName;
        Action done = () =>
        {
            if (onComplete != null)
            {
                onComplete();
            }
        };
        Transition state = Transitions.Find(t => t.Name == transitionName);
        if (state == null)
        {
            Run.After(Duration, done);
            return;
        }
        CanvasGroup group = GetComponent<CanvasGroup>();
        if (group != null)
        {
            Go.to(group, state.Duration, new GoTweenConfig().floatProp("alpha", state.Alpha, false));
        }
        Go.to(transform, state.Duration, new GoTweenConfig().localPosition(state.LocalPosition).scale(state.LocalScale).onComplete(tween => done()));
    }
}
