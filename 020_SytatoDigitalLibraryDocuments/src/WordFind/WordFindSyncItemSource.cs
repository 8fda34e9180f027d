using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.DigitalLibrary.Synchronization;
using Sytato.DigitalLibrary.Documents;
using Lorvinix.Sync;

namespace Sytato.DigitalLibrary.Documents.WordFind
{
    /// <summary>
    /// Provides access to Word Find data that needs to remain synchronized.
    /// </summary>
    public sealed class WordFindSyncItemSource : SimpleDocumentContentSyncItemSourceBase
    {
        /// <summary>
        /// This type keeps no state of its own; both arguments go unchanged to the shared
        /// document-content base class.
        /// </summary>
        public WordFindSyncItemSource( SimpleDocumentContentManagerBase dsItemSourceManager, IConnectorProvider database )
            : base( dsItemSourceManager, database )
        {
        }

        /// <summary>
        /// Gets the <see cref="WordFindMetadata"/> that describes the Word Find data in this catalog.
        /// </summary>
        /// <returns>The <see cref="SyncItemMetadata"/> for Word Find data.</returns>
		protected override SyncItemMetadata GetMetadata()
        {
			// A new metadata object is created on every call; nothing here caches it.
			return new WordFindMetadata();
        }
    }
}
