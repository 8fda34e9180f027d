using System;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// A saved arrangement of the application's panels (see <see cref="LayoutsManager"/>): its title
	/// (empty for automatically saved layouts), creation time, thumbnail and the panels' settings XML.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class Layout
	{
		public Layout(Guid guidLayout, DateTimeOffset createdDate, string strTitle, byte[] abyThumbnail, string strSettings)
		{
			LayoutGuid = guidLayout;
			CreatedDate = createdDate;
			Title = strTitle;
			Thumbnail = abyThumbnail;
			Settings = strSettings;
		}

		public Guid LayoutGuid { get; }

		public DateTimeOffset CreatedDate { get; }

		public string Title { get; }

		public byte[] Thumbnail { get; }

		/// <summary>
		/// The settings XML of the panels.
		/// </summary>
		public string Settings { get; }

		/// <summary>
		/// True if the layout holds no panel settings.
		/// </summary>
		public bool IsEmpty
		{
			get { return string.IsNullOrEmpty(Settings); }
		}
	}
}
