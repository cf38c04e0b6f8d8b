/*
 * Fills the four common text fields from a BaseStatistics and then lets the subclass add its own
 * values; Clear blanks the same four fields and then the subclass's.
 */
using ddNet.BaseLogic.BaseModel;
using UnityEngine.UI;

/// <summary>
/// The statistics panel: the common values, and whatever the game adds for its own statistics.
/// </summary>
public abstract class StatisticsManager<TStatistics> : zfMonoBehaviourSingleton<StatisticsManager<TStatistics>>
    where TStatistics : BaseStatistics
{
    public Text HighestELOText;
    public Text WonMatchesText;
    public Text LostMatchesText;
    public Text PlayedMatchesText;

    /// <summary>
    /// Runs last in Init, after the four common fields are set, with the same statistics object.
    /// </summary>
    protected abstract void AdditionalStats(TStatistics statistics);
    protected abstract void ClearAdditional();

    public void Clear()
    {
        HighestELOText.text = WonMatchesText.text = LostMatchesText.text = PlayedMatchesText.text = string.Empty;
        ClearAdditional();
    }

    public void Init(TStatistics statistics)
    {
        // A null statistics throws here, before any field changes.
        HighestELOText.text = statistics.CurrentELOScore.ToString();
        WonMatchesText.text = statistics.WonMatches.ToString();
        LostMatchesText.text = statistics.LostMatches.ToString();
        PlayedMatchesText.text = statistics.PlayedMatches.ToString();
        AdditionalStats(statistics);
    }
}
