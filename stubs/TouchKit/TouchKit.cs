// Stand-in for TouchKit: keeps the active gesture recognizers. There is no touch screen here.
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
}
