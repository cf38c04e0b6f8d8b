/*
 * Lets the player drag a token along an arc from FromTransform to ToTransform to request an
 * advance-and-earn move. OnBeginDrag records where the drag starts and enters TriggerDist. OnDrag
 * switches to real dragging only once the pointer has moved DragTriggerDist in an allowed
 * direction, then moves the token along a hump-shaped path. OnEndDrag sends the request when the
 * token has reached ToTransform, and otherwise returns it to the start. The static draggedObject
 * holds the token being dragged, and its CanvasGroup lets raycasts through while dragging.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

public class Player2DTokenDragHandler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private Vector3 startMousePosition;
    public Transform ToTransform;
    public Transform FromTransform;
    private float startEndYPosition;
    [HideInInspector]
    public DragState DragState;
    /// <summary>
    /// Defaults to None, so a drag never leaves TriggerDist until this is set to Horizontal,
    /// Vertical or Both.
    /// </summary>
    public DragTriggerDir DragTriggerDir = DragTriggerDir.None;
    public static Player2DTokenDragHandler draggedObject;
    [SerializeField]
    private float YDisplacement;
    private float startXPosition;

    public void Setup()
    {
        transform.position = FromTransform.position;
    }

    #region IBeginDragHandler implementation

    public void OnBeginDrag(PointerEventData eventData)
    {
        zfMonoBehaviourSingleton<TutorialScreenManager>.Instance.Hide();
        startMousePosition = Input.mousePosition;
        DragState = DragState.TriggerDist;
		draggedObject = this;
        startXPosition = FromTransform.position.x;
        startEndYPosition = FromTransform.position.y;
    }

    #endregion

    #region IDragHandler implementation

    public void OnDrag(PointerEventData eventData)
    {
        if (zfMonoBehaviourSingleton<Assets.Scripts.GameScreen.MainGameScreenManager>.Instance.InTutorial)
        {
            // During the tutorial, drags are ignored at step 18 or earlier, except at step 14.
            if (zfMonoBehaviourSingleton<Assets.Scripts.GameScreen.MainGameScreenManager>.Instance.TutorialStep <= 18 && zfMonoBehaviourSingleton<Assets.Scripts.GameScreen.MainGameScreenManager>.Instance.TutorialStep != 14)
            {
                return;
            }    
        }
        if (DragState == DragState.TriggerDist)
        {
            var disp = Input.mousePosition - startMousePosition;
            // Horizontal movement is tested first; if X passes the threshold but horizontal drags
            // are not allowed, Y is not checked on that event.
            if (Math.Abs(disp.x) >= zfMonoBehaviourSingleton<ParameterHolder>.Instance.DragTriggerDist)
            {
                if (DragTriggerDir == DragTriggerDir.Both || DragTriggerDir == DragTriggerDir.Horizontal)
                {
                    this.StartDragging();
                    this.DragState = DragState.Dragging;
                }
            }
            else if (Math.Abs(disp.y) >= zfMonoBehaviourSingleton<ParameterHolder>.Instance.DragTriggerDist)
            {
                if (DragTriggerDir == DragTriggerDir.Both || DragTriggerDir == DragTriggerDir.Vertical)
                {
                    this.StartDragging();
                    this.DragState = DragState.Dragging;
                }
            }
        }
        else if (DragState == DragState.Dragging)
        {

            // X follows the pointer, clamped between the start X and ToTransform; at either end Y
            // stays at the start height.
            float x = Input.mousePosition.x;
            float y = 0;
            if (x < startXPosition)
            {
                x = startXPosition;
                y = startEndYPosition;
            }
            else if (x > ToTransform.position.x)
            {
                x = ToTransform.position.x;
                y = startEndYPosition;
            }
            else
            {
                // Y rises linearly to YDisplacement at the midpoint and falls back to zero at the
                // end. E.g. with start 100 and end 300, pointer 150 gives 0.25, doubled to 0.5, so
                // half of YDisplacement; pointer 250 gives 0.75, mapped to (1-0.75)*2 = 0.5.
                float disp = x - startXPosition;
                float midDisp = ToTransform.position.x - startXPosition;
                float diffXPerc = disp / midDisp;
                if (diffXPerc > 0.5f)
                {
                    diffXPerc = (1 - diffXPerc) * 2;
                }
                else
                {
                    diffXPerc = diffXPerc * 2;
                }
                y = startEndYPosition + diffXPerc * YDisplacement;
            }
            transform.position = new Vector3(x, y, 0);
        }
    }

    private void StartDragging()
    {
        zfMonoBehaviourSingleton<SoundManager>.Instance.Play("TilePutDown");
        // The token stops blocking raycasts for the rest of the drag; OnEndDrag restores this.
        GetComponent<CanvasGroup>().blocksRaycasts = false;
    }

    #endregion

    #region IEndDragHandler implementation

    public void OnEndDrag(PointerEventData eventData)
    {

        // Released before the drag threshold was reached, so the token snaps straight back with
        // the release sound.
        if (DragState == DragState.TriggerDist)
        {
            zfMonoBehaviourSingleton<SoundManager>.Instance.Play("ReleaseTile");
            this.transform.position = new Vector3(startXPosition, startEndYPosition, 0);
        }
        else if (Math.Abs(this.transform.position.x - ToTransform.position.x) < 0.1f)
        {
            // Ending within 0.1 units of ToTransform counts as reaching the end: the request is
            // sent for the current player and the token snaps back to its start.
            zfMonoBehaviourSingleton<AdvanceInteractionManager>.Instance.Hide();
            DragState = DragState.Waiting;
            GetComponent<CanvasGroup>().blocksRaycasts = true;
            zfMonoBehaviourSingleton<MessageManager>.Instance.RequestAdvanceAndEarn(zfMonoBehaviourSingleton<GameHolder<ddNet.Logic.PXW.Model.PXWGame, ddNet.Logic.PXW.Model.PXWPlayer, ddNet.Logic.PXW.Model.PXWStatistics>>.Instance.GetCurrentGameData().Data.CurrentPlayer, zfMonoBehaviourSingleton<PXWAchievementsManager>.Instance);
            zfMonoBehaviourSingleton<SoundManager>.Instance.Play("ReleaseTile");
            this.transform.position = new Vector3(startXPosition, startEndYPosition, 0);
        }
        else
        {            
            // Otherwise the token tweens back to its start over one GUIMovementDuration.
            Go.to(draggedObject.transform, zfMonoBehaviourSingleton<ParameterHolder>.Instance.GUIMovementDuration, new GoTweenConfig().position(new Vector3(startXPosition, startEndYPosition, 0)));                   
        }

        // Reset on every path so the next drag starts from Waiting with raycasts blocked again.
        DragState = DragState.Waiting;
        GetComponent<CanvasGroup>().blocksRaycasts = true;
    }

    #endregion
}
