namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// The format of a media stream handed to a player.
	/// </summary>
	public enum StreamingMediaFormat
	{
		Unknown,
		Mp3,
		Mp4,
		Wmv,
	}
}
