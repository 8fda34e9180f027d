namespace Sytato.DigitalLibrary.RichText.Dynamic
{
	/// <summary>
	/// The unit of a CSS length, angle, time or frequency value.
	/// </summary>
	public enum CssUnit
	{
		Percent,
		Em,
		Centimeters,
		Millimeters,
		Inches,
		Points,
		Picas,
		Pixels,
		Degrees,
		Gradians,
		Radians,
		Turns,
		Seconds,
		Milliseconds,
		Hertz,
		KiloHertz,
	}
}
