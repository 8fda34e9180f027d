using System.Collections.Generic;

namespace Sytato.RichText.Filters
{
	public class RichTextValidatingFilter : RichTextFilter
	{
		public RichTextValidatingFilter()
		{}

		protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
		{
			RichTextValidator validator = new RichTextValidator();

			foreach (RichTextElement element in seqRichText)
			{
				element.Accept(validator);
				yield return element;
			}

			// RichTextValidator::Close executes the rest of validation, which includes making
			// sure no elements are still open, which only happens if there was malformed markup.
			validator.Close();
		}
	}
}
