/*
 * Resets a spot on the rotating circle, and keeps the spot shown only while it sits far enough
 * forward in z.
 */
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class CircleSpot : MonoBehaviour
{
    public Transform PriceTagParent;
    [HideInInspector]
    public GameObject PieceSpotEffect;
    [SerializeField] private GameObject pieceSpotEffectPrefab;
    public GameObject ButtonMarker;

    /// <summary>
    /// Empties the spot except for ButtonMarker. It then builds a fresh effect and price-tag
    /// anchor, leaving both the effect and the marker hidden.
    /// </summary>
    public void Clear()
    {
        List<GameObject> garb = new List<GameObject>();
        foreach (Transform child in transform)
        {
            if (child.gameObject != ButtonMarker)
            {
                garb.Add(child.gameObject);
            }
        }
        foreach (GameObject trash in garb)
        {
            // The effect is destroyed outright, while every other child goes through
            // TrashMan.despawn.
            if (trash == PieceSpotEffect)
            {
                Destroy(trash);
            }
            else
            {
                TrashMan.despawn(trash);
            }
        }
        GameObject Spot = Object.Instantiate(pieceSpotEffectPrefab);
        Spot.transform.SetParent(transform);
        Spot.transform.localPosition = new Vector3();
        Spot.transform.rotation = pieceSpotEffectPrefab.transform.rotation;
        PieceSpotEffect = Spot.transform.GetChild(0).gameObject;
        GameObject PriceTagP = new GameObject("PriceTagParent");
        PriceTagP.transform.SetParent(Spot.transform);
        // PriceTagParent sits 2.5 units along the new effect object's local x.
        PriceTagP.transform.localPosition = new Vector3(2.5f, 0f, 0f);
        PriceTagParent = PriceTagP.transform;
        PieceSpotEffect.SetActive(false);
        ButtonMarker.SetActive(false);
    }

    public bool CheckVisibility()
    {
        // The spot is visible only when its local z is below -10: -12 shows and -8 hides.
        // Circleplacer calls this after every rotation change.
        gameObject.SetActive(transform.localPosition.z < -10);
        return transform.localPosition.z < -10;
    }
}
