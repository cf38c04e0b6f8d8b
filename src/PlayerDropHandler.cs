using UnityEngine;

/// <summary>
/// A seat of the new-game lobby; Content is the player card sitting in it.
/// </summary>
public class PlayerDropHandler : MonoBehaviour
{
    public GameObject Content;

    /// <summary>Shown while the seat is empty.</summary>
    public GameObject EmptySeat;

    /// <summary>Forgets a card that has left the seat and shows whether the seat is empty.</summary>
    public void CheckContent()
    {
        if (Content != null && Content.transform.parent != transform)
        {
            Content = null;
        }
        EmptySeat.SetActive(Content == null);
    }
}
