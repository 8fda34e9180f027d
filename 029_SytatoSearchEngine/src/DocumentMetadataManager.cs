/*
 * Holds, builds and stores the per-document metadata of an index: each document's external id, its
 * posting offset range, and its sections of each section type. A read-only manager loads
 * everything in one pass through Read, which runs through the index cache when one is present. A
 * building manager takes AddDocument, section boundaries and AddPosting calls, and FinishDocuments
 * must run before Write so that default sections, per-section posting counts and section type
 * totals exist. Slot 0 of the document list and section type 0 (named "") are reserved, so
 * internal document ids start at 1.
 */
namespace Sytato.SearchEngine
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using Sytato.Utility;

	/// <summary>
	/// Reads and writes the document metadata component: document ids, offset ranges and sections.
	/// The layout is the one CachedSingleSectionDocumentMetadataManager reads: a version (1), the
	/// default section type ("" with its section and posting totals), the document count, a table
	/// of each document's record position, then per document its id, minimum and maximum offset
	/// and a bit-coded block of its sections; the named section types follow the documents.
	/// </summary>
	internal sealed class DocumentMetadataManager : IDocumentMetadataManager, IDisposable
	{
		/// <summary>
		/// Read-only parameters load the component; Create starts an empty manager that the
		/// indexer fills and then writes with <see cref="Write"/>.
		/// </summary>
		public DocumentMetadataManager(IndexParameters parameters)
		{
			m_parameters = parameters;
			m_capabilities = parameters.IndexCapabilities;
			if (parameters.IndexMode == IndexMode.ReadOnly)
			{
				// With a cache, Read is passed as the loader to GetOrAdd; without one it runs
				// directly.
				DocumentMetadataHeaderData data = parameters.IndexCache != null ? parameters.IndexCache.GetOrAdd(Read) : Read();
				m_listDocuments = data.MetadataList;
				m_dictDocumentIds = data.DocumentIdDictionary;
				m_dictSectionTypes = data.SectionTypeDictionary;
				// Cast and ToList give this manager its own list; Cast throws if an element is not
				// a SectionTypeMetadata.
				m_listSectionTypes = data.SectionTypeMetadataList.Cast<SectionTypeMetadata>().ToList();
				// A read index takes this flag from its capabilities, while a building index
				// leaves it false until FinishDocuments sets it.
				m_bHasMinimumDocumentOffsetValues = m_capabilities.HasMinimumDocumentOffsetValues;
			}
			else
			{
				// The null entry fills slot 0, so a document's internal id is its list index.
				m_listDocuments = new List<DocumentMetadata> { null };
				m_dictDocumentIds = new Dictionary<String, Int32>();
				// The default section type always exists at index 0 while building, so a null or
				// empty type name resolves to it.
				m_dictSectionTypes = new Dictionary<String, Int32> { { "", 0 } };
				m_listSectionTypes = new List<SectionTypeMetadata> { new SectionTypeMetadata("") };
			}
		}

		public Int32 DocumentCount
		{
			// Less one for the null slot 0: a list of {null, a, b} holds two documents.
			get { return m_listDocuments.Count - 1; }
		}

		/// <summary>
		/// True once every document's offset range is known (always, for a read index).
		/// </summary>
		public Boolean HasMinimumDocumentOffsetValues
		{
			get { return m_bHasMinimumDocumentOffsetValues; }
		}

		#region Building

		/// <summary>
		/// Adds a document and returns its internal id (ids start at 1).
		/// </summary>
		public Int32 AddDocument(String strDocumentId)
		{
			// Duplicate external ids throw before anything is added, so the list and the
			// dictionary stay in step.
			if (m_dictDocumentIds.ContainsKey(strDocumentId))
				throw new ArgumentException("Document already indexed: " + strDocumentId, "strDocumentId");
			m_listDocuments.Add(new DocumentMetadata(strDocumentId));
			// The new document is last, so its id is the count less one: the first document added
			// to {null} gets id 1.
			Int32 nDocumentId = m_listDocuments.Count - 1;
			m_dictDocumentIds.Add(strDocumentId, nDocumentId);
			return nDocumentId;
		}

		/// <summary>
		/// Adds a document of another index with its sections (their posting counts are counted
		/// again as its postings are added); returns its id here.
		/// </summary>
		public Int32 CopyDocument(DocumentMetadataManager source, Int32 nSourceDocumentId)
		{
			// The source list is read directly, so the source id must be between 1 and its
			// DocumentCount.
			DocumentMetadata document = source.m_listDocuments[nSourceDocumentId];
			Int32 nDocumentId = AddDocument(document.DocumentId);
			foreach (KeyValuePair<Int32, List<DocumentSection>> pair in document.Sections)
			{
				// Types are matched by name through AddSectionBoundary, so a type may get a
				// different internal number here than in the source.
				foreach (DocumentSection section in pair.Value)
					AddSectionBoundary(nDocumentId, source.m_listSectionTypes[pair.Key].Name, section.StartOffset, section.State);
			}
			return nDocumentId;
		}

		public void AddSectionStart(Int32 nDocumentId, String strSectionType, Int32 nOffset)
		{
			AddSectionBoundary(nDocumentId, strSectionType, nOffset, DocumentSectionState.Open);
		}

		public void AddSectionEnd(Int32 nDocumentId, String strSectionType, Int32 nOffset)
		{
			AddSectionBoundary(nDocumentId, strSectionType, nOffset, DocumentSectionState.Closed);
		}

		/// <summary>
		/// Widens the document's offset range to the posting and counts it in the sections that
		/// hold it.
		/// </summary>
		public void AddPosting(Int32 nDocumentId, Int32 nOffset)
		{
			DocumentMetadata document = m_listDocuments[nDocumentId];
			document.MinimumOffset = Math.Min(document.MinimumOffset, nOffset);
			document.MaximumOffset = Math.Max(document.MaximumOffset, nOffset);
			// Only the pair is kept here; section counting waits for FinishDocuments, when every
			// document has its default section.
			m_listPendingPostings.Add(new KeyValuePair<Int32, Int32>(nDocumentId, nOffset));
		}

		/// <summary>
		/// Ends the building: documents without sections of the default type get one open section
		/// from 0, postings are counted per section, and the offset ranges become available.
		/// </summary>
		public void FinishDocuments()
		{
			for (Int32 nDocumentId = 1; nDocumentId < m_listDocuments.Count; nDocumentId++)
			{
				DocumentMetadata document = m_listDocuments[nDocumentId];
				// A document that never got a posting still has MinimumOffset at Int32.MaxValue;
				// setting both ends to 0 gives it a usable range.
				if (!document.HasPostings)
				{
					document.MinimumOffset = 0;
					document.MaximumOffset = 0;
				}
				if (!document.Sections.ContainsKey(0))
					document.Sections.Add(0, new List<DocumentSection> { new DocumentSection(0, DocumentSectionState.Open) });
			}

			foreach (KeyValuePair<Int32, Int32> posting in m_listPendingPostings)
			{
				// A posting counts once in each section type of its document, in whichever section
				// starts at or before its offset.
				foreach (KeyValuePair<Int32, List<DocumentSection>> pair in m_listDocuments[posting.Key].Sections)
				{
					Int32 nIndex = FindSectionIndex(pair.Value, posting.Value);
					// Only open sections count: with starts 0 (closed), 10 (open) and 20 (closed),
					// a posting at 15 counts in the second section and one at 25 counts nowhere.
					if (nIndex >= 0 && pair.Value[nIndex].State == DocumentSectionState.Open)
						pair.Value[nIndex] = new DocumentSection(pair.Value[nIndex].StartOffset, DocumentSectionState.Open, pair.Value[nIndex].Postings + 1);
				}
			}
			m_listPendingPostings.Clear();

			// Totals are reset first so they come only from the per-section counts summed below.
			foreach (SectionTypeMetadata sectionType in m_listSectionTypes)
			{
				sectionType.SectionsWithPostings = 0;
				sectionType.TotalPostings = 0;
			}
			foreach (DocumentMetadata document in m_listDocuments.Skip(1))
			{
				foreach (KeyValuePair<Int32, List<DocumentSection>> pair in document.Sections)
				{
					SectionTypeMetadata sectionType = m_listSectionTypes[pair.Key];
					foreach (DocumentSection section in pair.Value.Where(s => s.Postings > 0))
					{
						sectionType.SectionsWithPostings++;
						sectionType.TotalPostings += section.Postings;
					}
				}
			}
			// From here on GetMinimumMaximumDocumentOffset returns the real minimum offsets.
			m_bHasMinimumDocumentOffsetValues = true;
		}

		/// <summary>
		/// Writes the component; the offset ranges are stored as the capabilities allow.
		/// </summary>
		public void Write()
		{
			using (Stream stream = m_parameters.OpenStream(IndexComponent.DocumentMetadataManager))
			using (BinaryWriter writer = new BinaryWriter(stream))
			{
				// Truncating first keeps stale bytes of an older, longer file from trailing the
				// new content.
				stream.SetLength(0);
				writer.Write(c_nVersion);
				WriteSectionType(writer, m_listSectionTypes[0]);
				writer.Write(DocumentCount);
				// Space for one Int32 record position per document is skipped here and filled in
				// once the records are written.
				long nTablePosition = stream.Position;
				stream.Position = checked(stream.Position + DocumentCount * 4);

				Int32[] anRecordPositions = new Int32[DocumentCount];
				for (Int32 nDocumentId = 1; nDocumentId <= DocumentCount; nDocumentId++)
				{
					DocumentMetadata document = m_listDocuments[nDocumentId];
					// A record starting past Int32.MaxValue bytes makes this checked cast throw
					// OverflowException.
					anRecordPositions[nDocumentId - 1] = checked((Int32) stream.Position);
					writer.Write(document.DocumentId);
					if (m_capabilities.HasMinimumDocumentOffsetValues)
						writer.Write(document.MinimumOffset);
					writer.Write(document.MaximumOffset);
					// Flushing puts the BinaryWriter's bytes into the stream before the BitWriter
					// writes to that same stream.
					writer.Flush();

					// Ownership.None lets the BitWriter be disposed per record without closing the
					// shared stream.
					using (BitWriter bitWriter = new BitWriter(stream, Ownership.None))
					{
						List<Int32> listNamedTypes = document.Sections.Keys.Where(n => n != 0).OrderBy(n => n).ToList();
						// The count of default section types, stored less one by older formats.
						bitWriter.Write(m_capabilities.SupportsEmptyDocumentMetadata ? 1 : 0, 1);
						// The second flag tells Read whether named section types follow the
						// default ones.
						bitWriter.Write(listNamedTypes.Count == 0 ? 0 : 1, 1);
						// Sections[0] exists for every document only after FinishDocuments;
						// without it this lookup throws KeyNotFoundException.
						WriteSections(bitWriter, document.Sections[0], document.MaximumOffset);
						if (listNamedTypes.Count != 0)
						{
							BitUtility.WriteGamma(bitWriter, listNamedTypes.Count);
							foreach (Int32 nSectionType in listNamedTypes)
							{
								BitUtility.WriteGamma(bitWriter, nSectionType);
								WriteSections(bitWriter, document.Sections[nSectionType], document.MaximumOffset);
							}
						}
					}
				}

				// The named section types follow the documents, so the reader knows how many
				// section type records come after the default one.
				writer.Write(m_listSectionTypes.Count - 1);
				foreach (SectionTypeMetadata sectionType in m_listSectionTypes.Skip(1))
					WriteSectionType(writer, sectionType);

				// Seeking back fills the reserved table; the record order matches the internal ids
				// 1 to DocumentCount.
				stream.Position = nTablePosition;
				foreach (Int32 nPosition in anRecordPositions)
					writer.Write(nPosition);
			}
		}

		/// <summary>
		/// The end (exclusive) of the default section at or after the offset; the index of the
		/// section found is kept for the next call within the same document.
		/// </summary>
		public Int32 GetDefaultDocumentSectionEndForOffset(Int32 nDocumentId, Int32 nOffset, ref Int32 nSectionIndex)
		{
			List<DocumentSection> listSections = m_listDocuments[nDocumentId].Sections[0];
			// The cached index is reset to 0 when it is out of range or already past the offset,
			// so offsets may also be asked out of order.
			if (nSectionIndex < 0 || nSectionIndex >= listSections.Count || listSections[nSectionIndex].StartOffset > nOffset)
				nSectionIndex = 0;
			// Scans forward from the cached index; with starts 0, 10 and 20 and offset 15, the
			// index moves from 0 to 1.
			while (nSectionIndex + 1 < listSections.Count && listSections[nSectionIndex + 1].StartOffset <= nOffset)
				nSectionIndex++;
			// That example returns 20, the next start, while an offset in the last section returns
			// Int32.MaxValue.
			return nSectionIndex + 1 < listSections.Count ? listSections[nSectionIndex + 1].StartOffset : Int32.MaxValue;
		}

		#endregion

		#region IDocumentMetadataManager

		public void GetMinimumMaximumDocumentOffset(Int32 nDocumentId, out Int32 nMinimumOffset, out Int32 nMaximumOffset)
		{
			DocumentMetadata document = m_listDocuments[nDocumentId];
			// Without known minimum offsets the range is reported as starting at 0.
			nMinimumOffset = m_bHasMinimumDocumentOffsetValues ? document.MinimumOffset : 0;
			nMaximumOffset = document.MaximumOffset;
		}

		public String GetExternalDocumentId(Int32 nDocumentId)
		{
			return m_listDocuments[nDocumentId].DocumentId;
		}

		public Int32 GetInternalDocumentId(String strDocumentId)
		{
			Int32 nDocumentId;
			// Unknown external ids give -1, not an exception.
			return m_dictDocumentIds.TryGetValue(strDocumentId, out nDocumentId) ? nDocumentId : -1;
		}

		public DocumentSection GetDocumentSection(Int32 nDocumentId, Int32 nSectionType, Int32 nDocumentSectionIndex)
		{
			// A missing section type yields the shared empty list, so any index here throws
			// ArgumentOutOfRangeException.
			return GetSections(nDocumentId, nSectionType)[nDocumentSectionIndex];
		}

		public Int32 GetDocumentSectionCount(Int32 nDocumentId, Int32 nSectionType)
		{
			return GetSections(nDocumentId, nSectionType).Count;
		}

		public Boolean TryGetDocumentSectionCount(Int32 nDocumentId, Int32 nSectionType, out Int32 nCount)
		{
			List<DocumentSection> listSections;
			Boolean bFound = m_listDocuments[nDocumentId].Sections.TryGetValue(nSectionType, out listSections);
			nCount = bFound ? listSections.Count : 0;
			return bFound;
		}

		public Boolean TryGetDocumentSectionForOffset(Int32 nDocumentId, Int32 nSectionType, Int32 nOffset, out DocumentSection section, out Int32 nSectionLength)
		{
			section = default(DocumentSection);
			nSectionLength = 0;
			List<DocumentSection> listSections;
			if (!m_listDocuments[nDocumentId].Sections.TryGetValue(nSectionType, out listSections))
				return false;
			// An offset before the first boundary gives -1, and the method returns false with a
			// default section.
			Int32 nIndex = FindSectionIndex(listSections, nOffset);
			if (nIndex < 0)
				return false;
			section = listSections[nIndex];
			// The last section ends one past the maximum offset: a start of 20 with a maximum
			// offset of 25 gives a length of 6.
			Int32 nEnd = nIndex + 1 < listSections.Count ? listSections[nIndex + 1].StartOffset : m_listDocuments[nDocumentId].MaximumOffset + 1;
			nSectionLength = Math.Max(0, nEnd - section.StartOffset);
			return true;
		}

		public Int32 GetInternalSectionType(String strSectionType)
		{
			Int32 nSectionType;
			// Null looks up the default type ""; an unknown name gives -1.
			return m_dictSectionTypes.TryGetValue(strSectionType ?? "", out nSectionType) ? nSectionType : -1;
		}

		public Int32 GetSectionCount(Int32 nSectionType)
		{
			return m_listSectionTypes[nSectionType].SectionsWithPostings;
		}

		public Int64 GetSectionTypeTotalPostingCount(Int32 nSectionType)
		{
			return m_listSectionTypes[nSectionType].TotalPostings;
		}

		public Int32 GetSectionTypeAveragePostingCount(Int32 nSectionType)
		{
			SectionTypeMetadata sectionType = m_listSectionTypes[nSectionType];
			// Integer division rounds down: 10 postings in 3 sections give 3, and a type without
			// sections gives 0 instead of dividing by zero.
			return sectionType.SectionsWithPostings == 0 ? 0 : checked((Int32) (sectionType.TotalPostings / sectionType.SectionsWithPostings));
		}

		public Boolean IsSectionTypeValid(Int32 nSectionType)
		{
			// Only index bounds are checked, not whether any document uses the type.
			return nSectionType >= 0 && nSectionType < m_listSectionTypes.Count;
		}

		public void EvictDocumentFromCache(Int32 nDocumentId)
		{
		}

		#endregion

		public void Dispose()
		{
		}

		#region Implementation

		void AddSectionBoundary(Int32 nDocumentId, String strSectionType, Int32 nOffset, DocumentSectionState state)
		{
			Int32 nSectionType;
			// A null name looks up ""; a new name gets the next free type number.
			if (!m_dictSectionTypes.TryGetValue(strSectionType ?? "", out nSectionType))
			{
				nSectionType = m_listSectionTypes.Count;
				m_dictSectionTypes.Add(strSectionType, nSectionType);
				m_listSectionTypes.Add(new SectionTypeMetadata(strSectionType));
			}

			Dictionary<Int32, List<DocumentSection>> sections = m_listDocuments[nDocumentId].Sections;
			List<DocumentSection> listSections;
			if (!sections.TryGetValue(nSectionType, out listSections))
			{
				listSections = new List<DocumentSection>();
				// The first boundary of a type creates its list; an open start past 0 first gets a
				// closed entry at 0.
				sections.Add(nSectionType, listSections);
				// Text before the first section lies outside any section.
				if (nOffset > 0 && state == DocumentSectionState.Open)
					listSections.Add(new DocumentSection(0, DocumentSectionState.Closed));
			}

			// A boundary at the offset of the last one replaces it.
			if (listSections.Count != 0 && listSections[listSections.Count - 1].StartOffset == nOffset)
				listSections.RemoveAt(listSections.Count - 1);
			else if (listSections.Count != 0 && listSections[listSections.Count - 1].StartOffset > nOffset)
				throw new ArgumentException("Section boundaries must be added in offset order.", "nOffset");
			// Boundaries of one type must come in non-decreasing offsets; an equal offset replaces
			// the last entry instead of stacking a zero-length section.
			listSections.Add(new DocumentSection(nOffset, state));
		}

		List<DocumentSection> GetSections(Int32 nDocumentId, Int32 nSectionType)
		{
			List<DocumentSection> listSections;
			// Missing types share one static empty list, which callers must not modify.
			return m_listDocuments[nDocumentId].Sections.TryGetValue(nSectionType, out listSections) ? listSections : s_emptySections;
		}

		/// <summary>
		/// A linear scan for the last section starting at or before the offset; -1 when the offset
		/// precedes them all.
		/// </summary>
		static Int32 FindSectionIndex(List<DocumentSection> listSections, Int32 nOffset)
		{
			Int32 nIndex = -1;
			for (Int32 i = 0; i < listSections.Count && listSections[i].StartOffset <= nOffset; i++)
				nIndex = i;
			return nIndex;
		}

		static void WriteSectionType(BinaryWriter writer, SectionTypeMetadata sectionType)
		{
			writer.Write(sectionType.Name);
			writer.Write(sectionType.SectionsWithPostings);
			writer.Write(sectionType.TotalPostings);
		}

		static SectionTypeMetadata ReadSectionType(BinaryReader reader)
		{
			return new SectionTypeMetadata(reader.ReadString()) { SectionsWithPostings = reader.ReadInt32(), TotalPostings = reader.ReadInt64() };
		}

		/// <summary>
		/// The sections of one type: their count (31 bits), a divisor of the maximum offset that
		/// gives the Golomb parameter of the start offsets (gamma), the Golomb parameter of the
		/// posting counts (31 bits), then per section its start delta, its state bit (1 = open)
		/// and its posting count, each Golomb value stored plus one.
		/// </summary>
		static void WriteSections(BitWriter writer, List<DocumentSection> listSections, Int32 nMaximumOffset)
		{
			Int32 nCount = listSections.Count;
			// The reader divides the maximum offset by the count it reads as gamma to get the same
			// multiplier: a maximum offset of 1000 with 4 sections gives 250.
			Int32 nMultiplier = Math.Max(1, nMaximumOffset / nCount);
			// The posting parameter is the average posting count per section, with 1 as the lowest
			// value.
			Int32 nPostingsParameter = Math.Max(1, listSections.Sum(s => s.Postings) / nCount);
			writer.Write(nCount, 31);
			BitUtility.WriteGamma(writer, nCount);
			writer.Write(nPostingsParameter, 31);
			Int32 nLastStart = 0;
			foreach (DocumentSection section in listSections)
			{
				// Deltas are stored plus one so a zero delta, as for a first section at 0, is
				// encodable.
				BitUtility.WriteSkewedGolomb(writer, nMultiplier, checked(section.StartOffset - nLastStart + 1));
				writer.WriteBit(section.State == DocumentSectionState.Open ? 1 : 0);
				BitUtility.WriteSkewedGolomb(writer, nPostingsParameter, checked(section.Postings + 1));
				nLastStart = section.StartOffset;
			}
		}

		static List<DocumentSection> ReadSections(IBitReader reader, Int32 nMaximumOffset)
		{
			Int32 nCount = reader.ReadInt32(31);
			// The gamma value is the section count that WriteSections wrote, so the multiplier
			// matches the one used to encode.
			Int32 nMultiplier = Math.Max(1, nMaximumOffset / BitUtility.ReadGamma(reader));
			Int32 nPostingsParameter = reader.ReadInt32(31);
			List<DocumentSection> listSections = new List<DocumentSection>(nCount);
			Int32 nStart = 0;
			for (Int32 i = 0; i < nCount; i++)
			{
				// Each start is the previous start plus the decoded delta, less the one added when
				// writing.
				nStart = checked(nStart + BitUtility.ReadSkewedGolomb(reader, nMultiplier) - 1);
				DocumentSectionState state = reader.ReadBit() == 1 ? DocumentSectionState.Open : DocumentSectionState.Closed;
				listSections.Add(new DocumentSection(nStart, state, BitUtility.ReadSkewedGolomb(reader, nPostingsParameter) - 1));
			}
			return listSections;
		}

		DocumentMetadataHeaderData Read()
		{
			try
			{
				using (Stream stream = m_parameters.OpenStream(IndexComponent.DocumentMetadataManager))
				using (BinaryReader reader = new BinaryReader(stream))
				{
					Int32 nVersion = reader.ReadInt32();
					if (nVersion != c_nVersion)
						throw new CorruptIndexException("Unknown document metadata version {0}.".FormatInvariant(nVersion), m_parameters.IndexInfo.BaseName);

					List<SectionTypeMetadata> listSectionTypes = new List<SectionTypeMetadata> { ReadSectionType(reader) };
					Int32 nDocumentCount = reader.ReadInt32();
					// The table of record positions is skipped because the records are read in
					// order.
					stream.Position = checked(stream.Position + nDocumentCount * 4);

					List<DocumentMetadata> listDocuments = new List<DocumentMetadata>(nDocumentCount + 1) { null };
					Dictionary<String, Int32> dictDocumentIds = new Dictionary<String, Int32>();
					for (Int32 nDocumentId = 1; nDocumentId <= nDocumentCount; nDocumentId++)
					{
						DocumentMetadata document = new DocumentMetadata(reader.ReadString());
						// When capabilities leave out minimum offsets, none were written and 0
						// stands in their place.
						document.MinimumOffset = m_capabilities.HasMinimumDocumentOffsetValues ? reader.ReadInt32() : 0;
						document.MaximumOffset = reader.ReadInt32();

						using (BitReader bitReader = new BitReader(stream, Ownership.None))
						{
							// Without SupportsEmptyDocumentMetadata the stored bit is one less
							// than the default type count, so a written 0 reads as 1.
							Int32 nDefaultTypes = bitReader.ReadInt32(1) + (m_capabilities.SupportsEmptyDocumentMetadata ? 0 : 1);
							Boolean bNamedTypes = bitReader.ReadInt32(1) == 1;
							if (nDefaultTypes == 1)
								document.Sections.Add(0, ReadSections(bitReader, document.MaximumOffset));
							if (bNamedTypes)
							{
								Int32 nNamedTypes = BitUtility.ReadGamma(bitReader);
								for (Int32 i = 0; i < nNamedTypes; i++)
								{
									Int32 nSectionType = BitUtility.ReadGamma(bitReader);
									document.Sections.Add(nSectionType, ReadSections(bitReader, document.MaximumOffset));
								}
							}
						}

						listDocuments.Add(document);
						// Assigning through the indexer means a repeated external id in the file
						// keeps the later document's id.
						dictDocumentIds[document.DocumentId] = nDocumentId;
					}

					Int32 nNamedSectionTypes = reader.ReadInt32();
					for (Int32 i = 0; i < nNamedSectionTypes; i++)
						listSectionTypes.Add(ReadSectionType(reader));

					Dictionary<String, Int32> dictSectionTypes = new Dictionary<String, Int32>();
					for (Int32 i = 0; i < listSectionTypes.Count; i++)
						dictSectionTypes[listSectionTypes[i].Name] = i;

					return new DocumentMetadataHeaderData
					{
						DocumentIdDictionary = dictDocumentIds,
						MetadataList = listDocuments,
						MetadataHeaders = listSectionTypes.ToArray(),
						SectionTypeDictionary = dictSectionTypes,
						SectionTypeMetadataList = listSectionTypes,
						DocumentCount = nDocumentCount,
					};
				}
			}
			catch (EndOfStreamException e)
			{
				// A short file ends as a CorruptIndexException naming the index instead of a bare
				// EndOfStreamException.
				throw new CorruptIndexException("Document metadata is truncated.", m_parameters.IndexInfo.BaseName, e);
			}
		}

		#endregion

		const Int32 c_nVersion = 1;
		/// <summary>
		/// Shared by every manager as the result for missing section types.
		/// </summary>
		static readonly List<DocumentSection> s_emptySections = new List<DocumentSection>();

		readonly IndexParameters m_parameters;
		readonly IndexCapabilities m_capabilities;
		readonly List<DocumentMetadata> m_listDocuments;
		readonly Dictionary<String, Int32> m_dictDocumentIds;
		readonly Dictionary<String, Int32> m_dictSectionTypes;
		readonly List<SectionTypeMetadata> m_listSectionTypes;
		/// <summary>
		/// Each pair is (internal document id, posting offset), waiting for FinishDocuments to
		/// count it into sections.
		/// </summary>
		readonly List<KeyValuePair<Int32, Int32>> m_listPendingPostings = new List<KeyValuePair<Int32, Int32>>();
		Boolean m_bHasMinimumDocumentOffsetValues;
	}
}
