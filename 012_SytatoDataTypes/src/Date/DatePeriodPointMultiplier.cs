using Sytato.Utility;

namespace Sytato.DataTypes.Date
{
    /// <summary>
    /// None is 0, so default(DatePeriodPointMultiplier) is None.
    /// </summary>
    public enum DatePeriodPointMultiplier
    {
        None,
        Double,
        Half,
        Quarter,

        // A whole period, with no multiplier.
        Full = None
    }
}
