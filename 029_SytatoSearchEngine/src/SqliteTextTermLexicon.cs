/*
 * Stores and queries a search index's lexicon in a SQLite database: text terms grouped into
 * buckets by a folded key, per-language stem lists, data-type references with sort-key ranges, and
 * where each bucket's postings lie in a file. The constructor sets up or inspects the schema
 * according to the IndexMode, opens one transaction in the writable modes, and prepares reusable
 * parameterized commands that later methods fill in and execute. Text and data-type buckets draw
 * their ids from one caller-owned counter passed by ref, and a term's offset is its position
 * inside the bucket's serialized TermData blob. Writes become permanent when Dispose commits,
 * unless Cancel was called first, in which case Dispose rolls them back. Several read methods pass
 * through WrapSqliteException, which turns database errors into CorruptIndexException.
 */
using System;
using Sytato.Utility;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using Sytato.Utility.Data;
using Sytato.Utility.Logging;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Sytato.Utility.Threading;
using System.Runtime.CompilerServices;
using System.Text;
using Sytato.DataTypes;
using System.Linq;
using Sytato.Globalization;

namespace Sytato.SearchEngine
{
	/// <summary>
	/// Holds one connection and, outside ReadOnly mode, one transaction that every prepared command
	/// is bound to; because calls share the parameter objects below, two calls must not run at the
	/// same time.
	/// </summary>
	sealed class SqliteTextTermLexicon : IDisposable
	{
		//
		// During Merge, if you see these values, some metadata needs to be regenerated
		//
		const int c_nMinimumVersionToMerge = 2;
        /// <summary>
        /// Written into History when a lexicon is created; ReadOnly opens compare the stored value
        /// with c_nMinimumVersionToMerge.
        /// </summary>
        const int c_nCurrentVersion = 2;

		static readonly Logger Log = LogManager.GetLogger("SQLiteLexicon");
		
		/// <summary>
		/// Opened by the constructor and closed only in Dispose; IsInconsistentWith briefly
		/// attaches a second database to it.
		/// </summary>
		IDbConnection m_conn;
		/// <summary>
		/// Null in ReadOnly mode, so every command there is created with no transaction;
		/// IsInconsistentWith commits it early.
		/// </summary>
		IDbTransaction m_trans;
		/// <summary>
		/// Commands are prepared once in the constructor and reused: each call sets the matching
		/// m_param fields, then executes. The commands that write are created only outside ReadOnly
		/// mode.
		/// </summary>
		IDbCommand m_cmdGetBucketTermData;
		IDbCommand m_cmdGetTermDataByBucketId;
		IDbCommand m_cmdRemoveTermByBucketId;
		IDbCommand m_cmdInsert;
		IDbCommand m_cmdGetBucketInfo;
		IDbCommand m_cmdUpdateBucketInfo;
		IDbCommand m_cmdSetTermData;
		IDbCommand m_cmdGetStemData;
		IDbCommand m_cmdSetStemData;
		IDbCommand m_cmdGetDataTypeReferenceBucketId;
		IDbCommand m_cmdInsertDataTypeReference;
		IDbCommand m_cmdGetBucketKeyFromId;
		/// <summary>
		/// Each parameter belongs to the command named in its field name and is used only by
		/// setting Value before that command runs.
		/// </summary>
		IDataParameter m_paramGetBucketKeyFromIdBucketId;
		IDataParameter m_paramGetBucketTermDataBucketKey;
		IDataParameter m_paramGetTermDataByBucketIdBucketId;
		IDataParameter m_paramInsertBucketId;
		IDataParameter m_paramInsertBucketKey;
		IDataParameter m_paramRemoveTermByBucketIdBucketId;
		IDataParameter m_paramUpdateBucketInfoFileOffset;
		IDataParameter m_paramUpdateBucketInfoFileSize;
		IDataParameter m_paramUpdateBucketInfoDefaultSectionCount;
		IDataParameter m_paramUpdateBucketInfoBucketId;
		IDataParameter m_paramSetTermDataTermData;
		IDataParameter m_paramSetTermDataBucketId;
		IDataParameter m_paramGetStemDataLanguage;
		IDataParameter m_paramGetStemDataStem;
		IDataParameter m_paramSetStemDataLanguage;
		IDataParameter m_paramSetStemDataStem;
		IDataParameter m_paramSetStemDataStemData;
		IDataParameter m_paramGetDataTypeReferenceBucketIdDataType;
		IDataParameter m_paramGetDataTypeReferenceBucketIdReference;
		IDataParameter m_paramInsertDataTypeReferenceBucketId;
		IDataParameter m_paramInsertDataTypeReferenceDataType;
		IDataParameter m_paramInsertDataTypeReferenceReference;
		IDataParameter m_paramInsertDataTypeReferenceStartSortKey;
		IDataParameter m_paramInsertDataTypeReferencePastEndSortKey;
		IDataParameter m_paramGetBucketInfoBucketId;
		
		/// <summary>
		/// Set by Cancel; Dispose then rolls back instead of committing.
		/// </summary>
		bool m_bCanceled;

		/// <summary>
		/// True only for a ReadOnly open of a database without an AllBuckets table; posting info
		/// and the maximum offset are then read from FileOffset and DefaultSectionCount columns in
		/// TextTermBuckets and DataTypeReferences.
		/// </summary>
		readonly bool m_bUsesObsoleteSchema;
		/// <summary>
		/// True when the schema is obsolete, when the History table is missing, or when the stored
		/// version is below the minimum; both flags stay false in Create and Merge modes.
		/// </summary>
		readonly bool m_bHasOldVersionNumber;
		/// <summary>
		/// Turns term text into bucket keys; all stored keys and every lookup or GLOB pattern go
		/// through GetBucketKey, so they compare alike.
		/// </summary>
		readonly StringFolder m_stringFolder;
		readonly IndexMode m_mode;

