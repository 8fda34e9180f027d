using System;

namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// Thrown when a sync entity can't be created or updated from repository content.
	/// </summary>
	[Serializable]
	public class SyncUpdateException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SyncUpdateException"/> class.
		/// </summary>
		public SyncUpdateException( string message )
			: base( message )
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SyncUpdateException"/> class.
		/// </summary>
		public SyncUpdateException( string message, Exception innerException )
			: base( message, innerException )
		{
		}
	}
}
