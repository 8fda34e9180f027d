using System.CodeDom.Compiler;
using Sytato.Utility;

namespace Sytato.RichText
{
	/// <summary>Defines the numeral style for a font.</summary>
	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	[ObjectiveCVisible]
	public enum RichTextFontNumeralStyle
	{
		/// <summary>Normal</summary>
		Normal = 0,

		/// <summary>Lining</summary>
		Lining = 1,

		/// <summary>Old style</summary>
		OldStyle = 2,
	}
}
