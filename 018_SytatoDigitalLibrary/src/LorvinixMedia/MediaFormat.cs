using System.Collections.ObjectModel;

namespace Sytato.DigitalLibrary.LorvinixMedia
{
	/// <summary>
	/// One size of a media item: its pixel dimensions and its files (one per page).
	/// </summary>
	public sealed class MediaFormat
	{
		public int Width { get; set; }

		public int Height { get; set; }

		public ReadOnlyCollection<MediaFile> Files { get; set; }
	}
}
