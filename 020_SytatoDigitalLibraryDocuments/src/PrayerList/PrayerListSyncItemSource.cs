/*
 * Sync source for prayer lists built on the shared simple-document base, which it feeds prayer
 * list metadata.
 */
using Sytato.DigitalLibrary.Synchronization;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary.Documents.PrayerList
{
    /// <summary>
    /// Unlike the other sources here, this class is not sealed, so it can be subclassed.
    /// </summary>
    public class PrayerListSyncItemSource : SimpleDocumentContentSyncItemSourceBase
    {
        public PrayerListSyncItemSource(SimpleDocumentContentManagerBase dsItemSourceManager, IConnectorProvider database)
            : base(dsItemSourceManager, database)
        {}

        protected override SyncItemMetadata GetMetadata() => new PrayerListMetadata();
    }
}
