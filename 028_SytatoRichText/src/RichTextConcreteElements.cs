/*
 * Calls AddElement on the given serializer once for each concrete rich text element type, passing
 * a new default-constructed instance of each, twenty-nine types in alphabetical order. Abstract
 * bases such as the block classes cannot be instantiated and are left out.
 */
namespace Sytato.RichText
{
	/// <summary>
	/// Provides methods for the full set of rich text elements.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("Torbevex.RichTextCodeGen", "")]
	public static class RichTextConcreteElements
	{
		/// <summary>
		/// Adds all concrete <see cref="RichTextElement"/> instances to the specified serializer.
		/// </summary>
		/// <param name="serializer">The serializer.</param>
		public static void AddElementsToSerializer(RichTextSerializer serializer)
		{
			// Alternate is registered separately from its Parallel base even though it adds no
			// state, because it is written under a different XML element name.
			serializer.AddElement(new RichTextAlternate());
			// BlockQuote likewise differs from Section only by its XML name, so both must appear
			// here.
			serializer.AddElement(new RichTextBlockQuote());
			serializer.AddElement(new RichTextData());
			serializer.AddElement(new RichTextField());
			serializer.AddElement(new RichTextFootnote());
			serializer.AddElement(new RichTextHeading());
			serializer.AddElement(new RichTextInlineEnd());
			serializer.AddElement(new RichTextInlineObject());
			serializer.AddElement(new RichTextInlineStart());
			serializer.AddElement(new RichTextInterlinearColumnSeparator());
			serializer.AddElement(new RichTextInterlinearLine());
			serializer.AddElement(new RichTextInterlinearRun());
			serializer.AddElement(new RichTextLink());
			serializer.AddElement(new RichTextList());
			serializer.AddElement(new RichTextListItem());
			serializer.AddElement(new RichTextPageNumber());
			serializer.AddElement(new RichTextParagraph());
			// A new concrete element type needs its own line in this list.
			serializer.AddElement(new RichTextParallel());
			serializer.AddElement(new RichTextRun());
			serializer.AddElement(new RichTextSection());
			serializer.AddElement(new RichTextShadedUriMedia());
			serializer.AddElement(new RichTextSpan());
			serializer.AddElement(new RichTextTab());
			serializer.AddElement(new RichTextTable());
			serializer.AddElement(new RichTextTableCell());
			serializer.AddElement(new RichTextTableRow());
			serializer.AddElement(new RichTextTip());
			serializer.AddElement(new RichTextUriLink());
			serializer.AddElement(new RichTextUriMedia());
		}
	}
}
