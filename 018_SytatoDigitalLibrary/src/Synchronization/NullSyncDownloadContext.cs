namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// Null implementation of ISyncDownloadContext.
	/// </summary>
	public class NullSyncDownloadContext : ISyncDownloadContext
	{
		#region Properties
		/// <summary>
		/// Gets or sets a value indicating whether a sync error has occurred.
		/// </summary>
		/// <value><c>true</c> if sync error; otherwise, <c>false</c>.</value>
		public bool SyncError { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether previous strategy has created sync items in a new schema version.
		/// </summary>
		/// <value><c>true</c> if new schema; otherwise, <c>false</c>.</value>
		public bool NewSchema { get; set; }
		#endregion

		#region Public methods
		/// <summary>
		/// Logs a debug message.
		/// </summary>
		/// <param name="strMessage">The message.</param>
		/// <param name="aobjArgs">The args.</param>
		public void LogDebug(string strMessage, params object[] aobjArgs)
		{
		}

		/// <summary>
		/// Logs an informational message.
		/// </summary>
		/// <param name="strMessage">The message.</param>
		/// <param name="aobjArgs">The args.</param>
		public void LogInfo(string strMessage, params object[] aobjArgs)
		{
		}

		/// <summary>
		/// Logs a warning message.
		/// </summary>
		/// <param name="strMessage">The message.</param>
		/// <param name="aobjArgs">The args.</param>
		public void LogWarn(string strMessage, params object[] aobjArgs)
		{
		}

		/// <summary>
		/// Logs an error message.
		/// </summary>
		/// <param name="strMessage">The message.</param>
		/// <param name="aobjArgs">The args.</param>
		public void LogError(string strMessage, params object[] aobjArgs)
		{
		}
		#endregion
	}
}
