using System;
using System.Collections.Generic;

/// <summary>
/// Plays named screen transitions ("ToLoadingScreen", "ExitSideBars", "PlayStart", ...) one after
/// another; each calls its callback when reached, and only then does the next one start.
/// </summary>
public class zfTransitionQueueManager : zfMonoBehaviourSingleton<zfTransitionQueueManager>
{
    /// <summary>Frame time one screen transition takes.</summary>
    public float Duration = 0.5f;

    /// <summary>Every transition played, in order.</summary>
    public List<string> PlayedTransitions = new List<string>();

    private readonly Queue<KeyValuePair<string, Action>> queue = new Queue<KeyValuePair<string, Action>>();
    private bool playing;

    public void Play(string transitionName, Action onReachedCallback)
    {
        queue.Enqueue(new KeyValuePair<string, Action>(transitionName, onReachedCallback));
        if (!playing)
        {
            PlayNext();
        }
    }

    private void PlayNext()
    {
        if (queue.Count == 0)
        {
            playing = false;
            return;
        }
        playing = true;
        KeyValuePair<string, Action> next = queue.Dequeue();
        PlayedTransitions.Add(next.Key);
        Run.After(Duration, () =>
        {
            try
            {
                if (next.Value != null)
                {
                    next.Value();
                }
            }
            finally
            {
                PlayNext();
            }
        });
    }
}
