namespace Sytato.DigitalLibrary.LorvinixMedia
{
	/// <summary>
	/// One field of a media item's metadata.
	/// </summary>
	public sealed class SmartMediaField
	{
	}
}
