/*
 * Filters note title rich text, passing most elements through in order but dropping links and
 * styled text inside them. A stack holds one state per open start element: whether it is a link,
 * whether it lies inside a link, and whether its font variant is non-normal, inheriting that flag
 * when the variant is unspecified.
 */
using System.Collections.Generic;
using Sytato.RichText;
using Sytato.RichText.Conversions;
using Sytato.RichText.Filters;

namespace Sytato.DigitalLibrary.Documents.Notes
{
	public class RichTextNoteTitleFilter: RichTextFilter
	{
		protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
		{
			Stack<FilterState> stackState = new Stack<FilterState>();
			stackState.Push(new FilterState() { InLink = false, InNonNormal = false, IsLink = false});

			foreach (RichTextElement element in seqRichText)
			{
				if (element.IsStart)
				{
					// A start element that is not rich text content passes null, and the
					// helper reports a normal font.
					var state = new FilterState() { IsLink = Sytato.RichText.RichTextUtility.IsLink(element), InLink = Sytato.RichText.RichTextUtility.IsLink(element) || stackState.
						Peek().InLink, InNonNormal = GetFontVariantIsNonNormal(element as RichTextContent)};
					if (state.InNonNormal == null) state.InNonNormal = stackState.Peek().InNonNormal;
					stackState.Push(state);
				}

				// Dropped only when the element is or lies within a link and it is a link, has or
				// inherits a non-normal variant, or ends a link; normal text inside a link is
				// kept. Starts push before and ends pop after this test, so Peek is the element's
				// own state.
				if (!(RichTextUtility.IsLink(element) || stackState.Peek().InLink) || !(RichTextUtility.IsLink(element) ||
				    (element is RichTextContent && GetFontVariantIsNonNormal((RichTextContent) element) == true) ||
				    stackState.Peek().InNonNormal == true ||
				    (element.IsEnd && stackState.Peek().IsLink)))
				{
					yield return element;
				}

				if (element.IsEnd)
					stackState.Pop();
			}
		}

		private bool? GetFontVariantIsNonNormal(RichTextContent element)
		{
			if (element == null) return false;

			return element.FontVariant == null ? null : element.FontVariant != RichTextFontVariant.Normal;
		}

		private sealed class FilterState
		{
			public bool InLink { get; set; }
			public bool? InNonNormal { get; set; }
			public bool IsLink { get; set; }
		}
	}
}
