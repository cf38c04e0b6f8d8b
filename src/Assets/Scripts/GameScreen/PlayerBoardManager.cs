using System;
using ddNet.Logic.PXW.Model;
using Promises;
using UnityEngine;

namespace Assets.Scripts.GameScreen
{
    /// <summary>
    /// One player's 9x9 board: its cells (a BoardPieceCollider each, on layer "Board", named after the board), the buttons
    /// that turn, flip and place the piece being placed, the place where a bought or leather piece waits to be placed,
    /// and the place of the 7x7 bonus.
    /// </summary>
    public class PlayerBoardManager : MonoBehaviour
    {
        public float CellSize = 1f;
        public zfUGUITweener PlaceButton;
        [SerializeField]
        private zfUGUITweener manipulationButtons;
        public Transform bonusPiecePlace;
        [SerializeField]
        private Transform bonus7x7Place;

        private BoardPieceCollider[,] coordinates;

        /// <summary>The board's cells by x (to the right) and y (downwards).</summary>
        public BoardPieceCollider[,] Coordinates
        {
            get
            {
                if (coordinates == null)
                {
                    BuildCells();
                }
                return coordinates;
            }
        }

        /// <summary>The cells exist from the start, so that a pointer can find them before the game first asks.</summary>
        private void Awake()
        {
            _ = Coordinates;
        }

        private void BuildCells()
        {
            coordinates = new BoardPieceCollider[9, 9];
            int layer = LayerMask.NameToLayer("Board");
            for (int x = 0; x < 9; x++)
            {
                for (int y = 0; y < 9; y++)
                {
                    var cell = new GameObject(name + "_Cell" + x + y);
                    cell.layer = layer;
                    cell.transform.SetParent(transform, false);
                    cell.transform.localPosition = new Vector3((x - 4) * CellSize, 0, (4 - y) * CellSize);
                    cell.AddComponent<BoxCollider>();
                    var collider = cell.AddComponent<BoardPieceCollider>();
                    collider.X = x;
                    collider.Y = y;
                    coordinates[x, y] = collider;
                }
            }
        }

        private int BoardIndex
        {
            get { return Array.IndexOf(MainGameScreenManager.Instance.PlayerBoardManagers, this); }
        }

        /// <summary>Shows turn and flip; Place shows only if the piece lies on a cell where it fits.</summary>
        public void EnterManipulationButtons(bool canPlace)
        {
            manipulationButtons.StartTransition("Enter");
            if (canPlace)
            {
                var game = GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData().Data;
                var piece = game.AllPieces[game.PieceToPlace];
                ManipulationButton.CheckAndUpdateUI(PuzzleCircleManager.Instance.PuzzlePieces[piece.ID], BoardIndex, piece);
            }
            else
            {
                PlaceButton.StartTransition("Exit");
            }
        }

        public void ExitAllButtons()
        {
            manipulationButtons.StartTransition("Exit");
            PlaceButton.StartTransition("Exit");
        }

        /// <summary>
        /// Brings a piece to this board to be placed: with movePiece it flies to the waiting place, otherwise it settles
        /// into parent (the cell it was dropped on), if any. With moveTimepiece the piece's price (buttons and time) is
        /// shown while it is placed.
        /// </summary>
        public Promise PieceAnimation(int pieceIndex, bool moveTimepiece, bool movePiece, Transform parent)
        {
            var def = new Deferred();
            var piece = PuzzleCircleManager.Instance.PuzzlePieces[pieceIndex].transform;
            if (moveTimepiece)
            {
                MainGameScreenManager.Instance.ShowPrice(pieceIndex);
            }
            var target = movePiece ? bonusPiecePlace : parent;
            if (target == null)
            {
                def.Resolve();
                return def.Promise();
            }
            piece.SetParent(target, true);
            float duration = ParameterHolder.Instance.GUIMovementDuration / 2;
            if (movePiece)
            {
                var middle = piece.localPosition / 2 + new Vector3(0, 2, 0);
                Go.to(piece, duration, new GoTweenConfig().localPosition(middle).setEaseType(GoEaseType.SineOut).onComplete(tween =>
                    Go.to(piece, duration, new GoTweenConfig().localPosition(new Vector3()).setEaseType(GoEaseType.SineIn).onComplete(t => def.Resolve()))));
            }
            else
            {
                Go.to(piece, duration, new GoTweenConfig().localPosition(new Vector3()).onComplete(tween => def.Resolve()));
            }
            return def.Promise();
        }

        /// <summary>The 7x7 bonus piece flies from the timeline onto this board.</summary>
        public Promise Piece7X7Animation()
        {
            var def = new Deferred();
            var piece = CenterTimelineManager.Instance.Piece7X7.transform;
            SoundManager.Instance.Play("LeatherPatch");
            piece.SetParent(bonus7x7Place, true);
            Go.to(piece, ParameterHolder.Instance.GUIMovementDuration, new GoTweenConfig().localPosition(new Vector3()).setEaseType(GoEaseType.SineOut).onComplete(tween => def.Resolve()));
            return def.Promise();
        }

        /// <summary>The buttons of every piece on this board light up (income).</summary>
        public void AnimateButtons()
        {
            foreach (var piece in GetComponentsInChildren<PieceHandler>())
            {
                piece.AnimateButtons();
            }
        }

        /// <summary>Dragged pieces move on the plane of this board.</summary>
        public void SetPlane()
        {
            var center = transform.position;
            MainGameScreenManager.Instance.GroundPlane = new Plane(center + new Vector3(-5, 0, 0), center + new Vector3(0, 0, 5), center + new Vector3(5, 0, 0));
        }
    }
}
