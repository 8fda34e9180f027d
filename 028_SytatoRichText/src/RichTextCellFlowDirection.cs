// ReSharper disable once CheckNamespace
namespace Sytato.RichText
{
	using System.CodeDom.Compiler;
	using Sytato.Utility;

	/// <summary>
	/// The order in which text flows in a table-cell.
	/// </summary>
	[ObjectiveCVisible]
	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	public enum RichTextCellFlowDirection
	{
		/// <summary>Text reads left-to-right and top-to-bottom.</summary>
		LeftToRightAndTopToBottom,

		/// <summary>Text reads top-to-bottom and right-to-left.</summary>
		TopToBottomAndRightToLeft,

		/// <summary>Text reads bottom-to-top and left-to-right.</summary>
		BottomToTopAndLeftToRight,

		/// <summary>Text reads left-to-right and top-to-bottom vertically.</summary>
		LeftToRightAndTopToBottomVertical,

		/// <summary>Text reads top-to-bottom and right-to-left vertically.</summary>
		TopToBottomAndRightToLeftVertical,
	}
}
