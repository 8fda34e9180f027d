using System;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// An update (a resource or the application) that <see cref="UpdateManager"/> can download and
	/// install, as read from its database; <see cref="Status"/> is the status when it was read.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class DownloadableUpdate
	{
		internal DownloadableUpdate(UpdateManager manager, UpdateManager.UpdateData data)
		{
			m_manager = manager;
			m_data = data;
		}

		public long Id { get { return m_data.Id; } }
		public string Source { get { return m_data.Source; } }
		public string SourceVersion { get { return m_data.SourceVersion; } }
		public string Title { get { return m_data.Title; } }
		public DownloadableUpdateType Type { get { return m_data.Type; } }
		public DownloadableUpdateStatus Status { get { return m_data.Status; } }
		public long Size { get { return m_data.Size; } }
		public DateTimeOffset CreatedDate { get { return m_data.CreatedDate; } }
		public DateTimeOffset? InstalledDate { get { return m_data.InstalledDate; } }
		public long? FallbackUpdateId { get { return m_data.FallbackUpdateId; } }

		/// <summary>
		/// Reads the status the update has now.
		/// </summary>
		public DownloadableUpdateStatus GetCurrentStatus()
		{
			return m_manager.GetUpdateStatus(this);
		}

		public override string ToString()
		{
			return StringUtility.FormatInvariant("{0} '{1}' ({2})", Id, Title, Status);
		}

		readonly UpdateManager m_manager;
		readonly UpdateManager.UpdateData m_data;
	}
}