		/// <summary>
		/// Opens the lexicon connection, then creates, inspects or partly rebuilds the schema
		/// depending on the mode. Any other mode throws after the connection is open and before any
		/// command is prepared.
		/// </summary>
		internal SqliteTextTermLexicon(IndexParameters parameters)
		{
			m_mode = parameters.IndexMode;
			m_conn = parameters.OpenConnection(IndexComponent.Lexicon);
			m_stringFolder = StringFolder.Index;

			if (m_mode == IndexMode.Create)
			{
				// A new lexicon starts on the current schema, so neither compatibility flag
				// applies.
				m_bUsesObsoleteSchema = false;
				m_bHasOldVersionNumber = false;

				// create tables, indexes, etc.
				ConnectionUtility.ExecuteNonQuery(m_conn, "create table AllBuckets (BucketId integer primary key on conflict replace, FileOffset integer not null, FileSize int not null, DefaultSectionCount int not null);");
				// AllBuckets replaces a row on a duplicate BucketId, so rewriting a bucket's
				// posting info keeps one row. The unique BucketKey index lets only one bucket hold
				// a given folded key.
				ConnectionUtility.ExecuteNonQuery(m_conn, "create table TextTermBuckets (BucketId integer primary key, BucketKey text not null, TermData blob not null);create unique index TextTermBuckets_BucketKey ON TextTermBuckets(BucketKey);");
				ConnectionUtility.ExecuteNonQuery(m_conn, "create table Stems (Language text not null, Stem text not null, StemData blob not null, primary key(Language, Stem));");
				// The unique (DataType, Reference) index maps each serialized reference to one
				// bucket; the sort-key index that range queries use is added only in Dispose.
				ConnectionUtility.ExecuteNonQuery(m_conn, "create table DataTypeReferences (BucketId integer primary key, DataType text not null, Reference blob not null, StartSortKey blob not null, PastEndSortKey blob not null); create unique index DataTypeReferences_DataTypeReference on DataTypeReferences(DataType, Reference); ");
				ConnectionUtility.ExecuteNonQuery(m_conn, "create table History (Version int not null);");
				// Records the schema version that later ReadOnly opens check.
				ConnectionUtility.ExecuteNonQuery(m_conn, "insert into History (Version) values (@Version);", "Version", c_nCurrentVersion);
			}
			else if (m_mode == IndexMode.ReadOnly)
			{
				//
				// if both of these tables exist, this index is unaffected by the behavior change
				//
				m_bUsesObsoleteSchema = ConnectionUtility.ExecuteScalar<long?>(m_conn,
					"select count(1) from sqlite_master where type = 'table' and name = 'AllBuckets';") != 1;
				// A database without AllBuckets also counts as old-versioned, so the History
				// checks are skipped.
				m_bHasOldVersionNumber = m_bUsesObsoleteSchema;
				if (!m_bHasOldVersionNumber)
				{
					m_bHasOldVersionNumber = ConnectionUtility.ExecuteScalar<long?>(m_conn,
						"select count(1) from sqlite_master where type = 'table' and name = 'History';") != 1;
					if (!m_bHasOldVersionNumber)
					{
						int? nVersion = ConnectionUtility.ExecuteScalar<int?>(m_conn,
							"select Version from History limit 1;");
                        // Example: a stored Version of 1 is below 2 and sets the flag, while 2
                        // does not; an empty History gives null, which leaves the flag false.
                        m_bHasOldVersionNumber = nVersion.HasValue && nVersion < c_nMinimumVersionToMerge;
					}
				}
			}
			else if (m_mode == IndexMode.Merge)
			{
                // Merge drops and recreates AllBuckets, discarding every posting location but
                // keeping terms, stems and references; SetFinalTermData fills it again.
                ConnectionUtility.ExecuteNonQuery(m_conn, "drop table AllBuckets; create table AllBuckets (BucketId integer primary key on conflict replace, FileOffset integer not null, FileSize int not null, DefaultSectionCount int not null);");
			}
			else
			{
				throw new ArgumentOutOfRangeException("mode");
			}

			if (m_mode != IndexMode.ReadOnly)
			{
				// All writes in Create and Merge share this transaction. The CREATE and DROP
				// statements above ran before it began, so a rollback in Dispose does not undo
				// them.
				m_trans = m_conn.BeginTransaction();
			}

			// Read commands are prepared in every mode and bound to m_trans.
			m_cmdGetBucketTermData = ConnectionUtility.CreateCommand(m_conn, m_trans,
				"select BucketId, TermData from TextTermBuckets where BucketKey = @BucketKey;");
			m_paramGetBucketTermDataBucketKey = m_cmdGetBucketTermData.AddNamedParameter("BucketKey", DbType.String);

			m_cmdGetBucketKeyFromId = ConnectionUtility.CreateCommand(m_conn, m_trans,
				"select BucketKey from TextTermBuckets where BucketId = @BucketId;");
			m_paramGetBucketKeyFromIdBucketId = m_cmdGetBucketKeyFromId.AddNamedParameter("BucketId", DbType.Int64);

			m_cmdGetTermDataByBucketId = ConnectionUtility.CreateCommand(m_conn, m_trans,
				"select TermData from TextTermBuckets where BucketId = @BucketId;");
			m_paramGetTermDataByBucketIdBucketId = m_cmdGetTermDataByBucketId.AddNamedParameter("BucketId", DbType.Int64);

			m_cmdGetBucketInfo = ConnectionUtility.CreateCommand(m_conn, m_trans,
				"select FileOffset, FileSize, DefaultSectionCount from AllBuckets where BucketId = @BucketId;");
			m_paramGetBucketInfoBucketId = m_cmdGetBucketInfo.AddNamedParameter("BucketId", DbType.Int64);

			m_cmdGetStemData = ConnectionUtility.CreateCommand(m_conn, m_trans,
				"select StemData from Stems where Language = @Language and Stem = @Stem;");
			m_paramGetStemDataLanguage = m_cmdGetStemData.AddNamedParameter("Language", DbType.String);
			m_paramGetStemDataStem = m_cmdGetStemData.AddNamedParameter("Stem", DbType.String);

			m_cmdGetDataTypeReferenceBucketId = ConnectionUtility.CreateCommand(m_conn, m_trans,
				"select BucketId from DataTypeReferences where DataType = @DataType and Reference = @Reference;");
			m_paramGetDataTypeReferenceBucketIdDataType = m_cmdGetDataTypeReferenceBucketId.AddNamedParameter(
				"DataType", DbType.String);
			m_paramGetDataTypeReferenceBucketIdReference = m_cmdGetDataTypeReferenceBucketId.AddNamedParameter(
				"Reference", DbType.Binary);

			// The write commands and their parameters stay null in ReadOnly mode.
			if (m_mode != IndexMode.ReadOnly)
			{
				// A new bucket row gets TermData 0 as a placeholder; the callers that insert here
				// go on to overwrite it through SetBucketTextTerms.
				m_cmdInsert = ConnectionUtility.CreateCommand(m_conn, m_trans,
					"insert into TextTermBuckets (BucketId, BucketKey, TermData) VALUES(@BucketId, @BucketKey, 0);");
				m_paramInsertBucketId = m_cmdInsert.AddNamedParameter("BucketId", DbType.Int64);
				m_paramInsertBucketKey = m_cmdInsert.AddNamedParameter("BucketKey", DbType.String);

				// Removing a bucket deletes its rows in all three tables, so no table keeps a key,
				// posting info or reference under a freed id.
				m_cmdRemoveTermByBucketId = ConnectionUtility.CreateCommand(m_conn, m_trans,
					@"
					delete from TextTermBuckets where BucketId = @BucketId;
					delete from AllBuckets where BucketId = @BucketId;
					delete from DataTypeReferences where BucketId = @BucketId;");
				m_paramRemoveTermByBucketIdBucketId = m_cmdRemoveTermByBucketId.AddNamedParameter(
					"BucketId", DbType.Int64);

				// Insert-or-replace keyed on BucketId, so calling it again for the same bucket
				// overwrites the earlier location.
				m_cmdUpdateBucketInfo = ConnectionUtility.CreateCommand(m_conn, m_trans,
					"insert or replace into AllBuckets (BucketId, FileOffset, FileSize, DefaultSectionCount) values (@BucketId, @FileOffset, @FileSize, @DefaultSectionCount);");
				m_paramUpdateBucketInfoFileOffset = m_cmdUpdateBucketInfo.AddNamedParameter("FileOffset", DbType.Int64);
				m_paramUpdateBucketInfoFileSize = m_cmdUpdateBucketInfo.AddNamedParameter("FileSize", DbType.Int64);
				m_paramUpdateBucketInfoDefaultSectionCount = m_cmdUpdateBucketInfo.AddNamedParameter("DefaultSectionCount", DbType.Int32);
				m_paramUpdateBucketInfoBucketId = m_cmdUpdateBucketInfo.AddNamedParameter("BucketId", DbType.Int64);

				m_cmdSetTermData = ConnectionUtility.CreateCommand(m_conn, m_trans,
					"update TextTermBuckets set TermData = @TermData where BucketId = @BucketId;");
				m_paramSetTermDataTermData = m_cmdSetTermData.AddNamedParameter("TermData", DbType.Binary);
				m_paramSetTermDataBucketId = m_cmdSetTermData.AddNamedParameter("BucketId", DbType.Int64);

				// Replaces a stem's whole pair list in one write; callers read the list, change it
				// and write it back.
				m_cmdSetStemData = ConnectionUtility.CreateCommand(m_conn, m_trans,
					"insert or replace into Stems (Language, Stem, StemData) values (@Language, @Stem, @StemData);");
				m_paramSetStemDataLanguage = m_cmdSetStemData.AddNamedParameter("Language", DbType.String);
				m_paramSetStemDataStem = m_cmdSetStemData.AddNamedParameter("Stem", DbType.String);
				m_paramSetStemDataStemData = m_cmdSetStemData.AddNamedParameter("StemData", DbType.Binary);

				// A plain insert: a duplicate id or (DataType, Reference) pair fails on the
				// table's constraints, which is why GetTermId looks the reference up first.
				m_cmdInsertDataTypeReference = ConnectionUtility.CreateCommand(m_conn, m_trans,
					"insert into DataTypeReferences (BucketId, DataType, Reference, StartSortKey, PastEndSortKey) values (@BucketId, @DataType, @Reference, @StartSortKey, @PastEndSortKey);");
				m_paramInsertDataTypeReferenceBucketId = m_cmdInsertDataTypeReference.AddNamedParameter(
					"BucketId", DbType.Int64);
				m_paramInsertDataTypeReferenceDataType = m_cmdInsertDataTypeReference.AddNamedParameter(
					"DataType", DbType.String);
				m_paramInsertDataTypeReferenceReference = m_cmdInsertDataTypeReference.AddNamedParameter(
					"Reference", DbType.Binary);
				m_paramInsertDataTypeReferenceStartSortKey = m_cmdInsertDataTypeReference.AddNamedParameter(
					"StartSortKey", DbType.Binary);
				m_paramInsertDataTypeReferencePastEndSortKey = m_cmdInsertDataTypeReference.AddNamedParameter(
					"PastEndSortKey", DbType.Binary);
			}
		}

        /// <summary>
        /// True only after a ReadOnly open of an older lexicon; in Create and Merge modes both
        /// flags are false.
        /// </summary>
        public bool IsTooObsoleteToMerge
        {
            get
            {
                return m_bUsesObsoleteSchema || m_bHasOldVersionNumber;
            }
        }

		/// <summary>
		/// Only records the request; the pending writes are discarded later, when Dispose rolls
		/// back.
		/// </summary>
		public void Cancel()
		{
			m_bCanceled = true;
		}

		/// <summary>
		/// Disposes every prepared command first, then finishes the transaction, then closes the
		/// connection.
		/// </summary>
		public void Dispose()
		{
			m_paramInsertBucketId = m_paramInsertBucketKey = null;
			DisposableUtility.Dispose(ref m_cmdInsert);
			m_paramRemoveTermByBucketIdBucketId = null;
			DisposableUtility.Dispose(ref m_cmdRemoveTermByBucketId);
			m_paramGetBucketTermDataBucketKey = null;
			DisposableUtility.Dispose(ref m_cmdGetBucketTermData);
			m_paramGetBucketKeyFromIdBucketId = null;
			DisposableUtility.Dispose(ref m_cmdGetBucketKeyFromId);
			m_paramGetTermDataByBucketIdBucketId = null;
			DisposableUtility.Dispose(ref m_cmdGetTermDataByBucketId);
			m_paramGetBucketInfoBucketId = null;
			DisposableUtility.Dispose(ref m_cmdGetBucketInfo);
			m_paramUpdateBucketInfoFileOffset = m_paramUpdateBucketInfoFileSize = 
				m_paramUpdateBucketInfoDefaultSectionCount = m_paramUpdateBucketInfoBucketId = null;
			DisposableUtility.Dispose(ref m_cmdUpdateBucketInfo);
			m_paramSetTermDataBucketId = m_paramSetTermDataTermData = null;
			DisposableUtility.Dispose(ref m_cmdSetTermData);
			m_paramGetStemDataLanguage = m_paramGetStemDataStem = null;
			DisposableUtility.Dispose(ref m_cmdGetStemData);
			m_paramSetStemDataLanguage = m_paramSetStemDataStem = m_paramSetStemDataStemData = null;
			DisposableUtility.Dispose(ref m_cmdSetStemData);
			m_paramGetDataTypeReferenceBucketIdDataType = m_paramGetDataTypeReferenceBucketIdReference = null;
			DisposableUtility.Dispose(ref m_cmdGetDataTypeReferenceBucketId);
			m_paramInsertDataTypeReferenceBucketId = m_paramInsertDataTypeReferenceDataType = m_paramInsertDataTypeReferenceReference =
				m_paramInsertDataTypeReferenceStartSortKey = m_paramInsertDataTypeReferencePastEndSortKey = null;
			DisposableUtility.Dispose(ref m_cmdInsertDataTypeReference);

			// m_trans is null in ReadOnly mode, so nothing is committed there.
			if (m_trans != null)
			{
				if (!m_bCanceled)
				{
					if (m_mode == IndexMode.Create)
					{
						// create the all-important index AFTER all our inserts
						using (IDbCommand cmd = ConnectionUtility.CreateCommand(m_conn, m_trans,
							"create index DataTypeReferences_DataTypeStartSortKeyPastEndSortKey on DataTypeReferences(DataType, StartSortKey, PastEndSortKey);"))
						{
							cmd.ExecuteNonQuery();
						}
					}

					// this index is only used until term data is finalized
					ConnectionUtility.ExecuteNonQuery(m_conn, m_trans,
						"create index if not exists DataTypeReferences_DataType on DataTypeReferences(DataType);");

					// Both indexes are created inside the transaction, so a commit keeps them
					// together with the data.
					m_trans.Commit();
				}
				else
				{
					// Rollback undoes every write since the transaction began, including terms,
					// stems and posting info.
					m_trans.Rollback();
				}
				DisposableUtility.Dispose(ref m_trans);
			}

			DisposableUtility.Dispose(ref m_conn);
		}

		/// <summary>
		/// Returns the id of the bucket whose key equals the folded text, together with its terms,
		/// or -1 with a null list when there is none. The list passes through a local because a
		/// lambda cannot capture an out parameter.
		/// </summary>
		public int GetTermsInBucketForText(string strText, out List<TextTerm> listTextTerms)
		{
			List<TextTerm> listTerms = null;
			int nBucketId = WrapSqliteException(() =>
			{
				string bucketKey = GetBucketKey(strText);
				return GetTermsInBucket(bucketKey, out listTerms);
			});
			listTextTerms = listTerms;
			return nBucketId;
		}

		public List<TextTerm> GetTextTermsInBucket(int nBucketId)
		{
			return WrapSqliteException(() =>
			{
				return DoGetTextTermsInBucket(nBucketId);
			});
		}

		/// <summary>
		/// An id with no TextTermBuckets row gives an empty list rather than null; a negative id
		/// throws.
		/// </summary>
		List<TextTerm> DoGetTextTermsInBucket(int nBucketId)
		{
			if (nBucketId < 0) throw new ArgumentOutOfRangeException("nBucketId");

			List<TextTerm> retval = new List<TextTerm>();
			// Cast to long to match the parameter's DbType.Int64.
			m_paramGetTermDataByBucketIdBucketId.Value = (long)nBucketId;
			using (IDataReader dr = m_cmdGetTermDataByBucketId.ExecuteReader())
			{
				if (dr.Read())
				{
					retval = GetTextTerms(dr, 0);
				}
			}
			return retval;
		}

		/// <summary>
		/// Each term's folded key must equal the bucket's key. If the bucket row is missing, the
		/// first term creates it under its own key and the later terms must match that key. An
		/// empty list with no row creates nothing, and the final update then matches no row.
		/// </summary>
		internal void SetTextTermsInBucket(int nBucketId, List<TextTerm> listTextTerms)
		{
			if (nBucketId < 0) throw new ArgumentOutOfRangeException("nBucketId");

			//
			// If this is an actual bucket (but we allow empty buckets to be created
			// with no terms in them), make sure the given terms match
			//
			string strBucketKeyContext = GetBucketKeyFromId(nBucketId);
			foreach (TextTerm term in listTextTerms)
			{
				string strForm = GetBucketKey(term.Text);
				if (strBucketKeyContext == null)
				{
					m_paramInsertBucketId.Value = nBucketId;
					m_paramInsertBucketKey.Value = strBucketKeyContext = strForm;
					m_cmdInsert.ExecuteNonQuery();
				}
				else if (!strBucketKeyContext.Equals(strForm))
				{
					// The throw can follow a row insert made for an earlier term in this loop;
					// that insert stays pending in the transaction.
					throw new ArgumentException("Terms don't belong in the same bucket", "nBucketId");
				}
			}

			//
			// Well, they do now at least
			//
			SetBucketTextTerms(nBucketId, listTextTerms);
		}

		/// <summary>
		/// Wraps the text and language in a TextTerm and defers to the private overload, which
		/// finds or creates the bucket and term.
		/// </summary>
		public BucketTermId GetTermId(string strText, string strLanguage, string strStem, ref int nNextTermId)
		{
			TextTerm term = new TextTerm(strText, strLanguage);
			return GetTermId(term, strStem, ref nNextTermId);
		}

		/// <summary>
		/// Searches only the bucket that has the term's folded key and returns the first position
		/// whose term is == to the given one. On failure TermOffset stays -1, and BucketId is -1 or
		/// the id of the bucket that was searched.
		/// </summary>
		public bool TryGetTermId(TextTerm term, out BucketTermId bucketTermId)
		{
			bucketTermId = new BucketTermId(-1, -1);

			string strBucketKey = GetBucketKey(term.Text);
			List<TextTerm> listTextTerms;
			bucketTermId.BucketId = GetTermsInBucket(strBucketKey, out listTextTerms);
			if (bucketTermId.BucketId != -1)
			{
				// find the matching term offset
				for (int i = 0; i < listTextTerms.Count; i++)
				{
					if (listTextTerms[i] == term)
					{
						bucketTermId.TermOffset = i;
						return true;
					}
				}
			}

			return false;
		}

		public List<BucketTermId> GetTermIdsForStem(string strLanguage, string strStem)
		{
			return WrapSqliteException(() =>
			{
				return DoGetTermIdsForStem(strLanguage, strStem);
			});
		}

		/// <summary>
		/// Stem data is a run of pairs, each a bucket id then a term offset, both written with
		/// Write7BitEncodedInt32. A missing stem gives an empty list, and a blob that ends partway
		/// through a pair throws CorruptIndexException.
		/// </summary>
		List<BucketTermId> DoGetTermIdsForStem(string strLanguage, string strStem)
		{
			m_paramGetStemDataLanguage.Value = strLanguage;
			m_paramGetStemDataStem.Value = strStem;

			List<BucketTermId> retval = new List<BucketTermId>();

			byte[] abyStemData = (byte[])m_cmdGetStemData.ExecuteScalar();

			if (abyStemData != null)
			{
				try
				{
					using (MemoryStream ms = new MemoryStream(abyStemData))
					using (BinaryReader br = new BinaryReader(ms))
					{
						while (ms.Position < ms.Length)
						{
							int nBucketId = BinaryUtility.Read7BitEncodedInt32(br);
							int nTermOffset = BinaryUtility.Read7BitEncodedInt32(br);
							retval.Add(new BucketTermId(nBucketId, nTermOffset));
						}
					}
				}
				catch (EndOfStreamException e)
				{
					throw new CorruptIndexException("Couldn't read term IDs for stem.", e);
				}
			}

			return retval;
		}

		/// <summary>
		/// Writes the pairs in the order given; GetTermId keeps that order sorted before calling
		/// here. The count*8 capacity is only a starting size, and the stream grows as needed.
		/// </summary>
		public void SetTermIdsForStem(string strLanguage, string strStem, IList<BucketTermId> terms)
		{
			//
			// recorded the term ID list as bucket ID / term offset pairs
			//
			using (MemoryStream ms = new MemoryStream(terms.Count * 8))
			using (BinaryWriter bw = new BinaryWriter(ms))
			{
				foreach (BucketTermId term in terms)
				{
					BinaryUtility.Write7BitEncodedInt32(bw, term.BucketId);
					BinaryUtility.Write7BitEncodedInt32(bw, term.TermOffset);
				}

				bw.Flush();
				m_paramSetStemDataLanguage.Value = strLanguage;
				m_paramSetStemDataStem.Value = strStem;
				m_paramSetStemDataStemData.Value = ms.ToArray();

				m_cmdSetStemData.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Deletes the stem's row with a one-off command; a stem with no row is left as it is.
		/// </summary>
		public void DeleteStem(string language, string stem)
		{
			using (IDbCommand cmd = ConnectionUtility.CreateCommand(m_conn, m_trans,
				"delete from Stems where Language = @Language and Stem = @Stem",
				"@Language", language, "@Stem", stem))
			{
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Folds the prefix, escapes it for GLOB and appends *, so every bucket whose key begins
		/// with the folded prefix matches. The enumeration is lazy: the command and reader stay
		/// open while the caller iterates, and every result carries offset 0.
		/// </summary>
		public IEnumerable<BucketTermId> GetTermIdsForPrefix(IWorkState state, string strPrefix)
		{
			string strBucketKey = GetBucketKey(strPrefix);
			string strGlobPattern = GlobEscape(strBucketKey) + "*";

			using (IDbCommand cmd = ConnectionUtility.CreateCommand(m_conn, m_trans,
				"select BucketId from TextTermBuckets where BucketKey GLOB @Pattern;", "Pattern", strGlobPattern))
			using (IDataReader dr = cmd.ExecuteReader())
			{
				while (dr.Read() && !state.Canceled)
				{
					int nBucketId = dr.GetInt32(0);
					yield return new BucketTermId(nBucketId, 0);
				}
			}
		}

		/// <summary>
		/// An invalid pattern yields nothing instead of throwing. When the pattern starts with ^
		/// followed by literal characters, only keys starting with their folded form are read; with
		/// no such run the GLOB is just * and every bucket is read. A bucket is yielded once, at
		/// offset 0, on the first of its terms that matches.
		/// </summary>
		public IEnumerable<BucketTermId> GetTermIdsForRegex(IWorkState state, string strRegex, RegexOptions options)
		{
			Regex regex;
			try
			{
				regex = new Regex(strRegex, options);
			}
			catch (ArgumentException)
			{
				yield break;
			}

			string strRegexPrefix = GetRegexPrefix(strRegex);
			string strGlobPattern = null;
			string strSql;

			if (strRegexPrefix == null)
			{
				strSql = "select BucketId, TermData from TextTermBuckets;";
			}
			else
			{
				strGlobPattern = GlobEscape(GetBucketKey(strRegexPrefix)) + "*";
				strSql = "select BucketId, TermData from TextTermBuckets where BucketKey GLOB @Pattern;";
			}

			using (IDbCommand cmd = ConnectionUtility.CreateCommand(m_conn, null, strSql, "Pattern", strGlobPattern))
			using (IDataReader dr = cmd.ExecuteReader())
			{

				while (dr.Read() && !state.Canceled)
				{
					int nBucketId = dr.GetInt32(0);
					List<TextTerm> listTerms = GetTextTerms(dr, 1);
					foreach (TextTerm term in listTerms)
					{
						if (regex.IsMatch(term.Text))
						{
							yield return new BucketTermId(nBucketId, 0);
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Runs one GLOB query per prefix and gathers every term of each matching bucket, then
		/// removes repeats with Distinct. Overlapping prefixes such as a and ab would otherwise
		/// return the same bucket's terms twice. Cancelling stops between prefixes and while rows
		/// are read.
		/// </summary>
		public IEnumerable<TextTerm> FindTermsMatchingPrefixes(IWorkState state, IEnumerable<string> query)
		{
			var terms = new List<TextTerm>();

			var queries = query
				.Select(s => GetBucketKey(s))
				.Select(s => GlobEscape(s) + "*");

			foreach (string batchQuery in queries.UntilCanceled(state))
			{
				using (IDataReader dr = ConnectionUtility.ExecuteReader(m_conn, "select TermData from TextTermBuckets where BucketKey GLOB @Pattern;", "Pattern", batchQuery))
				{
					terms.AddRange(dr.ReadToEnd(state, r => GetTextTerms(r, 0))
						.SelectMany(t => t));
				}
			}

			return terms.Distinct();
		}

		public IEnumerable<TextTerm> FindMatchingTerms(IWorkState state, IEnumerable<string> query)
		{
			var terms = new List<TextTerm>();
			const int step = 750; // Max SQLite parameter count in release mode is 999 - @p0000, so 750 without the @p and commas, plus room for other parameters

			var queries = query.Select(s => GetBucketKey(s))
				.Distinct();

			foreach (IEnumerable<string> batchQueries in queries.EnumerateBatches(step).UntilCanceled(state))
			{
				var parameterNames = new List<string>();
				var parameters = new List<object>();
				foreach (string batchQuery in batchQueries)
				{
					// Parameters go in as alternating name and value entries, and the names
					// restart at p0 for each batch. Example: keys x and y give "in (@p0, @p1)"
					// with p0 = x and p1 = y.
					string strParameterName = "p" + parameterNames.Count.ToString(CultureInfo.InvariantCulture);
					parameterNames.Add("@" + strParameterName);
					parameters.Add(strParameterName);
					parameters.Add(batchQuery);
				}

				using (IDataReader dr = ConnectionUtility.ExecuteReader(m_conn, "select TermData from TextTermBuckets where BucketKey in (" + parameterNames.Join(", ") + ");", parameters.ToArray()))
				{
					terms.AddRange(dr.ReadToEnd(state, r => GetTextTerms(r, 0))
						.SelectMany(t => t));
				}
			}

			// The keys were made distinct before querying and each key matches at most one bucket,
			// so the result is not passed through Distinct.
			return terms;
		}

		/// <summary>
		/// Lists each data type name that has at least one reference row.
		/// </summary>
		public IEnumerable<string> GetDataTypes(IWorkState state)
		{
			using (IDataReader dr = ConnectionUtility.ExecuteReader(m_conn, m_trans, "select distinct(DataType) from DataTypeReferences"))
			{
				return dr.ReadToEnd(state, r => r.GetString(0));
			}
		}

		/// <summary>
		/// Looks up the bucket by data type name and serialized reference. When there is none, it
		/// increments nNextTermId and uses the new value as the bucket id, storing the reference
		/// with its sort keys. Example: a counter of 41 on entry creates bucket 42 and leaves 42 in
		/// the counter, while a reference that already exists leaves the counter unchanged.
		/// </summary>
		public BucketTermId GetTermId(DataTypeReference objReference, ref int nNextTermId)
		{
			string strDataTypeName = objReference.DataType.Name;
			m_paramGetDataTypeReferenceBucketIdDataType.Value = strDataTypeName;
			m_paramGetDataTypeReferenceBucketIdReference.Value = objReference.SaveToBytes();

			long? nBucketId = (long?)m_cmdGetDataTypeReferenceBucketId.ExecuteScalar();
			if (!nBucketId.HasValue)
			{
				nBucketId = nNextTermId = nNextTermId + 1;
				m_paramInsertDataTypeReferenceBucketId.Value = nBucketId.Value;
				m_paramInsertDataTypeReferenceDataType.Value = strDataTypeName;
				m_paramInsertDataTypeReferenceReference.Value = objReference.SaveToBytes();
				m_paramInsertDataTypeReferenceStartSortKey.Value = objReference.GetStartSortKey();
				m_paramInsertDataTypeReferencePastEndSortKey.Value = objReference.GetPastEndSortKey();
				m_cmdInsertDataTypeReference.ExecuteNonQuery();
			}

			return new BucketTermId((int)nBucketId.Value, 0);
		}

		/// <summary>
		/// Inserts a reference row under an id the caller chooses, with the sort keys given rather
		/// than computed; an id or (DataType, Reference) pair that is already present fails on the
		/// table's constraints.
		/// </summary>
		public void SetReferenceById(int nTermId, string strDataTypeName, byte[] abyReference, byte[] abyStartSortKey, byte[] abyPastEndSortKey, int nFileOffset, int nDefaultSectionCount)
		{
			m_paramInsertDataTypeReferenceBucketId.Value = nTermId;
			m_paramInsertDataTypeReferenceDataType.Value = strDataTypeName;
			m_paramInsertDataTypeReferenceReference.Value = abyReference;
			m_paramInsertDataTypeReferenceStartSortKey.Value = abyStartSortKey;
			m_paramInsertDataTypeReferencePastEndSortKey.Value = abyPastEndSortKey;
			m_cmdInsertDataTypeReference.ExecuteNonQuery();
		}

		public List<WeightedBucketTermId> GetTermIdsForDataTypeReference(IWorkState state, DataTypeReference objReference, DataTypeReferenceMatch match)
		{
			return WrapSqliteException(() =>
			{
				return DoGetTermIdsForDataTypeReference(state, objReference, match);
			});
		}

		/// <summary>
		/// Stored references are ranges from StartSortKey up to but not including PastEndSortKey,
		/// and SQLite compares these blobs byte by byte. Each match type becomes a WHERE clause;
		/// the matching rows are reloaded and weighted 1 when they equal the query, otherwise 0.35.
		/// Rows whose bytes fail to load are skipped.
		/// </summary>
		List<WeightedBucketTermId> DoGetTermIdsForDataTypeReference(IWorkState state, DataTypeReference objReference, DataTypeReferenceMatch match)
		{
			byte[] startKey = null;
			byte[] endKey = null;

			string strWhere;
			switch (match)
			{
				case DataTypeReferenceMatch.Equal:
					strWhere = "StartSortKey = @StartSortKey and PastEndSortKey = @PastEndSortKey";
					break;
				case DataTypeReferenceMatch.Intersect:
					// true if (StartSortKey < pastEndKey) && (PastEndSortKey > startKey)
					strWhere = "StartSortKey < @PastEndSortKey and PastEndSortKey > @StartSortKey";
					break;
				case DataTypeReferenceMatch.NarrowIntersect:
					// given: Midsouth Region of South
					DataTypeReference narrowSuperset = objReference.GetNarrowSuperset();
					// With no narrow superset this falls back to a plain Intersect; otherwise the
					// stored range must also lie inside the superset's range.
					if (narrowSuperset == null)
						goto case DataTypeReferenceMatch.Intersect;

					// America is a good narrow match
					// true if (NarrowSupersetStartSortKey <= StartSortKey) && (StartSortKey < NarrowSupersetPastEndSortKey) && PastEndSortKey > NarrowSupersetStartSortKey && (PastEndSortKey <= NarrowSupersetPastEndSortKey) && (startKey < pastEndKey) && (startKey < endKey)
					strWhere =
						@"StartSortKey >= @NarrowSupersetStartSortKey and StartSortKey < @NarrowSupersetPastEndSortKey and
					PastEndSortKey > @NarrowSupersetStartSortKey  and PastEndSortKey <= @NarrowSupersetPastEndSortKey and
					StartSortKey < @PastEndSortKey and PastEndSortKey > @StartSortKey";
					startKey = narrowSuperset.GetStartSortKey();
					endKey = narrowSuperset.GetPastEndSortKey();
					break;
				case DataTypeReferenceMatch.Subset:
					strWhere = "StartSortKey >= @StartSortKey and PastEndSortKey <= @PastEndSortKey";
					break;
				case DataTypeReferenceMatch.Superset:
					strWhere = "StartSortKey <= @StartSortKey and PastEndSortKey >= @PastEndSortKey";
					break;
				case DataTypeReferenceMatch.LessThan:
					// Orders by start key, then by end key. Example: a stored [a,c) against a
					// query [a,d) has an equal start and c < d, so it is less.
					strWhere = "StartSortKey < @StartSortKey or (StartSortKey = @StartSortKey and PastEndSortKey < @PastEndSortKey)";
					break;
				case DataTypeReferenceMatch.LessThanEqual:
					strWhere = "StartSortKey < @StartSortKey or (StartSortKey = @StartSortKey and PastEndSortKey <= @PastEndSortKey)";
					break;
				case DataTypeReferenceMatch.GreaterThan:
					strWhere = "StartSortKey > @StartSortKey or (StartSortKey = @StartSortKey and PastEndSortKey > @PastEndSortKey)";
					break;
				case DataTypeReferenceMatch.GreaterThanEqual:
					strWhere = "StartSortKey > @StartSortKey or (StartSortKey = @StartSortKey and PastEndSortKey >= @PastEndSortKey)";
					break;
				default:
					throw new ArgumentOutOfRangeException("match");
			}

			List<WeightedBucketTermId> retval = new List<WeightedBucketTermId>();
			// All five parameters are always supplied; the two narrow-superset keys stay null
			// outside NarrowIntersect, and only that clause names them.
			using (IDbCommand cmd = ConnectionUtility.CreateCommand(m_conn, m_trans,
				StringUtility.FormatInvariant("select BucketId, Reference from DataTypeReferences where DataType = @DataType and {0};", strWhere),
				"DataType", objReference.DataType.Name,
				"StartSortKey", objReference.GetStartSortKey(),
				"PastEndSortKey", objReference.GetPastEndSortKey(),
				"NarrowSupersetStartSortKey", startKey,
				"NarrowSupersetPastEndSortKey", endKey))
			using (IDataReader dr = cmd.ExecuteReader())
			{
				while (!state.Canceled && dr.Read())
				{
					byte[] abyReference = dr.GetValue<byte[]>(1);

					DataTypeReference refReference = TryLoadReference(objReference.DataType, abyReference);
					if (refReference != null)
					{
						float fWeight = (refReference.Equals(objReference)) ? 1 : 0.35f; // add some weighting so that exact matches give more care
						long nBucketId = dr.GetValue<long>(0);
						retval.Add(new WeightedBucketTermId(new BucketTermId((int)nBucketId, 0), fWeight));
					}
				}
			}
			return retval;
		}

		public List<WeightedBucketTermId> GetTermIdsForDataTypeReferencePattern(IWorkState state, DataTypeReferencePattern referencePattern)
		{
			return WrapSqliteException(() =>
			{
				return DoGetTermIdsForDataTypeReferencePattern(state, referencePattern);
			});
		}

		/// <summary>
		/// Filters only on the data type in SQL. Every reference of that type is loaded and tested
		/// with IsMatch, and each hit is weighted 1.
		/// </summary>
		List<WeightedBucketTermId> DoGetTermIdsForDataTypeReferencePattern(IWorkState state, DataTypeReferencePattern referencePattern)
		{
			List<WeightedBucketTermId> retval = new List<WeightedBucketTermId>();

			using (IDbCommand cmd = ConnectionUtility.CreateCommand(m_conn, m_trans,
				"select BucketId, Reference from DataTypeReferences where DataType = @DataType",
				"@DataType", referencePattern.DataType.Name))
			using (IDataReader dr = cmd.ExecuteReader())
			{
				while (!state.Canceled && dr.Read())
				{
					byte[] abyReference = dr.GetValue<byte[]>(1);

					DataTypeReference refReference = TryLoadReference(referencePattern.DataType, abyReference);
					if (refReference != null && refReference.IsMatch(referencePattern))
					{
						long nBucketId = dr.GetValue<long>(0);
						retval.Add(new WeightedBucketTermId(new BucketTermId((int)nBucketId, 0), 1));
					}
				}
			}

			return retval;
		}

		/// <summary>
		/// Every reference of the data type that the index holds.
		/// </summary>
		internal List<DataTypeReference> GetDataTypeReferences(IWorkState state, DataType dataType)
		{
			var references = new List<DataTypeReference>();
			using (IDataReader dr = ConnectionUtility.ExecuteReader(m_conn, m_trans,
				"select Reference from DataTypeReferences where DataType = @DataType;", "DataType", dataType.Name))
			{
				// A cancel returns the references read so far, and rows that fail to load are left
				// out.
				while (!state.Canceled && dr.Read())
				{
					DataTypeReference reference = TryLoadReference(dataType, dr.GetValue<byte[]>(0));
					if (reference != null)
						references.Add(reference);
				}
			}
			return references;
		}

		/// <summary>
		/// The reference a typed bucket holds, or null when the bucket holds none or its data type
		/// is not registered.
		/// </summary>
		internal DataTypeReference GetDataTypeReference(int nBucketId)
		{
			using (IDataReader dr = ConnectionUtility.ExecuteReader(m_conn, m_trans,
				"select DataType, Reference from DataTypeReferences where BucketId = @BucketId;", "BucketId", nBucketId))
			{
				if (!dr.Read())
					return null;
				DataType dataType;
				if (!DataTypeManager.Instance.DataTypes.TryGetValue(dr.GetString(0), out dataType))
					return null;
				return TryLoadReference(dataType, dr.GetValue<byte[]>(1));
			}
		}

		/// <summary>
		/// Only FormatException is caught; it is logged and gives null, and any other exception
		/// from LoadReference propagates.
		/// </summary>
		static DataTypeReference TryLoadReference(DataType dataType, byte[] abyReference)
		{
			DataTypeReference refReference = null;
			try
			{
				refReference = dataType.LoadReference(abyReference);
			}
			catch (FormatException e)
			{
				Log.Error("Couldn't load '{0}' reference from bytes '{1}': {2}", dataType.Name, ByteUtility.ToString(abyReference), e.Message);
			}
			return refReference;
		}

		/// <summary>
		/// LoadReference is called outside the try here, so a load failure propagates. Only a
		/// NotImplementedException from Intersects is caught; it is logged and that row is skipped.
		/// </summary>
		public List<WeightedBucketTermId> GetTermIdsForDataTypeReferenceWildcard(IWorkState state, DataTypeReference refWildcard)
		{
			List<WeightedBucketTermId> retval = new List<WeightedBucketTermId>();
			using (IDbCommand cmd = ConnectionUtility.CreateCommand(m_conn, m_trans,
				"select BucketId, Reference from DataTypeReferences where DataType = @DataType;",
				"DataType", refWildcard.DataType.Name))
			using (IDataReader dr = cmd.ExecuteReader())
			{
				while (!state.Canceled && dr.Read())
				{
					byte[] abyReference = dr.GetValue<byte[]>(1);

					DataTypeReference reference = refWildcard.DataType.LoadReference(abyReference);
					try
					{
						if (reference.Intersects(refWildcard))
						{
							long nBucketId = dr.GetValue<long>(0);
							retval.Add(new WeightedBucketTermId(new BucketTermId((int)nBucketId, 0), 1));
						}
					}
					catch (NotImplementedException)
					{
						Log.Info("Ignoring wildcard intersection failure for '{0}' and '{1}'", reference.SaveToString(), refWildcard.SaveToString());
					}
				}
			}
			return retval;
		}

		/// <summary>
		/// With the obsolete schema, posting info sits in columns of TextTermBuckets or
		/// DataTypeReferences and has no size, so nFileBytes comes back 0 and success depends on a
		/// nonzero section count. Otherwise AllBuckets is read, and success needs a nonzero
		/// FileSize.
		/// </summary>
		public bool TryGetPostingInfo(int nBucketId, out long nFileOffset, out int nFileBytes, out int nDefaultDocumentSectionCount)
		{
			if (m_bUsesObsoleteSchema)
			{
				// AllBuckets doesn't exist in the backwards compatibility case

				using (IDbCommand cmm = ConnectionUtility.CreateCommand(m_conn, m_trans,
					"select FileOffset, DefaultSectionCount from TextTermBuckets where BucketId = @BucketId;",
					"BucketId", (long)nBucketId))
				{
					if (TryGetPostingInfo(cmm, false, out nFileOffset, out nFileBytes, out nDefaultDocumentSectionCount))
						return true;
				}

				// Reached when the text-term table has no row for the id or its section count is
				// 0.
				using (IDbCommand cmm = ConnectionUtility.CreateCommand(m_conn, m_trans,
					"select FileOffset, DefaultSectionCount from DataTypeReferences where BucketId = @BucketId;",
					"BucketId", (long)nBucketId))
				{
					return TryGetPostingInfo(cmm, false, out nFileOffset, out nFileBytes, out nDefaultDocumentSectionCount);
				}
			}

			m_paramGetBucketInfoBucketId.Value = nBucketId;
			return TryGetPostingInfo(m_cmdGetBucketInfo, true, out nFileOffset, out nFileBytes, out nDefaultDocumentSectionCount);
		}

		/// <summary>
		/// With no row every out value is 0 and the result is false. A row with a zero size (or,
		/// without sizes, a zero section count) still fills in the outs but returns false.
		/// </summary>
		private static bool TryGetPostingInfo(IDbCommand cmd, bool bGetFileBytes, out long nFileOffset, out int nFileBytes, out int nDefaultDocumentSectionCount)
		{
			using (IDataReader dr = cmd.ExecuteReader())
			{
				if (dr.Read())
				{
					if (bGetFileBytes)
					{
						dr.GetValues(out nFileOffset, out nFileBytes, out nDefaultDocumentSectionCount);
						return (nFileBytes != 0);
					}
					else
					{
						nFileBytes = 0;
						dr.GetValues(out nFileOffset, out nDefaultDocumentSectionCount);
						return (nDefaultDocumentSectionCount != 0);
					}
				}
			}

			nFileOffset = 0;
			nFileBytes = 0;
			nDefaultDocumentSectionCount = 0;
			return false;
		}

		public long GetMaximumOffset()
		{
			return WrapSqliteException(() =>
			{
				return DoGetMaximumOffset();
			});
		}

		/// <summary>
		/// Returns -1 when no bucket has an offset, because MAX over an empty table is NULL; in
		/// Merge mode that holds until SetFinalTermData writes the first row.
		/// </summary>
		long DoGetMaximumOffset()
		{
			string strSql = m_bUsesObsoleteSchema ?
				"select Max(FileOffset) from TextTermBuckets;" :
				"select Max(FileOffset) from AllBuckets;";
			
			long? nMaximumOffset = ConnectionUtility.ExecuteScalar<long?>(m_conn, m_trans, strSql);
			if (!nMaximumOffset.HasValue)
				return -1;

			return nMaximumOffset.Value;
		}

		/// <summary>
		/// Rebuilds each term with the frequency at its position and uses 0 for positions past the
		/// end of the list. Example: 3 terms with frequencies [5, 2] get 5, 2 and 0, while 4
		/// frequencies for 3 terms fail Verify. A bucket with no terms skips the check and writes
		/// only its posting info.
		/// </summary>
		public void SetFinalTermData(int nTermId, long nFilePosition, int nFileBytes, int nDefaultSections, IList<int> collSubTermFrequency)
		{
			//
			// Retrieve the terms for this bucket, then set their frequency
			//
			List<TextTerm> terms = GetTextTermsInBucket(nTermId);
			if (terms.Count != 0)
			{
				Verify.IsTrue(collSubTermFrequency.Count <= terms.Count);
				for (int i = 0; i < terms.Count; i++)
				{
					terms[i] = new TextTerm(terms[i].Text, terms[i].InternalLanguage,
						i < collSubTermFrequency.Count ? collSubTermFrequency[i] : 0);
				}
			}
			SetFinalTermData(nTermId, nFilePosition, nFileBytes, nDefaultSections, terms);
		}

		/// <summary>
		/// The AllBuckets row is always written; TermData is rewritten only for a non-empty list,
		/// so passing null or an empty list leaves the stored terms as they were.
		/// </summary>
		public void SetFinalTermData(int nTermId, long nFilePosition, int nFileBytes, int nDefaultSections, IList<TextTerm> subTerms)
		{
			m_paramUpdateBucketInfoBucketId.Value = nTermId;
			m_paramUpdateBucketInfoFileOffset.Value = nFilePosition;
			m_paramUpdateBucketInfoFileSize.Value = nFileBytes;
			m_paramUpdateBucketInfoDefaultSectionCount.Value = nDefaultSections;
			m_cmdUpdateBucketInfo.ExecuteNonQuery();

			if ((subTerms != null) && (subTerms.Count != 0))
			{
				SetBucketTextTerms(nTermId, subTerms);
			}
		}

		/// <summary>
		/// Deletes the id from TextTermBuckets, AllBuckets and DataTypeReferences in one command.
		/// </summary>
		public void RemoveTerm(int termId)
		{
			m_paramRemoveTermByBucketIdBucketId.Value = termId;
			m_cmdRemoveTermByBucketId.ExecuteNonQuery();
		}

		public int QueryMaximumTermId()
		{
			return WrapSqliteException(() =>
			{
				return DoQueryMaximumTermId();
			});
		}

		/// <summary>
		/// Takes the larger maximum of the two tables, because text and data-type buckets share one
		/// id space. An empty table yields a non-long value that counts as 0, so an empty lexicon
		/// returns 0. An id beyond the int range makes checked throw OverflowException, which
		/// WrapSqliteException does not catch.
		/// </summary>
		int DoQueryMaximumTermId()
		{
			using (IDbCommand cmmTextBuckets = ConnectionUtility.CreateCommand(m_conn, m_trans,
				"select max(BucketId) from TextTermBuckets"),
				cmmDataTypeBuckets = ConnectionUtility.CreateCommand(m_conn, m_trans,
				"select max(BucketId) from DataTypeReferences"))
			{
				object objTextTerms = cmmTextBuckets.ExecuteScalar();
				object objDataTypes = cmmDataTypeBuckets.ExecuteScalar();
				int nTextTermMax = (objTextTerms is long) ? checked((int)(long)objTextTerms) : 0;
				int nDataTypeMax = (objDataTypes is long) ? checked((int)(long)objDataTypes) : 0;
				return Math.Max(nTextTermMax, nDataTypeMax);
			}
		}

		/// <summary>
		/// Walks AllBuckets in id order with a left join to the text terms. Buckets without a
		/// TextTermBuckets row get NULL TermData and a null term list. The enumeration is lazy;
		/// only failures in Read become CorruptIndexException, and a cancel ends the iteration
		/// quietly.
		/// </summary>
		public IEnumerable<LexiconTermInfo> GetAllTermInfos(IWorkState state)
		{
			using (IDataReader dr = ConnectionUtility.ExecuteReader(m_conn, m_trans,
@"
				select ab.BucketId, FileOffset, FileSize, DefaultSectionCount, TermData from AllBuckets ab
				left join TextTermBuckets ttb on ab.BucketId = ttb.BucketId
				order by ab.BucketId"))
			{
				while (!state.Canceled)
				{
					long nFileOffset, nBucketId;
					int nFileBytes, nDefaultDocumentSectionCount;

					try
					{
						if (!dr.Read())
							yield break;
					}
					catch (DbException e)
					{
						throw new CorruptIndexException("Couldn't get all term infos.", e);
					}
					dr.GetValues(out nBucketId, out nFileOffset, out nFileBytes, out nDefaultDocumentSectionCount);

					List<TextTerm> listTextTerms = dr.IsDBNull(4) ? null : GetTextTerms(dr, 4);
					LexiconTermInfo termInfo = new LexiconTermInfo((int)nBucketId, nDefaultDocumentSectionCount, nFileOffset, nFileBytes, listTextTerms);
					yield return termInfo;
				}
			}
		}

		/// <summary>
		/// Returns true when some bucket id exists in both lexicons with different keys. The
		/// transaction is committed first because SQLite cannot attach a database inside a
		/// transaction, so any writes pending up to this point become permanent here.
		/// </summary>
		internal bool IsInconsistentWith(FileSystemIndexInfo infoSource, IWorkState state)
		{
			bool bRetval = false;

			// compare the "main" index file with the "source" index file.
			// Precondition: None of the buckets in the source have moved.
			// If we find one bucket that has the same id but in a different position,
			// the source is newer than the target (or at least not the same as the target)
			// and is, therefore, inconsistent with the target.
			string strFile = infoSource.VerifyFilePath(IndexComponent.Lexicon, IndexMode.ReadOnly);

			if (m_trans != null)
			{
				m_trans.Commit();
				DisposableUtility.Dispose(ref m_trans);
			}

			bool bAttached = false;
			if (!state.Canceled)
			{
				using (IDbCommand cmdAttach = ConnectionUtility.CreateCommand(m_conn,
					"attach database @File as source",
					"File", strFile))
				{
					cmdAttach.ExecuteNonQuery();
					bAttached = true;
				}
			}

			try
			{
				if (!state.Canceled)
				{
					// One differing id is enough, hence limit 1; a cancel before this query leaves
					// the result false.
					using (IDbCommand cmd = ConnectionUtility.CreateCommand(m_conn, m_trans,
						"select main.TextTermBuckets.BucketId from main.TextTermBuckets, source.TextTermBuckets where ((main.TextTermBuckets.BucketId=source.TextTermBuckets.BucketId) and (main.TextTermBuckets.BucketKey != source.TextTermBuckets.BucketKey)) limit 1"))
					using (IDataReader dr = cmd.ExecuteReader())
					{
						bRetval = dr.Read();
					}
				}
			}
			catch (DbException e)
			{
				throw new CorruptIndexException(
					StringUtility.FormatInvariant("SQLiteException thrown when checking for inconsistency with '{0}'.", strFile), e);
			}
			finally
			{
				// Detach runs even after a cancel or a failed query, but only when the attach
				// actually happened.
				if (bAttached)
				{
					using (IDbCommand cmdDetach = ConnectionUtility.CreateCommand(m_conn,
						"detach database source"))
					{
						cmdDetach.ExecuteNonQuery();
					}
				}
			}

			return bRetval;
		}

		/// <summary>
		/// Returns the longest run of literal characters after a leading ^, growing it one
		/// character at a time. It stops at a character that Regex.Escape would change, or before
		/// one followed by ?, and it never includes the pattern's last character. Example: for
		/// ^abc?d it takes a, then ab, then stops at abc because ? follows c, giving ab. Without a
		/// leading ^ the result is "".
		/// </summary>
		static string GetRegexPrefix(string strRegex)
		{
			string strRegexPrefix = "";
			if ((strRegex.Length > 1) && (strRegex[0] == '^'))
			{
				for (int i = 1; i < strRegex.Length - 1; i++)
				{
					string strTryPrefix = strRegex.Substring(1, i);
					if ((i < strRegex.Length - 2) && (strRegex[i + 1] == '?') ||
						(System.Text.RegularExpressions.Regex.Escape(strTryPrefix) != strTryPrefix))
					{
						// escaped or may not appear
						break;
					}
					strRegexPrefix = strTryPrefix;
				}
			}
			return strRegexPrefix;
		}

		/// <summary>
		/// Every stored key and every lookup comes from this method, so they compare alike.
		/// </summary>
		string GetBucketKey(string strText)
		{
			return m_stringFolder.Fold(strText);
		}

		/// <summary>
		/// Finds or creates the bucket for the folded text, then finds the term by exact Text and
		/// InternalLanguage. A new term is appended, so existing offsets never move, and its id is
		/// added to the stem's sorted list. Example: if the bucket holds one term, a new term with
		/// the same folded key gets offset 1. A term that already exists returns without touching
		/// the stems.
		/// </summary>
		BucketTermId GetTermId(TextTerm term, string strStem, ref int nNextTermId)
		{
			BucketTermId termId = new BucketTermId(-1, -1);

			string strBucketKey = GetBucketKey(term.Text);
			List<TextTerm> listTextTerms;
			termId.BucketId = GetTermsInBucket(strBucketKey, out listTextTerms);
			if (termId.BucketId == -1)
			{
				// create a new bucket for this term
				termId.BucketId = nNextTermId = nNextTermId + 1;
				m_paramInsertBucketId.Value = termId.BucketId;
				m_paramInsertBucketKey.Value = strBucketKey;
				m_cmdInsert.ExecuteNonQuery();

				// start of a new bucket, always insert
				listTextTerms = new List<TextTerm>();
			}

			// find the matching term in this bucket
			for (int i = 0; i < listTextTerms.Count; i++)
			{
				TextTerm termOther = listTextTerms[i];
				if (termOther.Text == term.Text)
				{
					if (listTextTerms[i].InternalLanguage == term.InternalLanguage)
					{
						// found the matching term
						termId.TermOffset = i;
						break;
					}
				}
			}

			if (termId.TermOffset == -1)
			{
				// new term, append it to the end of the bucket
				termId.TermOffset = listTextTerms.Count;

				listTextTerms.Add(term);

				SetBucketTextTerms(termId.BucketId, listTextTerms);

				if (strStem != null)
				{
					// add the term to the stem data
					List<BucketTermId> listTermIds = GetTermIdsForStem(term.InternalLanguage, strStem);

					// stem is a sorted list of bucket ID / term offset pairs. find the right spot to insert this new term
					bool bInserted = false;
					for (int j = 0; j < listTermIds.Count; j++)
					{
						// Inserts before the first entry that CompareTo ranks after the new id, or
						// at the end when there is none, so the list keeps whatever order
						// CompareTo defines.
						if (listTermIds[j].CompareTo(termId) > 0)
						{
							listTermIds.Insert(j, termId);
							bInserted = true;
							break;
						}
					}
					if (!bInserted)
					{
						listTermIds.Add(termId);
					}

					SetTermIdsForStem(term.InternalLanguage, strStem, listTermIds);
				}
			}

			return termId;
		}

		/// <summary>
		/// Returns -1 and a null list when no bucket has the key.
		/// </summary>
		int GetTermsInBucket(string strBucketKey, out List<TextTerm> listTextTerms)
		{
			int nBucketId = -1;
			listTextTerms = null;
			m_paramGetBucketTermDataBucketKey.Value = strBucketKey;
			using (IDataReader dr = m_cmdGetBucketTermData.ExecuteReader())
			{
				if (dr.Read())
				{
					nBucketId = dr.GetInt32(0);
					listTextTerms = GetTextTerms(dr, 1);
				}
			}
			return nBucketId;
		}

		string GetBucketKeyFromId(int nTermId)
		{
			string result = null;

			m_paramGetBucketKeyFromIdBucketId.Value = nTermId;
			using (IDataReader dr = m_cmdGetBucketKeyFromId.ExecuteReader())
			{
				if (dr.Read())
				{
					result = dr.GetString(0);
				}
			}

			return result;
		}

		/// <summary>
		/// Asks for the length with a null buffer first, then copies the whole blob; Verify checks
		/// that every byte arrived.
		/// </summary>
		static List<TextTerm> GetTextTerms(IDataRecord reader, int nTermDataColumn)
		{
			long lLength = reader.GetBytes(nTermDataColumn, 0, null, 0, 0);
			byte[] abyTermData = new byte[lLength];
			Verify.IsTrue(reader.GetBytes(nTermDataColumn, 0, abyTermData, 0, abyTermData.Length) == lLength);
			return GetTextTerms(abyTermData);
		}

		/// <summary>
		/// Each term is Text then InternalLanguage as BinaryReader length-prefixed strings, then
		/// the frequency as a 7-bit encoded int, matching SetBucketTextTerms. Data that ends
		/// partway through a term throws CorruptIndexException; null data gives an empty list.
		/// </summary>
		static List<TextTerm> GetTextTerms(byte[] abyTermData)
		{
			List<TextTerm> retval = new List<TextTerm>();
			if (abyTermData != null)
			{
				try
				{
					using (MemoryStream ms = new MemoryStream(abyTermData))
					using (BinaryReader br = new BinaryReader(ms))
					{
						while (ms.Position < ms.Length)
						{
							string strText = br.ReadString();
							string strInternalLanguage = br.ReadString();
							int nFrequency = BinaryUtility.Read7BitEncodedInt32(br);
							retval.Add(new TextTerm(strText, strInternalLanguage, nFrequency));
						}
					}
				}
				catch (EndOfStreamException e)
				{
					throw new CorruptIndexException("Couldn't read text terms", e);
				}
			}
			return retval;
		}

		/// <summary>
		/// Writes the terms in list order, and that order is what defines every term offset in the
		/// bucket.
		/// </summary>
		void SetBucketTextTerms(int nBucketId, IEnumerable<TextTerm> listTextTerms)
		{
			using (MemoryStream ms = new MemoryStream())
			using (BinaryWriter bw = new BinaryWriter(ms))
			{
				foreach (TextTerm term in listTextTerms)
				{
					bw.Write(term.Text);
					bw.Write(term.InternalLanguage);
					BinaryUtility.Write7BitEncodedInt32(bw, term.Frequency);
				}

				bw.Flush();

				m_paramSetTermDataBucketId.Value = nBucketId;
				m_paramSetTermDataTermData.Value = ms.ToArray();
				m_cmdSetTermData.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// CallerMemberName fills in the public method's name, so a failure in GetMaximumOffset
		/// reads "Failure in GetMaximumOffset". Only DbException is converted; other exceptions
		/// pass through.
		/// </summary>
		T WrapSqliteException<T>(Func<T> func, [CallerMemberName]string caller = "Unknown")
		{
			try
			{
				return func();
			}
			catch (DbException e)
			{
				throw new CorruptIndexException("Failure in " + caller, e);
			}
		}

		/// <summary>
		/// Puts each GLOB metacharacter in brackets so it matches literally. [ is replaced first,
		/// so the brackets added for * and ? are not escaped again. Example: a*b becomes a[*]b.
		/// </summary>
		static string GlobEscape(string strEscape)
		{
			return strEscape.Replace("[", "[[]").Replace("*", "[*]").Replace("?", "[?]");
		}
	}
}
