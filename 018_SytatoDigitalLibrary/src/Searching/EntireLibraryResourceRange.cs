/*
 * A query range over the whole library that names no resource ids and accepts every id.
 */
using System;
using System.Collections.ObjectModel;

using Sytato.Utility;

namespace Sytato.DigitalLibrary.Searching {
    [ObjectiveCVisibleAttribute]
    public sealed class EntireLibraryResourceRange : IQueryResourceRange {
        public QueryRangeType Type { get { return QueryRangeType.EntireLibrary; } }

        /// <summary>
        /// Returns null rather than a list, and GetDefaultQueryOptions passes this value on as
        /// DocumentIds.
        /// </summary>
        public ReadOnlyCollection<string> GetResourceIds() { return null; }
        public bool IncludesResourceId(string strResourceId) { return true; }
    }
}
