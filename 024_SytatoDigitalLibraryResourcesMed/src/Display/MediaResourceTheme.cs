namespace Sytato.DigitalLibrary.Resources.Media.Display
{
	/// <summary>
	/// Defines the set of themes of the media visualization system.
	/// </summary>
	public enum MediaResourceTheme
	{
		/// <summary>
		/// The light theme of the media visualization system.
		/// </summary>
		Light = 0,
		/// <summary>
		/// The dark theme of the media visualization system.
		/// </summary>
		Dark = 1,
	}
}
