/*
 * A sync item that marks a deletion: it passes true for isDeleted and null extra properties JSON
 * to the base constructor.
 */
using System;

namespace Lorvinix.InterlinearDocumentServices
{
    public sealed class TombstoneSyncItem : SyncItem
    {
        public TombstoneSyncItem(SyncId syncId, Int64? version, Int32? epoch, DateTimeOffset modifiedDate)
            : base(syncId, true, version, epoch, modifiedDate, null)
        {
        }

        /// <summary>
        /// Content comparison is not supported for tombstones, so calling it on one throws.
        /// </summary>
        protected override bool IsContentEquivalentToCore(SyncItem other)
        {
            throw new NotSupportedException();
        }
    }
}
