/*
 * Copies the results of another search result reader into a temporary stream and then replays them
 * in the same order. Load must run first: it writes each result as document id, section offset and
 * hit count, then ten values per hit, switches the stream to read mode and creates the reader that
 * the move methods use. MoveToResult only moves forward, through MoveToNextResult.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using Sytato.Utility;
using Sytato.Utility.Threading;


namespace Sytato.SearchEngine
{
	/// <summary>
	/// Holds the results of another reader in a temporary stream, so the files behind that reader
	/// can be closed; it then reads them back in order.
	/// </summary>
	internal sealed class TemporaryFileSearchResultReader : SearchResultReader
	{
		public TemporaryFileSearchResultReader(FieldManager fieldManager)
		{
			m_fieldManager = fieldManager;
			m_stream = new TemporaryStream();
		}

		/// <summary>
		/// Writes every result of the reader; false when the work was canceled.
		/// </summary>
		public bool Load(IWorkState workState, SearchResultReader reader)
		{
			// The writer leaves the stream open, so disposing it does not close the stream that is
			// read back afterwards.
			using (BinaryWriter writer = new BinaryWriter(m_stream, System.Text.Encoding.UTF8, true))
			{
				while (reader.MoveToNextResult(workState))
				{
					writer.Write(reader.Position.DocumentId);
					writer.Write(reader.Position.SectionOffset);
					ReadOnlyCollection<SearchResultHit> hits = reader.GetHits();
					writer.Write(hits.Count);
					foreach (SearchResultHit hit in hits)
					{
						writer.Write(hit.TermId);
						writer.Write(hit.Offset);
						writer.Write(hit.Length);
						writer.Write(hit.WordOffset);
						writer.Write(hit.WordLength);
						writer.Write(hit.SubOffset);
						writer.Write(hit.SubLength);
						writer.Write(hit.SubWordOffset);
						writer.Write(hit.SubWordLength);
						writer.Write(hit.Weight);
					}
				}
				// Taken after the loop, once the source reader has no more results.
				m_nDefaultDocumentSectionCount = reader.GetDefaultDocumentSectionCount();
			}
			// A canceled load returns before the mode change, leaving the stream in write mode and
			// m_reader null.
			if (workState.Canceled)
				return false;

			m_stream.ChangeMode(TemporaryStream.Mode.Read);
			m_reader = new BinaryReader(m_stream, System.Text.Encoding.UTF8, true);
			return true;
		}

		public override bool MoveToNextResult(IWorkState workState)
		{
			// No result count is stored, so reaching the end of the stream is what ends the
			// results.
			if (m_stream.Position >= m_stream.Length)
				return false;

			// Reads must match the write order in Load exactly: two Int32 values, the hit count,
			// then nine Int32 values and one Single for each hit.
			m_position = new SearchResultPosition(m_reader.ReadInt32(), m_reader.ReadInt32());
			int nHitCount = m_reader.ReadInt32();
			List<SearchResultHit> listHits = new List<SearchResultHit>(nHitCount);
			for (int i = 0; i < nHitCount; i++)
			{
				listHits.Add(new SearchResultHit(m_reader.ReadInt32(), m_reader.ReadInt32(), m_reader.ReadInt32(), m_reader.ReadInt32(), m_reader.ReadInt32(),
					m_reader.ReadInt32(), m_reader.ReadInt32(), m_reader.ReadInt32(), m_reader.ReadInt32(), m_reader.ReadSingle()));
			}
			m_hits = listHits.AsReadOnly();
			return true;
		}

		public override bool MoveToResult(SearchResultPosition posDesired, IWorkState workState)
		{
			// The current result is kept when it already reaches the target; m_hits is null only
			// before the first move, while m_position still holds its default.
			if (m_hits != null && m_position >= posDesired)
				return true;
			while (MoveToNextResult(workState))
			{
				if (m_position >= posDesired)
					return true;
			}
			return false;
		}

		public override SearchResultPosition Position
		{
			get { return m_position; }
		}

		public override ReadOnlyCollection<SearchResultHit> GetHits()
		{
			return m_hits;
		}

		public override int GetDefaultDocumentSectionCount()
		{
			return m_nDefaultDocumentSectionCount;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				DisposableUtility.Dispose(ref m_reader);
				DisposableUtility.Dispose(ref m_stream);
			}
			base.Dispose(disposing);
		}

		readonly FieldManager m_fieldManager;
		TemporaryStream m_stream;
		BinaryReader m_reader;
		SearchResultPosition m_position;
		ReadOnlyCollection<SearchResultHit> m_hits;
		int m_nDefaultDocumentSectionCount;
	}
}
