using System;
using System.Collections.ObjectModel;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.LorvinixMedia
{
	/// <summary>
	/// One media item as the media service describes it: its metadata, the formats it is available in (each a list of
	/// files, one per page) and its original file.
	/// </summary>
	public sealed class MediaItemInfo
	{
		public string Id { get; set; }

		public string SetId { get; set; }

		public string Title { get; set; }

		/// <summary>
		/// "fullscreen", "widescreen" or "other" (see LorvinixMediaServiceUtility.ConvertStringToAspectRatio).
		/// </summary>
		public string Layout { get; set; }

		public string Copyright { get; set; }

		public string Description { get; set; }

		public bool SupportsSharing { get; set; }

		public ReadOnlyCollection<string> Authors { get; set; }

		public ReadOnlyCollection<SmartMediaField> Fields { get; set; }

		public ReadOnlyCollection<MediaFormat> Formats { get; set; }

		public ReadOnlyCollection<MediaFormat> PreviewFormats { get; set; }

		public FileFormat OrginalMediaFormat { get; set; }

		public Uri OriginalMediaFile { get; set; }

		public int PageCount { get; set; }
	}
}
