using System.Windows.Documents;
using Sytato.RichText;

namespace Sytato.Utility.ViewModels
{
	/// <summary>
	/// Returns the span that rich-text data becomes (RichTextToTextElementsSettings.DataToSpanConverter); bInHyperlink
	/// says whether the data is already inside a hyperlink.
	/// </summary>
	public delegate Span RichTextToTextElementsDataToSpanConverter(RichTextToTextElementsSettings settings, RichTextData data, bool bInHyperlink);

	/// <summary>
	/// Returns the inline that a rich-text inline object becomes (RichTextToTextElementsSettings.InlineObjectConverter),
	/// or null to drop it.
	/// </summary>
	public delegate Inline RichTextToTextElementsInlineObjectConverter(RichTextToTextElementsSettings settings, RichTextInlineObject inlineObject, bool bInHyperlink);
}
