using System;

namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// An interface to Lorvinix' Sync server management.
	/// </summary>
	/// <remarks>This effectively exists so that when we mock unit tests,
	/// we can isolate the services we wish to actually test.</remarks>
	public interface ISyncManagerPreferences
	{
		/// <summary>
		/// Gets the most recent sync datetime.
		/// </summary>
		DateTime MostRecentSyncDate { get; set; }

		/// <summary>
		/// Gets the most recent collaborating content sync datetime.
		/// </summary>
		DateTime MostRecentCollaboratingSyncDate { get; set; }

		/// <summary>
		/// Gets the oldest sync datetime with an unknown schema that we synced.
		/// </summary>
		DateTime? OldestUnknownSchemaSyncDate { get; set; }

		/// <summary>
		/// Gets the oldest collaborating content sync datetime with an unknown schema that we synced.
		/// </summary>
		DateTime? OldestUnknownSchemaCollaboratingSyncDate { get; set; }

		/// <summary>
		/// The most recent version with which we've synced our items.
		/// </summary>
		Version LastSyncVersion { get; set; }

		/// <summary>
		/// Gets and sets the download period in milliseconds.
		/// </summary>
		int DownloadPeriodMilliseconds { get; set; }

		/// <summary>
		/// Gets and sets the upload queue period in milliseconds.
		/// </summary>
		int QueueUploadsMilliseconds { get; set; }
	}
}
