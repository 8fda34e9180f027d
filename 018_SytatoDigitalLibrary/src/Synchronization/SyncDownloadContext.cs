namespace Sytato.DigitalLibrary.Synchronization
{
    using System;

    using Sytato.Utility;
    using Sytato.Utility.Logging;

    /// <summary>
    /// A class representing the context of the latest download
    /// </summary>
    public class SyncDownloadContext : ISyncDownloadContext
    {
        private readonly Logger m_log;

        public SyncDownloadContext(Logger logger)
        {
            // The logger is required because every Log method dereferences it without a check.
            if(logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            m_log = logger;
        }

        #region ISyncDownloadContext Members

        /// <summary>
        /// Gets or sets a value indicating whether errors occurred during synchronization.
        /// </summary>
        /// <value><c>true</c> if [sync error]; otherwise, <c>false</c>.</value>
        public bool SyncError { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether a client must update to sync.
        /// </summary>
        /// <value><c>true</c> if [new schema]; otherwise, <c>false</c>.</value>
        public bool NewSchema { get; set; }

        /// <summary>
		/// Writes debug log message.
		/// </summary>
		/// <param name="strMessage">The message.</param>
		/// <param name="aobjArgs">The args.</param>
		public void LogDebug(string strMessage, params object[] aobjArgs)
		{
			m_log.Debug(strMessage, aobjArgs);
		}

		/// <summary>
		/// Writes info log message.
		/// </summary>
		/// <param name="strMessage">The message.</param>
		/// <param name="aobjArgs">The args.</param>
		public void LogInfo(string strMessage, params object[] aobjArgs)
		{
			m_log.Info(strMessage, aobjArgs);
		}

		/// <summary>
		/// Writes warn log message.
		/// </summary>
		/// <param name="strMessage">The message.</param>
		/// <param name="aobjArgs">The args.</param>
		public void LogWarn(string strMessage, params object[] aobjArgs)
		{
			m_log.Warn(strMessage, aobjArgs);
		}

		/// <summary>
		/// Writes error log message.
		/// </summary>
		/// <param name="strMessage">The message.</param>
		/// <param name="aobjArgs">The args.</param>
		public void LogError(string strMessage, params object[] aobjArgs)
		{
			m_log.Error(strMessage, aobjArgs);
		}

        #endregion
    }
}
