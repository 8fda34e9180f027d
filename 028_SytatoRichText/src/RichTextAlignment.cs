using Sytato.Utility;

namespace Sytato.RichText
{
	/// <summary>Defines the horizontal alignment of text in a block.</summary>
	[ObjectiveCVisible]
	public enum RichTextAlignment
	{
		/// <summary>Left</summary>
		Left = 0,

		/// <summary>Right</summary>
		Right = 1,

		/// <summary>Center</summary>
		Center = 2,

		/// <summary>Justified</summary>
		Justified = 3,

		/// <summary>Same as <see cref="Justified"/>.</summary>
		Justify = Justified,

		/// <summary>Same as <see cref="Left"/>.</summary>
		TopLeft = Left,

		/// <summary>Same as <see cref="Right"/>.</summary>
		TopRight = Right,
	}
}
