/*
 * Redraws a minimap of the pieces on a GameBoard. UpdateMap first despawns every icon from the
 * previous call. It then spawns one HUD icon per board piece under the first child, positions and
 * rotates it, and records it so the next call can clear it.
 */
using UnityEngine;
using System.Collections.Generic;
using ddNet.Logic.PXW.Model;

	public class MinimapController : MonoBehaviour 
	{

		private List<GameObject> Pieces = new List<GameObject>();
		public static bool Moving;
		private bool initialized;

		private void Clear()
		{
			foreach (var piece in Pieces)
			{
				TrashMan.despawn(piece);
			}
			Pieces.Clear();
		}

        public void UpdateMap(GameBoard board)
        {
            Clear();
            foreach (var boardpiece in board.PieceTuples)
			{
                var countObj = (TrashMan.spawn(zfMonoBehaviourSingleton<PrefabHolder>.Instance.HUDPuzzlePiecesDict[boardpiece.PieceId]));
				countObj.transform.SetParent(transform.GetChild(0),false);
				RectTransform countobjRect = countObj.GetComponent<RectTransform>();
                    // Each board cell spans 7.65 units and coordinate 4 sits at the origin; e.g.
                    // X=6, Y=2 gives (15.3, -15.3).
                    countobjRect.anchoredPosition = new Vector3(((boardpiece.Coordinate.X - 4) * 7.65f), ((boardpiece.Coordinate.Y - 4) * 7.65f), 0);
					countobjRect.localScale = new Vector3(0.82f,0.82f,0.82f);
					countobjRect.rotation = Quaternion.identity;
                    // Each orientation step turns the icon 90 degrees clockwise around Z. When the
                    // piece is flipped, a further 180 degree turn around Y mirrors it.
                    for (int i = 0; i < boardpiece.Orientation; i++)
					{
						countobjRect.rotation = Quaternion.Euler(countobjRect.rotation.eulerAngles.x,countobjRect.rotation.eulerAngles.y,countobjRect.rotation.eulerAngles.z - 90);
					}
                    if (boardpiece.Flipped)
					{
						countobjRect.rotation = Quaternion.Euler(countobjRect.rotation.eulerAngles.x,countobjRect.rotation.eulerAngles.y + 180,countobjRect.rotation.eulerAngles.z);
					}
					// With the pivot at the lower-left corner, the anchored position places the
					// icon's corner rather than its centre.
					countobjRect.pivot = new Vector2(0,0);
				    Pieces.Add(countObj);
			}
		}
	}
