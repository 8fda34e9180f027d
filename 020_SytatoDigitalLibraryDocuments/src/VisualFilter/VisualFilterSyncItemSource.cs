/*
 * Binds visual filter documents to the shared simple-document sync source by supplying visual
 * filter metadata through the one override.
 */
using Sytato.DigitalLibrary.Synchronization;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary.Documents.VisualFilter
{

    public sealed class VisualFilterSyncItemSource : SimpleDocumentContentSyncItemSourceBase
    {
        public VisualFilterSyncItemSource(SimpleDocumentContentManagerBase dsItemSourceManager,
            IConnectorProvider database) : base(dsItemSourceManager, database)
        {}
        
        /// <summary>
        /// Each call returns a newly built visual filter metadata object, so no instance is shared
        /// between calls.
        /// </summary>
        protected override SyncItemMetadata GetMetadata() => new VisualFilterMetadata();
    }
}
