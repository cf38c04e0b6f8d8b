/*
 * Stores an X and Y grid coordinate on a game object for other code.
 */
using UnityEngine;

public class BoardPieceCollider : MonoBehaviour
{
    public int X { get; set; }
    public int Y { get; set; }
}
