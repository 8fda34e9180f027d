namespace Sytato.DigitalLibrary.Resources.Media.Display
{
	/// <summary>
	/// Defines the set of media types that are supported by the media visualization system.
	/// </summary>
	public enum MediaItemType
	{
		/// <summary>
		/// Indicates that the media is of an image type that Windows supports natively.
		/// </summary>
		Image = 0,
		/// <summary>
		/// Indicates that the media is of the Next Generation Graphics Xps type.
		/// </summary>
		Xps = 1,
		/// <summary>
		/// Indicates that the media is of a Video type.
		/// </summary>
		Video = 2,
		/// <summary>
		/// Indicates that the media is of an Audio type.
		/// </summary>
		Audio = 3,
		/// <summary>
		/// Indicates that the media is none of the above and is shown by its text (the overview's fallback).
		/// </summary>
		Text = 4,
	}
}
