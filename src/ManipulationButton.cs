/*
 * Handles clicks on the buttons that turn left, turn right, flip or place the piece currently
 * being placed. A click is ignored while another manipulation is running or while a puzzle piece
 * is being dragged. Otherwise the static Manipulating flag is set and the game model's piece is
 * changed through PieceController, then the matching PieceHandler animation runs. When that
 * animation's promise completes, CheckAndUpdateUI re-checks the placement against the board and
 * shows or hides the player's Place button, and only then is Manipulating cleared. Place instead
 * disables the dragged piece's collider, hides the buttons and sends a place request with the
 * board cell under the piece.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public enum ManipulationButtonType
{
	Left,
	Flip,
	Right,
	Place
}

public class ManipulationButton : MonoBehaviour, IPointerClickHandler 
{
	[SerializeField]
	private ManipulationButtonType buttonType;

	/// <summary>
	/// Shared by every button instance, so one turn or flip blocks clicks on all the others until
	/// its animation finishes; Place clears it at once because it runs no animation.
	/// </summary>
	public static bool Manipulating;


	#region IPointerClickHandler implementation

	public void OnPointerClick(PointerEventData eventData)
	{
		if (ManipulationButton.Manipulating || (PuzzlePieceDragHandler.draggedObject != null && PuzzlePieceDragHandler.draggedObject.DragState == DragState.Dragging))
		{
			return;
		}
		Manipulating = true;
		var game = zfMonoBehaviourSingleton<GameHolder<ddNet.Logic.PXW.Model.PXWGame, ddNet.Logic.PXW.Model.PXWPlayer, ddNet.Logic.PXW.Model.PXWStatistics>>.Instance.GetCurrentGameData();
		var pieceGO = zfMonoBehaviourSingleton<PuzzleCircleManager>.Instance.PuzzlePieces[game.Data.AllPieces[game.Data.PieceToPlace].ID];
		// Index into PlayerBoardManagers: 0 by default, and 1 when the current player is player
		// two.
		int playernumber = 0;
        if (game.Data.CurrentPlayer == game.Data.PlayerTwoID)
        {
            playernumber = 1;
        }
		switch (buttonType )
		{
			case ManipulationButtonType.Left:
                // The model piece is turned before the visual one starts animating; PieceHandler
                // tracks its own orientation, so both must receive the same sequence of turns to
                // stay in step.
                ddNet.Logic.PXW.Controller.PieceController.TurnCounterClockwise(game.Data.AllPieces[game.Data.PieceToPlace]);
				pieceGO.GetComponent<PieceHandler>().TurnCounterClockwise().Done(()=>{ CheckAndUpdateUI(pieceGO,playernumber,game.Data.AllPieces[game.Data.PieceToPlace]);Manipulating = false;});
				
				break;
			case ManipulationButtonType.Right:
                ddNet.Logic.PXW.Controller.PieceController.TurnClockwise(game.Data.AllPieces[game.Data.PieceToPlace]);
				pieceGO.GetComponent<PieceHandler>().TurnClockwise().Done(()=>{ CheckAndUpdateUI(pieceGO,playernumber,game.Data.AllPieces[game.Data.PieceToPlace]);Manipulating = false;});
				break;
			case ManipulationButtonType.Flip:
                ddNet.Logic.PXW.Controller.PieceController.Flip(game.Data.AllPieces[game.Data.PieceToPlace]);
				// The argument is true when the model orientation, read after the model flip, is
				// odd (1 or 3).
				pieceGO.GetComponent<PieceHandler>().Flip(game.Data.AllPieces[game.Data.PieceToPlace].Orientation % 2 == 1).Done(()=>{ CheckAndUpdateUI(pieceGO,playernumber, game.Data.AllPieces[game.Data.PieceToPlace]);Manipulating = false;});
				
				break;

			case ManipulationButtonType.Place :
				// After placing, the piece can no longer be dragged: its collider is switched off
				// and the static drag reference is cleared before the request is sent.
				PuzzlePieceDragHandler.draggedObject.GetComponent<BoxCollider> ().enabled = false;
				PuzzlePieceDragHandler.draggedObject = null;
				// The piece's parent is the board cell it sits on, and that cell's X and Y become
				// the target coordinate.
				var collider = pieceGO.transform.parent.GetComponent<BoardPieceCollider>();
                zfMonoBehaviourSingleton<Assets.Scripts.GameScreen.MainGameScreenManager>.Instance.PlayerBoardManagers[playernumber].ExitAllButtons();
                zfMonoBehaviourSingleton<MessageManager>.Instance.RequestPlacePiece(game.Data.CurrentPlayer, game.Data.AllPieces[game.Data.PieceToPlace].ID, game.Data.AllPieces[game.Data.PieceToPlace].Orientation, game.Data.AllPieces[game.Data.PieceToPlace].Flipped, new ddNet.Logic.PXW.Model.Coordinate { X = collider.X, Y = collider.Y }, zfMonoBehaviourSingleton<PXWAchievementsManager>.Instance);
                Manipulating = false;			
                break;
		}
	}

	#endregion
	/// <summary>
	/// Decides whether the piece, in its current orientation, fits where it sits. PlacePiece is
	/// called only when the piece has a parent on the layer named Board. On success the Place
	/// button gets an Enter transition. On failure it gets Exit, and the piece is tweened to local
	/// height 1 over half of GUIMovementDuration. A piece that is not on the board always hides the
	/// button.
	/// </summary>
	public static void CheckAndUpdateUI(GameObject pieceGO, int playernumber, ddNet.Logic.PXW.Model.Piece piece) 
    {
        var gameData = zfMonoBehaviourSingleton<GameHolder<ddNet.Logic.PXW.Model.PXWGame, ddNet.Logic.PXW.Model.PXWPlayer, ddNet.Logic.PXW.Model.PXWStatistics>>.Instance.GetCurrentGameData();
		// The parent is tested for null first, so a piece with no parent goes to the else branch
		// instead of throwing.
		if (pieceGO.transform.parent != null && pieceGO.transform.parent.gameObject.layer == LayerMask.NameToLayer("Board"))
		{
			var collider = pieceGO.transform.parent.GetComponent<BoardPieceCollider>();
            if (ddNet.Logic.PXW.Controller.BoardController.PlacePiece(gameData.Data, gameData.Data.CurrentPlayer, piece, new ddNet.Logic.PXW.Model.Coordinate { X = collider.X, Y = collider.Y }, true, zfMonoBehaviourSingleton<MessageManager>.Instance, zfMonoBehaviourSingleton<PXWAchievementsManager>.Instance))
            {
                zfMonoBehaviourSingleton<Assets.Scripts.GameScreen.MainGameScreenManager>.Instance.PlayerBoardManagers[playernumber].PlaceButton.StartTransition("Enter");
            }
			else
			{
                zfMonoBehaviourSingleton<Assets.Scripts.GameScreen.MainGameScreenManager>.Instance.PlayerBoardManagers[playernumber].PlaceButton.StartTransition("Exit");
				Go.to(pieceGO.transform,zfMonoBehaviourSingleton<ParameterHolder>.Instance.GUIMovementDuration/2f,new GoTweenConfig().localPosition(new Vector3(pieceGO.transform.localPosition.x,1f,pieceGO.transform.localPosition.z)));
			}
		}
        else
        {
            zfMonoBehaviourSingleton<Assets.Scripts.GameScreen.MainGameScreenManager>.Instance.PlayerBoardManagers[playernumber].PlaceButton.StartTransition("Exit");
        }
    }
}
