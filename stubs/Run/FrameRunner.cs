// Part of the stand-ins for Run and GoKit: a hidden behaviour, created on demand, that steps their timers and
// tweens once per frame with the frame's Time.deltaTime.
using System;
using System.Collections.Generic;
using UnityEngine;

internal class FrameRunner : MonoBehaviour
{
    private static FrameRunner instance;
    private readonly List<Func<float, bool>> steps = new List<Func<float, bool>>();

    /// <summary>Adds a step run every frame with the frame's delta time until it returns true (finished).</summary>
    internal static void Add(Func<float, bool> step)
    {
        if (instance == null)
        {
            instance = new GameObject("FrameRunner").AddComponent<FrameRunner>();
        }
        instance.steps.Add(step);
    }

    private void Update()
    {
        // Steps added while these run start on the next frame.
        foreach (Func<float, bool> step in steps.ToArray())
        {
            // A step that throws is dropped, as Unity drops a callback that fails.
            bool done = true;
            try
            {
                done = step(Time.deltaTime);
            }
            finally
            {
                if (done)
                {
                    steps.Remove(step);
                }
            }
        }
    }
}
