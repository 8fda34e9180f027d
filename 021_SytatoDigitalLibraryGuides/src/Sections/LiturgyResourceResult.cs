using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    /// <summary>
    /// This class represents a set of liturgy search results associated with a single
    /// resource (book).
    /// </summary>
    [global::Sytato.Utility.ObjectiveCVisible]
    public sealed class LiturgyResourceResult
    {
        /// <summary>
        /// Holds one book's hits so a caller can list results grouped by resource. The arguments
        /// are stored as given, and no check is made here for null or empty values.
        /// </summary>
        public LiturgyResourceResult(string resourceTitle, string resourceId,
            IEnumerable<LiturgyResult> liturgyResults)
        {
            m_resourceTitle = resourceTitle;
            m_resourceId = resourceId;
            // The results are copied into a read-only collection, so the instance cannot be
            // changed through this property. Later changes to the caller's sequence are not seen
            // here.
            m_liturgyResults = EnumerableUtility.ToReadOnlyCollection(liturgyResults);
        }

        /// <summary>
        /// Gets the title of the resource (book name) in which the results were found.
        /// </summary>
        public string ResourceTitle
        {
            get { return m_resourceTitle; }
        }

        /// <summary>
        /// Gets the ID of the resource in which the results were found.
        /// </summary>
        public string ResourceId
        {
            get { return m_resourceId; }
        }

        /// <summary>
        /// Gets the liturgy results found in the resource.
        /// </summary>
        public ReadOnlyCollection<LiturgyResult> LiturgyResults
        {
            get { return m_liturgyResults; }
        }

        private readonly string m_resourceTitle;
        private readonly string m_resourceId;
        private readonly ReadOnlyCollection<LiturgyResult> m_liturgyResults;
    }
}
