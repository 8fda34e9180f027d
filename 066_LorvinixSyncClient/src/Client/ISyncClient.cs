using System;
using System.Threading.Tasks;
using Sytato.Utility.Threading;

namespace Lorvinix.Sync.Client
{
	/// <summary>
	/// A client that syncs one kind of user data with its service.
	/// </summary>
	public interface ISyncClient
	{
		/// <summary>
		/// The name of the synced data (also the user event that tells of server changes).
		/// </summary>
		string ShortName { get; }

		/// <summary>
		/// How long to wait after a local change before syncing up; null means no delay is given.
		/// </summary>
		TimeSpan? SyncUploadDelay { get; }

		/// <summary>
		/// Raised when local data changed and should be synced up.
		/// </summary>
		event EventHandler SyncUploadRequested;

		/// <summary>
		/// Raised when the server has changes to sync down.
		/// </summary>
		event EventHandler SyncDownloadRequested;

		Task<SyncResult> SyncAsync(SyncPurpose purpose, IWorkState workState);

		bool DetectMismatches(IWorkState state, SyncMismatchBehavior mismatchBehavior, ISyncMismatchReporter mismatchReporter);
	}
}
