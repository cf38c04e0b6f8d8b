using Assets.Scripts.GameScreen;
using ddNet.Logic.PXW.Model;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Drag of a piece. Dropping a piece from the circle on a cell of the current player's board buys it; while a piece is
/// placed, dragging moves it from cell to cell and the Place button shows only where it fits. The cell under the
/// pointer is the object the raycast put into the event data.
/// </summary>
public class PuzzlePieceDragHandler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>The piece being dragged, or being placed.</summary>
    public static PuzzlePieceDragHandler draggedObject;
    [HideInInspector]
    public DragState DragState;
    [HideInInspector]
    public bool PurchaseEnabled;
    [HideInInspector]
    public bool PlaceEnabled;
    [HideInInspector]
    public int PieceId;

    private static GameData<PXWGame, PXWPlayer, PXWStatistics> CurrentGame
    {
        get { return GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData(); }
    }

    private static int BoardNumber(PXWGame game)
    {
        return game.CurrentPlayer == game.PlayerTwoID ? 1 : 0;
    }

    /// <summary>The cell of the current player's board under the pointer, or null.</summary>
    private static BoardPieceCollider CellUnderPointer(PointerEventData eventData, PXWGame game)
    {
        var hit = eventData.pointerCurrentRaycast.gameObject;
        var cell = hit == null ? null : hit.GetComponent<BoardPieceCollider>();
        if (cell == null || MainGameScreenManager.Instance.PlayerBoardManagers[BoardNumber(game)].Coordinates[cell.X, cell.Y] != cell)
        {
            return null;
        }
        return cell;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!(PurchaseEnabled || PlaceEnabled) || ManipulationButton.Manipulating)
        {
            return;
        }
        TutorialScreenManager.Instance.DisableAnims();
        SoundManager.Instance.Play("TilePutDown");
        DragState = DragState.Dragging;
        draggedObject = this;
        if (PurchaseEnabled)
        {
            MainGameScreenManager.Instance.ShowPrice(PieceId);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (DragState != DragState.Dragging)
        {
            return;
        }
        var cell = CellUnderPointer(eventData, CurrentGame.Data);
        if (cell != null && transform.parent != cell.transform)
        {
            // The piece hovers a little above the cell it is dragged over.
            transform.SetParent(cell.transform, false);
            transform.localPosition = new Vector3(0, 1, 0);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (DragState != DragState.Dragging)
        {
            return;
        }
        DragState = DragState.Waiting;
        SoundManager.Instance.Play("ReleaseTile");
        var game = CurrentGame;
        var cell = CellUnderPointer(eventData, game.Data);
        if (PurchaseEnabled)
        {
            if (cell == null)
            {
                // Not dropped on the board: the piece goes back into the circle.
                draggedObject = null;
                CurrentPriceTagManager.Instance.Exit();
                PuzzleCircleManager.Instance.CheckAllPriceTags(game.Data.PiecesLeft);
                return;
            }
            transform.SetParent(cell.transform, false);
            transform.localPosition = new Vector3();
            PuzzleCircleManager.Instance.ClearEffects(true);
            PuzzleCircleManager.Instance.RemovePriceTag(PieceId);
            PuzzleCircleManager.Instance.DraggedParent = cell.transform;
            MessageManager.Instance.RequestBuyPiece(game.Data.CurrentPlayer, PieceId);
        }
        else if (PlaceEnabled)
        {
            if (cell != null)
            {
                transform.SetParent(cell.transform, false);
            }
            transform.localPosition = new Vector3();
            ManipulationButton.CheckAndUpdateUI(gameObject, BoardNumber(game.Data), game.Data.AllPieces[PieceId]);
        }
    }
}
