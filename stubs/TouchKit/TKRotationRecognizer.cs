// Stand-in for TouchKit's two-finger rotation recognizer: raises gestureRecognizedEvent for each rotation step
// (deltaRotation in degrees) and gestureCompleteEvent when the fingers lift. TouchKit.Twist drives it.
using System;

public class TKRotationRecognizer
{
    public float deltaRotation;

    public event Action<TKRotationRecognizer> gestureRecognizedEvent;
    public event Action<TKRotationRecognizer> gestureCompleteEvent;

    /// <summary>One rotation step of the gesture.</summary>
    internal void Rotate(float degrees)
    {
        deltaRotation = degrees;
        if (gestureRecognizedEvent != null)
        {
            gestureRecognizedEvent(this);
        }
    }

    /// <summary>The gesture ends.</summary>
    internal void Complete()
    {
        deltaRotation = 0f;
        if (gestureCompleteEvent != null)
        {
            gestureCompleteEvent(this);
        }
    }
}
