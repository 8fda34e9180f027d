namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// The values <see cref="LibraryIndex"/> stores in its database (LibraryIndex.db, schema version 18,
	/// created by LibraryIndex itself).
	/// </summary>
	internal static class LibraryIndexSql
	{
		/// <summary>
		/// The state of the whole index (Info.IndexState).
		/// </summary>
		public enum IndexState
		{
			Unindexed = 0,
			Indexing = 1,
			Indexed = 2,
			ShouldReindex = 3,
			ShouldMergeIndexes = 4,
			ShouldFullyReindex = 5,
		}

		/// <summary>
		/// The state of one resource (Resources.Status).
		/// </summary>
		public enum ResourceStatus
		{
			Unknown = 0,
			NeedsIndexing = 1,
			Indexed = 2,
			NonIndexable = 3,
		}

		/// <summary>
		/// Gets the SQL that upgrades the database from the version; there is none for any version, so
		/// an older database is not upgraded in place.
		/// </summary>
		public static string GetUpgradeSql(int nVersion)
		{
			return null;
		}
	}

	/// <summary>
	/// Which parts of the library index exist.
	/// </summary>
	public sealed class LibraryIndexExtendedState
	{
		public LibraryIndexExtendedState(bool bHasMainIndex, bool bMainIndexHasExtraResources, bool bHasSupplementalIndex)
		{
			HasMainIndex = bHasMainIndex;
			MainIndexHasExtraResources = bMainIndexHasExtraResources;
			HasSupplementalIndex = bHasSupplementalIndex;
		}

		public bool HasMainIndex { get; }

		/// <summary>
		/// True if the main index holds resources that are no longer to be indexed.
		/// </summary>
		public bool MainIndexHasExtraResources { get; }

		public bool HasSupplementalIndex { get; }
	}
}
