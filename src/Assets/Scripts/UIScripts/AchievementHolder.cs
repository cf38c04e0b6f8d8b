using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UIScripts
{
    /// <summary>
    /// One achievement's icon on the profile screen.
    /// </summary>
    public class AchievementHolder : MonoBehaviour
    {
        public string Name;
        public Image Icon;
    }
}
