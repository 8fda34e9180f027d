using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.Utility;

namespace Sytato.RichText
{
	/// <summary>
	/// Provides utility methods for rich text.
	/// </summary>
	[ObjectiveCVisible]
	public static class RichTextUtility
	{
		/// <summary>
		/// Enumerates a sequence of rich text elements with the ancestors of each element.
		/// </summary>
		/// <param name="seq">The sequence of rich text elements.</param>
		/// <returns>A sequence of rich text elements with each elements ancestry (not including the element itself).</returns>
		public static IEnumerable<ReadOnlyCollection<RichTextElement>> EnumerateWithAncestry(this IEnumerable<RichTextElement> seq)
		{
			// Holds the open start elements, outermost first, plus the element currently being
			// yielded.
			List<RichTextElement> listAncestry = new List<RichTextElement>();
			int nRevision = 0;

			foreach (RichTextElement elem in seq)
			{
				// An end closes the innermost open start, so it is reported with that start's
				// ancestry; the popped entry must be a start.
				if (elem.IsEnd)
					Verify.IsTrue(listAncestry.Pop().IsStart);

				listAncestry.Add(elem);
				int nAncestors = listAncestry.Count;
				// Each yielded list reads the shared list, which changes afterwards. The revision
				// copy makes a list fail once the enumeration moves on.
				int nRevisionCopy = nRevision;
				yield return ListUtility.CreateVirtualList(nAncestors, nIndex =>
				{
					Verify.Argument("nIndex", nRevisionCopy == nRevision && nIndex >= 0 && nIndex < nAncestors, nIndex, "Element no longer accessible.");
					// Index 0 maps to the last entry, the element just added, and higher indexes
					// walk outward. With table, row and cell open, index 0 is the cell and index 2
					// is the table.
					return listAncestry[nAncestors - nIndex - 1];
				});
				nRevision++;

				// Elements that open no scope are removed, so they are never ancestors of later
				// elements.
				if (!elem.IsStart)
					listAncestry.Pop();
			}
		}

		/// <summary>
		/// Filters a sequence of rich text elements: each outermost element is tested once, and one that passes is kept
		/// with all the elements inside it (through its end); one that fails goes with them.
		/// </summary>
		public static IEnumerable<RichTextElement> WhereWithChildren(this IEnumerable<RichTextElement> seq, Func<RichTextElement, bool> predicate)
		{
			int nDepth = 0;
			bool bKeep = false;
			foreach (RichTextElement elem in seq)
			{
				if (nDepth == 0)
					bKeep = predicate(elem);
				if (elem.IsStart)
					nDepth++;
				else if (elem.IsEnd)
					nDepth--;
				if (bKeep)
					yield return elem;
			}
		}

		/// <summary>
		/// Adds an element followed by an end element to a collection.
		/// </summary>
		/// <param name="coll">The collection.</param>
		/// <param name="elemStart">The starting element.</param>
		/// <returns>A disposable object that adds the end element to the collection.</returns>
		public static Scope AddScopedElement(this ICollection<RichTextElement> coll, RichTextElement elemStart)
		{
			if (coll == null)
				throw new ArgumentNullException("coll");
			if (elemStart == null)
				throw new ArgumentNullException("elemStart");
			if (!elemStart.IsStart)
				throw new ArgumentException("Must be a start element.", "elemStart");
			if (elemStart.IsEnd)
				throw new ArgumentException("Must not be an end element.", "elemStart");

			coll.Add(elemStart);
			// The end element is added only when the returned scope is disposed, so nested using
			// blocks produce matching start and end pairs.
			return Scope.Create(() => coll.Add(RichTextEndElement.Instance));
		}

		/// <summary>
		/// Creates rich text holding the specified text in a single run.
		/// </summary>
		/// <param name="strText">The plain text.</param>
		/// <returns>The rich text.</returns>
		public static ReadOnlyCollection<RichTextElement> CreateRichTextFromPlainText(this string strText)
		{
			return new ReadOnlyCollection<RichTextElement>(new RichTextElement[] { new RichTextRun { Text = strText } });
		}

		/// <summary>
		/// Adds a start element immediately followed by its end element to a collection.
		/// </summary>
		/// <param name="coll">The collection.</param>
		/// <param name="elemStart">The starting element.</param>
		public static void AddEmptyElement(this ICollection<RichTextElement> coll, RichTextElement elemStart)
		{
			using (coll.AddScopedElement(elemStart))
			{
			}
		}

