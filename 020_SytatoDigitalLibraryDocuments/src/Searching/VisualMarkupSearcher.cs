/*
 * GetMarkupRangesMatchingCriteria answers markup query terms for one resource. It loads the
 * resource's visual markup ranges from NotesManager and maps query markup titles to style paths.
 * It then combines one text segment set per term, starting from the universal set. Contains and
 * ContainsAny terms intersect with it and NotContains terms subtract from it, so all terms must
 * hold at once. Any other match kind throws NotSupportedException, and a resource that cannot be
 * opened gives an empty array.
 */
using System;
using System.Collections.Generic;
using Sytato.DigitalLibrary.Documents.Notes;
using Sytato.DigitalLibrary.VisualMarkup;
using Sytato.SearchEngine;
using Sytato.SearchEngine.Resource;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Documents.Searching
{
	/// <summary>
	/// Searches visual markup (yellow, green, blue highlights).
	/// </summary>
	public sealed class VisualMarkupSearcher : IMarkupSearcher
	{
		public VisualMarkupSearcher(NotesManager notesManager, IVisualMarkupNameMapping visualMarkupNameMapping, ResourceManager resourceManager)
		{
			if (notesManager == null)
			{
				throw new ArgumentNullException("notesManager");
			}
			if (resourceManager == null)
			{
				throw new ArgumentNullException("resourceManager");
			}

			m_notesManager = notesManager;
			m_visualMarkupNameMapping = visualMarkupNameMapping;
			m_resourceManager = resourceManager;
		}

		#region IMarkupSearcher Members

		public TextSegment[] GetMarkupRangesMatchingCriteria(IWorkState state, string strResourceId, IEnumerable<QueryTermMarkup> criteria)
		{
			Resource resource = m_resourceManager.OpenResource(strResourceId);
			if (resource == null)
			{
				// The shared empty array is returned here, so callers should not write into the
				// result.
				return s_aEmpty;
			}

			// This sequence is enumerated again for each set built below, once for every markup
			// name or term.
			IEnumerable<VisualMarkupTextRange> ranges = m_notesManager.GetMarkupRangesForResource(state, resource);

			// Because the set starts as universal, the first intersection leaves exactly that
			// term's segments.
			TextSegmentSet result = TextSegmentSet.CreateUniversal();
			foreach (QueryTermMarkup term in criteria)
			{
				switch (term.Match)
				{
					case QueryTermFieldMatch.Contains:
						// Each name is intersected on its own, so a segment must carry every
						// listed markup. For example, Yellow and Green keep only text that has
						// both.
						foreach (string strMarkupName in term.MarkupNames)
						{
							result.IntersectWith(GetTextSegmentsHavingAnySpecifiedMarkup(ranges, m_visualMarkupNameMapping.GetStylePathsFromTitle(strMarkupName)));
						}
						break;
					case QueryTermFieldMatch.ContainsAny:
						// All titles are mapped together and intersected once, so text with any
						// one of the listed markups qualifies.
						result.IntersectWith(GetTextSegmentsHavingAnySpecifiedMarkup(ranges,
							m_visualMarkupNameMapping.GetStylePathsFromTitles(
								// http://stackoverflow.com/questions/1617184/c-hashset-unionwith-and-null
								// Null entries in title array match markup with empty titles.
								// For now, we don't support empty titles in the query UI.
								EnumerableUtility.WhereNotNull(term.MarkupNames).ToReadOnlyCollection())));
						break;
					case QueryTermFieldMatch.NotContains:
						// Text carrying any of the listed markups is removed from the result.
						result.ExceptWith(GetTextSegmentsHavingAnySpecifiedMarkup(ranges, m_visualMarkupNameMapping.GetStylePathsFromTitles(term.MarkupNames)));
						break;
					case QueryTermFieldMatch.ContainsExact:
					case QueryTermFieldMatch.Is:
					// Right now, the UI doesn't support exact matches for visual markup
					default:
						throw new NotSupportedException();
				}
			}
			return result.ToArray();
		}

		#endregion

		private static TextSegmentSet GetTextSegmentsHavingAnySpecifiedMarkup(IEnumerable<VisualMarkupTextRange> ranges, ICollection<string> markupStylePaths)
		{
			// An empty or null style-path collection selects every range. A term whose titles map
			// to no style paths therefore matches all markup, not none.
			bool bReturnAll = markupStylePaths.IsNullOrEmpty();

			var tmp = new TextSegmentSet();
			foreach (VisualMarkupTextRange range in ranges)
			{
				if (bReturnAll || markupStylePaths.Contains(range.MarkupStylePath))
				{
					ResourceTextRange textRange = range.TextRange;
					// Zero-length ranges cover no indexed text, so they are not added.
					if (textRange.IndexedLength > 0)
						tmp.Add(new TextSegment(textRange.IndexedOffset, textRange.IndexedLength));
				}
			}
			return tmp;
		}

		private readonly NotesManager m_notesManager;
		private readonly IVisualMarkupNameMapping m_visualMarkupNameMapping;
		private readonly ResourceManager m_resourceManager;

		// a lot of temporary arrays are created with zero elements, so create a reusable
		// instance to save memory and time
		private static readonly TextSegment[] s_aEmpty = new TextSegment[0];
	}
}
