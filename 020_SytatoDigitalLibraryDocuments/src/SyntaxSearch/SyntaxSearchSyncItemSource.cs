/*
 * Syntax search variant of the simple-document sync source, which supplies its own metadata type
 * and inherits everything else.
 */
using Sytato.DigitalLibrary.Synchronization;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary.Documents.SyntaxSearch
{
    public sealed class SyntaxSearchSyncItemSource : SimpleDocumentContentSyncItemSourceBase
    {
        public SyntaxSearchSyncItemSource(SimpleDocumentContentManagerBase dsItemSourceManager,
            IConnectorProvider database) : base(dsItemSourceManager, database)
        {}
        
        /// <summary>
        /// A new syntax search metadata object is created on each call to this override.
        /// </summary>
        protected override SyncItemMetadata GetMetadata() => new SyntaxSearchMetadata();
    }
}