		/// <summary>
		/// Splits a sequence of rich text into its top-level elements, each with the elements it
		/// contains and its end element.
		/// </summary>
		/// <param name="seq">The sequence of rich text elements.</param>
		/// <returns>One list for each top-level element.</returns>
		public static IEnumerable<ReadOnlyCollection<RichTextElement>> SplitTopLevelElements(IEnumerable<RichTextElement> seq)
		{
			List<RichTextElement> list = new List<RichTextElement>();
			int nDepth = 0;
			foreach (RichTextElement elem in seq)
			{
				list.Add(elem);
				if (elem.IsStart)
					nDepth++;
				else if (elem.IsEnd)
					nDepth--;

				if (nDepth <= 0)
				{
					Verify.IsTrue(nDepth == 0);
					yield return list.AsReadOnly();
					list = new List<RichTextElement>();
				}
			}

			Verify.IsTrue(list.Count == 0);
		}

		/// <summary>
		/// Wraps each run of consecutive top-level inline elements in a paragraph.
		/// </summary>
		/// <param name="seqTopLevel">The top-level elements, as split by <see cref="SplitTopLevelElements"/>.</param>
		/// <returns>The top-level elements, none of them inline.</returns>
		public static IEnumerable<ReadOnlyCollection<RichTextElement>> WrapTopLevelInlinesInParagraphs(IEnumerable<ReadOnlyCollection<RichTextElement>> seqTopLevel)
		{
			List<RichTextElement> listParagraph = null;
			foreach (ReadOnlyCollection<RichTextElement> topLevel in seqTopLevel)
			{
				if (topLevel[0].IsInline)
				{
					if (listParagraph == null)
						listParagraph = new List<RichTextElement> { new RichTextParagraph() };
					listParagraph.AddRange(topLevel);
					continue;
				}

				if (listParagraph != null)
				{
					listParagraph.Add(RichTextEndElement.Instance);
					yield return listParagraph.AsReadOnly();
					listParagraph = null;
				}
				yield return topLevel;
			}

			if (listParagraph != null)
			{
				listParagraph.Add(RichTextEndElement.Instance);
				yield return listParagraph.AsReadOnly();
			}
		}

		/// <summary>
		/// Enumerates the runs of rich text, each with the language it has or inherits from its
		/// ancestors.
		/// </summary>
		/// <param name="seq">The sequence of rich text elements.</param>
		/// <returns>The runs; a run that inherits its language is returned as a copy with the language set.</returns>
		public static IEnumerable<RichTextRun> EnumerateRunsWithLanguage(this IEnumerable<RichTextElement> seq)
		{
			Stack<LanguageName?> stackLanguages = new Stack<LanguageName?>();
			foreach (RichTextElement elem in seq)
			{
				if (elem.IsEnd)
				{
					stackLanguages.Pop();
					continue;
				}

				RichTextContent content = elem as RichTextContent;
				LanguageName? language = (content != null ? content.Language : null) ?? (stackLanguages.Count != 0 ? stackLanguages.Peek() : null);
				if (elem.IsStart)
					stackLanguages.Push(language);

				RichTextRun run = elem as RichTextRun;
				if (run != null)
				{
					if (run.Language == null && language != null)
					{
						run = run.Clone();
						run.Language = language;
					}
					yield return run;
				}
			}
		}

		/// <summary>
		/// Returns true if the rich text shows something: a run with text other than whitespace, or an inline object.
		/// </summary>
		/// <param name="seq">The sequence of rich text elements; null has no content.</param>
		/// <returns>True if the rich text has content.</returns>
		public static bool HasContent(this IEnumerable<RichTextElement> seq)
		{
			if (seq == null)
				return false;

			foreach (RichTextElement elem in seq)
			{
				RichTextRun run = elem as RichTextRun;
				if (run != null ? !String.IsNullOrWhiteSpace(run.Text) : elem is RichTextInlineObject)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Returns true if the specified rich text element is a link.
		/// </summary>
		/// <param name="elem">The rich text element.</param>
		/// <returns>True if the specified rich text element is a link.</returns>
		public static bool IsLink(this RichTextElement elem)
		{
			RichTextData data = elem as RichTextData;
			// An unset IsLink falls back to IsLinkByDefault. Elements that are not data elements
			// are never links.
			return data != null ? data.IsLink ?? data.IsLinkByDefault : false;
		}

		/// <summary>
		/// Returns true if the specified URI is valid for rich text.
		/// </summary>
		/// <param name="uri">The URI.</param>
		/// <returns>True if the specified URI is valid for rich text.</returns>
		public static bool IsValidRichTextUri(Uri uri)
		{
			if (uri == null)
				throw new ArgumentNullException("uri");

			if (!uri.IsAbsoluteUri)
				return false;

			// Relative URIs are rejected. Schemes are compared by exact ordinal match, except that
			// any scheme that begins with "lorvinix" is accepted.
			return uri.HostNameType != UriHostNameType.Unknown ||
				uri.Scheme == "appbundle" ||
				uri.Scheme == "legendimage" ||
				uri.Scheme.StartsWith("lorvinix", StringComparison.Ordinal) ||
				uri.Scheme == "sytatodls";
		}
	}
}
