namespace Sytato.RichText.Filters
{
	using System.Collections.Generic;

	/// <summary>
	/// Strips empty paragraphs from the block.
	/// </summary>
	public sealed class RichTextStripEmptyParagraphsFilter : RichTextFilter
	{
		/// <summary>
		/// Executes the filter.
		/// </summary>
		/// <param name="seqRichText">The rich text to normalize.</param>
		/// <returns>The normalized rich text block.</returns>
		protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
		{
			// This is a pretty simple filter, we're going to basically just output every element unless the 
			// last element was this particular type of element.

			// The most recently seen paragraph element, waiting to be emitted.
			RichTextElement elemSavedParagraph = null;

			// Enumerate each element in the block, while some elements get cached others immediately
			// get output.
			foreach (RichTextElement elem in seqRichText)
			{
				// We've found a new paragraph cache the element for later.
				if (elem is RichTextParagraph)
				{
					// The paragraph is held back until the next element shows whether it has
					// content.
					elemSavedParagraph = elem;
					continue;
				}

				// A paragraph is pending; strip it if it is immediately closed
				if (elemSavedParagraph != null)
				{
					// only emit the paragraph if we don't have an ending element following it.
					if (!(elem is RichTextEndElement))
					{
						// Anything other than an end element means the paragraph has content, so
						// it is emitted ahead of that element.
						yield return elemSavedParagraph;
						yield return elem;
					}
					// When an end element follows, neither the paragraph nor that end is emitted.
					// This drops an empty paragraph as a pair.
					elemSavedParagraph = null;
					continue;
				}

				// Emit the element
				yield return elem;
			}
		}
	}
}
