using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Documents.Searching;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Documents
{
	/// <summary>
	/// The searches over the user's documents: by reference through the stored references of each document
	/// (DocumentReference), by text through a search index of the documents' words (each kind's IndexCore), built in
	/// the document folder when first searched and again after any document changed.
	/// </summary>
	public sealed partial class DocumentManager
	{
		/// <summary>
		/// The documents of the kind (not deleted) with a stored reference that intersects the reference (of the same data
		/// type), most recently modified first.
		/// </summary>
		public ReadOnlyCollection<DocumentInfo> GetDocuments(DocumentKind kind, DataTypeReference reference)
		{
			if (kind == null)
				throw new ArgumentNullException(nameof(kind));

			return GetDocumentsWithReference(kind, reference);
		}

		/// <summary>
		/// The ids of the documents (not deleted, of any kind) with a stored reference that intersects the reference,
		/// most recently modified first: the page (1-based) of the size asked for, with the count of all documents found.
		/// </summary>
		public TupleStruct<DocumentsByRelevanceResults, int> SearchForDocumentsWithReference(DataTypeReference reference, int nPage, int nPageSize, IWorkState state)
		{
			if (nPage < 1)
				throw new ArgumentOutOfRangeException(nameof(nPage));
			if (nPageSize < 1)
				throw new ArgumentOutOfRangeException(nameof(nPageSize));

			var documentIds = GetDocumentsWithReference(null, reference).UntilCanceled(state).Select(info => info.DocumentId).ToList();
			long nStart = (long) (nPage - 1) * nPageSize;
			var page = documentIds.Skip((int) Math.Min(nStart, int.MaxValue)).Take(nPageSize).ToReadOnlyCollection();
			return new TupleStruct<DocumentsByRelevanceResults, int>(new DocumentsByRelevanceResults((int) Math.Min(nStart, int.MaxValue), page), documentIds.Count);
		}

		/// <summary>
		/// A searcher over the index of the documents' words (the caller disposes it). The index is built, from every
		/// document that is not deleted, the first time and after a document was created, modified or deleted.
		/// </summary>
		public Searcher CreateSearcher()
		{
			VerifyNotDisposed();

			lock (m_searchIndexLock)
			{
				if (!m_bSearchIndexWatched)
				{
					DocumentChanged += (sender, e) => m_bSearchIndexCurrent = false;
					m_bSearchIndexWatched = true;
				}

				var info = new FileSystemIndexInfo(DocumentManagerFolder, c_strSearchIndexName);
				if (!m_bSearchIndexCurrent || !info.IsValid())
				{
					info.Dispose();
					// A change while the index is built marks it out of date again.
					m_bSearchIndexCurrent = true;
					BuildSearchIndex(WorkState.None);
					info = new FileSystemIndexInfo(DocumentManagerFolder, c_strSearchIndexName);
				}

				return new Searcher(info, CacheOptions.Normal);
			}
		}

		ReadOnlyCollection<DocumentInfo> GetDocumentsWithReference(DocumentKind kind, DataTypeReference reference)
		{
			if (reference == null)
				throw new ArgumentNullException(nameof(reference));

			VerifyNotDisposed();

			using (var conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			{
				return conn.ExecuteReader(@"
					select DocumentInfo.Name
					from DocumentInfo
					inner join DocumentKind on DocumentKind.Id = DocumentInfo.KindId
					where DocumentInfo.IsDeleted = 0 and (@DocumentKind is null or DocumentKind.Name = @DocumentKind)
						and DocumentInfo.Id in (select DocumentInfoId from DocumentReference
							where DataType = @DataType and StartSortKey < @PastEndSortKey and PastEndSortKey > @StartSortKey)
					order by DocumentInfo.LastModified desc;
					",
					"DocumentKind", kind?.Name,
					"DataType", reference.DataType.Name,
					"StartSortKey", reference.GetStartSortKey(),
					"PastEndSortKey", reference.GetPastEndSortKey()
				).DisposeAfter(r => r.ReadToEnd(reader => reader.GetString(0)))
					.Select(x => GetDocumentInfo(conn, x)).WhereNotNull().ToReadOnlyCollection();
			}
		}

		void BuildSearchIndex(IWorkState state)
		{
			string strTemporaryName = Path.GetRandomFileName();
			using (var info = new FileSystemIndexInfo(DocumentManagerFolder, strTemporaryName))
			using (var indexer = new Indexer(info))
			{
				foreach (DocumentInfo documentInfo in GetDocuments().UntilCanceled(state))
				{
					using (Document document = documentInfo.Open(state))
						document?.Index(indexer, state);
				}

				indexer.WritePostings(state);
			}

			FileSystemIndexInfoUtility.ReplaceIndex(state, null, Log, DocumentManagerFolder, strTemporaryName, DocumentManagerFolder, c_strSearchIndexName);
		}

		const string c_strSearchIndexName = "DocumentIndex";
		readonly object m_searchIndexLock = new object();
		bool m_bSearchIndexWatched;
		volatile bool m_bSearchIndexCurrent;
	}
}
