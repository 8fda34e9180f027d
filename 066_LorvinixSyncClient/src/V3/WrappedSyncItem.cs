using System;

namespace Lorvinix.Sync.V3
{
	/// <summary>
	/// A <see cref="Lorvinix.Sync.SyncItem"/> of a local store as a V3 item: the sync id is its id, the
	/// version its revision number.
	/// </summary>
	public sealed class WrappedSyncItem<TItem> : SyncItem
		where TItem : Lorvinix.Sync.SyncItem
	{
		public WrappedSyncItem(TItem item, int? epoch)
			: base(item.Id, item.IsDeleted, item.RevisionNumber, epoch, item.ModifiedDate ?? DateTimeOffset.UtcNow, null)
		{
			Item = item;
		}

		public TItem Item { get; }

		protected override bool IsContentEquivalentToCore(SyncItem other)
		{
			return other is WrappedSyncItem<TItem> that &&
				Item.IsEquivalentTo(that.Item, Lorvinix.Sync.SyncItem.EquivalenceOptions.IgnoreModifiedDate | Lorvinix.Sync.SyncItem.EquivalenceOptions.IgnoreRevisionNumber);
		}
	}
}
