using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// None is the zero value, so the default effect is no effect.
	/// </summary>
	[ObjectiveCVisible]
	public enum TextEffect
	{
		None,
		Highlight,
		HighlightNatural,
		Glow,
		Outline,
		Shadow,
		Emboss,
		Embed,
		// The effects 022's highlighting-style preview draws (its own passes of the text).
		Reverse,
		DropShadow,
		Relief
	}
}
