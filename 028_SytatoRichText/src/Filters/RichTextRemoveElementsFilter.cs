namespace Sytato.RichText.Filters
{
	using System;
	using System.Collections.Generic;
	using Sytato.Utility;

	/// <summary>
	/// Removes all elements that match an arbitrary predicate.
	/// </summary>
	public class RichTextRemoveElementsFilter : RichTextFilter
	{
		/// <summary>
		/// Gets or sets a callback that determines which elements should be removed.
		/// </summary>
		public Func<RichTextElement, bool> RemoveElementCallback
		{
			get;
			set;
		}

		/// <summary>
		/// Executes the filter.
		/// </summary>
		/// <param name="seqRichText">The rich-text sequence to filter.</param>
		/// <returns>The filtered rich-text sequence.</returns>
		protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
		{
			// A missing callback removes nothing, so the sequence passes through unchanged.
			Func<RichTextElement, bool> fnRemove = RemoveElementCallback ?? (elem => false);

			// Holds one entry per open start element: the removed start itself, or null when the
			// start was emitted.
			Stack<RichTextElement> stack = new Stack<RichTextElement>();

			foreach (RichTextElement elem in seqRichText)
			{
				// always emit the end element if we also emitted the start element
				if (elem.IsEnd)
				{
					// A null entry means the matching start was emitted, so its end is emitted
					// too. A removed start's end is dropped with it.
					if (stack.Pop() == null)
						yield return elem;
					else
						continue;
				}
				else
				{
					// remove element
					RichTextElement elemRich = elem;
					bool fRemoveStart = fnRemove(elemRich);
					// Elements that are not starts are dropped outright and never touch the stack.
					if (!elem.IsStart && fRemoveStart)
						continue;

					// inherit from parent element if we aren't emitting this element
					RichTextElement elemParent = stack.PeekOrDefault();
					// The top entry is non-null only when the innermost open start was removed.
					// Its formatting is then copied onto a clone, so content inside a removed
					// element keeps that element's formatting and the input element is left as it
					// was.
					if (elemParent != null)
					{
						elemRich = elemRich.Clone();
						elemRich.InheritFrom(elemParent);
					}

					if (elem.IsStart)
					{
						if (fRemoveStart)
							stack.Push(elemRich);
						else
							stack.Push(null);
					}

					if (!fRemoveStart)
						yield return elemRich;
				}
			}
		}
	}
}
