namespace Sytato.DigitalLibrary.LorvinixMedia
{
	/// <summary>
	/// Which files a media item is made with: the thumbnail alone, or the thumbnail and the full-size file.
	/// </summary>
	public enum LorvinixMediaImageSize
	{
		Full,
		Thumbnail,
	}
}
