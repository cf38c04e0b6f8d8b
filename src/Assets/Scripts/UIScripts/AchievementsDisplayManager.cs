using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.UIScripts
{
    /// <summary>
    /// The profile's achievement icons: earned ones in full colour, the others greyed.
    /// </summary>
    public class AchievementsDisplayManager : zfMonoBehaviourSingleton<AchievementsDisplayManager>
    {
        public List<AchievementHolder> AchievementIconsList = new List<AchievementHolder>();

        public void SetAchievementIcon(bool earned, string name)
        {
            foreach (AchievementHolder holder in AchievementIconsList)
            {
                if (holder.Name == name)
                {
                    holder.Icon.color = earned ? Color.white : new Color(0.3f, 0.3f, 0.3f);
                }
            }
        }
    }
}
