namespace Lorvinix.Sync.Client
{
	/// <summary>
	/// Why a sync runs.
	/// </summary>
	public enum SyncPurpose
	{
		/// <summary>A regular sync: up, then down.</summary>
		Normal,
		/// <summary>Local data changed: sync up only.</summary>
		Upload,
		/// <summary>The first sync when the program starts: up, then always down.</summary>
		WriteStart,
		/// <summary>A repair sync: items that failed before are sent and fetched again.</summary>
		Repair,
	}

	public static class SyncPurposeUtility
	{
		public static bool ShouldDownload(this SyncPurpose purpose)
		{
			return purpose != SyncPurpose.Upload;
		}

		public static bool ShouldRetryErrors(this SyncPurpose purpose)
		{
			return purpose == SyncPurpose.Repair;
		}
	}
}
