using UnityEngine;

/// <summary>
/// The options screen and the animation speed: SetSpeed(0) plays at normal speed, a higher level
/// faster (99 for a set-up nobody watches), and -1 at the speed the player chose (PlayerPrefs
/// "SpeedSlider").
/// </summary>
public class OptionsManager : zfMonoBehaviourSingleton<OptionsManager>
{
    public GameObject Panel;

    /// <summary>Multiplier of each speed level; a level past the list is its own multiplier.</summary>
    public float[] SpeedMultipliers = { 1f, 1.5f, 2f, 3f };

    public float CurrentAnimationSpeedMultiplier = 1f;

    protected bool initialized;

    public virtual void Init()
    {
        initialized = true;
        SetSpeed(-1);
    }

    public void SetSpeed(int level)
    {
        if (level < 0)
        {
            level = PlayerPrefs.GetInt("SpeedSlider", 1);
        }
        CurrentAnimationSpeedMultiplier = level < SpeedMultipliers.Length ? SpeedMultipliers[level] : level;
    }

    public void OptionsClicked()
    {
        Init();
        Panel.SetActive(true);
    }

    public void CloseClicked()
    {
        Panel.SetActive(false);
    }
}
