/*
 * Joins adjacent link or reference spans whose starts print the same, so [link, a, end][link, b,
 * end] becomes [link, a, b, end]. An end closing such a start is held as pending instead of
 * emitted. If the very next element is a start equal by ToString to the stack top, both are
 * dropped and the span continues. Any other next element first flushes the pending end and pops
 * its start.
 */
using System.Collections.Generic;
using Sytato.DataTypes;
using Sytato.DataTypes.RichText;
using Sytato.Utility;

namespace Sytato.RichText.Filters
{
	public class RichTextMergeReferenceAndLinkFilter : RichTextFilter
	{
		public RichTextMergeReferenceAndLinkFilter()
		{ }

		protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
		{
			Stack<RichTextElement> mergableElements = new Stack<RichTextElement>();
			RichTextElement pendingEnd = null;

			foreach (RichTextElement element in seqRichText)
			{
				if (element.IsEnd)
				{
					if (pendingEnd != null)
					{
						mergableElements.Pop();
						yield return pendingEnd;

						pendingEnd = null;
					}

					if (mergableElements.Count > 0)
					{
						pendingEnd = element;
					}
					else
					{
						yield return element;
					}
				}
				else if (element.IsStart)
				{
					if (RichTextUtility.IsLink(element) || element is RichTextReference)
					{
						if (pendingEnd != null)
						{
							if (element.ToString() == mergableElements.Peek().ToString())
							{
								pendingEnd = null;
								continue;
							}

							mergableElements.Pop();
							yield return pendingEnd;

							pendingEnd = null;
						}

						mergableElements.Push(element);

						yield return element;
					}
					else
					{
						if (pendingEnd != null)
						{
							mergableElements.Pop();
							yield return pendingEnd;

							pendingEnd = null;
						}

						Verify.IsTrue(mergableElements.Count == 0);
						yield return element;
					}
				}
				else
				{
					if (pendingEnd != null)
					{
						mergableElements.Pop();
						yield return pendingEnd;

						pendingEnd = null;
					}

					yield return element;
				}
			}

			// Flushes an end still held when input runs out, so every emitted start stays closed.
			if (pendingEnd != null)
			{
				mergableElements.Pop();
				yield return pendingEnd;
			}
		}
	}
}
