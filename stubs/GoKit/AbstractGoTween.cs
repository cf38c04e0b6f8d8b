// Stand-in for GoKit's tween (AbstractGoTween is the type its callbacks receive; here it is the only tween class).
// Each frame it moves the configured properties from their start values towards the end values along the ease;
// at the end it sets the end values, then calls onUpdate and onComplete.
using System;
using System.Collections.Generic;

public class AbstractGoTween
{
    private float elapsed;

    internal AbstractGoTween(object target, float duration, GoTweenConfig config)
    {
        List<Action<float>> setters = null;
        FrameRunner.Add(deltaTime =>
        {
            if (setters == null)
            {
                // Start values are read when the tween starts.
                setters = config.Properties.ConvertAll(property => property(target));
            }
            elapsed += deltaTime;
            float fraction = duration <= 0f ? 1f : Math.Min(1f, elapsed / duration);
            float eased = Ease(config.EaseType, fraction);
            foreach (Action<float> setter in setters)
            {
                setter(fraction >= 1f ? 1f : eased);
            }
            if (config.OnUpdate != null)
            {
                config.OnUpdate(this);
            }
            if (fraction < 1f)
            {
                return false;
            }
            if (config.OnComplete != null)
            {
                config.OnComplete(this);
            }
            return true;
        });
    }

    private static float Ease(GoEaseType easeType, float fraction)
    {
        switch (easeType)
        {
            case GoEaseType.SineIn:
                return 1f - (float)Math.Cos(fraction * Math.PI / 2);
            case GoEaseType.SineOut:
                return (float)Math.Sin(fraction * Math.PI / 2);
            default:
                return fraction;
        }
    }
}
