/*
 * Merges a setting across several items by dropping nulls from the first value and the others,
 * then returning the value only when every remaining value is equal, or else null.
 */
using System.Collections.Generic;
using System.Linq;

using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram
{
    /// <summary>
    /// Collects some common operations on shape settings.
    /// </summary>
    static class DiagramShapeSettingsUtility
    {
        public static T MergeValues<T>(T first, IEnumerable<T> seqOther)
            where T : class
        {
            // For example, first 3 with others {null, 3} gives {3, 3}, so 3 is returned.
            var values = seqOther.Prepend(first).WhereNotNull().ToList();

            if (!IsCommonNonNullValue(values))
            {
                return null;
            }

            return values[0];
        }

        public static T? MergeValues<T>(T? first, IEnumerable<T?> seqOther)
            where T : struct
        {
            var values = seqOther.Prepend(first).WhereNotNull().ToList();

            if (!IsCommonNonNullValue(values))
            {
                return null;
            }

            return values[0];
        }

        static bool IsCommonNonNullValue<T>(IEnumerable<T> seqNonNull)
        {
            // Distinct compares with the default equality comparer, and input with only nulls
            // leaves no values, which gives null.
            return seqNonNull.Distinct().CountIsExactly(1);
        }
    }
}
