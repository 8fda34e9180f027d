namespace Sytato.DigitalLibrary.LorvinixMedia
{
	/// <summary>
	/// The kind of a media result found on the web.
	/// </summary>
	public enum LorvinixWebMediaKind
	{
	}
}
