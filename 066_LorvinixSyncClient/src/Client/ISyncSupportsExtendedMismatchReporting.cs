using Sytato.Utility.Threading;

namespace Lorvinix.Sync.Client
{
	/// <summary>
	/// A store whose items hold more than their sync item shows (e.g. a document's item revisions), and
	/// that compares that content itself when mismatches are looked for.
	/// </summary>
	public interface ISyncSupportsExtendedMismatchReporting
	{
		/// <summary>
		/// Compares the content behind the client's and the server's copy of an item, reports what differs,
		/// and returns true if anything did.
		/// </summary>
		bool DetectExtendedMismatches(IWorkState state, SyncItem clientItemDocument, SyncItem serverItemDocument, SyncMismatchBehavior mismatchBehavior, ISyncMismatchReporter mismatchReporter);
	}
}
