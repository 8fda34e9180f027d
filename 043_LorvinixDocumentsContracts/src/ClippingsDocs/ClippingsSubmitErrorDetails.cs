using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.ClippingsDocs
{
    /// <summary>
    /// Represents the Conflict response.
    /// </summary>
    public sealed class ClippingsSubmitErrorDetails
    {
        /// <summary>
        /// A list of clippings item revisions that were part of this submission but the server does not yet have.
        /// </summary>
        [JsonProperty("missing", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<ClippingsItemRevisionId> MissingClippingsItemRevisions
        {
            get { return m_missingClippingsItemRevisions; }
            private set { m_missingClippingsItemRevisions = value; }
        }

        /// <summary>
        /// The setter is private, so Json.NET fills this from the "missing" property of a conflict
        /// response.
        /// </summary>
        private System.Collections.ObjectModel.ReadOnlyCollection<ClippingsItemRevisionId> m_missingClippingsItemRevisions;
    }
}
