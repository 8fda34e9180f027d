// ReSharper disable once CheckNamespace
namespace Sytato.RichText
{
	using System.CodeDom.Compiler;
	using Sytato.Utility;

	/// <summary>
	/// Flow direction for text.
	/// </summary>
	[ObjectiveCVisible]
	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	public enum RichTextFlowDirection
	{
		/// <summary>Text reads left-to-right.</summary>
		LeftToRight = 0,

		/// <summary>Text reads right-to-left.</summary>
		RightToLeft = 1,

		/// <summary>Same as <see cref="RightToLeft"/>.</summary>
		Rtl = RightToLeft,

		/// <summary>Same as <see cref="RightToLeft"/>.</summary>
		RTL = RightToLeft,
	}
}
