/*
 * Internal, as it has no access modifier; NotPresent is zero, so the default means absent.
 */
using Sytato.Utility;

namespace Sytato.DataTypes.Date
{
    enum DatePeriodYearQualifierPresence
    {
        NotPresent,
        Present
    }
}
