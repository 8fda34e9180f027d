using System;

namespace Lorvinix.Sync.Client
{
	/// <summary>
	/// Helpers for stores migrated from the older date-based sync: the sync date of an item becomes its
	/// revision number, and the store's SyncInfo names <see cref="UpgradedSyncServerId"/> as its server
	/// (a server that doesn't know that id has the store submit its items again).
	/// </summary>
	public static class MigrationUtility
	{
		/// <summary>
		/// The server id of a store migrated from the date-based sync.
		/// </summary>
		public const string UpgradedSyncServerId = "upgraded";

		/// <summary>
		/// The earliest sync date; its revision number is 0.
		/// </summary>
		public static readonly DateTimeOffset MiniumumSyncDate = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);

		/// <summary>
		/// The revision number of a sync date: the milliseconds since <see cref="MiniumumSyncDate"/> (0 for
		/// earlier dates), so that later dates give higher revisions.
		/// </summary>
		public static long CreateRevisionNumberFromSyncDate(this DateTimeOffset syncDate)
		{
			return Math.Max(0, (syncDate.UtcTicks - MiniumumSyncDate.UtcTicks) / TimeSpan.TicksPerMillisecond);
		}

		/// <summary>
		/// The revision number of a sync date; a date of unspecified kind is taken as UTC.
		/// </summary>
		public static long CreateRevisionNumberFromSyncDate(this DateTime syncDate)
		{
			return CreateRevisionNumberFromSyncDate(syncDate.Kind == DateTimeKind.Unspecified ?
				new DateTimeOffset(DateTime.SpecifyKind(syncDate, DateTimeKind.Utc)) : new DateTimeOffset(syncDate));
		}
	}
}
