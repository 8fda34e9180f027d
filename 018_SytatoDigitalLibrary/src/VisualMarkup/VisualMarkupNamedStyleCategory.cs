namespace Sytato.DigitalLibrary.VisualMarkup
{
	/// <summary>
	/// The category of a named visual markup style; each has a display name in OurResources.
	/// </summary>
	public enum VisualMarkupNamedStyleCategory
	{
		Highlighter,
		SolidColor,
		Emphasis,
		Inductive,
		Custom,
		User,
	}
}
