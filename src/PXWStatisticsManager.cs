/*
 * Keeps the base statistics behaviour; both extra-stat hooks are left empty.
 */
using ddNet.Logic.PXW.Model;

public class PXWStatisticsManager : StatisticsManager<PXWStatistics>
{
	protected override void AdditionalStats(PXWStatistics statistics)
	{
	}

	protected override void ClearAdditional()
	{
	}
}
