using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.DataTypes;
using System.Diagnostics;

namespace Sytato.SearchEngine
{
	/// <summary>
	/// Streams one query term's postings document by document, returning only whole open sections
	/// whose hits pass the offset, markup, sub-term and field filters.
	/// </summary>
	internal sealed class PostingsFileSearchResultReader : SearchResultReader
	{
		/// <summary>
		/// Document index before the first header is read; MoveToResult reads the first header when
		/// it sees this.
		/// </summary>
		private const int k_nDocumentIndexBeforeBeginning = -1;

		private readonly int m_nQueryTermId;
		private readonly int m_nDefaultDocumentSectionCount;
		private readonly IDocumentMetadataManager m_documentManager;
		private readonly QueryProcessor.Options m_options;
		private readonly HashSet<int> m_setSubTermIds;
		private readonly FieldMatcher m_fieldMatcher;
		private readonly MarkupMatcher m_markupMatcher;
		private readonly FieldManager m_fieldManager;
		private readonly float m_fDefaultWeight;
		private IBitReader m_reader;
		private PostingReaderImpl m_postingReader;
		private int m_nDocumentIndex;
		private readonly int m_nDocumentCount;
		private readonly int m_nDocumentGolombParameter;
		private SearchResultPosition m_posCurrent;
		private ReadOnlyCollection<SearchResultHit> m_collHits;
		private SearchResultHit m_hitBuffer;
		private int m_nMaximumOffset;
		private ActiveFileReaderToken m_activeFileReaderToken;

		public PostingsFileSearchResultReader(int nQueryTermId, IBitReader reader, int nDefaultDocumentSectionCount,
			IDocumentMetadataManager documentManager, QueryProcessor.Options options, HashSet<int> setSubTermIds, FieldMatcher fieldMatcher,
			FieldManager fieldManager, float fDefaultWeight, MarkupMatcher markupMatcher)
		{
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			if (documentManager == null)
			{
				throw new ArgumentNullException("documentManager");
			}
			if (options == null)
			{
				throw new ArgumentNullException("options");
			}
			if (fieldManager == null)
			{
				throw new ArgumentNullException("fieldManager");
			}
			if (markupMatcher == null)
			{
				throw new ArgumentNullException("markupMatcher");
			}
			m_nQueryTermId = nQueryTermId;
			m_reader = reader;
			m_nDefaultDocumentSectionCount = nDefaultDocumentSectionCount;
			m_documentManager = documentManager;
			m_options = options;
			m_setSubTermIds = setSubTermIds;
			m_fieldMatcher = fieldMatcher;
			m_markupMatcher = markupMatcher;
			m_fieldManager = fieldManager;
			m_fDefaultWeight = fDefaultWeight;

			// Initial state.
			m_nDocumentIndex = k_nDocumentIndexBeforeBeginning;

			// Read header parameters.
			m_nDocumentCount = BitUtility.ReadGamma(m_reader);
			// Depends on the document count just read from the stream, so the header must be read
			// before any document delta.
			m_nDocumentGolombParameter = PostingUtility.CalculateDocumentGolombParameter(
				m_nDocumentCount, documentManager.DocumentCount);

			// Notify about our existence.
			m_activeFileReaderToken = IndexReader.AddActiveFileReader();
		}

		public override bool MoveToNextResult(IWorkState workState)
		{
			// Just move to the next section.
			SearchResultPosition posNext = m_posCurrent;
			// Asking for one past the current section start makes MoveToResult skip the current
			// section and land on the next one.
			posNext.SectionOffset = checked(posNext.SectionOffset + 1);
			return MoveToResult(posNext, workState);
		}

