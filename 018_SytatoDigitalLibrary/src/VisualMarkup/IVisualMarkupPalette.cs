using System.Collections.ObjectModel;

namespace Sytato.DigitalLibrary.VisualMarkup
{
	/// <summary>
	/// A named palette of visual markup styles, either built in or custom.
	/// </summary>
	public interface IVisualMarkupPalette
	{
		VisualMarkupNamedStyleCategory Category { get; }

		string PaletteName { get; }

		ReadOnlyCollection<VisualMarkupNamedStyle> Styles { get; }
	}
}
