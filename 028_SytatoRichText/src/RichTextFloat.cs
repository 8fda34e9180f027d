// ReSharper disable once CheckNamespace
namespace Sytato.RichText
{
	using System.CodeDom.Compiler;
	using Sytato.Utility;

	/// <summary>
	/// Defines how (or if) a paragraph floats with positioning
	/// </summary>
	[ObjectiveCVisible]
	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	public enum RichTextFloat
	{
		/// <summary>No floating</summary>
		None = 0,

		/// <summary>Float on left</summary>
		Left = 1,

		/// <summary>Float on right</summary>
		Right = 2,
	}
}
