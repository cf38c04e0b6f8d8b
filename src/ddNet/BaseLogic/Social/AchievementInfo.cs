using System;
using System.Collections.Generic;

namespace ddNet.BaseLogic.Social
{
    /// <summary>
    /// The achievements an account has triggered: game prefix -> achievement name -> when.
    /// </summary>
    public class AchievementInfo
    {
        public Dictionary<string, Dictionary<string, DateTime>> TriggeredAchievements { get; set; }
    }
}
