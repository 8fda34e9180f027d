namespace Sytato.DigitalLibrary.LorvinixMedia
{
	/// <summary>
	/// The shape of a media image: the service's "fullscreen", "widescreen" and "other" layouts.
	/// </summary>
	public enum AspectRatio
	{
		Other,
		FourByThree,
		SixteenByNine,
	}
}
