/*
 * Stores resource-view tracking records in a local SQLite database file and hands them back in
 * batches for submission. The constructor gets a connector provider for that file. It passes an
 * upgrade helper a reader for the stored version, a callback that backs up the file under the
 * version number, and a create step that builds the tables and the version row. AddRecordsToSubmit
 * saves each record as serialized parameter text together with the current registration id.
 * GetRecordsToSubmit reads only rows flagged as having a valid id and keeps their row ids, so
 * Submitted can delete exactly those rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.SQLite;
using Lorvinix.ResourceViewTracking.Client;

namespace Sytato.DigitalLibrary
{
	public sealed class DatabaseResourceViewTrackerClientRepository : DisposableService, IResourceViewTrackerClientRepository
	{
		/// <summary>
		/// Written to Info when the database is created and handed to the upgrade helper as the
		/// current schema version.
		/// </summary>
		private const int c_nSchemaVersion = 1; //Always rev this when schema changes

		/// <summary>
		/// Record holds the serialized parameter text; HasValidDeviceAppId is indexed because the
		/// read, the count and the back-fill all filter on it.
		/// </summary>
		private const string c_strSqlCreateTables =
			@"
			create table Info (
				Version integer not null
				);

			create table ResourceViewRecords (
				RowId integer primary key autoincrement,
				Record text not null,
				DeviceAppId text,
				HasValidDeviceAppId bool not null
				);

			create index ResourceViewRecords_HasValidDeviceAppId on ResourceViewRecords(HasValidDeviceAppId);
			";

		private const string c_strSqlGetInfo =
			@"
			select Version from Info;
			";

		private const string c_strSqlSetInfo =
			@"
			insert into Info (Version) values (@Version);
			";

		public DatabaseResourceViewTrackerClientRepository(ConnectorProviderFactory factory, DeviceResourceManager deviceResourceManager)
		{
			m_deviceResourceManager = deviceResourceManager;

			m_db = factory.GetProviderForPath(
				"resourceviewrecords.db",
				SQLiteUtility.CreateDefaultConnection,
				conn => LocalFileDatabaseUtility.UpgradeDatabase(
					conn,
					c_nSchemaVersion,
					c => (int)c.ExecuteScalar<long>(c_strSqlGetInfo),
					UpgradeDatabase,
					version =>
						{
							// With no base path there is no file path to build, so the backup is
							// skipped.
							if (factory.BasePath != null)
								LocalFileDatabaseUtility.BackUpDatabaseFile(Path.Combine(factory.BasePath, "resourceviewrecords.db"), version.ToString(CultureInfo.InvariantCulture));
						}),
				conn =>
					{
						// Tables first, then the version row, so the version query finds exactly
						// one row on later opens.
						conn.ExecuteNonQuery(c_strSqlCreateTables);
						conn.ExecuteNonQuery(c_strSqlSetInfo, "Version", c_nSchemaVersion);
					},
				SQLiteUtility.IsDatabaseCorrupt);
		}

		/// <summary>
		/// Adds tracking records.  Should be called as we record resource views.
		/// </summary>
		public void AddRecordsToSubmit(IEnumerable<TrackedRecord> records)
		{
			// Materializing once means a lazy sequence is enumerated a single time, before any
			// database work begins.
			var trackedRecords = records.ToList();

			using (var conn = m_db.CreateConnector())
			using (conn.BeginTransaction())
			{
				foreach (var rec in trackedRecords)
				{
					// Offset and Length are stored as invariant-culture strings and the timestamp
					// as ISO 8601, matching the int.Parse and ParseIso8601 calls in
					// GetRecordsToSubmitWithRowId.
					var recordDict = new ParametersDictionaryBuilder
						{
							{ "UserAgent", rec.Source.UserAgent },
							{ "UserId", rec.Source.UserId },
							{ "DateTimeOffset", DateTimeOffsetUtility.ToIso8601(rec.Segment.DateTimeOffset) },
							{ "Length", rec.Segment.Length.ToString(CultureInfo.InvariantCulture) },
							{ "Offset", rec.Segment.Offset.ToString(CultureInfo.InvariantCulture) },
							{ "ResourceId", rec.Resource.Id },
							{ "ResourceVersion", rec.Resource.Version },
						};

					// The flag is the negation of IsUnregisteredDeviceId: "12345" stores 1, while
					// null or "DeviceNotRegistered" stores 0, so that row is not read until it is
					// back-filled.
					var deviceAppId = m_deviceResourceManager.RegistrationId;

					conn.ExecuteNonQuery(
@"
						insert into ResourceViewRecords (Record, DeviceAppId, HasValidDeviceAppId)
							values (@Record, @DeviceAppId, @HasValidDeviceAppId)",
						"Record", recordDict.ToParametersDictionary().ToString(),
						"DeviceAppId", deviceAppId,
						"HasValidDeviceAppId", DeviceInfoUtility.IsUnregisteredDeviceId(deviceAppId) == false);
				}

				//If previously records had no deviceId, update them
				if (DeviceInfoUtility.IsUnregisteredDeviceId(m_deviceResourceManager.RegistrationId) == false)
				{
					// Runs in the same transaction as the inserts: once a registered id exists,
					// every row saved with flag 0 takes that id and becomes readable.
					conn.ExecuteNonQuery(
@"update ResourceViewRecords set DeviceAppId = @ValidId, HasValidDeviceAppId = 1 where HasValidDeviceAppId = 0",
						"ValidId", m_deviceResourceManager.RegistrationId);
				}

				// The inserts and the back-fill are committed together here.
				conn.CommitTransaction();
			}
		}

		/// <summary>
		/// The provider is released only on explicit disposal, and the finally block ensures the
		/// base class runs even if that release throws.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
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
		/// Get records to submit
		/// </summary>
		public ITrackedRecordsToSubmit GetRecordsToSubmit(int maxRecordCount)
		{
			Dictionary<long, TrackedRecord> recordsWithRowId;

			using (var conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				recordsWithRowId = GetRecordsToSubmitWithRowId(conn, maxRecordCount);

				// The count and the read share one transaction, so they see the same rows. For
				// example, with 250 valid rows and maxRecordCount 100, 100 < 250 makes the batch
				// partial.
				return new OurTrackedRecordsToSubmit(this, recordsWithRowId, recordsWithRowId.Count < CountOfValidRows(conn));
			}
		}

		/// <summary>
		/// Sweep ids when submitted
		/// </summary>
		private sealed class OurTrackedRecordsToSubmit : ITrackedRecordsToSubmit
		{
			private readonly DatabaseResourceViewTrackerClientRepository m_clientRepository;
			private readonly Dictionary<long, TrackedRecord> m_rowIdToRecords;
			private readonly bool m_isPartial;

			/// <summary>
			/// Keeps the batch keyed by row id, so Submitted removes only these rows and records
			/// added after the read stay queued.
			/// </summary>
			public OurTrackedRecordsToSubmit(DatabaseResourceViewTrackerClientRepository clientRepository, Dictionary<long, TrackedRecord> rowIdToRecordsToSubmit, bool isPartial)
			{
				m_clientRepository = clientRepository;
				m_rowIdToRecords = rowIdToRecordsToSubmit;
				m_isPartial = isPartial;
			}

			public ICollection<TrackedRecord> Records
			{
				// Builds a new list on every get.
				get { return m_rowIdToRecords.Values.ToList(); }
			}

			public bool IsPartial
			{
				get { return m_isPartial; }
			}

			/// <summary>
			/// The deletes run in one transaction; rows already removed match nothing on a repeat
			/// call.
			/// </summary>
			public void Submitted()
			{
				using (var conn = m_clientRepository.m_db.CreateConnector())
				using (conn.BeginTransaction())
				{
					foreach (var rowId in m_rowIdToRecords.Keys)
					{
						conn.ExecuteNonQuery("delete from ResourceViewRecords where RowId = @RowId", "RowId", rowId);
					}

					conn.CommitTransaction();
				}
			}
		}

		private static Dictionary<long, TrackedRecord> GetRecordsToSubmitWithRowId(IConnector conn, int maxRecordCount)
		{
			const string sqlSelect =
@"select RowId, Record, DeviceAppId from ResourceViewRecords where HasValidDeviceAppId = 1 limit @Limit";

			var reader = conn.ExecuteReader(sqlSelect, "Limit", maxRecordCount);
			// The reader is disposed once all rows are read. Each Record text is parsed back into
			// a dictionary, but the device id comes from the column, so back-filled ids are the
			// ones used.
			return reader.DisposeAfter(r => r.ReadToEnd(x => new { RowId = x.GetValue<long>(0), Record = x.GetValue<string>(1), DeviceAppId = x.GetValue<string>(2) }))
				.Select(x => new { x.RowId, Params = new ParametersDictionary(x.Record), x.DeviceAppId })
				.ToDictionary(x => x.RowId,
					x => new TrackedRecord(
						new TrackedSourceInfo(x.Params["UserId"], x.DeviceAppId, x.Params["UserAgent"]),
						new TrackedResourceInfo(x.Params["ResourceId"], x.Params["ResourceVersion"]),
						new TrackedSegmentInfo(int.Parse(x.Params["Offset"]), int.Parse(x.Params["Length"]), DateTimeOffsetUtility.ParseIso8601(x.Params["DateTimeOffset"]))));
		}

		private static long CountOfValidRows(IConnector conn)
		{
			return conn.ExecuteScalar<long>("select count(*) from ResourceViewRecords where HasValidDeviceAppId = 1");
		}

		private static bool UpgradeDatabase(IConnector conn, int currentSchemaVersion)
		{
			return false;
		}

		private readonly DeviceResourceManager m_deviceResourceManager;

		private IConnectorProvider m_db;
	}
}
