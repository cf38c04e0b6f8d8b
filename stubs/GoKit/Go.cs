// Stand-in for GoKit's Go: starts a tween of a target's properties, run on the frame loop.
public static class Go
{
    public static AbstractGoTween to(object target, float duration, GoTweenConfig config)
    {
        return new AbstractGoTween(target, duration, config);
    }
}
