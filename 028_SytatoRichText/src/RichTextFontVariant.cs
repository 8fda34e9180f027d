using System.CodeDom.Compiler;
using Sytato.Utility;

namespace Sytato.RichText
{
	/// <summary>Defines a font variant.</summary>
	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	[ObjectiveCVisible]
	public enum RichTextFontVariant
	{
		/// <summary>Normal</summary>
		Normal = 0,

		/// <summary>Superscript</summary>
		Superscript = 1,

		/// <summary>Subscript</summary>
		Subscript = 2,

		/// <summary>Smaller text on the baseline.</summary>
		Small = 3,

		/// <summary>Same as <see cref="Normal"/>.</summary>
		None = Normal,
	}
}
