/*
 * Builds one new index while holding its write lock from construction until Dispose. The
 * constructor writes fresh metadata and creates the lexicon, field manager and document manager.
 * Each BeginDocument hands out a DocumentIndexer that feeds terms and sections into these shared
 * objects under m_lock and records the document's field codes when disposed. WritePostings then
 * finalizes documents and field codes, sorts the collected postings and streams them through a
 * skip-list writer whose per-term callback stores each term's file position in the lexicon. After
 * Cancel, Dispose deletes the index.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.SearchEngine
{
	/// <summary>
	/// Writes a new index: documents are fed through <see cref="BeginDocument"/>, then
	/// <see cref="WritePostings"/> writes the lexicon, fields, document metadata and the skip-list
	/// postings; disposing without WritePostings leaves no valid index. The index is held with a
	/// write lock until the indexer is disposed.
	/// </summary>
	public sealed partial class Indexer : IIndexer, IDisposable
	{
		public Indexer(IndexInfo info)
			: this(info, null)
		{
		}

		public Indexer(IndexInfo info, IIndexerProgress progress)
		{
			if (info == null)
				throw new ArgumentNullException("info");

			bool bLocked;
			// Passing true for bForceCreate lets the lock be taken even when the index does not
			// exist yet; any other holder makes the constructor throw.
			m_scopeLock = info.TryLockWrite(out bLocked, true);
			if (!bLocked)
				throw new InvalidOperationException("The index is in use.");

			m_info = info;
			m_progress = progress ?? new NullIndexerProgress();
			m_parameters = IndexParameters.CreateNew(info, IndexFileFormat.Latest);
			// Metadata is written first, with a new id, so every Indexer gives the index a new
			// identity even before any document is fed.
			IndexMetadata.WriteNew(m_parameters);
			m_lexicon = new Lexicon(m_parameters);
			m_fieldManager = new WritableFieldManager(m_parameters);
			m_documentManager = new DocumentMetadataManager(m_parameters);
		}

		public IDocumentIndexer BeginDocument(string strDocumentId)
		{
			VerifyWriting();
			lock (m_lock)
				return new DocumentIndexer(this, m_documentManager.AddDocument(strDocumentId));
		}

		/// <summary>
		/// Writes every component of the index from the documents fed so far.
		/// </summary>
		public void WritePostings(IWorkState state)
		{
			VerifyWriting();
			m_bWritten = true;

			// Field codes are made final before the document metadata is written and before the
			// posting writer, which receives the field manager, runs.
			m_documentManager.FinishDocuments();
			m_fieldManager.ComputeFinalFieldCodes();
			m_documentManager.Write();

			m_listPostings.Sort();
			using (Stream stream = m_parameters.OpenStream(IndexComponent.PostingsFile))
			using (SkipListPostingWriter writer = new SkipListPostingWriter(stream, OnFilePositionSet, m_documentManager, m_fieldManager))
			{
				for (int i = 0; i < m_listPostings.Count; i++)
				{
					// On cancel the writer is canceled and the index marked canceled, so Dispose
					// deletes it; progress is not set to 1.0 on this path.
					if (state.Canceled)
					{
						writer.Cancel();
						Cancel();
						return;
					}
					writer.Write(m_listPostings[i]);
					// Progress is reported every 65536 postings, starting at i = 0; for 200000
					// postings it reports 0, 0.328, 0.655 and 0.983, then 1.0 after the loop.
					if (i % 65536 == 0)
						m_progress.SetPostingsIndexingProgress((double) i / m_listPostings.Count);
				}
				// An index of no postings (an empty library) has no last term to close.
				if (m_listPostings.Count != 0)
					writer.FinishWriting();
			}
			m_progress.SetPostingsIndexingProgress(1.0);
			// Clearing drops the postings held in memory once they are on disk.
			m_listPostings.Clear();
		}

		/// <summary>
		/// Abandons the index: nothing more is written and the lexicon's changes are rolled back.
		/// </summary>
		public void Cancel()
		{
			m_bWritten = true;
			m_bCanceled = true;
			if (m_lexicon != null)
				m_lexicon.Cancel();
		}

		public void Dispose()
		{
			// The scope lock is released before m_info.Delete runs, because Delete needs the write
			// lock itself and returns false while anyone holds it.
			DisposableUtility.Dispose(ref m_lexicon);
			DisposableUtility.Dispose(ref m_fieldManager);
			DisposableUtility.Dispose(ref m_documentManager);
			DisposableUtility.Dispose(ref m_scopeLock);
			if (m_bCanceled)
				m_info.Delete();
		}

		/// <summary>
		/// Raised by the posting writer for each term it finishes; the lexicon keeps the term's
		/// postings extent, default document sections and sub-term frequency.
		/// </summary>
		void OnFilePositionSet(object sender, FilePositionSetEventArgs e)
		{
			m_lexicon.SetFinalTermData(e.TermId, e.FilePosition, e.FileByteCount, e.DefaultDocumentSections, e.SubTermFrequency);
		}

		/// <summary>
		/// Cancel sets m_bWritten too, so after WritePostings or Cancel every method that feeds
		/// data throws.
		/// </summary>
		void VerifyWriting()
		{
			if (m_bWritten || m_lexicon == null)
				throw new InvalidOperationException("The index has already been written or canceled.");
		}

		/// <summary>
		/// Shared by DocumentIndexer and the merge code: the field string becomes a code whose
		/// frequency is counted, the code joins the document's field set, and the posting stores
		/// the term as its bucket id and offset within the bucket.
		/// </summary>
		void AddPosting(int nDocumentId, BucketTermId termId, int nOffset, int nLength, int nWordOffset, int nWordLength, string strFields, int nSubOffset, int nSubLength, int nSubWordOffset, int nSubWordLength, HashSet<int> setDocumentFields)
		{
			int nField = m_fieldManager.GetOrAddFieldCode(strFields);
			m_fieldManager.IncrementFieldFrequency(nField, 1);
			setDocumentFields.Add(nField);
			m_documentManager.AddPosting(nDocumentId, nOffset);
			m_listPostings.Add(new Posting(termId.BucketId, nDocumentId, nOffset, nLength, nWordOffset, nWordLength, nSubOffset, nSubLength, nSubWordOffset, nSubWordLength, termId.TermOffset, nField));
		}

		/// <summary>
		/// Feeds one document's postings and sections to its indexer.
		/// </summary>
		sealed class DocumentIndexer : IDocumentIndexer
		{
			public DocumentIndexer(Indexer indexer, int nDocumentId)
			{
				m_indexer = indexer;
				m_nDocumentId = nDocumentId;
			}

			/// <summary>
			/// The empty section type marks the default section; named sections use their own type
			/// string.
			/// </summary>
			public void AddDefaultSectionStart(int nOffset)
			{
				lock (m_indexer.m_lock)
					m_indexer.m_documentManager.AddSectionStart(m_nDocumentId, "", nOffset);
			}

			public void AddNamedSectionStart(string strSectionType, int nOffset)
			{
				lock (m_indexer.m_lock)
					m_indexer.m_documentManager.AddSectionStart(m_nDocumentId, strSectionType, nOffset);
			}

			public void AddDefaultSectionEnd(int nOffset)
			{
				lock (m_indexer.m_lock)
					m_indexer.m_documentManager.AddSectionEnd(m_nDocumentId, "", nOffset);
			}

			public void AddNamedSectionEnd(string strSectionType, int nOffset)
			{
				lock (m_indexer.m_lock)
					m_indexer.m_documentManager.AddSectionEnd(m_nDocumentId, strSectionType, nOffset);
			}

			public void AddPosting(string strText, LanguageName language, int nOffset, int nLength, int nWordOffset, int nWordLength, string strFields, int nSubOffset, int nSubLength, int nSubWordOffset, int nSubWordLength)
			{
				lock (m_indexer.m_lock)
				{
					// The language is keyed in the lexicon by its string form, so the same text in
					// two languages gets two term ids.
					BucketTermId termId = m_indexer.m_lexicon.GetOrAddTermId(strText, language.ToString());
					m_indexer.AddPosting(m_nDocumentId, termId, nOffset, nLength, nWordOffset, nWordLength, strFields, nSubOffset, nSubLength, nSubWordOffset, nSubWordLength, m_setFields);
				}
			}

			public void AddPosting(DataTypeReference objReference, int nOffset, int nLength, int nWordOffset, int nWordLength, string strFields, int nSubOffset, int nSubLength, int nSubWordOffset, int nSubWordLength)
			{
				lock (m_indexer.m_lock)
				{
					BucketTermId termId = m_indexer.m_lexicon.GetOrAddTermId(objReference);
					m_indexer.AddPosting(m_nDocumentId, termId, nOffset, nLength, nWordOffset, nWordLength, strFields, nSubOffset, nSubLength, nSubWordOffset, nSubWordLength, m_setFields);
				}
			}

			public void AddMedia(DocumentMediaKind kind, int nOffset, int nLength, int nWordOffset, int nWordLength, string strFields, int nSubOffset, int nSubLength, int nSubWordOffset, int nSubWordLength)
			{
				// The same token per kind as QueryTerm.CreateMediaTermForFields: any kind but audio and video is an image.
				string strPlaceholder = kind == DocumentMediaKind.Video ? SearchEngineImpl.VideoPlaceholder :
					kind == DocumentMediaKind.Audio ? SearchEngineImpl.AudioPlaceholder : SearchEngineImpl.ImagePlaceholder;
				lock (m_indexer.m_lock)
				{
					BucketTermId termId = m_indexer.m_lexicon.GetOrAddTermId(strPlaceholder, SearchEngineImpl.ImageLanguage.ToString());
					m_indexer.AddPosting(m_nDocumentId, termId, nOffset, nLength, nWordOffset, nWordLength, strFields, nSubOffset, nSubLength, nSubWordOffset, nSubWordLength, m_setFields);
				}
			}

			public void SetProgress(double fProgress)
			{
			}

			/// <summary>
			/// The field codes gathered over all of the document's postings are recorded once here;
			/// a document with no postings records none, and clearing the set makes a second
			/// Dispose do nothing.
			/// </summary>
			public void Dispose()
			{
				if (m_setFields.Count != 0)
					lock (m_indexer.m_lock)
						m_indexer.m_fieldManager.AddDocumentFieldCode(m_nDocumentId, m_setFields.ToList());
				m_setFields.Clear();
			}

			readonly Indexer m_indexer;
			readonly int m_nDocumentId;
			readonly HashSet<int> m_setFields = new HashSet<int>();
		}

		readonly IndexInfo m_info;
		readonly IIndexerProgress m_progress;
		readonly IndexParameters m_parameters;
		readonly List<Posting> m_listPostings = new List<Posting>();
		// Documents are fed from several threads at once (018 LibraryIndex), so the lexicon, fields and
		// postings they share are changed under this lock.
		readonly object m_lock = new object();
		/// <summary>
		/// Holds the write lock taken in the constructor; it is disposed only in Dispose.
		/// </summary>
		Scope m_scopeLock;
		Lexicon m_lexicon;
		WritableFieldManager m_fieldManager;
		DocumentMetadataManager m_documentManager;
		bool m_bWritten;
		bool m_bCanceled;
	}
}
