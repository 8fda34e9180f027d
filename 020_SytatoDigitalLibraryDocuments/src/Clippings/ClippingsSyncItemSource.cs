/*
 * Hooks clippings metadata into the shared simple-document sync source; everything except the
 * choice of metadata is inherited from the base class.
 */
using Sytato.DigitalLibrary.Synchronization;
using Sytato.DigitalLibrary.Synchronization.Items;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary.Documents.Clippings
{
    public sealed class ClippingsSyncItemSource : SimpleDocumentContentSyncItemSourceBase
    {
        public ClippingsSyncItemSource(SimpleDocumentContentManagerBase dsItemSourceManager, IConnectorProvider database)
            : base(dsItemSourceManager, database)
        {}

        /// <summary>
        /// A new metadata object is built on every call, so callers never share one instance.
        /// </summary>
        protected override SyncItemMetadata GetMetadata() => new ClippingsMetadata();
    }
}
