/*
 * Rebuilds the two ranking lists. Init first clears both contents, then fills each with one
 * instantiated entry per ranking line, coloured yellow where the line's account id equals ownId. A
 * null list adds no entries.
 */
using System;
using System.Collections.Generic;
using ddNet.BaseLogic.ddNetMessaging.Signals.Statistics;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UIScripts
{
    /// <summary>
    /// The profile's ranking lists: the top ten and the segment around the account, whose own line
    /// is highlighted.
    /// </summary>
    public class RankingManager : zfMonoBehaviourSingleton<RankingManager>
    {
        public GameObject EntryPrefab;
        public Transform Top10Content;
        public Transform SegmentContent;

        public void Clear()
        {
            foreach (Transform content in new[] { Top10Content, SegmentContent })
            {
                // The children are collected first and destroyed in a second pass, so nothing is
                // destroyed while the transform's children are being enumerated.
                List<Transform> entries = new List<Transform>();
                foreach (Transform entry in content)
                {
                    entries.Add(entry);
                }
                foreach (Transform entry in entries)
                {
                    Destroy(entry.gameObject);
                }
            }
        }

        public void Init(List<RankingEntry> top10, List<RankingEntry> mySegment, Guid ownId)
        {
            Clear();
            Fill(Top10Content, top10, ownId);
            Fill(SegmentContent, mySegment, ownId);
        }

        private void Fill(Transform content, List<RankingEntry> entries, Guid ownId)
        {
            foreach (RankingEntry entry in entries ?? new List<RankingEntry>())
            {
                GameObject line = Instantiate(EntryPrefab, content);
                Text text = line.GetComponentInChildren<Text>();
                // A line reads as position, a dot, the name and the score; for example, position
                // 3, name Player and score 120 give "3. Player 120".
                text.text = entry.Position + ". " + entry.DisplayName + " " + entry.Score;
                // The highlight follows the account id, so the own line is yellow in whichever
                // list contains it, including both lists.
                text.color = entry.AccountId == ownId ? Color.yellow : Color.white;
            }
        }
    }
}
