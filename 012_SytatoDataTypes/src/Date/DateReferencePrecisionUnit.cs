/*
 * Precision units from Year, zero, to Second, five, coarsest first.
 */
using Sytato.Utility;

namespace Sytato.DataTypes.Date
{
    public enum DateReferencePrecisionUnit
    {
        Year, Month, Day, Hour, Minute, Second
    }
}
