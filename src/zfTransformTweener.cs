using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves its transform between named poses ("Enter", "Exit", "EnterIn", ...) over frame time.
/// A name without a pose only takes the time, so the flow that waits on it still goes on.
/// </summary>
public class zfTransformTweener : MonoBehaviour
{
    [Serializable]
    public class Transition
    {
        public string Name;
        public Vector3 LocalPosition;
        public Vector3 LocalEulerAngles;
        public Vector3 LocalScale = Vector3.one;
        public float Duration = 0.5f;
    }

    public List<Transition> Transitions = new List<Transition>();

    /// <summary>Time taken by a transition that has no pose here.</summary>
    public float Duration = 0.5f;

    /// <summary>The transition last started (it stays set once reached).</summary>
    public string CurrentTransition { get; private set; }

    public void StartTransition(string transitionName, Action onComplete = null, bool instant = false)
    {
        CurrentTransition = transitionName;
        Action done = () =>
        {
            if (onComplete != null)
            {
                onComplete();
            }
        };
        Transition pose = Transitions.Find(t => t.Name == transitionName);
        if (instant)
        {
            if (pose != null)
            {
                transform.localPosition = pose.LocalPosition;
                transform.localRotation = Quaternion.Euler(pose.LocalEulerAngles);
                transform.localScale = pose.LocalScale;
            }
            done();
        }
        else if (pose != null)
        {
            Go.to(transform, pose.Duration, new GoTweenConfig().localPosition(pose.LocalPosition).localRotation(Quaternion.Euler(pose.LocalEulerAngles)).scale(pose.LocalScale).onComplete(tween => done()));
        }
        else
        {
            Run.After(Duration, done);
        }
    }
}
