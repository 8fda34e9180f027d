namespace Sytato.SearchEngine
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using Sytato.Utility;
	using Sytato.Utility.Threading;

	/// <summary>
	/// Read a weighted search result of a single query term from an index.
	/// </summary>
	internal sealed class SkipListPostingSearchResultReader : SearchResultReader
	{
		/// <summary>
		/// The ID of the query term associated with this result reader.
		/// </summary>
		private readonly Int32 m_nQueryTermId;

		/// <summary>
		/// The count of document sections the IndexFormat prescribes for the documents referred to in this result reader.
		/// </summary>
		private readonly Int32 m_nDefaultDocumentSectionCount;

		/// <summary>
		/// Metadata source matching the document IDs this result reader may return.
		/// </summary>
		private readonly IDocumentMetadataManager m_documentManager;

		/// <summary>
		/// Specifies filter criteria for search results.
		/// </summary>
		private readonly QueryProcessor.Options m_options;

		/// <summary>
		/// The collection of sub term IDs to be matched.
		/// </summary>
		private readonly HashSet<Int32> m_setSubTermIds;

		/// <summary>
		/// Field matcher reference.
		/// </summary>
		private readonly FieldMatcher m_fieldMatcher;

		/// <summary>
		/// The MarkupMatcher reference which will determine which hits are real.
		/// </summary>
		private readonly MarkupMatcher m_markupMatcher;

		/// <summary>
		/// Field manager reference.
		/// </summary>
		private readonly FieldManager m_fieldManager;

		/// <summary>
		/// Default weighting to assign to hits returned from this reader.
		/// </summary>
		private readonly Single m_fDefaultWeight;

		/// <summary>
		/// The IBitReader over which to read the results.
		/// Disposal happens in Dispose(Boolean).
		/// </summary>
		private IBitReader m_reader;

		/// <summary>
		/// The decoder for the postings of the current document.
		/// </summary>
		private SkipListPostingReaderImpl m_postingReader;

		/// <summary>
		/// The index of the current document.  -1 indicates that the first document hasn't yet been read.
		/// </summary>
		private Int32 m_nDocumentIndex;

		/// <summary>
		/// The number of documents in this result.
		/// </summary>
		private readonly Int32 m_nDocumentCount;

		/// <summary>
		/// The current position in the search result set.
		/// </summary>
		private SearchResultPosition m_posCurrent;

		/// <summary>
		/// The view to expose of the hits.
		/// </summary>
		private ReadOnlyCollection<SearchResultHit> m_collHits;

		/// <summary>
		/// A hit that was read but not yet consumed.
		/// </summary>
		private SearchResultHit m_hitBuffer;

		/// <summary>
		/// The end offset of the current section.
		/// </summary>
		private Int32 m_nMaximumOffset;

		/// <summary>
		/// Token ensuring that our file doesn't get scavenged out from underneath us while we're reading it.
		/// </summary>
		private ActiveFileReaderToken m_activeFileReaderToken;

		/// <summary>
		/// Initializes a new instance of the SkipListPostingSearchResultReader class.
		/// </summary>
		/// <param name="nQueryTermId">The integer ordinal assigned to this query term.</param>
		/// <param name="reader">The IBitReader from which we'll read the result.</param>
		/// <param name="nDefaultDocumentSectionCount">The default number of sections to which one must chunk a document.</param>
		/// <param name="documentManager">The IDocumentMetadataManager used to find the minimum and maximum offsets and the sections of a given document.</param>
		/// <param name="options">Query processing options, passed in entirely because a subset of them is required.</param>
		/// <param name="setSubTermIds">Optional set of specified subterm IDs.  Postings containing subterm IDs not in the set will be omitted from the results.</param>
		/// <param name="fieldMatcher">The optional field set to filter target documents.</param>
		/// <param name="fieldManager">FieldManager object with metadata on the fields.</param>
		/// <param name="fDefaultWeight">The default term weight.</param>
		/// <param name="markupMatcher">Determines which hits are real.  Not nullable.</param>
		public SkipListPostingSearchResultReader(
			Int32 nQueryTermId,
			IBitReader reader,
			Int32 nDefaultDocumentSectionCount,
			IDocumentMetadataManager documentManager,
			QueryProcessor.Options options,
			HashSet<Int32> setSubTermIds,
			FieldMatcher fieldMatcher,
			FieldManager fieldManager,
			Single fDefaultWeight,
			MarkupMatcher markupMatcher)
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

			this.m_nQueryTermId = nQueryTermId;
			this.m_reader = reader;
			this.m_nDefaultDocumentSectionCount = nDefaultDocumentSectionCount;

			this.m_documentManager = documentManager;
			this.m_options = options;
			this.m_setSubTermIds = setSubTermIds;
			this.m_fieldMatcher = fieldMatcher;
			this.m_markupMatcher = markupMatcher;
			this.m_fieldManager = fieldManager;
			this.m_fDefaultWeight = fDefaultWeight;

			this.m_nDocumentIndex = -1;

			// Read the number of documents.
			this.m_nDocumentCount = BitUtility.ReadGamma(this.m_reader);
			// The token is released in Dispose; without it the index file could be removed while
			// postings are read.
			this.m_activeFileReaderToken = IndexReader.AddActiveFileReader();
		}

		/// <inheritdoc />
		public override bool MoveToNextResult(IWorkState workState)
		{
			SearchResultPosition posNextResult = this.m_posCurrent;
			// Moving one past the current section start makes MoveToResult look for the next
			// section rather than return this one.
			posNextResult.SectionOffset += 1;
			return this.MoveToResult(posNextResult, workState);
		}

		/// <inheritdoc />
		public override bool MoveToResult(SearchResultPosition posDesired, IWorkState workState)
		{
			if (workState.Canceled)
			{
				return false;
			}

			// Load the first document if not done so.
			if (this.m_nDocumentIndex == -1)
			{
				// The first header is read lazily so construction consumes only the document
				// count.
				this.ReadNextDocumentHeader();
			}

			// Invalidate the cached hits.
			this.m_collHits = null;

			// Skip over invalid or excluded documents.
			while (
				(posDesired.DocumentId > this.m_posCurrent.DocumentId)
				|| !this.m_options.ShouldSearchDocument(this.m_posCurrent.DocumentId))
			{
				// Make sure there are no hits left in the current posting.
				this.DiscardAllHits();

				// Is there another document?
				if (workState.Canceled || !this.ReadNextDocumentHeader())
				{
					// Thrown away by caller, so parent object contents unimportant
					return false;
				}
			}

			// Do a scan within the current document header, if possible.
			if (posDesired.DocumentId == this.m_posCurrent.DocumentId)
			{
				// Scan sections until one is at or past the desired position.
				while (this.MoveToNextSection(workState, posDesired.SectionOffset))
				{
					// Positions compare by document first, then section offset.
					if (posDesired <= this.m_posCurrent)
					{
						return true;
					}
					else
					{
						// Continue past the end of this section.
						posDesired.SectionOffset = this.m_nMaximumOffset;
					}
				}

				// We found the proper document, but none of its sections has a result.
				if (workState.Canceled || !this.ReadNextSearchableDocumentHeader())
				{
					// Thrown away by caller, so parent object's contents unimportant.
					return false;
				}
			}

			do
			{
				// After a new document has been encountered, some section stands a chance to be valid (it may be empty though).
				if (this.MoveToNextSection(workState, 0))
				{
					return true;
				}

				// End of headers?  Or canceled?
				SearchInvariant.Assert(workState.Canceled || this.m_postingReader.HasReadAllHits, "Unread hits for non canceled read.");
			}
			// Keep trying new documents until either the query source has no documents left or we reach a document
			// which yields results.
			while (!workState.Canceled && this.ReadNextSearchableDocumentHeader());

			return false;
		}

		/// <inheritdoc />
		public override SearchResultPosition Position
		{
			get
			{
				// Our position is meaningless if we haven't read in any documents yet.
				SearchInvariant.Assert(
					(this.m_nDocumentIndex >= 0) && (this.m_nDocumentIndex < this.m_nDocumentCount),
					"Invalid document position.");

				return this.m_posCurrent;
			}
		}

		/// <inheritdoc />
		public override ReadOnlyCollection<SearchResultHit> GetHits()
		{
			if (this.m_collHits == null)
			{
				List<SearchResultHit> collHits = new List<SearchResultHit>();

				// Collect everything before the end of the current document section.
				SearchResultHit hitCurrent;
				// The hits are cached, so the stream is consumed once per section; later calls
				// return the same list.
				while (!object.ReferenceEquals((hitCurrent = this.ReadNextHit(0)), null))
				{
					// If it's not within the current document section, we're done.
					if (hitCurrent.Offset < this.m_nMaximumOffset)
					{
						collHits.Add(hitCurrent);
					}
					else
					{
						// The first hit past the section end belongs to the next section and is
						// put back.
						this.UnreadHit(hitCurrent);
						break;
					}
				}

				this.m_collHits = collHits.AsReadOnly();
			}

			return this.m_collHits;
		}

		/// <inheritdoc />
		public override SearchResultHitReader GetHitReader()
		{
			return new OurSearchResultHitReader(this);
		}

		/// <inheritdoc />
		public override Int32 GetDefaultDocumentSectionCount()
		{
			return this.m_nDefaultDocumentSectionCount;
		}

		#region Dispose

		/// <summary>
		/// Release resources held by this instance.
		/// Serves as the common implementation of IDisposable.Dispose() and Finalize()
		/// </summary>
		/// <param name="disposing">True if Dispose(); false if Finalize()</param>
		protected override void Dispose(Boolean disposing)
		{
			try
			{
				if (disposing)
				{
					// Release managed resources
					DisposableUtility.Dispose(ref this.m_reader);
					// Disposed here and not in a finalizer because both are managed objects.
					DisposableUtility.Dispose(ref this.m_activeFileReaderToken);
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		#endregion

		/// <summary>
		/// Scan forward to locate the next searchable document.
		/// </summary>
		/// <returns>True if a searchable document was located, false if we've reached the end of our input.</returns>
		private Boolean ReadNextSearchableDocumentHeader()
		{
			while (this.ReadNextDocumentHeader())
			{
				// Skip documents excluded by the options.
				if (this.m_options.ShouldSearchDocument(this.m_posCurrent.DocumentId))
				{
					return true;
				}
				else
				{
					this.DiscardAllHits();
				}
			}

			return false;
		}

		/// <summary>
		/// Read the max/min offsets for this document.
		/// </summary>
		/// <returns>True if the next document header was read, false if we've read the last one already.</returns>
		private Boolean ReadNextDocumentHeader()
		{
			if (this.m_nDocumentIndex < (this.m_nDocumentCount - 1))
			{
				// Advance the reader.
				this.m_nDocumentIndex += 1;

				// Read the next header.
				Int32 nDelta = BitUtility.ReadDelta(this.m_reader);
				// Document IDs are stored as gaps; a Delta code is at least 1, so IDs strictly
				// increase.
				this.m_posCurrent.DocumentId += nDelta;
				this.m_posCurrent.SectionOffset = 0;
				// IDs greater than the manager's count are rejected before the manager is asked
				// for their offsets.
				if (this.m_posCurrent.DocumentId > this.m_documentManager.DocumentCount)
				{
					throw new CorruptIndexException("Error reading postings. Document ID out of range.");
				}

				// Determine the minimum and maximum portion for this document.
				Int32 nMinimumDocumentOffset, nMaximumDocumentOffset;
				this.m_documentManager.GetMinimumMaximumDocumentOffset(this.m_posCurrent.DocumentId, out nMinimumDocumentOffset, out nMaximumDocumentOffset);
				// Each document carries its own posting header, read right after its ID gap.
				this.m_postingReader.ReadNextHeader(this.m_reader, nMinimumDocumentOffset, nMaximumDocumentOffset);

				// Cached hits belong to the previous document.
				this.m_collHits = null;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Move to the next open section within the document that contains a hit at or after nMinimumOffset.
		/// </summary>
		/// <param name="state">The work state used to check for cancellation.</param>
		/// <param name="nMinimumOffset">The smallest hit position matching a sought section.</param>
		/// <returns>True if such a section was found.</returns>
		private Boolean MoveToNextSection(IWorkState state, Int32 nMinimumOffset)
		{
			for (SearchResultHit hit = this.ReadNextHit(nMinimumOffset);
					!object.ReferenceEquals(hit, null) && !state.Canceled; hit = this.DoReadNextHit(false, nMinimumOffset))
			{
				// Search the next set of hits to see if we've crossed into a section that the options allow through.
				DocumentSection section;
				int nMaximumSectionOffset;

				// Only hits inside an open section start a result; hits in other sections are
				// consumed and dropped.
				if (this.m_documentManager.TryGetDocumentSectionForOffset(this.m_posCurrent.DocumentId, this.m_options.SectionType, hit.Offset, out section, out nMaximumSectionOffset) &&
					section.State == DocumentSectionState.Open)
				{
					// Unread the hit so that it is returned first.
					this.m_posCurrent.SectionOffset = section.StartOffset;
					// nMaximumSectionOffset is relative to the section start, giving an absolute
					// end offset.
					this.m_nMaximumOffset = section.StartOffset + nMaximumSectionOffset;
					// The hit that located the section is also its first hit, so it is kept for
					// GetHits or the hit reader.
					this.UnreadHit(hit);
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Get the next hit at or after the minimum offset, subject to filtering.
		/// </summary>
		private SearchResultHit ReadNextHit(Int32 nMinimumOffset)
		{
			if (!object.ReferenceEquals(this.m_hitBuffer, null))
			{
				// We have one in the buffer: return it if it's qualified, otherwise read the next one.
				SearchResultHit hit = this.m_hitBuffer;
				this.m_hitBuffer = null;

				// Returning the hit now.  Buffer's spent.
				if (hit.Offset >= nMinimumOffset)
				{
					return hit;
				}
			}

			// Fall through to the default case.
			return this.DoReadNextHit(false, nMinimumOffset);
		}

		/// <summary>
		/// Discard the current hit (if there is one) and any unread hits from our posting.
		/// </summary>
		private void DiscardAllHits()
		{
			// Don't retain hits that weren't read.
			this.m_hitBuffer = null;

			// Read the residue from the stream.
			this.DoReadNextHit(true, Int32.MaxValue);
		}

		/// <summary>
		/// Do the dirty work of pulling hits off of the byte stream.
		/// At this point, the posting is read for the next document, so if the section is empty, you need to move on to the next one.
		/// </summary>
		/// <param name="bDiscardAll">If true, the rest of the hits are read in and discarded.</param>
		/// <param name="nMinimumOffset">The smallest offset of a hit to return.</param>
		/// <returns>The next matching hit; null if there are no more hits in the current posting.</returns>
		private SearchResultHit DoReadNextHit(Boolean bDiscardAll, Int32 nMinimumOffset)
		{
			if (nMinimumOffset > 0)
			{
				// There is no point seeking to 0.
				this.m_postingReader.SkipToPosting(nMinimumOffset);
			}

			// Read forward in the current posting until we get the next hit we want.
			while (this.m_postingReader.ReadNext())
			{
				// Keep reading if we're discarding hits.
				if (bDiscardAll)
				{
					continue;
				}

				Int32 nHitOffset = this.m_postingReader.Offset;

				// Skip hits before the minimum offset.
				if (nHitOffset < nMinimumOffset)
				{
					continue;
				}

				// If this isn't a valid offset to look at, keep moving.
				if (!this.m_options.IsValidHitPosition(this.m_posCurrent.DocumentId, nHitOffset))
				{
					continue;
				}

				// If the markup matcher rejects the hit, keep moving.
				if (!this.m_markupMatcher.IsValidHitPosition(this.m_posCurrent.DocumentId, nHitOffset, this.m_postingReader.Length))
				{
					continue;
				}

				// If the subterm range is constrained, honor that.
				if ((!object.ReferenceEquals(this.m_setSubTermIds, null)) && (!this.m_setSubTermIds.Contains(this.m_postingReader.SubTermId)))
				{
					continue;
				}

				// Get the field matching the read.
				Int32 nCandidateFields = this.m_postingReader.Field;

				// Check if we have a field match and valid field options.
				if (!FieldMatcher.IsMatch(this.m_fieldMatcher, nCandidateFields) ||
					!this.m_options.IsValidField(nCandidateFields))
				{
					continue;
				}

				// Success!  Create a hit and return it.
				String sFields = this.m_fieldManager.GetFieldsForCode(nCandidateFields);
				// The returned weight is the default term weight times the per-field multiplier
				// from the options.
				Single fOptionsMultiplier = this.m_options.FieldWeights[nCandidateFields];
				return new SearchResultHit(
					this.m_nQueryTermId,
					nHitOffset,
					this.m_postingReader.Length,
					this.m_postingReader.WordOffset,
					this.m_postingReader.WordLength,
					this.m_postingReader.SubOffset,
					this.m_postingReader.SubLength,
					this.m_postingReader.SubWordOffset,
					this.m_postingReader.SubWordLength,
					sFields,
					nCandidateFields,
					this.m_fDefaultWeight * fOptionsMultiplier);
			}

			// Return a sentinel value.
			return null;
		}

		/// <summary>
		/// Unread a hit.  This is only legal to do once.
		/// </summary>
		/// <param name="hit">The value to store for the next GetHit action.</param>
		private void UnreadHit(SearchResultHit hit)
		{
			// A second call before the buffer is read would overwrite and lose the first hit.
			this.m_hitBuffer = hit;
		}

		/// <summary>
		/// Reads the hits of the current section.
		/// </summary>
		private sealed class OurSearchResultHitReader : SearchResultHitReader
		{
			/// <summary>
			/// The reader the hits come from.
			/// </summary>
			private readonly SkipListPostingSearchResultReader m_parent;

			/// <summary>
			/// The current hit; null if there is none.
			/// </summary>
			private SearchResultHit m_currentHit;

			/// <summary>
			/// Initializes a new instance of the OurSearchResultHitReader class.
			/// </summary>
			/// <param name="parent">The reader the hits come from.</param>
			public OurSearchResultHitReader(SkipListPostingSearchResultReader parent)
			{
				this.m_parent = parent;
				// The first hit is read immediately with no minimum, so Current is valid right
				// after construction.
				this.m_currentHit = m_parent.ReadNextHit(0);
			}

			/// <inheritdoc />
			public override SearchResultHit Current
			{
				get { return this.m_currentHit; }
			}

			/// <inheritdoc />
			public override bool MoveToNextHit(Int32 minimumOffset)
			{
				this.m_currentHit = this.m_parent.ReadNextHit(minimumOffset);
				// A hit past the section end is put back, so the next section sees it and this
				// reader reports no more hits.
				if (!object.ReferenceEquals(this.m_currentHit, null) && (this.m_currentHit.Offset >= this.m_parent.m_nMaximumOffset))
				{
					this.m_parent.UnreadHit(this.m_currentHit);
					this.m_currentHit = null;
				}

				return !object.ReferenceEquals(this.m_currentHit, null);
			}
		}
	}
}
