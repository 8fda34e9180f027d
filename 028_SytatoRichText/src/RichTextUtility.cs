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
