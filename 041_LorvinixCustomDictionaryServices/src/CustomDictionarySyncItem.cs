/*
 * Base sync item for custom dictionary entries: it hands SyncItem the rendered string form of a
 * SyncId and keeps the SyncId itself for typed access.
 */
using System;
using Lorvinix.Sync.V3;

namespace Lorvinix.CustomDictionaryServices
{
	public abstract class CustomDictionarySyncItem : SyncItem
	{
		protected CustomDictionarySyncItem(SyncId syncId, bool isDeleted, long? version, int? epoch, DateTimeOffset modifiedDate, string extraPropertiesJson)
			: base(syncId.Render(), isDeleted, version, epoch, modifiedDate, extraPropertiesJson)
		{
			m_syncId = syncId;
		}

		public SyncId SyncId
		{
			get { return m_syncId; }
		}

		private readonly SyncId m_syncId;
	}
}
