/*
 * Turns a zero-based position into a rank spaced by DefaultRankGap: index 0 gives 1,000,000,000
 * and index 2 gives 3,000,000,000, so even the first rank is one full gap.
 */
using Sytato.Utility;
using Sytato.Utility.Json;
using Sytato.Utility.Json.Converters;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.SyntaxSearches
{
    public static class SyntaxSearchesMigrationUtility
    {
        public static long GetRankFromPositionIndex(long positionIndex)
        {
            return (positionIndex + 1) * SyntaxSearchSyncItem.DefaultRankGap;
        }
    }
}
