/*
 * Statistics for this game kind, adding nothing to BaseStatistics.
 */
using ddNet.BaseLogic.BaseModel;

namespace ddNet.Logic.PXW.Model
{
    public class PXWStatistics : BaseStatistics
    {
    }
}
