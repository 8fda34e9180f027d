using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.SearchEngine
{
	/// <summary>
	/// Merging indexes into the one being written, and checking indexes before they are merged.
	/// </summary>
	public sealed partial class Indexer
	{
		/// <summary>
		/// Writes the documents of both indexes into this one: from the big index those whose ids
		/// are not in the set, from the small index those that are (all of them when there is no
		/// set). Terms are looked up again, so the two indexes need not share a lexicon. Stops,
		/// canceling this index, when the work is canceled or fnShouldStop says so.
		/// </summary>
		public void MergeIndexes(IndexInfo infoBig, IndexInfo infoSmall, IWorkState state, IIndexerProgress progress, ICollection<string> setSmallDocumentIds, Func<bool> fnShouldStop)
		{
			VerifyWriting();
			if (progress != null)
				progress.SetOtherMergeProgress(0);

			bool bCompleted = MergeIndex(infoBig, id => setSmallDocumentIds == null || !setSmallDocumentIds.Contains(id), state, fnShouldStop) &&
				MergeIndex(infoSmall, id => setSmallDocumentIds == null || setSmallDocumentIds.Contains(id), state, fnShouldStop);

			if (!bCompleted)
			{
				Cancel();
				return;
			}
			if (progress != null)
				progress.SetOtherMergeProgress(1.0);
			WritePostings(state);
		}

		/// <summary>
		/// Starts this index from a copy of the source's lexicon, so its new terms continue the
		/// source's term ids and the two can be searched and merged as main and supplement.
		/// </summary>
		public void ReplaceLexicon(IndexInfo infoSource, IWorkState state)
		{
			VerifyWriting();
			m_lexicon.Cancel();
			DisposableUtility.Dispose(ref m_lexicon);

			using (Stream streamSource = infoSource.OpenStream(IndexComponent.Lexicon, IndexMode.ReadOnly))
			using (Stream streamTarget = m_info.OpenStream(IndexComponent.Lexicon, IndexMode.Create))
				streamSource.CopyTo(streamTarget);

			m_lexicon = new Lexicon(IndexParameters.OpenForMerge(m_info, m_parameters.IndexCapabilities));
		}

		/// <summary>
		/// Takes over the source's field codes, so fields keep their codes in the supplement.
		/// </summary>
		public void PrepareForCompatibleSupplement(IndexInfo infoSource, IWorkState state)
		{
			VerifyWriting();
			using (FieldManager fieldManager = new FieldManager(IndexParameters.OpenReadOnly(infoSource)))
				m_fieldManager.PrepareForCompatibleSupplement(fieldManager);
		}

		/// <summary>
		/// True when an index that exists cannot be read through: its metadata, lexicon, fields or
		/// any term's postings are damaged. The supplemental index must also agree with the main
		/// index's lexicon.
		/// </summary>
		public static bool IsIndexCorrupt(IndexInfo infoMain, FileSystemIndexInfo infoSupplemental, IWorkState state)
		{
			// A missing main index counts too (LibraryIndex re-indexes when the index "is corrupt or missing").
			if (!infoMain.Exists)
				return true;
			try
			{
				if (infoMain.Exists)
				{
					using (IIndexReader reader = IndexReader.Create(infoMain))
					{
						ReadAllPostings(infoMain, reader, state);
						if (infoSupplemental != null && infoSupplemental.Exists && reader.Lexicon.IsInconsistentWith(infoSupplemental, state))
							return true;
					}
				}
				if (infoSupplemental != null && infoSupplemental.Exists)
				{
					using (IIndexReader reader = IndexReader.Create(infoSupplemental))
						ReadAllPostings(infoSupplemental, reader, state);
				}
				return false;
			}
			catch (Exception e) when (e is CorruptIndexException || e is IOException || e is DbException || e is InvalidOperationException || e is ArgumentException)
			{
				return true;
			}
		}

		/// <summary>
		/// True when the index's lexicon is of a version that cannot be merged.
		/// </summary>
		public static bool IsIndexTooObsoleteToMerge(IndexInfo info)
		{
			// An index not built yet has nothing to merge (a library's first indexing asks this of its missing index).
			if (!info.Exists)
				return false;
			using (Lexicon lexicon = new Lexicon(IndexParameters.OpenReadOnly(info)))
				return lexicon.IsTooObsoleteToMerge;
		}

		static void ReadAllPostings(IndexInfo info, IIndexReader reader, IWorkState state)
		{
			long nPostingsLength;
			using (Stream stream = info.OpenStream(IndexComponent.PostingsFile, IndexMode.ReadOnly))
				nPostingsLength = stream.Length;

			foreach (LexiconTermInfo term in reader.Lexicon.GetAllTermInfos(state).ToList())
			{
				// The lexicon's extent of each term's postings must lie inside the postings file.
				if (term.FileOffset + term.PostingsBytes > nPostingsLength)
					throw new CorruptIndexException("Postings of term {0} lie past the end of the postings file.".FormatInvariant(term.TermId));
				using (IPostingReader postings = reader.OpenTermPostings(term.TermId, term.FileOffset))
				{
					while (!state.Canceled && postings.MoveNext())
					{
						if (postings.Current.DocumentId < 1 || postings.Current.DocumentId > reader.DocumentMetadataManager.DocumentCount)
							throw new CorruptIndexException("Posting of term {0} names no document.".FormatInvariant(term.TermId));
					}
				}
			}
		}

		bool MergeIndex(IndexInfo info, Func<string, bool> fnKeepDocument, IWorkState state, Func<bool> fnShouldStop)
		{
			bool bLocked;
			using (info.TryLockRead(out bLocked))
			using (IIndexReader reader = IndexReader.Create(info))
			{
				if (!bLocked)
					throw new InvalidOperationException("The index is locked for writing.");

				var source = (DocumentMetadataManager) reader.DocumentMetadataManager;
				var mapDocumentIds = new Dictionary<int, int>();
				for (int nDocumentId = 1; nDocumentId <= source.DocumentCount; nDocumentId++)
				{
					if (fnKeepDocument(source.GetExternalDocumentId(nDocumentId)))
						mapDocumentIds.Add(nDocumentId, m_documentManager.CopyDocument(source, nDocumentId));
				}

				var dictDocumentFields = mapDocumentIds.Values.ToDictionary(n => n, n => new HashSet<int>());
				foreach (LexiconTermInfo term in reader.Lexicon.GetAllTermInfos(state).ToList())
				{
					if (state.Canceled || (fnShouldStop != null && fnShouldStop()))
						return false;

					DataTypeReference reference = term.SubTerms == null ? reader.Lexicon.GetDataTypeReference(term.TermId) : null;
					if (term.SubTerms == null && reference == null)
						continue;

					using (IPostingReader postings = reader.OpenTermPostings(term.TermId, term.FileOffset))
					{
						while (postings.MoveNext())
						{
							Posting posting = postings.Current;
							int nDocumentId;
							if (!mapDocumentIds.TryGetValue(posting.DocumentId, out nDocumentId))
								continue;

							BucketTermId termId = reference != null ? m_lexicon.GetOrAddTermId(reference) :
								m_lexicon.GetOrAddTermId(term.SubTerms[posting.SubTermId].Text, term.SubTerms[posting.SubTermId].InternalLanguage);
							AddPosting(nDocumentId, termId, posting.Offset, posting.Length, posting.WordOffset, posting.WordLength, reader.FieldManager.GetFieldsForCode(posting.Field),
								posting.SubOffset, posting.SubLength, posting.SubWordOffset, posting.SubWordLength, dictDocumentFields[nDocumentId]);
						}
					}
				}

				foreach (var pair in dictDocumentFields.Where(p => p.Value.Count != 0))
					m_fieldManager.AddDocumentFieldCode(pair.Key, pair.Value.ToList());
				return true;
			}
		}
	}
}
