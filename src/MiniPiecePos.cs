/*
 * Shows one upcoming piece in a slot. Any piece object spawned earlier is first returned to
 * TrashMan. A non-null piece spawns its HUD prefab, looked up by ID, at this slot's origin with
 * unit scale and fills both cost labels. A null piece leaves the slot empty and blanks the labels.
 */
using UnityEngine;
using UnityEngine.UI;

    public class MiniPiecePos : MonoBehaviour
    {
        [SerializeField] private Text ButtonCost;
        [SerializeField] private Text TimeCost;
        private GameObject PieceObj;

        public void Init(ddNet.Logic.PXW.Model.Piece piece)
        {
            if (PieceObj != null)
            {
              TrashMan.despawn(PieceObj);
                PieceObj = null;
            }
            if (piece != null)
            {
                PieceObj = TrashMan.spawn((zfMonoBehaviourSingleton<PrefabHolder>.Instance.HUDPuzzlePiecesDict[piece.ID]));
                PieceObj.transform.SetParent(transform);
                PieceObj.transform.localPosition = new Vector3();
                PieceObj.transform.localScale = new Vector3(1, 1, 1);
                ButtonCost.text = piece.ButtonCost.ToString();
                TimeCost.text = piece.TimeCost.ToString();
            }
            else
            {
                ButtonCost.text = string.Empty;
                TimeCost.text = string.Empty;
            }
        }
    }
