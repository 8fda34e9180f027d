/*
 * Handout flavor of the simple-document sync source, which supplies handout metadata and inherits
 * the rest of its behavior.
 */
using Sytato.DigitalLibrary.Synchronization;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary.Documents.Handout
{
    public sealed class HandoutSyncItemSource : SimpleDocumentContentSyncItemSourceBase
    {
        /// <summary>
        /// Both arguments go to the base constructor unchanged, and this class stores nothing of
        /// its own.
        /// </summary>
        public HandoutSyncItemSource(SimpleDocumentContentManagerBase dsItemSourceManager, IConnectorProvider database)
            : base(dsItemSourceManager, database)
        {} 

        protected override SyncItemMetadata GetMetadata() => new HandoutMetadata();
    }
}
