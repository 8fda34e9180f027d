/*
 * Keeps two adjacent lists apart: when a list starts right after a list has ended, an empty
 * paragraph (a start then an end element) is emitted first. A stack tracks open starts.
 */
using System.Collections.Generic;

namespace Sytato.RichText.Filters
{
	public class RichTextSeparateListsFilter : RichTextFilter
	{
		public RichTextSeparateListsFilter()
		{}

		protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
		{
			Stack<RichTextElement> openElements = new Stack<RichTextElement>();
			RichTextElement lastClosedElement = null;

			foreach (RichTextElement element in seqRichText)
			{
				if (element.IsEnd)
				{
					// An end with no open start makes Pop throw InvalidOperationException.
					lastClosedElement = openElements.Pop();
				}
				else if (element.IsStart)
				{
					if (lastClosedElement is RichTextList && element is RichTextList)
					{
						yield return new RichTextParagraph();
						yield return new RichTextEndElement();
					}

					lastClosedElement = null;
					openElements.Push(element);
				}
				else
				{
					lastClosedElement = null;
				}

				yield return element;
			}
		}
	}
}
