using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Drags a lobby player card: once the pointer has moved DragTriggerDist along an allowed axis the
/// card follows it, and on release it goes to the seat under the pointer (or back where it was).
/// </summary>
public class PlayerDragHandler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public DragTriggerDir DragTriggerDir = DragTriggerDir.None;

    private Vector3 startMousePosition;
    private bool dragging;

    public void OnBeginDrag(PointerEventData eventData)
    {
        startMousePosition = Input.mousePosition;
        dragging = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!dragging)
        {
            Vector3 disp = Input.mousePosition - startMousePosition;
            float trigger = zfMonoBehaviourSingleton<ParameterHolder>.Instance.DragTriggerDist;
            bool horizontal = Math.Abs(disp.x) >= trigger && (DragTriggerDir == DragTriggerDir.Both || DragTriggerDir == DragTriggerDir.Horizontal);
            bool vertical = Math.Abs(disp.y) >= trigger && (DragTriggerDir == DragTriggerDir.Both || DragTriggerDir == DragTriggerDir.Vertical);
            dragging = horizontal || vertical;
        }
        if (dragging)
        {
            transform.position = Input.mousePosition;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!dragging)
        {
            return;
        }
        dragging = false;
        GameObject target = eventData.pointerCurrentRaycast.gameObject ?? eventData.pointerEnter;
        PlayerDropHandler drop = null;
        for (Transform t = target != null ? target.transform : null; t != null && drop == null; t = t.parent)
        {
            drop = t.GetComponent<PlayerDropHandler>();
        }
        NewGameManager.Instance.PlayerDropped(gameObject, drop);
    }
}
