/*
 * Stores per-resource word counts for reference ranges in a single SQLite file and answers how
 * many words fall within given references. The constructor opens or creates the database, checking
 * the Info version and building the schema when needed. SetResourceData fills in a resource's
 * counts through a caller-supplied loader, but only when no record with the same resource id and
 * version already exists; a record with a different version is deleted first. GetWordCounts
 * queries in batches of parameterized overlap clauses, then matches each returned row back to the
 * requested references in memory and sums the counts per reference.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.SQLite;

namespace Sytato.DigitalLibrary.ReferenceWordCounts
  {
  public sealed class ReferenceWordCountManager : DisposableService
    {
    // Overall stored format:
    // We need to stuff a big collection of values into a database, and we need to query this data while the application is in use,
    // so we use a single sqlite file for all our content.
    // Resources and DataTypes are each stored once in their own lookup table, and the word count rows refer to them by id.
    // Collections of DataTypeReferences are common, so we explode them into the relational structure.
    //
    // Each row is squeezed down to a few key values and integers, with a few queries available to
    // look at specific combinations of ranges of references.

    private const int c_queryPartsBatchSize = 300;
    /// <summary>
    /// Each reference in a batch of up to 300 adds three parameters, and {0} is its index within
    /// the batch, so parameter names restart at 0 for every batch. The test keeps rows whose
    /// half-open sort key range overlaps the reference's range.
    /// </summary>
    private const string c_strSqlDataTypeReferenceMatchFormat = "(dtr.DataType = @DataType{0} and wc.ReferenceStartSortKey < @PastEndSortKey{0} and wc.ReferencePastEndSortKey > @StartSortKey{0})";
    private const string c_strSqlDataTypeParameterFormat = "DataType{0}";
    private const string c_strSqlPastEndSortKeyFormat = "PastEndSortKey{0}";
    private const string c_strSqlStartSortKeyFormat = "StartSortKey{0}";
    private const string c_strSqlInsertWordCount =
      @"
			insert into ResourceReferenceWordCount (ResourceRecordId, DataTypeRecordId, ReferenceStartSortKey, ReferencePastEndSortKey, WordCount)
				values (@ResourceRecordId, @DataTypeRecordId, @ReferenceStartSortKey, @ReferencePastEndSortKey, @WordCount);
			";
    /// <summary>
    /// The {0} slot receives the batch's clauses joined with "or", and they filter the
    /// DataTypeRecords join.
    /// </summary>
    private const string c_strSqlGetWordCountsForReferences =
      @"
			select dtr.DataType, wc.ReferenceStartSortKey, wc.ReferencePastEndSortKey, wc.WordCount from ResourceReferenceWordCount wc
				inner join ResourceRecords rr on wc.ResourceRecordId = rr.Id and rr.ResourceId = @ResourceId and rr.ResourceVersion = @ResourceVersion
				inner join DataTypeRecords dtr on wc.DataTypeRecordId = dtr.Id
				and ({0});
			";
    private const string c_strSqlGetWordCounts =
      @"
			select sum(WordCount) from ResourceReferenceWordCount wc
				inner join ResourceRecords rr on wc.ResourceRecordId = rr.Id and rr.ResourceId = @ResourceId and rr.ResourceVersion = @ResourceVersion
				inner join DataTypeRecords dtr on wc.DataTypeRecordId = dtr.Id and dtr.DataType = @DataTypeName and
					wc.ReferenceStartSortKey < @ReferencePastEndSortKey and wc.ReferencePastEndSortKey > @ReferenceStartSortKey;
			";
    private const string c_strSqlInsertResource = "insert into ResourceRecords (ResourceId, ResourceVersion) values (@ResourceId, @ResourceVersion); select last_insert_rowid() as Id;";
    private const string c_strSqlGetResourceInfo =
      @"select Id, ResourceVersion from ResourceRecords where ResourceId=@ResourceId;";
    private const string c_strSqlInsertDataType = "insert into DataTypeRecords (DataType) values (@DataTypeName); select last_insert_rowid() as Id;";
    private const string c_strSqlGetDataTypeId = "select Id from DataTypeRecords where DataType=@DataTypeName;";
    /// <summary>
    /// Removes a resource record and all of its count rows, and is used when the stored resource
    /// has a different version.
    /// </summary>
    private const string c_strSqlClearDataForResource =
      @"
			delete from ResourceRecords where Id = @ResourceRecordId;
			delete from ResourceReferenceWordCount where ResourceRecordId = @ResourceRecordId;
			";

    private const string c_strSqlGetInfo = "select Version from Info;";
    private const string c_strSqlSetInfo = "insert into Info (Version) values (@Version);";
    /// <summary>
    /// Sort keys are stored as blobs, and the composite index on the start and past-end keys serves
    /// the overlap comparisons.
    /// </summary>
    private const string c_strSqlCreateScript =
      @"
			create table Info (
				Version integer not null
				);

			create table ResourceRecords (
				Id integer primary key autoincrement,
				ResourceId text not null,
				ResourceVersion text not null
			);

			create table DataTypeRecords (
				Id integer primary key autoincrement,
				DataType text not null
			);

			create table ResourceReferenceWordCount (
				ResourceRecordId integer not null,
				DataTypeRecordId integer not null,
				ReferenceStartSortKey blob not null,
				ReferencePastEndSortKey blob not null,
				WordCount int not null
				);

			create index DataTypeRecords_DataType on DataTypeRecords(DataType);
			create index ResourceRecords_ResourceIds on ResourceRecords(ResourceId);
			create index ResourceRecords_ResourceVersion on ResourceRecords(ResourceVersion);
			create index ResourceReferenceWordCount_ResourceRecordId on ResourceReferenceWordCount(ResourceRecordId);
			create index ResourceReferenceWordCount_DataTypeRecordId on ResourceReferenceWordCount(DataTypeRecordId);
			create index ResourceReferenceWordCount_StartKey_PastEndKey on ResourceReferenceWordCount(ReferenceStartSortKey, ReferencePastEndSortKey);
			";
    /// <summary>
    /// Written into Info when the file is created and compared against the stored value when it is
    /// opened.
    /// </summary>
    private const int c_nCurrentSchemaVersion = 4;
    private LocalFileDatabase m_db;

    public ReferenceWordCountManager(string strFolder)
      {
      if (string.IsNullOrEmpty(strFolder))
        {
        throw new ArgumentNullException("strFolder");
        }

      DirectoryInfo diFolder = new DirectoryInfo(strFolder);
      if (!diFolder.Exists)
        {
        throw new InvalidOperationException("ResourceReferenceWordCount database folder does not exist: " + strFolder);
        }

      var strSqliteDatabaseFile = Path.Combine(diFolder.FullName, "ReferenceWordCountManager.db");
      m_db = SQLiteUtility.CreateLocalFileDatabase(strSqliteDatabaseFile,
        (conn) =>
          {
          try
            {
            var infoVersion = conn.ExecuteScalar<long?>(c_strSqlGetInfo);

            // this throws if the schema has been raised.  see VerifySchemaVersion
            LocalFileDatabaseUtility.VerifySchemaVersion(infoVersion.GetValueOrDefault(), c_nCurrentSchemaVersion);

            // Only an exact match to the current version accepts the existing file; a missing Info
            // row yields false.
            return infoVersion.HasValue && infoVersion.Value == c_nCurrentSchemaVersion;
            }
          catch (DbException)
            {
            // if there is no version table, it's pretty certain the database doesn't contain ours (we never blow it away otherwise)
            return false;
            }
          catch (InvalidCastException)
            {
            // if there is no version table, it's pretty certain the database doesn't contain ours (we never blow it away otherwise)
            return false;
            }
          },
        (conn) =>
          {
          conn.ExecuteNonQuery(c_strSqlCreateScript);
          // Parameters are passed as alternating name and value entries, the convention that every
          // query in this class follows.
          conn.ExecuteNonQuery(c_strSqlSetInfo, new object[] { "Version", c_nCurrentSchemaVersion });
          });
      }

    public void SetResourceData(string strResourceId, string strResourceVersion, Func<string, IEnumerable<ReferenceAndWordCount>> loader)
      {
      if (string.IsNullOrEmpty(strResourceId))
        {
        throw new ArgumentNullException("strResourceId");
        }

      if (string.IsNullOrEmpty(strResourceVersion))
        {
        throw new ArgumentNullException("strResourceVersion");
        }

      EnsureDataLoaded(strResourceId, strResourceVersion, loader);
      }

    public int GetWordCounts(string strResourceId, string strResourceVersion, DataTypeReference reference)
      {
      if (string.IsNullOrEmpty(strResourceId))
        {
        throw new ArgumentNullException("strResourceId");
        }

      if (string.IsNullOrEmpty(strResourceVersion))
        {
        throw new ArgumentNullException("strResourceVersion");
        }

      if (reference == null)
        {
        throw new ArgumentNullException("reference");
        }

      // Sums the dictionary's values. A reference with no overlapping rows has no entry, so in
      // that case the result is 0.
      return GetWordCounts(strResourceId, strResourceVersion, reference.Enumerate()).Sum(s => s.Value);
      }

    public ReadOnlyDictionary<DataTypeReference, int> GetWordCounts(string strResourceId, string strResourceVersion, IEnumerable<DataTypeReference> seqReferences)
      {
      if (string.IsNullOrEmpty(strResourceId))
        {
        throw new ArgumentNullException("strResourceId");
        }

      if (string.IsNullOrEmpty(strResourceVersion))
        {
        throw new ArgumentNullException("strResourceVersion");
        }

      // Duplicates collapse here, so each distinct reference gets at most one entry in the result.
      // References with no matching rows are left out rather than mapped to 0.
      var setReferences = seqReferences.ToSet();

      ReadOnlyDictionary<DataTypeReference, int> dictResult;
      using (IConnector conn = m_db.CreateConnector())
        {
        using (conn.OpenConnection())
          {
          dictResult = QueryForWordCounts(conn, c_strSqlGetWordCountsForReferences, setReferences,
            "ResourceId", strResourceId,
            "ResourceVersion", strResourceVersion);
          }
        }

      return dictResult;
      }

    private static ReadOnlyDictionary<DataTypeReference, int> QueryForWordCounts(IConnector conn, string strSqlGetKeysInReferencesFormat,
      HashSet<DataTypeReference> setReferences, params object[] aobjSqlParameters)
      {
      // Returns an empty result without running any query when there is nothing to look up.
      if (setReferences.Count == 0)
        {
        return new ReadOnlyDictionary<DataTypeReference, int>(new Dictionary<DataTypeReference, int>());
        }

      Dictionary<DataTypeReference, int> dictKeyFrequency = new Dictionary<DataTypeReference, int>();
      int nBatchIndex = 0;
      foreach (var reftupBatchInfo in GetQueryPartsForReferences(setReferences))
        {
        // Rebuilds this batch's references by skipping and taking from the same unchanged set that
        // GetQueryPartsForReferences batched, so both enumerations must yield the same order. With
        // 650 references, batch index 2 skips 600 and takes the last 50.
        var listBatchReferences = setReferences.Skip(nBatchIndex++ * c_queryPartsBatchSize).Take(c_queryPartsBatchSize).ToList();
        // Fills the template with this batch's or-joined clauses; the fixed resource parameters
        // come before the batch's parameters in the array passed below.
        string strFilledTemplate = strSqlGetKeysInReferencesFormat.FormatInvariant(reftupBatchInfo.First);

        using (IDataReader reader = conn.ExecuteReader(strFilledTemplate, aobjSqlParameters.Concat(reftupBatchInfo.Second).ToArray()))
          {
          while (reader.Read())
            {
            var strDataType = reader.GetString(0);
            var abyteStartSortKey = reader.GetValue<byte[]>(1);
            var abytePastEndSortKey = reader.GetValue<byte[]>(2);
            long nWordCount = reader.GetInt64(3);

            // find each original Reference in this batch that matches this database lookup
            foreach (var refMatch in listBatchReferences.Where(
              (dtrRef) => dtrRef.DataType.Name == strDataType &&
                ArrayUtility.Compare(dtrRef.GetStartSortKey(), abytePastEndSortKey) < 0 &&
                ArrayUtility.Compare(dtrRef.GetPastEndSortKey(), abyteStartSortKey) > 0))
              {
              // The SQL only shows that a row overlaps some reference in the batch, so the same
              // half-open test is applied again here to credit the row to each reference it
              // overlaps. A reference with keys from 5 to 10 and a row from 9 to 12 match because
              // 5 < 12 and 10 > 9. A row that overlaps two references adds its count to both.
              dictKeyFrequency[refMatch] = dictKeyFrequency.GetValueOrDefault(refMatch) + (int)nWordCount;
              }
            }
          }
        }

      return dictKeyFrequency.AsReadOnly();
      }

    // Processing the references in batches is a balance between not passing too many parameters to the underlying sql, and not doing too many queries per request
    // A custom-defined query would be better, but is beyond what the current sqlite wrappers are designed to handle.
    private static IEnumerable<TupleStruct<string, object[]>> GetQueryPartsForReferences(IEnumerable<DataTypeReference> seqReferences)
      {
      // For each batch of up to 300 references, yields the or-joined clause text and a flat
      // name/value parameter array, where suffix n is each reference's position within its batch.
      return seqReferences.EnumerateBatches(c_queryPartsBatchSize).
        Select((batch) =>
          TupleStruct.Create(
            batch.Select((dtr, n) => c_strSqlDataTypeReferenceMatchFormat.FormatInvariant(n)).Join(" or "),
            batch.SelectMany((dtr, n) => new object[]
              {
              c_strSqlDataTypeParameterFormat.FormatInvariant(n), dtr.DataType.Name,
              c_strSqlPastEndSortKeyFormat.FormatInvariant(n), dtr.GetPastEndSortKey(),
              c_strSqlStartSortKeyFormat.FormatInvariant(n), dtr.GetStartSortKey()
              }).ToArray()
            ));
      }

    protected override void Dispose(bool disposing)
      {
      // Releases the database only on explicit disposal; the base class is still disposed if that
      // throws.
      try
        {
        if (disposing)
          {
          DisposableUtility.Dispose(ref m_db);
          }
        }
      finally
        {
        base.Dispose(disposing);
        }
      }

    /// <summary>
    /// One row to store: the reference whose sort keys are saved and the word count attributed to
    /// it.
    /// </summary>
    public class ReferenceAndWordCount
      {
      public DataTypeReference Reference;
      public int WordCount;
      }

    private void EnsureDataLoaded(string strResourceId, string strResourceVersion, Func<string, IEnumerable<ReferenceAndWordCount>> dataloader)
      {
      // Stays -1 unless a record with the requested version already exists, and in that case
      // nothing is loaded.
      long nResourceDBRecordID = -1;
      using (IConnector conn = m_db.CreateConnector())
        {
        using (conn.OpenConnection())
          {
          // first, query to see if the data we want is already there
          using (IDataReader resultsreader = conn.ExecuteReader(c_strSqlGetResourceInfo, "ResourceId", strResourceId))
            {
            // Only the first record found for the resource id is examined.
            if (resultsreader.Read())
              {
              long recordId = resultsreader.GetValue<long>(0);
              var strRecordResourceVersion = resultsreader.GetValue<string>(1);

              // A stale version's record and counts are deleted, and nResourceDBRecordID stays at
              // -1 so the data is reloaded below.
              if (strRecordResourceVersion != strResourceVersion)
                {
                // safe to just remove all pending work since this is all we're doing now - no other concurrent operations
                conn.ExecuteNonQuery(c_strSqlClearDataForResource, "ResourceRecordId", recordId);
                }
              else
                {
                nResourceDBRecordID = recordId;
                }
              }
            }

          if (nResourceDBRecordID == -1)
            {
            // The new resource record and all of its count rows are written in one transaction and
            // committed together.
            using (conn.BeginTransaction())
              {
              // The insert script ends with last_insert_rowid, so this scalar is the new record's
              // Id.
              nResourceDBRecordID = conn.ExecuteScalar<long>(c_strSqlInsertResource,
                "ResourceId", strResourceId,
                "ResourceVersion", strResourceVersion);

              // With a null loader the record is still written with no counts, so later calls with
              // the same version find it and load nothing.
              if (dataloader != null)
                {
                DataType previousRefDataType = null;
                long nDataTypeRecordId = -1;

                // there is probably a better way to do this insert, but the Isis wrapper doesn't really expose way to do the more complicated
                // query
                foreach (var data in dataloader(strResourceId))
                  {
                  // The data type id is looked up again only when the data type differs from the
                  // previous row's, so loaders that yield rows grouped by data type need one
                  // lookup per group.
                  if (data.Reference.DataType != previousRefDataType)
                    {
                    previousRefDataType = data.Reference.DataType;
                    // Passing true adds a DataTypeRecords row for a data type not seen before.
                    nDataTypeRecordId = GetDataTypeRecordId(conn, previousRefDataType, true);
                    }

                  conn.ExecuteNonQuery(c_strSqlInsertWordCount,
                    "ResourceRecordId", nResourceDBRecordID,
                    "DataTypeRecordId", nDataTypeRecordId,
                    "ReferenceStartSortKey", data.Reference.GetStartSortKey(),
                    "ReferencePastEndSortKey", data.Reference.GetPastEndSortKey(),
                    "WordCount", data.WordCount);
                  }
                }

              conn.CommitTransaction();
              }
            }
          }
        }
      }

    /// <summary>
    /// Returns the id stored for the data type's name, inserting a row when none exists and
    /// bAddIfMissing is true; otherwise a missing name gives -1.
    /// </summary>
    private static long GetDataTypeRecordId(IConnector conn, DataType dataType, bool bAddIfMissing)
      {
      var maybeId = conn.ExecuteScalar<long?>(c_strSqlGetDataTypeId, "DataTypeName", dataType.Name);

      if (!maybeId.HasValue && bAddIfMissing)
        {
        maybeId = conn.ExecuteScalar<long>(c_strSqlInsertDataType,
          "DataTypeName", dataType.Name);

        }

      return maybeId ?? -1;
      }
    }
  }
