using System;
using System.Globalization;
using Sytato.Utility;
using Sytato.Utility.Data;

namespace Lorvinix.Sync.Client.Sqlite
{
	/// <summary>
	/// Creates the SyncInfo table of a <see cref="SqliteSyncClientRepository{TItem}"/>: one row with the
	/// store's client id, the server id and the last milestones received.
	/// </summary>
	public static class SqliteSyncClientRepositoryUtility
	{
		public const string DefaultSyncInfoTableName = "SyncInfo";

		public static void CreateSyncInfoTable(IConnector connector)
		{
			CreateSyncInfoTable(connector, DefaultSyncInfoTableName);
		}

		/// <summary>
		/// Creates the table for a version of the sync contract; this library speaks one wire protocol for
		/// all versions, so the table is the same.
		/// </summary>
		public static void CreateSyncInfoTable(IConnector connector, int contractVersion)
		{
			CreateSyncInfoTable(connector, DefaultSyncInfoTableName);
		}

		public static void CreateSyncInfoTable(IConnector connector, string tableName)
		{
			CreateSyncInfoTableCore(connector, tableName, null, null);
		}

		/// <summary>
		/// Creates the table for a store migrated from an older one that was in step with the server up to
		/// a revision number (the milestone to go on from).
		/// </summary>
		public static void CreateSyncInfoTableWithServerId(IConnector connector, string serverId, long milestone)
		{
			CreateSyncInfoTableCore(connector, DefaultSyncInfoTableName, serverId, milestone.ToString(CultureInfo.InvariantCulture));
		}

		public static void CreateSyncInfoTableWithServerId(IConnector connector, string serverId, long milestone, int contractVersion)
		{
			CreateSyncInfoTableWithServerId(connector, serverId, milestone);
		}

		/// <summary>
		/// Sets the milestone the next sync asks the server's changes from.
		/// </summary>
		public static void SetLastKnownItemMilestone(IConnector connector, string tableName, SyncMilestone milestone)
		{
			connector.ExecuteNonQuery("update " + tableName + " set LastKnownItemMilestone = @Milestone;", "Milestone", milestone.ToString());
		}

		private static void CreateSyncInfoTableCore(IConnector connector, string tableName, string serverId, string milestone)
		{
			connector.ExecuteNonQuery("create table " + tableName + " (ClientId text, ServerId text, LastKnownPermissionMilestone text, LastKnownItemMilestone text);");
			connector.ExecuteNonQuery("insert into " + tableName + " (ClientId, ServerId, LastKnownItemMilestone) values (@ClientId, @ServerId, @Milestone);",
				"ClientId", Guid.NewGuid().ToLowerNoDashString(), "ServerId", serverId, "Milestone", milestone);
		}
	}
}
