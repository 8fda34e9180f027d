using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Replace is the zero value, so the default placement replaces existing text.
	/// </summary>
	[ObjectiveCVisible]
	public enum TextInsertResourceMarkupPlacement
	{
		Replace,
		Before,
		After,
		Above,
		Below,
		/// <summary>
		/// Outside the text, kept with the one word it is inserted beside.
		/// </summary>
		OutsideOneWord
	}
}
