using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// The area of a media item that a spot covers (e.g. <see cref="MediaMetadataSpotCircle"/>).
	/// </summary>
	[ObjectiveCVisible]
	public abstract class MediaMetadataSpotShape
	{
		/// <summary>
		/// Returns the shape scaled by the horizontal and vertical factors (when the media is shown at another size).
		/// </summary>
		public abstract MediaMetadataSpotShape AdjustDimensions(double fHorizontalAdjust, double fVerticalAdjust);
	}
}
