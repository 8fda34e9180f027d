/*
 * Creates, opens and upgrades an SQLite file that catalogs text segment indexes. An Info table
 * holds the schema version and the driver metadata version, DataTypes maps each data type name to
 * an index type and a table, and Headwords maps each language to a table. Create and TryOpen each
 * build a connector pool, which the manager keeps and shares with every index object it hands out.
 * AddReferenceIndex and AddHeadwordIndex register and create a table in one transaction, fill it
 * through the new index object, then add SQL indexes unless the work was canceled.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;

using Sytato.DataTypes;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Logging;
using Sytato.Utility.SQLite;
using Sytato.Utility.Threading;

namespace Sytato.SearchEngine.Resource
{
	public sealed class TextSegmentIndexManager : IDisposable
	{
		/// <summary>
		/// Returns null rather than overwriting when the file already exists. Otherwise the file is
		/// opened writable, may be created, and is stamped with schema version 5 and the caller's
		/// driver metadata version, which TryOpen later compares.
		/// </summary>
		public static TextSegmentIndexManager Create(string filePath, string driverMetadataVersion)
		{
			if (filePath == null)
				throw new ArgumentNullException(nameof(filePath));
			if (driverMetadataVersion == null)
				throw new ArgumentNullException(nameof(driverMetadataVersion));

			if (File.Exists(filePath))
				return null;

			var poolConnectors = CreateConnectorPool(CreateDefaultConnectionString(filePath, create: true));

			using (var connector = poolConnectors.BorrowObject())
			using (connector.OpenConnection())
			{
				connector.ExecuteNonQuery(@"
			create table Info (
				Version integer not null,
				DriverMetadataVersion text not null
			);");
				connector.ExecuteNonQuery(@"
			insert into Info(Version, DriverMetadataVersion)
			values (@Version, @DriverMetadataVersion);",
					"@Version", 5,
					"@DriverMetadataVersion", driverMetadataVersion);

				connector.ExecuteNonQuery(@"
			create table DataTypes (
				DataTypeName text primary key not null,
				IndexType text not null,
				TableName text unique not null
			);
			");

				connector.ExecuteNonQuery(@"
			create table Headwords (
				Language text not null primary key,
				TableName text unique not null
			);
		");
			}

			return new TextSegmentIndexManager(poolConnectors);
		}

		/// <summary>
		/// Returns null, without throwing, for null arguments or a missing file; the file is opened
		/// read-only with FailIfMissing set.
		/// </summary>
		public static TextSegmentIndexManager TryOpen(string filePath, string driverMetadataVersion)
		{
			if (filePath == null)
				return null;
			if (driverMetadataVersion == null)
				return null;

			if (!File.Exists(filePath))
				return null;

			return TryOpenWithConnectionString(CreateDefaultConnectionString(filePath, create: false), driverMetadataVersion);
		}

		/// <summary>
		/// Accepts the file only when the first Info row has schema version 5 or 4 and an exactly
		/// equal driver metadata version. Any other version, an empty Info table (nVersion stays
		/// -1), or a DbException (which is logged) yields null.
		/// </summary>
		public static TextSegmentIndexManager TryOpenWithConnectionString(string connectionString, string driverMetadataVersion)
		{
			if (connectionString == null)
				return null;
			if (driverMetadataVersion == null)
				return null;

			try
			{
				var poolConnectors = CreateConnectorPool(connectionString);

				using (var scope = Scope.Create(poolConnectors))
				using (var connector = poolConnectors.BorrowObject())
				using (connector.OpenConnection())
				using (var dataReader = connector.ExecuteReader("select Version, DriverMetadataVersion from Info limit 1;"))
				{

					long nVersion = -1;
					string strDriverMetadataVersion = null;
					if (dataReader.Read())
						DataReaderUtility.GetValues(dataReader, out nVersion, out strDriverMetadataVersion);
					if (((nVersion == 5) || (nVersion == 4)) && (strDriverMetadataVersion == driverMetadataVersion))
					{
						// Cancelled only on this success path, just before the pool passes to the
						// new manager; on every other path the scope is disposed uncancelled.
						scope.Cancel();
						return new TextSegmentIndexManager(poolConnectors);
					}
				}
			}
			catch (DbException ex)
			{
				ApplicationUtility.LogException(ex, @"Unable to open milestone index '{0}' with driver metadata version {1}", connectionString, driverMetadataVersion);
			}

			return null; // failed to open
		}

		/// <summary>
		/// Verify fails when the data type already has a row in DataTypes. The table and its
		/// catalog row are committed first, so the index constructor, which reads DataTypeName back
		/// by table name, can find them. Rows are then added outside that transaction, and the SQL
		/// indexes are created only if state was not canceled, so a canceled load leaves a
		/// registered table without them.
		/// </summary>
		public TextSegmentReferenceIndex AddReferenceIndex(DataType dataType, IEnumerable<(TextSegment Range, DataTypeReference Reference)> items, IWorkState state)
		{
			using (var connector = GetConnector())
			{
				TextSegmentReferenceIndexMetadata datum;
				using (connector.OpenConnection())
				using (connector.BeginTransaction())
				{
					using (var idr = connector.ExecuteReader("select IndexType, TableName from DataTypes where DataTypeName = @DataTypeName;", "DataTypeName", dataType.Name))
						Verify.IsFalse(idr.Read());

					datum = GetNewReferenceIndexMetadata(dataType);

					connector.ExecuteNonQuery(GetTableCreationSql(datum.IndexType, datum.TableName));

					connector.ExecuteScalar<long>(@"
			insert into DataTypes(DataTypeName, IndexType, TableName) values(@DataTypeName, @IndexType, @TableName);
			select last_insert_rowid();
			",
						"DataTypeName", dataType.Name,
						"IndexType", datum.IndexType,
						"TableName", datum.TableName);

					connector.CommitTransaction();
				}

				var index = CreateReferenceIndex(m_connectorPool, datum);

				index.Add(items, state);

				if (!state.Canceled)
					CreateTableIndex(connector, datum.IndexType, datum.TableName);

				return index;
			}
		}

		/// <summary>
		/// Follows the same sequence as AddReferenceIndex, keyed by language in Headwords and
		/// always using the Headword table layout; the neutral language is rejected before any
		/// database work.
		/// </summary>
		public TextSegmentHeadwordIndex AddHeadwordIndex(LanguageName language, IEnumerable<(TextSegment Range, string Headword)> items, IWorkState state)
		{
			if (language == LanguageName.Neutral)
				throw new ArgumentException("Language cannot be neutral", nameof(language));

			using (var connector = GetConnector())
			{
				string strTableName;
				using (connector.OpenConnection())
				using (connector.BeginTransaction())
				{
					using (var reader = connector.ExecuteReader("select TableName from Headwords where Language = @Language;", "Language", language))
					{
						Verify.IsFalse(reader.Read());
					}

					strTableName = GetNewHeadwordIndexTableName(language);

					connector.ExecuteNonQuery(GetTableCreationSql("Headword", strTableName));

					connector.ExecuteScalar<long>(@"
			insert into Headwords(Language, TableName) values(@Language, @TableName);
			select last_insert_rowid();
			",
						"Language", language,
						"TableName", strTableName);

					connector.CommitTransaction();
				}

				var index = CreateHeadwordIndex(m_connectorPool, strTableName);

				index.Add(items, state);

				if (!state.Canceled)
				{
					CreateTableIndex(connector, "Headword", strTableName);
				}

				return index;
			}
		}

		/// <summary>
		/// Index objects returned by this manager borrow connectors from this same pool, so they
		/// rely on it.
		/// </summary>
		public void Dispose()
		{
			m_connectorPool.Dispose();
		}

		/// <summary>
		/// Each read queries DataTypes afresh and returns a new dictionary.
		/// </summary>
		public TextSegmentReferenceIndexDictionary ReferenceIndexes
		{
			get
			{
				using (var connector = GetConnector())
				using (connector.OpenConnection())
				{
					return GetReferenceIndexes(connector);
				}
			}
		}

		public TextSegmentHeadwordIndexDictionary HeadwordIndexes
		{
			get
			{
				using (var connector = GetConnector())
				using (connector.OpenConnection())
				{
					return GetHeadwordIndexes(connector);
				}
			}
		}

		/// <summary>
		/// Reference indexes come first, then headword indexes, each in its dictionary's
		/// enumeration order.
		/// </summary>
		public IReadOnlyList<TextSegmentIndex> Indexes
		{
			get
			{
				using (var connector = GetConnector())
				using (connector.OpenConnection())
				{
					return GetReferenceIndexes(connector).Values.Cast<TextSegmentIndex>().Concat(GetHeadwordIndexes(connector).Values).ToList();
				}
			}
		}

		/// <summary>
		/// Moves a version 3 file to version 4 by recomputing HeadwordKey for the 'arc' and 'he'
		/// headword tables with the current string folder for each language. At any other version
		/// it returns before the commit. Every rewrite and the version bump share one transaction,
		/// so the version reads 4 only once all keys are refolded. TryOpen accepts only versions 4
		/// and 5, so a version 3 file must pass through here first.
		/// </summary>
		public static void UpgradeVersionToUpdatedHebrewFolding(string filePath)
		{
			using (var connection = SQLiteUtility.CreateConnection(ConnectionUtility.CreateConnectionString(
				"Data Source", filePath,
				"Default Timeout", 86400,
				"FailIfMissing", true)))
			using (var connector = new Connector(connection))
			using (connector.OpenConnection())
			using (connector.BeginTransaction())
			{
				long lVersion = connector.ExecuteScalar<long>("select Version from Info");
				if (lVersion != 3)
					return;

				var rgItems = DisposableUtility.DisposeAfter(connector.ExecuteReader(@"select Language, TableName from Headwords where Language in ('arc', 'he')"), reader => DataReaderUtility.ReadToEnd(reader, record => new { Language = record.GetString(0), TableName = record.GetString(1) }));

				foreach (var item in rgItems)
				{
					Log.Info("Updating Hebrew script folding in table {0} in {1}", item, filePath);
					var strTableName = item.TableName;
					var folding = new LanguageInfo(new LanguageName(item.Language)).StringFolder;
					var rgFoldingInfo = DisposableUtility.DisposeAfter(connector.ExecuteReader(StringUtility.FormatInvariant("select rowid, Headword from {0}", strTableName)), reader => DataReaderUtility.ReadToEnd(reader, record => new { RowId = reader.GetInt64(0), Text = reader.GetString(1) }));
					var strUpdate = StringUtility.FormatInvariant("update {0} set HeadwordKey = @HeadwordKey where rowid = @RowId", strTableName);
					foreach (var foldingInfo in rgFoldingInfo)
					{
						var strNewFolding = folding.Fold(foldingInfo.Text);
						connector.ExecuteNonQuery(strUpdate, "HeadwordKey", strNewFolding, "RowId", foldingInfo.RowId);
					}
				}

				connector.ExecuteNonQuery("update Info set Version = @Version", "Version", 4);

				connector.CommitTransaction();
			}
		}

		/// <summary>
		/// Picks the concrete class from the stored IndexType string; an unknown type throws
		/// InvalidOperationException.
		/// </summary>
		internal static TextSegmentReferenceIndex CreateReferenceIndex(ObjectPool<IConnector> poolConnectors, TextSegmentReferenceIndexMetadata metadata)
		{
			switch (metadata.IndexType)
			{
				case IndexTypes.Binary:
				return new TextSegmentReferenceIndexBinary(poolConnectors, metadata.TableName);

				case IndexTypes.String:
				return new TextSegmentReferenceIndexString(poolConnectors, metadata.TableName);

				default:
				throw new InvalidOperationException();
			}
		}

		internal static TextSegmentHeadwordIndex CreateHeadwordIndex(ObjectPool<IConnector> poolConnectors, string strTableName)
		{
			return new TextSegmentHeadwordIndex(poolConnectors, strTableName);
		}

		private TextSegmentIndexManager(ObjectPool<IConnector> connectorPool)
		{
			m_connectorPool = connectorPool;
		}

		/// <summary>
		/// At most 20 connectors may be borrowed at once and up to 10 kept idle; each pooled
		/// connector gets its own SQLite connection built from the same connection string.
		/// </summary>
		private static ObjectPool<IConnector> CreateConnectorPool(string connectionString)
		{
			var connectorPoolableObjectFactory = new ConnectorPoolableObjectFactory(pool => new PoolableConnector(SQLiteUtility.CreateConnection(connectionString), pool));
			var config = new ObjectPoolConfig
			{
				MaxActive = 20,
				MaxIdle = 10 // expensive jobs tend to be all done at once
			};
			return new ObjectPool<IConnector>(connectorPoolableObjectFactory, config);
		}

		/// <summary>
		/// With create set to true, the file may be created and is writable; otherwise it must
		/// exist and is read-only. Memory mapping is set to 2 * 2^30 bytes (2 GiB) in 64-bit
		/// processes, where IntPtr.Size is 8, and to 0 otherwise.
		/// </summary>
		private static string CreateDefaultConnectionString(string filePath, bool create)
		{
			return ConnectionUtility.CreateConnectionString(
				"Data Source", filePath,
				"Default Timeout", 86400,
				"FailIfMissing", !create,
				"_MmapSize", (IntPtr.Size == 8) ? (long)(2 * (1u << 30)) : 0,
				"Read Only", !create,
				"Page Size", 4096);
		}

		private TextSegmentReferenceIndexDictionary GetReferenceIndexes(IConnector conn)
		{
			using (var reader = conn.ExecuteReader("select DataTypeName, IndexType, TableName from DataTypes;"))
			{
				var rgDtIndexes = reader.ReadToEnd(x => x.GetValues<string, string, string>())
					.ToDictionary(x => x.Item1, x => new TextSegmentReferenceIndexMetadata(x.Item2, x.Item3));
				return new TextSegmentReferenceIndexDictionary(m_connectorPool, rgDtIndexes);
			}
		}

		private TextSegmentHeadwordIndexDictionary GetHeadwordIndexes(IConnector conn)
		{
			using (var reader = conn.ExecuteReader("select Language, TableName from Headwords;"))
			{
				var rgHeadwordIndexes = reader.ReadToEnd(x => x.GetValues<string, string>()).ToDictionary(x => new LanguageName(x.Item1), x => x.Item2);
				return new TextSegmentHeadwordIndexDictionary(m_connectorPool, rgHeadwordIndexes);
			}
		}

		/// <summary>
		/// Data types deriving from StringDataTypeBase get a String index and all others get
		/// Binary. The table name is built from the type name, so 'Verse' gives
		/// 'SegmentReferences_Verse'.
		/// </summary>
		private static TextSegmentReferenceIndexMetadata GetNewReferenceIndexMetadata(DataType dataType)
		{
			string strTypeName = (dataType is StringDataTypeBase) ? IndexTypes.String : IndexTypes.Binary;
			var strTableName = "SegmentReferences_" + MakeSafeSqlIdentifier(dataType.Name);
			return new TextSegmentReferenceIndexMetadata(strTypeName, strTableName);
		}

		private static string GetNewHeadwordIndexTableName(LanguageName language)
		{
			return "SegmentHeadwords_" + MakeSafeSqlIdentifier(language.ToString());
		}

		/// <summary>
		/// Encodes every character outside A-Z, a-z, 0-9 and '_' with a '$' prefix, so the result
		/// can be spliced into SQL text as a bare table name.
		/// </summary>
		private static string MakeSafeSqlIdentifier(string text)
		{
			var settings = new UrlEncodingSettings
			{
				EncodedBytePrefixChar = '$',
				ShouldEncodeChar = (ch => ch is not (>= 'A' and <= 'Z') and not (>= 'a' and <= 'z') and not (>= '0' and <= '9') and not '_')
			};
			return UrlEncoding.Encode(text, settings);
		}

		/// <summary>
		/// All three layouts store a segment as its start offset and past-end offset. Binary adds
		/// start and past-end sort keys for the reference, and Headword stores the text alongside
		/// its folded key. The {0} placeholder is the only brace in each text, so formatting
		/// inserts just the table name.
		/// </summary>
		private static string GetTableCreationSql(string indexType, string tableName)
		{
			string strSql;
			switch (indexType)
			{
				case IndexTypes.Binary:
				strSql = @"
			create table {0} (
				TextSegmentOffset int not null,
				TextSegmentPastEnd int not null,
				Reference blob not null,
				ReferenceStartSortKey blob not null,
				ReferencePastEndSortKey blob not null
			);
		";
				break;
				case IndexTypes.String:
				strSql = @"
			create table {0} (
				TextSegmentOffset int not null,
				TextSegmentPastEnd int not null,
				Reference text not null
			);
		";
				break;
				case IndexTypes.Headword:
				strSql = @"
			create table {0} (
				TextSegmentOffset int not null,
				TextSegmentPastEnd int not null,
				Headword text not null,
				HeadwordKey text not null
			);
		";
				break;
				default:
				throw new InvalidOperationException();
			}
			return StringUtility.FormatInvariant(strSql, tableName);
		}

		/// <summary>
		/// Runs in its own transaction on the caller's connector, after the table has been filled.
		/// </summary>
		private static void CreateTableIndex(IConnector conn, string indexType, string tableName)
		{
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				conn.ExecuteNonQuery(GetTableIndexCreationSql(indexType, tableName));
				conn.CommitTransaction();
			}
		}

		/// <summary>
		/// Index names are the table name plus a suffix. String indexes the past-end offset
		/// together with the offset, while Binary and Headword index the offset alone, plus the
		/// sort keys or the folded key.
		/// </summary>
		private static string GetTableIndexCreationSql(string strIndexType, string strTableName)
		{
			string strSql;
			switch (strIndexType)
			{
				case IndexTypes.Binary:
				strSql = @"
			create index {0}_Segment on {0}(TextSegmentOffset);
			create index {0}_Reference on {0}(ReferenceStartSortKey, ReferencePastEndSortKey);
			";
				break;

				case IndexTypes.String:
				strSql = @"
			create index {0}_Segment on {0}(TextSegmentOffset, TextSegmentPastEnd);
			create index {0}_Reference on {0}(Reference);
		";
				break;

				case IndexTypes.Headword:
				strSql = @"
			create index {0}_Segment on {0}(TextSegmentOffset);
			create index {0}_HeadwordKey on {0}(HeadwordKey);
		";
				break;

				default:
				throw new InvalidOperationException();
			}

			return StringUtility.FormatInvariant(strSql, strTableName);
		}

		private IConnector GetConnector()
		{
			return m_connectorPool.BorrowObject();
		}

		private readonly ObjectPool<IConnector> m_connectorPool;

		private static readonly Logger Log = LogManager.GetLogger(typeof(TextSegmentIndexManager).Name);

		/// <summary>
		/// Binary and String are stored in the DataTypes.IndexType column and matched by the
		/// switches above, so changing a value would make rows in existing files hit the default
		/// case and throw.
		/// </summary>
		private static class IndexTypes
		{
			public const string Binary = "Binary", String = "String", Headword = "Headword";
		}
	}
}
