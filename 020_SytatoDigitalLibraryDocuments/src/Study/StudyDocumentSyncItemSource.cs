/*
 * Study document sync source that reuses the simple-document base and overrides one hook to supply
 * study document metadata.
 */
using Sytato.DigitalLibrary.Synchronization;
using Sytato.DigitalLibrary.Synchronization.Items;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary.Documents.Study
{
    public sealed class StudyDocumentSyncItemSource : SimpleDocumentContentSyncItemSourceBase
    {
        /// <summary>
        /// The manager and the connector provider are forwarded to the base as given, and no extra
        /// state is kept here.
        /// </summary>
        public StudyDocumentSyncItemSource(SimpleDocumentContentManagerBase dsItemSourceManager, IConnectorProvider database)
            : base(dsItemSourceManager, database)
        {}

        protected override SyncItemMetadata GetMetadata() => new StudyDocumentMetadata();
    }
}
