using System;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// A visited place in the application, kept by <see cref="HistoryManager"/>: its title, subtitle and
	/// the command (a bookmark's parameters) that goes back there.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class HistoryItem
	{
		internal HistoryItem(HistoryManager manager, Guid id, Guid parentId, string strTitle, string strSubtitle, ParametersDictionary appCommand, DateTime dtLastVisitedUtc)
		{
			m_manager = manager;
			Id = id;
			ParentId = parentId;
			Title = strTitle;
			Subtitle = strSubtitle;
			AppCommand = appCommand;
			LastVisitedUtc = dtLastVisitedUtc;
		}

		public Guid Id { get; }

		public Guid ParentId { get; }

		public string Title { get; }

		public string Subtitle { get; }

		public ParametersDictionary AppCommand { get; }

		public DateTime LastVisitedUtc { get; }

		public HistoryManager Manager
		{
			get { return m_manager; }
		}

		readonly HistoryManager m_manager;
	}
}
