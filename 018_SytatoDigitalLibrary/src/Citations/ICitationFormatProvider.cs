namespace Sytato.DigitalLibrary.Citations
{
	/// <summary>
	/// Finds a citation format by name, or the default format when there is none of that name.
	/// </summary>
	public interface ICitationFormatProvider
	{
		ICitationRenderer GetFormatOrDefault(string formatName);
	}
}
