/// <summary>
/// Stage of a drag: idle, pressed but not yet moved far enough, or dragging.
/// </summary>
public enum DragState
{
    Waiting,
    TriggerDist,
    Dragging
}
