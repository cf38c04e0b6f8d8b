/// <summary>
/// Along which axes a press must move to start dragging.
/// </summary>
public enum DragTriggerDir
{
    None,
    Horizontal,
    Vertical,
    Both
}
