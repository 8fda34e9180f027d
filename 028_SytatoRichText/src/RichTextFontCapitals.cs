// ReSharper disable once CheckNamespace
namespace Sytato.RichText
{
	using System.CodeDom.Compiler;
	using Sytato.Utility;

	/// <summary>
	/// Font capitals conversion variants.
	/// </summary>
	[ObjectiveCVisible]
	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	public enum RichTextFontCapitals
	{
		/// <summary>Text is not modified.</summary>
		Normal,

		/// <summary>All letters are capitalized and min-case ones are resized to small-caps.</summary>
		AllSmallCaps,

		/// <summary>Only min-case letters are capitalized and resized to small-caps.</summary>
		SmallCaps,

		/// <summary>All letters are capitalized.</summary>
		AllCaps,

		/// <summary>The first letter of each word is capitalized.</summary>
		Capitalize,

		/// <summary>Same as <see cref="SmallCaps"/>.</summary>
		SmallCapitals = SmallCaps,

		/// <summary>Same as <see cref="AllCaps"/>.</summary>
		Titling = AllCaps,
	}
}
