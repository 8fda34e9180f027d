namespace Lorvinix.Sync.Client.Sqlite
{
	/// <summary>
	/// Where a <see cref="SqliteSyncClientRepository{TItem}"/> finds its items: the table, and its id, sync
	/// state (<see cref="SyncClientItemState"/> as an integer), revision number and deletion columns.
	/// </summary>
	public sealed class SqliteSyncClientRepositoryItemSchema
	{
		public string TableName { get; set; }

		public string IdColumnName { get; set; }

		public string StateColumnName { get; set; }

		public string RevisionNumberColumnName { get; set; }

		public string IsDeletedColumnName { get; set; }
	}
}
