/*
 * Turns the inspector list of id and prefab pairs into a dictionary, built on first use and
 * rebuilt whenever the two counts differ.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Prefabs looked up by id: the small HUD piece of each piece id (1..33, leather pieces 1000..1004).
/// </summary>
public class PrefabHolder : zfMonoBehaviourSingleton<PrefabHolder>
{
    [Serializable]
    public class PiecePrefab
    {
        public int PieceId;
        public GameObject Prefab;
    }

    public List<PiecePrefab> HUDPuzzlePieces = new List<PiecePrefab>();

    private readonly Dictionary<int, GameObject> piecesById = new Dictionary<int, GameObject>();

    public Dictionary<int, GameObject> HUDPuzzlePiecesDict
    {
        get
        {
            if (piecesById.Count != HUDPuzzlePieces.Count)
            {
                piecesById.Clear();
                foreach (PiecePrefab piece in HUDPuzzlePieces)
                {
                    // For two entries with the same id, the later one's prefab is kept.
                    piecesById[piece.PieceId] = piece.Prefab;
                }
            }
            return piecesById;
        }
    }
}
