namespace Sytato.DigitalLibrary.RichText
{
	using System.Collections.Generic;
	using System.Linq;
	using Sytato.RichText;
	using Sytato.RichText.Filters;

	/// <summary>
	/// Removes inline and tab wrappers outside fields whose names match, and gives their
	/// descendants the styling those wrappers carried. Matching fields pass through unchanged.
	/// </summary>
	public abstract class RichTextFieldTextOnlyFilterBase : RichTextFilter
	{
		private readonly IEnumerable<string> m_fieldNames;

		protected RichTextFieldTextOnlyFilterBase(IEnumerable<string> fieldNames)
		{
			m_fieldNames = fieldNames;
		}

		protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
		{
			bool omitInFieldText = false;
			// -1 means no matching field is open. Otherwise it holds the stack depth at entry,
			// which marks the end element that leaves the field.
			int fieldDepth = -1;

			// First items are the first to get popped.
			Stack<EndElementAction> stackEndElementActions = new Stack<EndElementAction>();
			Stack<RichTextElement> stackParents = new Stack<RichTextElement>();

			foreach (var elementWithAncestors in RichTextUtility.EnumerateWithAncestry(seqRichText))
			{
				var curElement = elementWithAncestors.First();
				bool removeElement = false;

				// Are We Currently In a Bible Field?
				if (!omitInFieldText && curElement is RichTextField &&
				    IncludesRequiredField(((RichTextField) curElement).Fields))
				{
					// Entering Bible Field

					omitInFieldText = true;

					// The field's own start element is pushed just after this, so the field closes
					// when the stack drops back to this count.
					fieldDepth = stackEndElementActions.Count;
				}

				if (omitInFieldText)
				{
					// We're Currently In a Bible Field

					if (curElement.IsStart)
						stackEndElementActions.Push(EndElementAction.Ignore);
					else if (curElement.IsEnd)
					{
						stackEndElementActions.Pop();

						if (stackEndElementActions.Count == fieldDepth)
						{
							// This is the ending node (after popping from stack) to exit the bible field

							omitInFieldText = false;
							fieldDepth = -1;
						}
					}
				}
				else
				{
					// We Are Not In a Bible Field

					if (curElement is RichTextInline || curElement is RichTextTab)
					{
						// RichTextInline (Emphasis, Parallel, RichText, Footnote, RichTextQuote, RichTextNote(not really inline)), RichTextTab

						if (curElement.IsStart)
						{
							// The import thing about this is that we have to set the font family and any other styles that might have been applied high up the tree to do this element.

							// Remove!
							stackEndElementActions.Push(EndElementAction.Remove);

							// Rebuilds the ancestry from the root down, with each clone inheriting
							// from the clone above it. This way the removed element's styles,
							// including those of higher ancestors, are kept.
							RichTextElement clone = elementWithAncestors.Reverse().Aggregate((parent, current) =>
							{
								var currClone = current.Clone();
								// Because the curElement passed to InheritFrom isn't the same as the new parent, you should take note, you won't be able to ask the current parent for any ancestory.
								currClone.InheritFrom(parent);
								return currClone;
							});
							stackParents.Push(clone);
						}
						removeElement = true;
					}
					else if (curElement.IsStart)
						stackEndElementActions.Push(EndElementAction.Ignore);
					else if (curElement.IsEnd)
					{
						// Yeah, kind of silly to remove the thing since we are magically going to add it back due to our magical tricks, but windows could care less and this is tons easier than hacking the filter.
						removeElement = (stackEndElementActions.Pop() == EndElementAction.Remove);
						// Each Remove entry matches exactly one pushed clone, so the two stacks
						// pop together.
						if (removeElement) stackParents.Pop();
					}
				}

				if (removeElement) continue;

				if (stackParents.Count > 0)
				{
					// We make sure the curElement parent is correct. Luckily, we already did all the work up above.
					curElement.InheritFrom(stackParents.Peek());
				}

				yield return curElement;
			}			
		}

		protected bool IncludesRequiredField(IEnumerable<string> fieldNames)
		{
			// True if any configured name appears. An empty configured set never matches.
			return m_fieldNames.Any(f => fieldNames.Contains(f));
		}

		internal enum EndElementAction
		{
			Ignore = 0,
			Remove = 1
		}
	}
}
