using Sytato.Utility.Data;
using Sytato.DigitalLibrary.Synchronization;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.ReadingPlan
{
    /// <summary>
    /// SimpleDocumentContentSyncItemSourceBase subclass for ReadingPlans
    /// </summary>
    public sealed class ReadingPlanSyncItemSource : SimpleDocumentContentSyncItemSourceBase
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance of ReadingPlanSyncItemSource
        /// </summary>
        /// <param name="dsItemSourceManager">Manager for reading plans</param>
        /// <param name="database">Database provider</param>
        public ReadingPlanSyncItemSource(SimpleDocumentContentManagerBase dsItemSourceManager, IConnectorProvider database) :
            base(dsItemSourceManager, database)
        {
        }

        #endregion

        #region SyncItemSource Implementation

        /// <summary>
        /// Gets the metadata for a reading plan
        /// </summary>
        protected override SyncItemMetadata GetMetadata()
        {
            // This is the only reading-plan-specific behaviour here; the rest comes from the base
            // class. A new ReadingPlanMetadata is built on each call, so no instance is shared
            // between calls.
            return new ReadingPlanMetadata();
        }

        #endregion
	}
}
