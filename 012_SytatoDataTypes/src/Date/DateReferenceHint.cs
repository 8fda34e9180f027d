/*
 * Hints for a date reference; None is zero and the default value.
 */
using Sytato.Utility;

namespace Sytato.DataTypes.Date
{
    public enum DateReferenceHint
    {
        None,
        Season,
        SouthernSeason
    }
}
