// Stand-in for TouchKit's two-finger rotation recognizer: the rotation step (deltaRotation, in degrees) and the
// events the game listens to; with no touch screen here nothing raises them.
using System;

public class TKRotationRecognizer
{
    public float deltaRotation;

    public event Action<TKRotationRecognizer> gestureRecognizedEvent;
    public event Action<TKRotationRecognizer> gestureCompleteEvent;
}
