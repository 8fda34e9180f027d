namespace Sytato.DigitalLibrary.Resources.Media.Display
{
	/// <summary>
	/// Defines the set of zoom states that the <see cref="MediaResourceDisplayView"/> can be in.
	/// </summary>
	public enum ZoomState
	{
		/// <summary>
		/// Indicates that the media item is not zoomed.
		/// </summary>
		None = 0,
		/// <summary>
		/// Indicates that the media item is in a state zoomed in to scales larger than 100%.
		/// </summary>
		ZoomIn = 1,
		/// <summary>
		/// Indicates that the media item is in a state zoomed out to scales smaller than 100%.
		/// </summary>
		ZoomOut = 2,
	}
}
