/*
 * Splits a flat stream of rich text elements into segments, each paired with the verse reference
 * in effect. EachVerse walks the stream, reads references from verse starts and from reference
 * milestone pairs, and hands the other elements to a splitter that collects the current segment.
 * When asked for valid rich text, the splitter tracks which start elements are still open, closes
 * them at the end of each segment and reopens them at the front of the next, so each segment is
 * balanced on its own. A separate helper filters out runs that consist only of a zero-width
 * no-break space.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Sytato.DataTypes;
using Sytato.RichText;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.DataTypes.RichText;

namespace Sytato.DigitalLibrary.Utility.BibleVerseText
{
	/// <summary>
	/// Holds one segment produced by EachVerse. Reference is null for content that comes before the
	/// first verse start.
	/// </summary>
	public class ReferenceRichTextTuple
	{
		public DataTypeReference Reference { get; set; }
		public IEnumerable<RichTextElement> RichText { get; set; }
	}

	public static class CopyBibleVersesRichTextUtility
	{
		private class RichTextCollectionSplitter
		{
			public RichTextCollectionSplitter(Boolean bAllowDepth)
			{
				m_bAllowDepth = bAllowDepth;
				m_bMustAddDepth = false;
				m_listDepth = new List<RichTextElement>();
				m_listRichText = new List<RichTextElement>();
			}

			public void Add(RichTextElement elem)
			{
				// Reopening waits for the first Add after EndSegment, so the copied starts go in
				// front of that element, using the depth left over from the previous segment.
				if (m_bMustAddDepth)
				{
					m_bMustAddDepth = false;
					if (m_bAllowDepth && m_listDepth.Any())
						m_listRichText.InsertRange(0, m_listDepth);
				}

				m_listRichText.Add(elem);

				// An end element pops the depth list only when the list is non-empty, so a stray
				// end element does not throw.
				if (elem.IsEnd)
				{
					if (m_listDepth.Any())
						m_listDepth.Pop();
				}
				else if (elem.IsStart)
				{
					m_listDepth.Add(elem);
				}
			}

			public Boolean HasElements()
			{
				// Also returns true when a reopen is pending with open starts, even though the new
				// segment has no elements yet.
				return m_listRichText.Any() || m_bAllowDepth && m_bMustAddDepth && m_listDepth.Any();
			}

			public IEnumerable<RichTextElement> EndSegment()
			{
				// Appends one RichTextEndElement for each open start. The depth list itself is
				// kept so the next segment can reopen those starts.
				if (this.HasElements() && m_bAllowDepth)
				{
					foreach (var elem in m_listDepth)
						m_listRichText.Add(new RichTextEndElement());
				}

				// The returned view wraps the old list, which is then replaced, so later Adds
				// never change a segment that has already been handed out.
				var listSegment = m_listRichText.AsReadOnly();
				m_listRichText = new List<RichTextElement>();
				m_bMustAddDepth = true;

				return listSegment;
			}

			private readonly Boolean m_bAllowDepth;
			private Boolean m_bMustAddDepth;
			private List<RichTextElement> m_listDepth;
			private List<RichTextElement> m_listRichText;
		}

		public static IEnumerable<ReferenceRichTextTuple> EachVerse(IEnumerable<RichTextElement> seqRichText)
		{
			return EachVerse(seqRichText, true);
		}

		public static IEnumerable<ReferenceRichTextTuple> EachVerse(IEnumerable<RichTextElement> seqRichText, Boolean bCreateValidRichText)
		{
			// Break up the verses into tuples: the first tuple contains the reference for the current verse and tags
			// and the body where the verse starts, second tuple contains the rest of the markup and the next tuple.
			// For example:
			//
			// <tag1>
			//  <tag2>
			//   <verse>
			//    text
			//    <tag3>
			//     more text
			//   </verse>
			//   </tag2>
			// <tag1>
			//
			// produces: (1) { <tag1><tag2><verse> text <tag3> more text </tag3> </verse> </tag2> </tag1> }
			//
			// The second tuple will also have the same duplication:
			//
			//   { <tag1><tag2></tag2></tag2></tag1> } or { <tag2></tag2> } or nothing
			//
			var splitter = new RichTextCollectionSplitter(bCreateValidRichText);
			var strCurrentReference = String.Empty;
			DataTypeReference refCurrentReference = null;
			RichTextElement nextElem = null;
			Boolean bIsInRichTextReferenceMilestoneStart = false;
			RichTextReferenceMilestoneStart referenceMilestone = null;

			// A null stream yields nothing. Because this is an iterator, none of this code runs
			// until the result is enumerated.
			if (seqRichText != null)
			{
				DataTypeReference refNewReference;
				foreach (var elem in seqRichText)
				{
					switch (elem.Type)
					{
						default: // Fall through
							splitter.Add(elem);
							break;
						case RichTextObjectType.RichTextReferenceMilestone:
							if (!bIsInRichTextReferenceMilestoneStart)
							{
								splitter.Add(elem);
							}
							break;
						case RichTextObjectType.RichTextReferenceMilestoneStart:
							// While a milestone start is pending, later starts are ignored. The
							// start element itself is never added to a segment.
							if (referenceMilestone == null)
							{
								referenceMilestone = (RichTextReferenceMilestoneStart)elem;
								bIsInRichTextReferenceMilestoneStart = true;
							}

							break;

						case RichTextObjectType.RichTextReferenceMilestoneEnd:
							if (referenceMilestone == null)
							{
								splitter.Add(elem);
							}
							else
							{
								// The milestone's reference replaces the current one without a
								// yield, so the segment gathered so far is reported under it. The
								// jump then routes this end element to the inner default branch,
								// which adds it.
								bIsInRichTextReferenceMilestoneStart = false;
								refCurrentReference = referenceMilestone.Reference;
								referenceMilestone = null;

								goto case RichTextObjectType.RichTextVerseStart;
							}

							break;

						case RichTextObjectType.RichTextVerseStart:
						case RichTextObjectType.RichTextVerseEnd:
						{
							nextElem = elem;
							while (nextElem != null)
							{
								switch (nextElem.Type)
								{
									case RichTextObjectType.RichTextVerseStart:
										refNewReference = ReferenceParser.CreateReferenceFromRichTextVerseStart((RichTextVerseStart)nextElem);
										// A new reference closes the current segment under the old
										// reference and opens the next segment with this verse
										// start. For example, text, start(1:1), text, start(1:2)
										// yields {text} with a null reference, then {start(1:1),
										// text} with 1:1. This first yield happens even when the
										// segment is empty.
										if (refCurrentReference == null || !refCurrentReference.Equals(refNewReference))
										{
											yield return new ReferenceRichTextTuple
											{
												RichText = splitter.EndSegment(),
												Reference = refCurrentReference
											};

											refCurrentReference = refNewReference;

											splitter.Add(nextElem);
										}
										else
										{
											Debug.Fail("Should never happen");
											refCurrentReference = refNewReference;
										}

										nextElem = null;
										break;

									case RichTextObjectType.RichTextVerseEnd:
										// The verse end element is dropped and only closes the
										// segment. Elements after it collect under the same
										// reference until the next verse start.
										goto EndOfSegment;

									default:
										splitter.Add(nextElem);
										nextElem = null;
										break;
								}
							}
							break;
						}

					EndOfSegment:
						if (splitter.HasElements())
						{
							yield return new ReferenceRichTextTuple
							{
								RichText = splitter.EndSegment(),
								Reference = refCurrentReference
							};
						}

						if (nextElem != null && nextElem.Type != RichTextObjectType.RichTextVerseEnd)
							splitter.Add(nextElem);
						
						break;
					}
				}

				// Flushes whatever is left after the last element, under the last reference seen.
				if (splitter.HasElements())
				{
					yield return new ReferenceRichTextTuple
					{
						RichText = splitter.EndSegment(),
						Reference = refCurrentReference
					};
				}
			}
		}

		public static IEnumerable<RichTextElement> StripZeroWidthNonBreakingSpaces(IEnumerable<RichTextElement> seqRichText)
		{
			// Removes only runs whose whole text is U+FEFF; runs that contain it among other
			// characters pass through. A null sequence makes Where throw.
			return seqRichText.Where(e => !(e is RichTextRun) || ((RichTextRun)e).Text != "\uFEFF");
		}
	}
}
