/*
 * Loads the document metadata stream of a read-only index into memory once, in the constructor,
 * and then answers every query from those arrays, treating each document as a single open section
 * of type 0 that starts at offset 0. The constructor checks the format version; version 0 reads
 * nothing further, so the counts stay zero and the arrays stay null. For version 1 it reads the
 * posting totals and then, for each document, its external id, its offsets and a bit-packed
 * section record. Of that record only the first section's length is kept, as the posting count
 * that CreateOpenSection reports.
 */
namespace Sytato.SearchEngine
{
	using System;
	using System.IO;
	using Sytato.Utility;

	/// <summary>
	/// Stores one section per document.
	/// </summary>
	class CachedSingleSectionDocumentMetadataManager : IDocumentMetadataManager, ISimpleDocumentMetadataManager
	{
		public CachedSingleSectionDocumentMetadataManager(IndexParameters parameters)
		{
			// The whole stream is read once and cached, so the constructor requires an index
			// opened in ReadOnly mode.
			Verify.IsTrue(parameters.IndexMode == IndexMode.ReadOnly);
			var metadata = IndexMetadata.Read(parameters.IndexInfo);
			m_idCached = metadata.Id;
			var capabilities = parameters.IndexCapabilities;

			using (var stream = parameters.OpenStream(IndexComponent.DocumentMetadataManager))
			using (var reader = new BinaryReader(stream))
			{
				Int32 nManagerVersion = reader.ReadInt32();
				Verify.IsTrue(nManagerVersion == 0 || nManagerVersion == 1);

				if (nManagerVersion == 1)
				{
					// Read section types.
					String strSectionType = reader.ReadString();
					Verify.IsTrue(strSectionType.Length == 0);

					m_nSectionsWithPostings = reader.ReadInt32();
					if (!capabilities.Has64BitSectionTotalPostingCounts)
					{
						m_nAveragePostingCount = reader.ReadInt32();
						// Older formats store only the 32-bit average, so the total is rebuilt as
						// average × sections. It is widened to Int64 before multiplying: 50,000 ×
						// 100,000 = 5,000,000,000 would overflow Int32.
						m_nTotalPostingCount = (Int64) m_nAveragePostingCount * m_nSectionsWithPostings;
					}
					else
					{
						Int64 totalPostings = reader.ReadInt64();
						m_nTotalPostingCount = totalPostings;
						// Zero sections gives an average of 0 rather than dividing by zero; the
						// checked cast throws if the average exceeds the Int32 range.
						m_nAveragePostingCount = m_nSectionsWithPostings == 0 ? 0 : checked((Int32)(totalPostings / m_nSectionsWithPostings));
					}

					// Read documents.
					m_nDocumentCount = reader.ReadInt32();

					// Skips one 4-byte entry per document without reading it.
					stream.Position = checked(stream.Position + m_nDocumentCount * 4);
					// Sized count + 1 so that internal ids 1..N index the arrays directly; slot 0
					// stays unused.
					m_astrDocumentId = new String[checked(m_nDocumentCount + 1)];
					m_anPostings = new Int32[checked(m_nDocumentCount + 1)];
					// Two entries per document: document i has its minimum offset at 2i and its
					// maximum offset at 2i + 1.
					m_anMinimumMaximumOffset = new Int32[checked(2 * (m_nDocumentCount + 1))];

					for (Int32 i = 1; i <= m_nDocumentCount; i = checked(i + 1))
					{
						m_astrDocumentId[i] = reader.ReadString();
						// Formats without this capability store no minimum, so that slot keeps its
						// default of 0.
						if (capabilities.HasMinimumDocumentOffsetValues)
							m_anMinimumMaximumOffset[i * 2] = reader.ReadInt32();
						m_anMinimumMaximumOffset[i * 2 + 1] = reader.ReadInt32();

						// Ownership.None keeps the underlying stream open when the bit reader is
						// disposed, so the next document can be read from it.
						using (BitReader bitReader = new BitReader(stream, Ownership.None))
						{
							// Verify that there is just 1 section type and that is it.
							Int32 nSectionTypeCountMinus = bitReader.ReadInt32(1);
							// When empty metadata is supported, the stored field is the count
							// itself; otherwise it is the count minus one, so 1 is added back.
							// Exactly one section type is accepted.
							Int32 nSectionTypeCount = checked(nSectionTypeCountMinus + (capabilities.SupportsEmptyDocumentMetadata ? 0 : 1));
							Verify.IsTrue(nSectionTypeCount == 1);
							Int32 nExtraBits = bitReader.ReadInt32(1);
							Verify.IsTrue(nExtraBits == 0);

							Int32 nSectionCount = bitReader.ReadInt32(31);
							Verify.IsTrue(nSectionCount == 1);
							Int32 nSectionMultiplierMinus1 = BitUtility.ReadGamma(bitReader);
							// The Golomb parameter is the maximum offset divided by the decoded
							// gamma value, floored at 1; for example, a maximum of 999 with a
							// value of 10 gives 99.
							Int32 nSectionMultiplier = Math.Max(1, m_anMinimumMaximumOffset[i * 2 + 1] / nSectionMultiplierMinus1);

							Int32 nFirstSectionIndex = bitReader.ReadInt32(31);
							// The decoded start of the single section, minus one, must be 0.
							Verify.IsTrue(BitUtility.ReadSkewedGolomb(bitReader, nSectionMultiplier) - 1 == 0);

							Verify.IsTrue(bitReader.ReadBit() == 1);
							Int32 nFirstSectionLength = BitUtility.ReadSkewedGolomb(bitReader, nFirstSectionIndex) - 1;

							// The decoded length of the single section becomes this document's
							// cached posting count.
							m_anPostings[i] = nFirstSectionLength;
						}
					}
				}
			}
		}

