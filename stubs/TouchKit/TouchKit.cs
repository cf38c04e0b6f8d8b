// Stand-in for TouchKit: keeps the active gesture recognizers. There is no touch screen here; the host plays a
// two-finger twist with Twist (the stand-in's only addition).
using System.Collections.Generic;

public static class TouchKit
{
    private static readonly List<TKRotationRecognizer> recognizers = new List<TKRotationRecognizer>();

    public static void addGestureRecognizer(TKRotationRecognizer recognizer)
    {
        recognizers.Add(recognizer);
    }

    public static void removeAllGestureRecognizers()
    {
        recognizers.Clear();
    }

    /// <summary>Host's call: a twist of the given degrees, in steps of at most 10 degrees, then the end of the gesture.</summary>
    public static void Twist(float degrees)
    {
        foreach (TKRotationRecognizer recognizer in new List<TKRotationRecognizer>(recognizers))
        {
            float left = degrees;
            while (left != 0f)
            {
                float step = left > 10f ? 10f : (left < -10f ? -10f : left);
                left -= step;
                recognizer.Rotate(step);
            }
            recognizer.Complete();
        }
    }
}