		public override bool MoveToResult(SearchResultPosition posDesired, IWorkState workState)
		{
			// Quick exit.
			if (workState.Canceled)
			{
				return false;
			}

			// Move to the start if we need to.
			if (m_nDocumentIndex == k_nDocumentIndexBeforeBeginning)
			{
				// The first call only reads the first header; this is the one case where the
				// previous section's hits were never fetched.
				ReadNextDocumentHeader();
			}
			else if (m_collHits == null)
			{
				// Hits of the current section were never consumed by the caller, so they are read
				// here to advance the stream past them.
				GetHits();
			}

			// Discard the current hits.
			m_collHits = null;

			// Move to the correct document if we need to.  We need all the hits
			// found for the document to be able to count document frequency
			// properly.
			while (posDesired.DocumentId > m_posCurrent.DocumentId || !m_options.ShouldSearchDocument(m_posCurrent.DocumentId))
			{
				// Every hit of a skipped document must still be consumed, because the bit stream
				// only moves forward.
				DiscardAllHits();
				if (workState.Canceled)
				{
					return false;
				}
				if (!ReadNextDocumentHeader())
				{
					return false;
				}
			}

			// Move to exact result position if we're in the correct document
			// already.
			if (posDesired.DocumentId == m_posCurrent.DocumentId)
			{
				// Get all hits for the section.
				while (MoveToNextSection(workState, posDesired.SectionOffset))
				{
					// A section starting at or past the desired position satisfies the request.
					if (posDesired <= m_posCurrent)
					{
						return true;
					}
					// Consumes the rest of this section so the next MoveToNextSection starts with
					// the following section.
					GetHits();
					m_collHits = null;
				}

				// Move to the next desired document.
				if (workState.Canceled || !ReadNextSearchableDocumentHeader())
				{
					return false;
				}
			}

			// Return the next section, if there is one.
			do
			{
				// A minimum offset of 0 accepts the first open section of the newly reached
				// document.
				if (MoveToNextSection(workState, 0))
				{
					return true;
				}
				SearchInvariant.Assert(workState.Canceled || m_postingReader.HasReadAllHits, "Unread hits for non canceled read.");
			} while (!workState.Canceled && ReadNextSearchableDocumentHeader());

			// We're done.
			return false;
		}

		public override SearchResultPosition Position
		{
			get
			{
				// Make sure we're in a valid position.
				SearchInvariant.Assert(m_nDocumentIndex >= 0 && m_nDocumentIndex < m_nDocumentCount,
					"Invalid document position.");

				// All good, return the position.
				return m_posCurrent;
			}
		}

		public override ReadOnlyCollection<SearchResultHit> GetHits()
		{
			// Create the collection on demand only.
			if (m_collHits == null)
			{
				// Create collection.
				List<SearchResultHit> listHits = new List<SearchResultHit>();

				// Add hits.
				SearchResultHit hit;
				// A minimum of 0 is passed because the section boundary is enforced by
				// m_nMaximumOffset instead.
				while ((hit = ReadNextHit(0)) != null)
				{
					// Make sure the hit is in range.
					if (hit.Offset < m_nMaximumOffset)
					{
						listHits.Add(hit);
					}
					else
					{
						// Discard the hit for the next portion of the enumeration
						// and bail out -- we can't continue with this list any
						// longer.
						UnreadHit(hit);
						// The pushed-back hit starts the next section, so a later
						// MoveToNextSection can begin with it.
						break;
					}
				}

				// Convert to collection.
				m_collHits = listHits.AsReadOnly();
			}

			// Return cached collection.
			return m_collHits;
		}

		public override SearchResultHitReader GetHitReader()
		{
			// Just wrap the collection.
			return new StandardSearchResultHitReader(GetHits());
		}

		public override int GetDefaultDocumentSectionCount()
		{
			return m_nDefaultDocumentSectionCount;
		}

		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					// Release disposable items.
					DisposableUtility.Dispose(ref m_reader);
					DisposableUtility.Dispose(ref m_activeFileReaderToken);
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		private bool ReadNextSearchableDocumentHeader()
		{
			// Continue reading until we get closer to one we want to search.
			while (true)
			{
				// Quick check since we're at the end.
				if (!ReadNextDocumentHeader())
				{
					return false;
				}

				// Stop when we find a searchable document.
				if (m_options.ShouldSearchDocument(m_posCurrent.DocumentId))
				{
					break;
				}

				// Discard all the hits for the next document.
				DiscardAllHits();
			}

			// Success.
			return true;
		}

		private bool ReadNextDocumentHeader()
		{
			// Check for end.
			if (m_nDocumentIndex >= m_nDocumentCount - 1)
			{
				return false;
			}

			// Read next document header values.
			m_nDocumentIndex = checked(m_nDocumentIndex + 1);
			int nDocumentDelta = BitUtility.ReadGolomb(m_reader, m_nDocumentGolombParameter);
			// Document IDs are stored as gaps, for example a previous ID 10 and delta 3 give 13,
			// so the IDs rise in order.
			m_posCurrent.DocumentId = checked(m_posCurrent.DocumentId + nDocumentDelta);
			m_posCurrent.SectionOffset = 0;

			// Sanity check.
			if (m_posCurrent.DocumentId > m_documentManager.DocumentCount)
			{
				throw new CorruptIndexException("Error reading postings. Document ID out of range.");
			}

			// Figure out offset range for the document.
			int nMinimumOffset, nMaximumOffset;
			m_documentManager.GetMinimumMaximumDocumentOffset(m_posCurrent.DocumentId,
				out nMinimumOffset, out nMaximumOffset);
			// Hit offsets are counted from the start of the document.
			Verify.IsTrue(nMinimumOffset == 0);

			// Read posting header.
			m_postingReader.ReadNextHeader(m_reader, nMaximumOffset);

			// Discard the collection for the old document.
			m_collHits = null;

			// Success.
			return true;
		}

