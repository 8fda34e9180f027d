using System;

namespace Sytato.DigitalLibrary.LorvinixMedia
{
	/// <summary>
	/// One file of a media format.
	/// </summary>
	public sealed class MediaFile
	{
		public Uri Uri { get; set; }
	}
}
