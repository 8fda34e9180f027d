using System;
using System.Collections.ObjectModel;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// A download of one or more files into a folder, kept by a <see cref="DownloadManager"/> (which
	/// stores it in its Jobs table and starts, completes and removes it); subclasses report its status
	/// and progress.
	/// </summary>
	public abstract class DownloadJob
	{
		protected DownloadJob(DownloadManager manager, string strName, Uri[] aUris, string strDownloadFolder, long? nSize,
			ParametersDictionary paramsProperties, DownloadType type, DownloadPriority priority, Guid guidBitsJob)
		{
			m_manager = manager;
			m_strName = strName;
			m_uris = aUris;
			m_strDownloadFolder = strDownloadFolder;
			m_nSize = nSize;
			m_properties = paramsProperties;
			m_type = type;
			m_priority = priority;
			m_guidBitsJob = guidBitsJob;
		}

		public DownloadManager Manager { get { return m_manager; } }
		public string Name { get { return m_strName; } }
		public Uri[] Uris { get { return m_uris; } }
		public string DownloadFolder { get { return m_strDownloadFolder; } }
		public long? Size { get { return m_nSize; } }
		public ParametersDictionary Properties { get { return m_properties; } }
		public DownloadType Type { get { return m_type; } }
		public DownloadPriority Priority { get { return m_priority; } }

		/// <summary>
		/// The id of the job in the Background Intelligent Transfer Service; empty until it is handed on.
		/// </summary>
		public Guid BitsId
		{
			get { return m_guidBitsJob; }
			protected internal set { m_guidBitsJob = value; }
		}

		public abstract DownloadStatus GetStatus();

		public abstract DownloadProgress GetProgress();

		/// <summary>
		/// Starts (or resumes) the download; false if the manager could not start it.
		/// </summary>
		public bool Start()
		{
			return m_manager.StartJob(this);
		}

		/// <summary>
		/// Marks the finished download completed.
		/// </summary>
		public void Complete()
		{
			m_manager.SetJobCompleted(this);
		}

		/// <summary>
		/// Cancels the download and removes the job.
		/// </summary>
		public void Cancel()
		{
			m_manager.RemoveJob(this);
		}

		public override string ToString()
		{
			return m_strName;
		}

		readonly DownloadManager m_manager;
		readonly string m_strName;
		readonly Uri[] m_uris;
		readonly string m_strDownloadFolder;
		readonly long? m_nSize;
		readonly ParametersDictionary m_properties;
		readonly DownloadType m_type;
		readonly DownloadPriority m_priority;
		Guid m_guidBitsJob;
	}
}
