using System;

namespace Lorvinix.Sync
{
	/// <summary>
	/// Thrown when a sync item is not valid.
	/// </summary>
	public class SyncItemException : Exception
	{
		public SyncItemException(string message)
			: base(message)
		{
		}

		public SyncItemException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
