/// <summary>
/// Tuning values shared by the screens.
/// </summary>
public class ParameterHolder : zfMonoBehaviourSingleton<ParameterHolder>
{
    /// <summary>Pointer travel, in pixels, before a press turns into a drag.</summary>
    public float DragTriggerDist = 20f;

    /// <summary>Seconds one GUI movement (a token, a button, a piece) takes.</summary>
    public float GUIMovementDuration = 0.5f;
}
