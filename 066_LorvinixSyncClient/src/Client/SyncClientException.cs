using System;

namespace Lorvinix.Sync.Client
{
	/// <summary>
	/// Thrown by a sync client or its store when a step of a sync fails (e.g. a download of the content
	/// that a document item refers to); the sync leaves the items concerned to be synced again.
	/// </summary>
	public class SyncClientException : Exception
	{
		public SyncClientException(string message)
			: base(message)
		{
		}

		public SyncClientException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