		/// <summary>
		/// Skips hits outside open sections and, on success, places the position at the start of
		/// that hit's section and sets its end as the hit limit.
		/// </summary>
		private bool MoveToNextSection(IWorkState state, int nMinimumOffset)
		{
			// Read hits until we move into a new document section.  We only
			// return entire sections.
			SearchResultHit hit;
			while ((hit = ReadNextHit(nMinimumOffset)) != null && !state.Canceled)
			{
				// Query the document section this hit is for.
				DocumentSection section;
				int nSectionLength;
				// Hits that map to no section are dropped rather than treated as an error.
				if (!m_documentManager.TryGetDocumentSectionForOffset(m_posCurrent.DocumentId,
					m_options.SectionType, hit.Offset, out section, out nSectionLength))
				{
					continue;
				}

				// Make sure the section is searchable.
				if (section.State != DocumentSectionState.Open)
				{
					continue;
				}

				// Move into the section.
				m_posCurrent.SectionOffset = section.StartOffset;
				// Exclusive end of the section, for example a start of 100 and a length of 40 give
				// a limit of 140.
				m_nMaximumOffset = checked(section.StartOffset + nSectionLength);

				// Buffer the hit for the next block.
				UnreadHit(hit);

				// Success.
				return true;
			}

			// Failed to find an appropriate section.
			return false;
		}

		private SearchResultHit ReadNextHit(int nMinimumOffset)
		{
			// Check for unread results.
			if (m_hitBuffer != null)
			{
				// Move into buffer.
				SearchResultHit hit = m_hitBuffer;
				m_hitBuffer = null;

				// Use if not past the minimum offset.
				if (hit.Offset >= nMinimumOffset)
				{
					return hit;
				}
				// Otherwise, discard it.
			}

			// Read next hit from file.
			return DoReadNextHit(false, nMinimumOffset);
		}

		private void DiscardAllHits()
		{
			// Discard any queued hits.
			m_hitBuffer = null;

			// Discard all the rest from the file.
			SearchResultHit hitDiscarded = DoReadNextHit(true, 0);
			// Discard mode returns null only once the postings for this document run out.
			Debug.Assert(hitDiscarded == null);
		}

		private SearchResultHit DoReadNextHit(bool bDiscardAll, int nMinimumOffset)
		{
			// Read hits until we get to ones that are satisfactory.
			int nHitOffset;
			int nHitField;
			while (true)
			{
				// Check for end of portion.
				if (!m_postingReader.ReadNext())
				{
					return null;
				}

				// Don't do anything when just discarding hits.
				if (bDiscardAll)
				{
					// Skips all filtering so only the stream position moves forward.
					continue;
				}

				// Filter out any hits that don't meet the criteria.
				nHitOffset = m_postingReader.Offset;
				if (nHitOffset < nMinimumOffset)
				{
					continue;
				}
				if (!m_options.IsValidHitPosition(m_posCurrent.DocumentId, nHitOffset))
				{
					continue;
				}
				if (!m_markupMatcher.IsValidHitPosition(m_posCurrent.DocumentId, nHitOffset, m_postingReader.Length))
				{
					continue;
				}
				// A null set means every sub-term is accepted.
				if (m_setSubTermIds != null && !m_setSubTermIds.Contains(m_postingReader.SubTermId))
				{
					continue;
				}
				nHitField = m_postingReader.Field;
				if (!FieldMatcher.IsMatch(m_fieldMatcher, nHitField))
				{
					continue;
				}
				if (!m_options.IsValidField(nHitField))
				{
					continue;
				}

				// This is a valid hit.
				break;
			}

			// Create the result object.
			string strFields = m_fieldManager.GetFieldsForCode(nHitField);
			float fFieldWeight = m_options.FieldWeights[nHitField];
			return new SearchResultHit(m_nQueryTermId, nHitOffset, m_postingReader.Length,
				m_postingReader.WordOffset, m_postingReader.WordLength, m_postingReader.SubOffset,
				m_postingReader.SubLength, m_postingReader.SubWordOffset, m_postingReader.SubWordLength,
				strFields, nHitField, checked(m_fDefaultWeight * fFieldWeight));
		}

		private void UnreadHit(SearchResultHit hit)
		{
			// Only one hit can be pushed back, so two unreads in a row without a read in between
			// would lose the first hit.
			Debug.Assert(m_hitBuffer == null);
			m_hitBuffer = hit;
		}
	}
}
