namespace Sytato.RichText.Filters
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Removes an element while also removing its matching end element.
	/// </summary>
	public abstract class RichTextStripStartAndMatchingEndFilter : RichTextFilter
	{
		/// <summary>
		/// Determine if the element should be stripped or not.
		/// </summary>
		/// <param name="elem">The element to evaluate.</param>
		/// <returns>true if the element should be stripped.  false otherwise.</returns>
		protected abstract bool ShouldStripElement(RichTextElement elem);

		/// <summary>
		/// Executes the filter.
		/// </summary>
		/// <param name="seqRichText">The rich text to filter.</param>
		/// <returns>The filtered rich text sequence.</returns>
		protected sealed override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
		{
			// Stack for keeping track of end elements that match the start elements of the instance type
			Stack<bool> shouldStripEnd = new Stack<bool>();

			// Every start element pushes an entry and every end pops one, so each end is matched
			// with its own start by nesting order.
			foreach (RichTextElement elem in seqRichText)
			{				
				// Default to assuming we can keep the element and emit it
				bool shouldStrip = false;

				// This is checked before IsStart or IsEnd, so a matching element is stripped even
				// if it is an end element. Matching always pushes, so each matching element must
				// have an end to pop its entry.
				if (ShouldStripElement(elem))
				{
					// Skip over the element
					shouldStrip = true;
					shouldStripEnd.Push(true);
				}
				else if (elem.IsStart)
				{
					// Keep track of non-instance start elements as well
					shouldStripEnd.Push(false);
				}
				else if (elem.IsEnd)
				{
					// An end with no open start would otherwise make Pop throw an exception with
					// less detail.
					if (shouldStripEnd.Count == 0)
						throw new InvalidOperationException("Invalid rich text: more end elements than start elements were found.");

					// True only when the matching start was stripped, so its end is stripped too.
					shouldStrip = shouldStripEnd.Pop();		
				}

				// Emit the element if we aren't stripping it.
				if (!shouldStrip)
					yield return elem;
			}
		}
	}

	/// <summary>
	/// Strips the start element specified by <typeparamref name="TRichTextStart"/> together with
	/// its matching end element.
	/// </summary>
	public sealed class RichTextStripStartAndMatchingEndFilter<TRichTextStart> : RichTextStripStartAndMatchingEndFilter where TRichTextStart : RichTextElement
	{
		/// <summary>
		/// Determine if the element should be stripped or not.
		/// </summary>
		/// <param name="elem">The element to evaluate.</param>
		/// <returns>true if the element should be stripped.  false otherwise.</returns>
		protected override bool ShouldStripElement(RichTextElement elem)
		{
			// Subclasses of the type match as well, so their start elements are stripped.
			return elem is TRichTextStart;
		}
	}
}