		public Guid CachedIndexId
		{
			get { return m_idCached; }
		}

		public Int32 DocumentCount
		{
			get { return m_nDocumentCount; }
		}

		/// <summary>
		/// Each document has exactly one section, so only index 0 is valid.
		/// </summary>
		public DocumentSection GetDocumentSection(Int32 nDocumentId, Int32 nSectionType, Int32 nDocumentSectionIndex)
		{
			if (nDocumentSectionIndex == 0)
				return this.CreateOpenSection(nDocumentId);
			else
				throw new ArgumentOutOfRangeException("nDocumentSectionIndex");
		}

		public Int32 GetDocumentSectionCount(Int32 nDocumentId, Int32 nSectionType)
		{
			return 1;
		}

		public Boolean TryGetDocumentSectionCount(Int32 nDocumentId, Int32 nSectionType, out Int32 nCount)
		{
			throw new NotSupportedException();
		}

		public Boolean TryGetDocumentSectionForOffset(Int32 nDocumentId, Int32 nSectionType, Int32 nOffset, out DocumentSection section, out Int32 nSectionLength)
		{
			// The offset is ignored because the single section covers 0..maximum offset; a maximum
			// of 99 gives a length of 100.
			nSectionLength = m_anMinimumMaximumOffset[2 * nDocumentId + 1] + 1;
			section = this.CreateOpenSection(nDocumentId);
			return true;
		}

		public String GetExternalDocumentId(Int32 nDocumentId)
		{
			return m_astrDocumentId[nDocumentId];
		}

		public Int32 GetInternalDocumentId(String strDocumentId)
		{
			// Linear search over all ids; returns -1 when the id is not found.
			return Array.IndexOf(m_astrDocumentId, strDocumentId);
		}

		public Int32 GetInternalSectionType(String strSectionType)
		{
			return 0;
		}

		public void GetMinimumMaximumDocumentOffset(Int32 nDocumentId, out Int32 nMinimumOffset, out Int32 nMaximumOffset)
		{
			nMinimumOffset = m_anMinimumMaximumOffset[2 * nDocumentId];
			nMaximumOffset = m_anMinimumMaximumOffset[2 * nDocumentId + 1];
		}

		public Int32 GetSectionCount(Int32 nSectionType)
		{
			return m_nSectionsWithPostings;
		}

		public Int32 GetSectionTypeAveragePostingCount(Int32 nSectionType)
		{
			return m_nAveragePostingCount;
		}

		public Int64 GetSectionTypeTotalPostingCount(Int32 nSectionType)
		{
			return m_nTotalPostingCount;
		}

		public Boolean IsSectionTypeValid(Int32 nSectionType)
		{
			return nSectionType == 0;
		}

		/// <summary>
		/// Nothing is evicted, because all data stays in memory for the object's lifetime.
		/// </summary>
		public void EvictDocumentFromCache(int nDocumentId)
		{
		}

		private DocumentSection CreateOpenSection(Int32 nDocumentId)
		{
			return new DocumentSection(0, DocumentSectionState.Open, m_anPostings[nDocumentId]);
		}

		readonly Guid m_idCached;
		readonly Int32 m_nSectionsWithPostings;
		readonly Int32 m_nAveragePostingCount;
		readonly Int64 m_nTotalPostingCount;
		readonly Int32 m_nDocumentCount;
		readonly String[] m_astrDocumentId;
		readonly Int32[] m_anMinimumMaximumOffset;
		readonly Int32[] m_anPostings;
	}
}
