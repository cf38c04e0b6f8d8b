/*
 * Keeps one price tag per piece id, as a Text object parented to the piece. The plain price string
 * is stored separately, so the can-buy mark can be added or dropped without rebuilding it. The
 * tags and prices dictionaries share their keys: Add fills both, and Remove and Clear empty both.
 * The shown flag is remembered, so tags added later follow the current visibility.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.GameScreen
{
    /// <summary>
    /// The price tags of the pieces in the circle: a text with the piece's buttons and time beside it, marked when the
    /// current player can buy the piece.
    /// </summary>
    public class PriceTagsManager : zfMonoBehaviourSingleton<PriceTagsManager>
    {
        public Color AvailableColor = Color.white;
        public Color UnavailableColor = new Color(0.5f, 0.5f, 0.5f);

        private readonly Dictionary<int, Text> tags = new Dictionary<int, Text>();
        private readonly Dictionary<int, string> prices = new Dictionary<int, string>();
        private bool shown = true;

        public void Add(int pieceId, Transform piece, int xPlace, int buttons, int time)
        {
            // Removing first lets Add be called again for the same id. The earlier tag object is
            // destroyed and both entries are replaced, so one id never has two tags.
            Remove(pieceId);
            var tag = new GameObject("PriceTag" + pieceId);
            tag.transform.SetParent(piece, false);
            tag.transform.localPosition = new Vector3(xPlace, 0, 0);
            tag.SetActive(shown);
            prices[pieceId] = buttons + " buttons, " + time + " time";
            tags[pieceId] = tag.AddComponent<Text>();
            // A new tag starts without the mark and greyed. The caller marks it later with
            // SetAvailable(id, true).
            SetAvailable(pieceId, false);
        }

        public bool Has(int pieceId)
        {
            return tags.ContainsKey(pieceId);
        }

        /// <summary>
        /// pieceId must already have been added. Both dictionaries are indexed directly, so an
        /// unknown id throws KeyNotFoundException.
        /// </summary>
        public void SetAvailable(int pieceId, bool available)
        {
            tags[pieceId].text = prices[pieceId] + (available ? " (can buy)" : string.Empty);
            tags[pieceId].color = available ? AvailableColor : UnavailableColor;
        }

        public void Remove(int pieceId)
        {
            Text tag;
            if (tags.TryGetValue(pieceId, out tag))
            {
                Destroy(tag.gameObject);
                tags.Remove(pieceId);
                prices.Remove(pieceId);
            }
        }

        public void SetShown(bool value)
        {
            shown = value;
            foreach (var tag in tags.Values)
            {
                tag.gameObject.SetActive(value);
            }
        }

        public void Clear()
        {
            foreach (var tag in tags.Values)
            {
                Destroy(tag.gameObject);
            }
            tags.Clear();
            prices.Clear();
            // Clear resets visibility to shown, so tags added after a Clear are active even if
            // SetShown(false) was called earlier.
            shown = true;
        }
    }
}
