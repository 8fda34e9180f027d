using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Current progress for a DownloadJob.
	/// </summary>
	[ObjectiveCVisible]
	public struct DownloadProgress
	{
		/// <summary>
		/// Gets the number of files successfully downloaded.
		/// </summary>
		public int DownloadedFiles
		{
			get { return m_nDownloadedFiles; }
		}

		/// <summary>
		/// Gets the number of files to download.
		/// </summary>
		public int TotalFiles
		{
			get { return m_nTotalFiles; }
		}

		/// <summary>
		/// Gets the number of bytes successfully downloaded.
		/// </summary>
		public long? DownloadedBytes
		{
			get { return m_nDownloadedBytes; }
		}

		/// <summary>
		/// Gets the total number of bytes to download.
		/// </summary>
		public long? TotalBytes
		{
			get { return m_nTotalBytes; }
		}

		/// <summary>
		/// Leaves both byte counts null, for progress where only file counts are known.
		/// </summary>
		internal DownloadProgress(int nDownloadedFiles, int nTotalFiles)
			: this(nDownloadedFiles, nTotalFiles, default(long?), default(long?))
		{
			/* Nothing to do  */
		}

		internal DownloadProgress(int nDownloadedFiles, int nTotalFiles, long? nDownloadedBytes, long? nTotalBytes)
		{
			m_nTotalBytes = nTotalBytes;
			m_nDownloadedBytes = nDownloadedBytes;
			m_nTotalFiles = nTotalFiles;
			m_nDownloadedFiles = nDownloadedFiles;
		}

		private readonly int m_nDownloadedFiles;
		private readonly int m_nTotalFiles;
		private readonly long? m_nDownloadedBytes;
		private readonly long? m_nTotalBytes;
	}
}
