namespace Sytato.RichText
{
	/// <summary>
	/// Visits the concrete kinds of <see cref="RichTextElement"/>; each element calls the overload
	/// for its kind from <see cref="RichTextElement.Accept"/>.
	/// </summary>
	/// <remarks>Each method returns a value whose meaning depends on the implementation (usually
	/// <b>true</b> to continue).</remarks>
	public interface IRichTextVisitor
	{
		bool Visit(RichTextParagraph para);
		bool Visit(RichTextSection section);
		bool Visit(RichTextTable table);
		bool Visit(RichTextTableRow row);
		bool Visit(RichTextTableCell cell);
		bool Visit(RichTextList list);
		bool Visit(RichTextListItem item);
		bool Visit(RichTextInterlinearRun run);
		bool Visit(RichTextInterlinearLine line);
		bool Visit(RichTextInterlinearColumnSeparator separator);
		bool Visit(RichTextInlineStart inlineStart);
		bool Visit(RichTextInlineEnd inlineEnd);
		bool Visit(RichTextTab tab);
		bool Visit(RichTextRun run);
		bool Visit(RichTextSpan span);
		bool Visit(RichTextData data);
		bool Visit(RichTextInlineObject obj);
		bool Visit(RichTextEndElement end);
	}
}
