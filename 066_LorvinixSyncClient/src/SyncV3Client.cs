using Sytato.Utility.Threading;
using System;
using System.Threading.Tasks;

namespace Lorvinix.Sync.Client
{
	/// <summary>
	/// Public entry points forward unchanged to the protected Core methods, so derived clients
	/// supply behavior only through those overrides and callers always go through the same
	/// non-virtual surface.
	/// </summary>
	public abstract class SyncV3Client : ISyncClient
	{
		public abstract event EventHandler SyncUploadRequested;
		public abstract event EventHandler SyncDownloadRequested;

		public abstract string ShortName { get; }
		/// <summary>
		/// Null means no upload delay is given.
		/// </summary>
		public abstract TimeSpan? SyncUploadDelay { get; }

		protected abstract Task<SyncResult> SyncAsyncCore(SyncPurpose purpose, IWorkState workstate);

		/// <summary>
		/// The returned bool passes straight back through DetectMismatches.
		/// </summary>
		protected abstract bool DetectMismatchesCore(IWorkState state, SyncMismatchBehavior mismatchBehavior, ISyncMismatchReporter mismatchReporter);

		public Task<SyncResult> SyncAsync(SyncPurpose purpose, IWorkState workState)
		{
			return SyncAsyncCore(purpose, workState);
		}

		public bool DetectMismatches(IWorkState state, SyncMismatchBehavior mismatchBehavior, ISyncMismatchReporter mismatchReporter)
		{
			return DetectMismatchesCore(state, mismatchBehavior, mismatchReporter);
		}
	}
}
