using System.CodeDom.Compiler;
using Sytato.Utility;

namespace Sytato.RichText
{
	/// <summary>Defines vertical alignment for layout data in a table row.</summary>
	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	[ObjectiveCVisible]
	public enum RichTextVerticalAlignment
	{
		/// <summary>Middle</summary>
		Middle = 0,

		/// <summary>Top</summary>
		Top = 1,

		/// <summary>Bottom</summary>
		Bottom = 2,
	}
}
