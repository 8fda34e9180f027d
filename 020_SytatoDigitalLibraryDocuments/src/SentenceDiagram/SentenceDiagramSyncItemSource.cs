/*
 * Connects sentence diagram documents to the shared simple-document sync machinery, whose behavior
 * it inherits apart from the metadata it supplies.
 */
using Sytato.DigitalLibrary.Synchronization;
using Sytato.DigitalLibrary.Synchronization.Items;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram
{
    public sealed class SentenceDiagramSyncItemSource : SimpleDocumentContentSyncItemSourceBase
    {
        public SentenceDiagramSyncItemSource(SimpleDocumentContentManagerBase dsItemSourceManager, IConnectorProvider database)
            : base(dsItemSourceManager, database)
        {}

        /// <summary>
        /// Every call builds a new sentence diagram metadata instance rather than returning a
        /// cached one.
        /// </summary>
        protected override SyncItemMetadata GetMetadata() => new SentenceDiagramMetadata();
    }
}
