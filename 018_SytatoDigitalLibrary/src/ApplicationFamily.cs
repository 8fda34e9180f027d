namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// The family (brand) of application that is running; it selects brand-specific services, sections and resources.
	/// </summary>
	public enum ApplicationFamily
	{
		Default,
		Lorvinix,
		Verbum,
		Noet,
		Sytato2,
		Visualization,
	}
}
