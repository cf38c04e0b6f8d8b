// Stand-in for the Run helper: runs an action once a delay (seconds of frame time) has passed.
using System;

public class Run
{
    public static Run After(float delay, Action action)
    {
        float elapsed = 0f;
        FrameRunner.Add(deltaTime =>
        {
            elapsed += deltaTime;
            if (elapsed < delay)
            {
                return false;
            }
            action();
            return true;
        });
        return new Run();
    }
}
