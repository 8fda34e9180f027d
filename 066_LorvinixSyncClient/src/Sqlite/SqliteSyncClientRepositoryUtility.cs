using System;
using System.Globalization;
using Sytato.Utility;
using Sytato.Utility.Data;
using Newtonsoft.Json;

namespace Lorvinix.Sync.Client.Sqlite
{
	/// <summary>
	/// Creates the tables of a <see cref="SqliteSyncClientRepository{TItem}"/>: the SyncInfo table, whose first
	/// row holds the store's client id, the server id, the last milestones received and the version of the
	/// sync contract the stored items follow (the Key/Value columns hold further values that stores keep
	/// by name), and the SyncItemsToPatch table, which keeps the last synced version of each item that
	/// is submitted as a patch.
	/// </summary>
	public static class SqliteSyncClientRepositoryUtility
	{
		public const string DefaultSyncInfoTableName = "SyncInfo";

		/// <summary>
		/// The contract version of a SyncInfo table created without one.
		/// </summary>
		public const int DefaultSyncContractVersion = 1;

		public static void CreateSyncInfoTable(this IConnector connector)
		{
			CreateSyncInfoTable(connector, DefaultSyncInfoTableName);
		}

		/// <summary>
		/// Creates the table for stored items that follow a version of the sync contract.
		/// </summary>
		public static void CreateSyncInfoTable(this IConnector connector, int contractVersion)
		{
			CreateSyncInfoTableCore(connector, DefaultSyncInfoTableName, null, null, contractVersion);
		}

		public static void CreateSyncInfoTable(this IConnector connector, string tableName)
		{
			CreateSyncInfoTableCore(connector, tableName, null, null, DefaultSyncContractVersion);
		}

		/// <summary>
		/// Creates the table for a store migrated from an older one that was in step with the server up to
		/// a revision number (the milestone to go on from).
		/// </summary>
		public static void CreateSyncInfoTableWithServerId(this IConnector connector, string serverId, long milestone)
		{
			CreateSyncInfoTableWithServerId(connector, serverId, milestone, DefaultSyncContractVersion);
		}

		public static void CreateSyncInfoTableWithServerId(this IConnector connector, string serverId, long milestone, int contractVersion)
		{
			CreateSyncInfoTableCore(connector, DefaultSyncInfoTableName, serverId, milestone.ToString(CultureInfo.InvariantCulture), contractVersion);
		}

		public static void CreateSyncInfoTableWithServerId(this IConnector connector, string tableName, string serverId, long milestone)
		{
			CreateSyncInfoTableCore(connector, tableName, serverId, milestone.ToString(CultureInfo.InvariantCulture), DefaultSyncContractVersion);
		}

		/// <summary>
		/// Sets the milestone the next sync asks the server's changes from.
		/// </summary>
		public static void SetLastKnownItemMilestone(IConnector connector, string tableName, SyncMilestone milestone)
		{
			connector.ExecuteNonQuery("update " + tableName + " set LastKnownItemMilestone = @Milestone where " + FirstRowCondition(tableName) + ";", "Milestone", milestone.ToString());
		}

		/// <summary>
		/// Creates the table of the items' last synced versions, from which submitted items are patched.
		/// </summary>
		public static void CreateSyncItemsToPatchTable(IConnector connector)
		{
			connector.ExecuteNonQuery("create table " + c_syncItemsToPatchTableName + " (ItemId text primary key, RevisionNumber integer not null, Json text not null);");
		}

		/// <summary>
		/// Forgets every item's last synced version (e.g. for a new server): items are then submitted whole.
		/// </summary>
		public static void ResetSyncItemsToPatch(IConnector connector)
		{
			connector.ExecuteNonQuery("delete from " + c_syncItemsToPatchTableName + ";");
		}

		/// <summary>
		/// The last synced version of an item if it is at the revision given; null otherwise.
		/// </summary>
		public static T ReadItemToPatch<T>(IConnector connector, string itemId, long? revisionNumber)
			where T : SyncItem
		{
			if (revisionNumber == null)
				return null;
			string json = connector.ExecuteScalar<string>("select Json from " + c_syncItemsToPatchTableName + " where ItemId = @ItemId and RevisionNumber = @RevisionNumber;",
				"ItemId", itemId, "RevisionNumber", revisionNumber.Value);
			return json == null ? null : JsonConvert.DeserializeObject<T>(json);
		}

		/// <summary>
		/// Whether a last synced version of the item is kept.
		/// </summary>
		public static bool HasItemToPatch(IConnector connector, string itemId)
		{
			return connector.ExecuteScalar<long>("select count(*) from " + c_syncItemsToPatchTableName + " where ItemId = @ItemId;", "ItemId", itemId) != 0;
		}

		/// <summary>
		/// Keeps an item as its last synced version (a deleted item, or one without a revision, is forgotten).
		/// </summary>
		public static void UpdateItemToPatch<T>(IConnector connector, T item)
			where T : SyncItem
		{
			if (item.IsDeleted || item.RevisionNumber == null)
			{
				connector.ExecuteNonQuery("delete from " + c_syncItemsToPatchTableName + " where ItemId = @ItemId;", "ItemId", item.Id);
				return;
			}
			connector.ExecuteNonQuery("insert or replace into " + c_syncItemsToPatchTableName + " (ItemId, RevisionNumber, Json) values (@ItemId, @RevisionNumber, @Json);",
				"ItemId", item.Id, "RevisionNumber", item.RevisionNumber.Value, "Json", JsonConvert.SerializeObject(item));
		}

		/// <summary>
		/// The condition of the store's own row of a SyncInfo table (the first; rows added by key come later).
		/// </summary>
		internal static string FirstRowCondition(string tableName)
		{
			return "rowid = (select min(rowid) from " + tableName + ")";
		}

		private static void CreateSyncInfoTableCore(IConnector connector, string tableName, string serverId, string milestone, int contractVersion)
		{
			connector.ExecuteNonQuery("create table " + tableName + " (ClientId text, ServerId text, LastKnownPermissionMilestone text, LastKnownItemMilestone text, SyncContractVersion integer, Key text unique, Value text);");
			connector.ExecuteNonQuery("insert into " + tableName + " (ClientId, ServerId, LastKnownItemMilestone, SyncContractVersion) values (@ClientId, @ServerId, @Milestone, @ContractVersion);",
				"ClientId", Guid.NewGuid().ToLowerNoDashString(), "ServerId", serverId, "Milestone", milestone, "ContractVersion", contractVersion);
		}

		const string c_syncItemsToPatchTableName = "SyncItemsToPatch";
	}
}
