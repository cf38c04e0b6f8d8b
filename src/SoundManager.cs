using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's sounds by clip name. There is no audio device here, so it keeps what is playing
/// (one-shot clips for ClipLength seconds of frame time, the theme and the game music until
/// stopped) and every clip started, in order.
/// </summary>
public class SoundManager : zfMonoBehaviourSingleton<SoundManager>
{
    public const string GameMusic = "GameMusic";

    public float ClipLength = 1f;

    public string[] LoopingClips = { "Theme", GameMusic };

    /// <summary>Every clip started, in order.</summary>
    public List<string> Played = new List<string>();

    /// <summary>Clips playing now, with the seconds they have left.</summary>
    public Dictionary<string, float> Playing = new Dictionary<string, float>();

    public void Play(string clipName)
    {
        Played.Add(clipName);
        Playing[clipName] = System.Array.IndexOf(LoopingClips, clipName) >= 0 ? float.PositiveInfinity : ClipLength;
    }

    /// <summary>Starts the clip only when it is not already playing.</summary>
    public void PlayIfDone(string clipName)
    {
        if (!Playing.ContainsKey(clipName))
        {
            Play(clipName);
        }
    }

    public void Stop(string clipName)
    {
        Playing.Remove(clipName);
    }

    public void StartPlayingGameMusic()
    {
        PlayIfDone(GameMusic);
    }

    public void StopPlayingGameMusic()
    {
        Stop(GameMusic);
    }

    private void Update()
    {
        foreach (string clip in new List<string>(Playing.Keys))
        {
            Playing[clip] -= Time.deltaTime;
            if (Playing[clip] <= 0f)
            {
                Playing.Remove(clip);
            }
        }
    }
}
