/*
 * Defines the abstract cursor over search results: callers move it with MoveToNextResult or
 * MoveToResult, then read Position and GetHits for the current result. CreateOr merges many
 * readers into one OR reader, throttling batch work with a process-wide counter.
 * CustomSearchResultReader walks document ids 1..DocumentCount, asks an
 * ICustomSearchResultProvider for hits, splits each hit at section boundaries, and presents one
 * result per open section.
 */
namespace Sytato.SearchEngine
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
	using System.Threading;
	using Sytato.Utility;
	using Sytato.Utility.Logging;
	using Sytato.Utility.Threading;

	abstract class SearchResultReader : IDisposable
	{
		public abstract Boolean MoveToNextResult(IWorkState workState);
		public abstract Boolean MoveToResult(SearchResultPosition posDesired, IWorkState workState);
		public abstract SearchResultPosition Position { get; }
		public abstract ReadOnlyCollection<SearchResultHit> GetHits();

		public virtual SearchResultHitReader GetHitReader()
		{
			throw new NotSupportedException();
		}

		public virtual Int32 GetDefaultDocumentSectionCount()
		{
			throw new InvalidOperationException();
		}

		public void Dispose()
		{
			this.Dispose(true);
		}

		protected virtual void Dispose(Boolean disposing)
		{
		}

		public static SearchResultReader CreateOr(IEnumerable<SearchResultReader> readers, FieldManager fieldManager, IWorkState workState)
		{
			// The batch limits depend on the server mode and on memory-mapped stream support; a
			// 64-bit process overrides both.
			Int32 nMaximumBatchCount = SearchEngineImpl.IsLibApiServer ? 256
				: (MemoryMappedFileStream.IsSupported ? 8 : 16);     // For flow control through the Pipe connection
			Int32 nMaximumBatchSize = 512;

			if (Environment.Is64BitProcess)
			{
				nMaximumBatchCount = short.MaxValue;
				nMaximumBatchSize = 65536;
			}

			// For example, a 32-bit process that is not the server and supports memory-mapped
			// streams gets 8 × 512 = 4096, the budget that hasRoomForBatch compares against.
			Int32 nMaximumProcessBatchSize = nMaximumBatchCount * nMaximumBatchSize;
			List<SearchResultReader> resultReaders = new List<SearchResultReader>();

			using (IEnumerator<ReadOnlyCollection<SearchResultReader>> enumerator = readers
				.EnumerateBatches(nMaximumBatchSize)
				.UntilCanceled(workState).GetEnumerator())
			{
				Boolean moveNext = true;

				while (moveNext)
				{
					// Process-wide gate: a thread waits while the shared count is at this caller's
					// limit. The count is decremented in finally, whether or not the batch
					// succeeds, and Pulse wakes one waiter to re-check.
					lock (s_lock)
					{
						while (s_batchCount >= nMaximumBatchCount)
						{
							using (LogUtility.TimedInfo(Log, "{0} reader batches are currently being processed; waiting to process this batch.", s_batchCount))
							{
								Monitor.Wait(s_lock);
							}
						}

						s_batchCount++;
					}

					try
					{
					if (enumerator.MoveNext())
					{
						ReadOnlyCollection<SearchResultReader> readerBatch = enumerator.Current;
						// Example: with a budget of 4096, 1000 active file readers and a batch of
						// 512, 1536 < 3096, so there is room.
						Boolean hasRoomForBatch = ((readerBatch.Count * 3) < (nMaximumProcessBatchSize - IndexReader.ActiveFileReaderCount));

						// Small batches are only accumulated; otherwise everything accumulated so
						// far, plus this batch, is merged into one OR reader and loaded into a
						// single temporary-file reader.
						if (hasRoomForBatch && (resultReaders.Count + readerBatch.Count) < nMaximumBatchSize)
						{
							resultReaders.AddRange(readerBatch);
						}
						else
						{
							List<SearchResultReader> operatorReaders = new List<SearchResultReader>(resultReaders);
							operatorReaders.AddRange(readerBatch);
							resultReaders.Clear();

							using (OperatorOrSearchResultReader operReader = OperatorOrSearchResultReader.Create(operatorReaders))
							{
								TemporaryFileSearchResultReader afslrPositionsRes = new TemporaryFileSearchResultReader(fieldManager);

								using (Scope scopeCommit = Scope.Create(afslrPositionsRes))
								{
									// Cancel is reached, and the temporary reader kept, only when
									// Load returns true; otherwise the reader is left to the
									// scope.
									if (afslrPositionsRes.Load(workState, operReader))
									{
										scopeCommit.Cancel();
										resultReaders.Add(afslrPositionsRes);
									}
								}
							}
						}
					}
					else
						moveNext = false;
					}
					finally
					{
						lock (s_lock)
						{
							s_batchCount--;
							Monitor.Pulse(s_lock);
						}
					}
				}
			}

			// No readers yields the shared Empty reader, and a single reader is returned
			// unwrapped.
			if (resultReaders.Count == 0)
				return SearchResultReader.Empty;
			else if (resultReaders.Count == 1)
				return resultReaders.First();
			else
				return OperatorOrSearchResultReader.Create(resultReaders);
		}

		public static SearchResultReader Empty
		{
			get { return s_readerEmpty; }
		}

		protected SearchResultReader()
		{
		}

		// This limits the amount of parallel file readers.
		static Int32 s_batchCount = 0;
		static readonly Logger Log = LogManager.GetLogger("SearchResultReader");
		static readonly Object s_lock = new Object();
		static readonly SearchResultReader s_readerEmpty = new EmptySearchResultReader();
	}

	// This is a default implementation that uses GetHits(), but a more efficient implementation could return only the first hit, and leverage the section reader to do most of the work.
	class CustomSearchResultReader : SearchResultReader
	{
		public CustomSearchResultReader(IQueryData queryData, ICustomSearchResultProvider resultProvider, Int32 termId)
		{
			m_queryData = queryData;
			m_resultProvider = resultProvider;
			m_termId = termId;
			// The enumerator is advanced once here, so m_atEnd is already true when there are no
			// documents.
			m_documentIdEnumerator = Enumerable.Range(1, queryData.DocumentManager.DocumentCount).GetEnumerator();
			m_atEnd = m_documentIdEnumerator.MoveNext() == false;
			// Starting at document 0, offset -1, means the first MoveToNextResult requests (0, 0),
			// which any document id ≥ 1 satisfies.
			m_position = new SearchResultPosition(0, -1);
		}

		public override Boolean MoveToNextResult(IWorkState workState)
		{
			// Requesting one past the current start offset skips the current section, landing on
			// the next section or the next document.
			return this.MoveToResult(new SearchResultPosition(m_position.DocumentId, m_position.SectionOffset + 1), workState);
		}

		public override Boolean MoveToResult(SearchResultPosition posDesired, IWorkState workState)
		{
			while (true)
			{
				Int32 nextDocumentId = 0;

				// Advances to the first document at or after the desired id that the query accepts
				// and for which the provider reports hits.
				while (!workState.Canceled && !m_atEnd)
				{
					nextDocumentId = m_documentIdEnumerator.Current;

					if (nextDocumentId >= posDesired.DocumentId
						&& m_queryData.ShouldSearchDocument(nextDocumentId)
						&& m_resultProvider.HasHits(nextDocumentId, workState))
						break;

					m_atEnd = m_documentIdEnumerator.MoveNext() == false;
				}

				if (workState.Canceled || m_atEnd)
					return false;

				// The queue is rebuilt only on entering a new document. Hits at invalid positions
				// are dropped, the rest are split at section boundaries and grouped by consecutive
				// equal sections, and only open sections are kept.
				if (m_position.DocumentId != nextDocumentId)
				{
					IEnumerable<IGrouping<DocumentSection, CustomSearchResultHitSection>> sectionGroups = m_resultProvider
						.GetHits(nextDocumentId, workState)
						.UntilCanceled(workState)
						.Where(x => m_queryData.IsValidHitPosition(nextDocumentId, x.Offset))
						.SelectMany(x => this.GetSections(x, nextDocumentId))
						.GroupConsecutiveBy(x => x.Section)
						.Where(x => x.Key.State == DocumentSectionState.Open);

					m_sectionsQueue = new Queue<IGrouping<DocumentSection, CustomSearchResultHitSection>>(
						workState.Canceled ? Enumerable.Empty<IGrouping<DocumentSection, CustomSearchResultHitSection>>() : sectionGroups);
				}

				// Sections are trimmed only on the desired document; for example, from (5, 9) a
				// request for (5, 10) drops a section starting at 0 and stops at one starting at
				// 10.
				while (!workState.Canceled && m_sectionsQueue.Count != 0 && nextDocumentId == posDesired.DocumentId)
				{
					DocumentSection section = m_sectionsQueue.Peek().Key;

					if (section.StartOffset >= posDesired.SectionOffset)
						break;

					m_sectionsQueue.Dequeue();
				}

				if (workState.Canceled)
					return false;

				if (m_sectionsQueue.Count != 0)
				{
					m_position = new SearchResultPosition(nextDocumentId, m_sectionsQueue.Peek().Key.StartOffset);
					return true;
				}

				// This document has no qualifying sections left, so advance and search again.
				m_atEnd = m_documentIdEnumerator.MoveNext() == false;
			}
		}

		public override SearchResultPosition Position
		{
			get { return m_position; }
		}

		public override ReadOnlyCollection<SearchResultHit> GetHits()
		{
			// Returns the hits of the section at the front of the queue, so a move must have
			// returned true first; fields the provider does not supply are zero or empty.
			return m_sectionsQueue.Peek()
				.Select(x => new SearchResultHit(m_termId, x.Hit.Offset, x.Hit.Length, x.Hit.WordOffset, x.Hit.WordLength, 0, 0, 0, 0, "", 0, 0f))
				.ToReadOnlyCollection();
		}

		public override SearchResultHitReader GetHitReader()
		{
			return new StandardSearchResultHitReader(this.GetHits());
		}

		public override Int32 GetDefaultDocumentSectionCount()
		{
			return 1;      // No subdivisions -- maximum of SectionOffset within the document.
		}

		protected override void Dispose(Boolean disposing)
		{
			try
			{
				if (disposing)
				{
					DisposableUtility.Dispose(ref m_documentIdEnumerator);
					// m_atEnd keeps later moves from touching the disposed enumerator; they stop
					// at the end check instead.
					m_atEnd = true;
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		private IEnumerable<CustomSearchResultHitSection> GetSections(CustomSearchResultHit hit, Int32 documentId)
		{
			// A hit crossing a section end is cut at that end and the remainder is looked up
			// again. For example, a hit at 90 with length 20 in a section spanning 0..100 yields
			// 90 with length 10, then 100 with length 10. The loop stops when the lookup fails or
			// the offset is not before the section end.
			while (m_queryData.DocumentManager.TryGetDocumentSectionForOffset(documentId, m_queryData.SectionType, hit.Offset, out DocumentSection currentSection, out Int32 nTotalLength))
			{
				Int32 nEnd = currentSection.StartOffset + nTotalLength;

				if (!(hit.Offset < nEnd))
					break;

				Int32 nHitEnd = hit.Offset + hit.Length;
				CustomSearchResultHit hitNext = null;

				if (nEnd < nHitEnd)
				{
					hit = new CustomSearchResultHit(hit.Offset, nEnd - hit.Offset, hit.WordOffset, hit.WordLength);
					hitNext = new CustomSearchResultHit(nEnd, nHitEnd - nEnd, hit.WordOffset, hit.WordLength);
				}

				yield return new CustomSearchResultHitSection(hit, currentSection);

				if (hitNext == null)
					break;

				hit = hitNext;
			}
		}

		/// <summary>
		/// Pairs each hit piece with its section so that consecutive pieces can be grouped by
		/// section.
		/// </summary>
		struct CustomSearchResultHitSection
		{
			public CustomSearchResultHitSection(CustomSearchResultHit hit, DocumentSection section)
			{
				m_hit = hit;
				m_section = section;
			}

			public CustomSearchResultHit Hit
			{
				get { return m_hit; }
			}

			public DocumentSection Section
			{
				get { return m_section; }
			}

			readonly CustomSearchResultHit m_hit;
			readonly DocumentSection m_section;
		}

		readonly IQueryData m_queryData;
		readonly ICustomSearchResultProvider m_resultProvider;
		readonly Int32 m_termId;
		SearchResultPosition m_position;
		IEnumerator<Int32> m_documentIdEnumerator;
		/// <summary>
		/// Section groups of the current document, in order; the front group is the current result.
		/// </summary>
		Queue<IGrouping<DocumentSection, CustomSearchResultHitSection>> m_sectionsQueue;
		Boolean m_atEnd;
	}
}
