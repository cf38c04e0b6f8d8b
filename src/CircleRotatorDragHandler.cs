/*
 * Turns horizontal mouse drags into rotation of a Circleplacer and hands over the last step's
 * movement as inertia when the drag ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CircleRotatorDragHandler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private Vector3 startMousePosition;
    private Vector3 lastDragDist;
    public Circleplacer TargetCircle;
    private float multiplicator;

    public void Start()
    {
        if (TargetCircle == null)
        {
            TargetCircle = transform.parent.GetComponent<Circleplacer>();
        }
        multiplicator = TargetCircle.RotationMultiplicator;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Uses Input.mousePosition rather than eventData, adding only the x change since the
        // previous drag event.
        lastDragDist = Input.mousePosition - startMousePosition;
        startMousePosition = Input.mousePosition;
        TargetCircle.Rotation += lastDragDist.x * multiplicator;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        startMousePosition = Input.mousePosition;
        TargetCircle.Inertia = false;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        TargetCircle.Inertia = true;
        // Circleplacer scales InertiaSpeed by the same RotationMultiplicator, so the spin carries
        // on at the drag's last rate.
        TargetCircle.InertiaSpeed = lastDragDist.x;
    }

}
