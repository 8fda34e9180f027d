using System;

namespace Lorvinix.Sync.Client
{
	/// <summary>
	/// How a sync gathers the items to submit.
	/// </summary>
	[Flags]
	public enum SyncOptions
	{
		None = 0,
		/// <summary>Items the server refused before are submitted again (a repair sync).</summary>
		IncludeErrorItems = 1,
	}
}
