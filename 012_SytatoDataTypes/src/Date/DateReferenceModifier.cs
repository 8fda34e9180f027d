/*
 * Qualifiers for a date; None is zero, so unmodified is the default.
 */
using Sytato.Utility;

namespace Sytato.DataTypes.Date
{
    public enum DateReferenceModifier
    {
        None,
        Circa,
        Early,
        Middle,
        Late
    }
}
