/*
 * Adapts the simple-document sync source to passage lists by overriding just the metadata hook and
 * passing construction straight through.
 */
using Sytato.DigitalLibrary.Synchronization;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary.Documents.PassageList
{
    public sealed class PassageListSyncItemSource : SimpleDocumentContentSyncItemSourceBase
    {
        public PassageListSyncItemSource(SimpleDocumentContentManagerBase dsItemSourceManager, IConnectorProvider database)
            : base(dsItemSourceManager, database)
        {}
         
       /// <summary>
       /// Returns a fresh passage list metadata object each time the base class asks for one.
       /// </summary>
       protected override SyncItemMetadata GetMetadata() => new PassageListMetadata();
    }
}
