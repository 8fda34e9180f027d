/*
 * Represents a deleted dictionary entry: it is always marked deleted, carries no word and no extra
 * properties, and content comparison throws NotSupportedException.
 */
using System;
using Lorvinix.Sync.V3;

namespace Lorvinix.CustomDictionaryServices
{
	public sealed class TombstoneSyncItem : CustomDictionarySyncItem
	{
		public TombstoneSyncItem(SyncId id, long? version, int? epoch, DateTimeOffset modifiedDate)
			: base(id, true, version, epoch, modifiedDate, null)
		{
		}

		protected override bool IsContentEquivalentToCore(SyncItem other)
		{
			throw new NotSupportedException();
		}
	}
}
