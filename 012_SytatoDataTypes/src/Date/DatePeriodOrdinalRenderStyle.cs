/*
 * Two ways to render ordinals; Numerals, zero, is the default.
 */
using Sytato.Utility;

namespace Sytato.DataTypes.Date
{
    public enum DatePeriodOrdinalRenderStyle
    {
        Numerals,
        FirstFewAsWords,
    }
}
