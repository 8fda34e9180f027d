/*
 * Stores telemetry data points in a local SQLite file and hands them back in batches for
 * reporting. Points given to AddOperation go onto a background DatabaseWriterThread queue and are
 * written by RecordDataPoint. Reads, deletes and configuration access run synchronously on fresh
 * connectors. Every public member takes m_disposedLock and checks m_disposed, so this work is
 * serialized with Dispose. After disposal each call does nothing, except GetConfiguration, which
 * throws. The file holds a DataPoint table and a PropertyBag key/value table, which carries the
 * schema version and the captured-session ratio.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Json;
using Sytato.Utility.Logging;
using Sytato.Utility.SQLite;
using Sytato.Utility.Invariant;
using Lorvinix.TelemetryServices.Data;
using Newtonsoft.Json.Linq;

namespace Lorvinix.TelemetryServices.Services
{
	/// <summary>
	/// Provides local caching of SQL-formatted telemetry data.
	/// </summary>
	internal sealed class LocalSqlCache : IDisposable
	{
		private static readonly Logger Log = LogManager.GetLogger("LocalSqlCache");

		private const string c_databaseName = "Telemetry.db";
		private const string c_schemaVersionPropertyName = "SchemaVersionSetting";
		private const string c_ratioSessionsCapturedPropertyName = "RatioSessionsCaptured";
		/// <summary>
		/// Stored in PropertyBag when the tables are created; a file without this exact value fails
		/// the schema check in DoInitializeLocalFileDatabase.
		/// </summary>
		private const long c_currentSchemaVersion = 1L;
		/// <summary>
		/// Seeded as the ratio setting in a new database; the invariant string "0.2" is what
		/// GetConfiguration parses until SaveConfiguration replaces it.
		/// </summary>
		private const double c_defaultPercentSessionsCaptured = 0.20;

		/// <summary>
		/// Guards m_disposed and every use of m_db and m_writerThread, so no query or post can
		/// overlap Dispose tearing them down.
		/// </summary>
		private readonly object m_disposedLock;
		private bool m_disposed;

		private IConnectorProvider m_db;
		private DatabaseWriterThread<TelemetryDataPoint> m_writerThread;

		public LocalSqlCache(IConnectorProviderFactory connectorProviderFactory)
		{
			m_disposedLock = new object();
			// The database must exist before the writer thread is built, because the method group
			// m_db.CreateConnector binds to the provider assigned here.
			InitializeLocalFileDatabase(connectorProviderFactory);
			m_writerThread = new DatabaseWriterThread<TelemetryDataPoint>("Telemetry", m_db.CreateConnector, RecordDataPoint);
		}

        /// <summary>
        /// Asynchronously adds a telemetry operation to the queue to be written to
        /// the local database.
        /// </summary>
        /// <param name="operation">The operation to be queued.</param>
        /// <remarks>
        /// This method throws ArgumentNullException if operation is null.
        /// </remarks>
        public void AddOperation(TelemetryDataPoint operation)
        {
            if (operation == null)
            {
                throw new ArgumentNullException("operation");
            }

            // Holding the lock while posting keeps Dispose from disposing the writer thread
            // between the check and PostData; after disposal the point is dropped silently.
            lock (m_disposedLock)
            {
                if (m_disposed)
                    return;
                m_writerThread.PostData(operation);
            }
        }

        /// <summary>
        /// Synchronously retrieves a list of the oldest data points in the
        /// local database.
        /// </summary>
        /// <param name="moreBatches">Out value specifying whether there may be more batches of data.</param>
        /// <returns>A list of the oldest data points in the local database.</returns>
        public IList<TelemetryDataPoint> GetDataPoints(out bool moreBatches)
        {
            var dataPoints = new List<TelemetryDataPoint>();
            moreBatches = false;

            lock (m_disposedLock)
            {
                if (m_disposed)
                    return dataPoints;

                // The query has no ORDER BY, so which 100 rows come back is up to SQLite.
                using (var connector = m_db.CreateConnector())
                using (connector.OpenConnection())
                using (var dataReader = connector.ExecuteReader(
						@"
						SELECT
							dp.DataPointId,
							dp.SessionId,
							dp.SequenceNumber,
							dp.Time,
							dp.ElapsedMilliseconds,
							dp.Attributes
						FROM
							DataPoint AS dp
						LIMIT @BatchSize", "BatchSize", 100))
                {
                    while (dataReader.Read())
                    {
                        // Column order must match the SELECT list; the index advances once per
                        // property.
                        int columnIndex = 0;
                        var dataPoint = new TelemetryDataPoint
                        {
                            DataPointId = dataReader.GetValue<long>(columnIndex++),
                            SessionId = dataReader.GetValue<string>(columnIndex++),
                            SequenceNumber = dataReader.GetValue<long>(columnIndex++),
                            Time = new DateTime(dataReader.GetValue<long>(columnIndex++)),
                            ElapsedMilliseconds = dataReader.GetValue<long?>(columnIndex++),
                            Attributes = dataReader.GetValue<string>(columnIndex).FromJson<JObject>()
                        };

                        dataPoints.Add(dataPoint);
                    }

                    // A full batch of exactly 100 rows signals there may be more; 99 rows means
                    // the table was drained, and 100 may also mean exactly 100 were left.
                    moreBatches = dataPoints.Count == 100;
                }
            }
            return dataPoints;
        }

        /// <summary>
        /// Deletes telemetry data points with specified IDs from the local database.
        /// </summary>
        public void DeleteDataPoints(IEnumerable<long> dataPointIds)
        {
            // Skipping an empty set also avoids building the text "IN ( )", which is not valid
            // SQL.
            if (dataPointIds == null || !dataPointIds.Any())
                return;

            lock (m_disposedLock)
            {
                if (m_disposed)
                    return;

                using (var connector = m_db.CreateConnector())
                using (connector.OpenConnection())
                {
                    const string commandFormat = @"
							DELETE FROM 
								DataPoint 
							WHERE 
								DataPointId IN
								(
									@Ids
								)";

                    // The ids are written as invariant-culture integers joined by commas, so ids 3
                    // and 7 give "DataPointId IN (3,7)".
                    string sessionIdSql = commandFormat.Replace("@Ids", dataPointIds.Select(x=>x.ToString(CultureInfo.InvariantCulture)).Join(","));
                    
                    connector.ExecuteNonQuery(sessionIdSql);
                }
            }
        }

		/// <summary>
		/// Deletes all telemetry data from a given session.
		/// </summary>
		public void DeleteDataForSession(string sessionId)
		{
			lock (m_disposedLock)
			{
				if (m_disposed)
					return;

                using (var connector = m_db.CreateConnector())
                using (connector.OpenConnection())
					connector.ExecuteNonQuery("DELETE FROM DataPoint WHERE SessionId = @SessionId", "SessionId", sessionId);
			}
		}

		/// <summary>
		/// Deletes data that is older than a specified TimeSpan.
		/// </summary>
		public void DeleteOldData(TimeSpan age)
		{
			lock (m_disposedLock)
			{
				if (m_disposed)
					return;

				using (var connector = m_db.CreateConnector())
				using (connector.OpenConnection())
				{
					// Cutoff in UTC ticks, the same unit and clock as the stored Time values.
					var time = DateTime.UtcNow.Ticks - age.Ticks;

					// Removes whole sessions: if any point of a session is older than the cutoff,
					// all of that session's points go, including newer ones.
					connector.ExecuteNonQuery(
						@"
							DELETE
							FROM 
								DataPoint
							WHERE 
								SessionId IN
								(
									SELECT 
										SessionId
									FROM 
										DataPoint 
									WHERE
										Time < @Time
									GROUP BY 
										SessionId
								)", 
						"Time", time);
				}
			}
		}

		/// <summary>
		/// Retrieves the current cache configuration.
		/// </summary>
		/// <returns>Local cache configuration.</returns>
		public TelemetryConfiguration GetConfiguration()
		{
			var telemetryConfiguration = new TelemetryConfiguration();

			lock (m_disposedLock)
			{
				// Unlike the other members, this throws after disposal rather than returning a
				// default.
				if (m_disposed)
					throw new ObjectDisposedException("LocalSqlCache");

				using (var connector = m_db.CreateConnector())
				using (connector.OpenConnection())
				{
					// The value is the invariant string written by SaveConfiguration or by the
					// table seeding.
					telemetryConfiguration.RatioTelemetrySessionsCaptured =
						InvariantConvert.ParseDouble(GetProperty(connector, c_ratioSessionsCapturedPropertyName));
				}
			}
			return telemetryConfiguration;
		}

		/// <summary>
		/// Saves cache configuration to the database.
		/// </summary>
		/// <param name="configuration">Configuration to save.</param>
		public void SaveConfiguration(TelemetryConfiguration configuration)
		{
			if (configuration == null)
			{
				throw new ArgumentNullException("configuration");
			}

			lock (m_disposedLock)
			{
				if (m_disposed)
					return;

				using (var connector = m_db.CreateConnector())
				using (connector.OpenConnection())
				{
					// Stored with the invariant culture so the matching parse in GetConfiguration
					// reads it back regardless of the current culture.
					SetProperty(connector, c_ratioSessionsCapturedPropertyName,
						configuration.RatioTelemetrySessionsCaptured.ToString(CultureInfo.InvariantCulture));
				}
			}
		}

		/// <summary>
		/// Commits all queued operations to disk before returning.
		/// </summary>
		public void Flush()
		{
			lock (m_disposedLock)
			{
				if (m_disposed)
					return;
				m_writerThread.Flush();
			}
		}

		/// <summary>
		/// Disposes the object.
		/// </summary>
		public void Dispose()
		{
			lock (m_disposedLock)
			{
				// Flushing first writes queued points while the database is still open. The lock
				// is held throughout, so AddOperation cannot post after this point.
				if (m_writerThread != null)
					m_writerThread.Flush();

				DisposableUtility.Dispose(ref m_writerThread);
				DisposableUtility.Dispose(ref m_db);

				// Set last so the early checks in the other members see a fully disposed object.
				m_disposed = true;
			}
		}

		private void InitializeLocalFileDatabase(IConnectorProviderFactory connectorProviderFactory)
		{
			// The path is built outside the try so the catch can delete the same file that
			// DoInitializeLocalFileDatabase opens.
			var dbFilePath = PathUtility.Combine(connectorProviderFactory.BasePath ?? "", c_databaseName);
			try
			{
				DoInitializeLocalFileDatabase(connectorProviderFactory);
			}
			catch (Exception exception)
			{
				Log.Error("Telemetry failed to initialize local file database. Deleting database and trying again.");
				Log.Error(exception.ToString());
				// The file is deleted and initialization tried once more. A second failure escapes
				// the constructor.
				FileUtility.Delete(dbFilePath);
				DoInitializeLocalFileDatabase(connectorProviderFactory);
			}
		}

		private void DoInitializeLocalFileDatabase(IConnectorProviderFactory connectorProviderFactory)
		{
			// The first lambda counts PropertyBag rows with the current schema version and checks
			// the count against c_currentSchemaVersion. The second builds both tables and seeds
			// their properties inside one transaction.
			m_db = connectorProviderFactory.GetProviderForPath(
								c_databaseName,
								SQLiteUtility.CreateDefaultConnection,
								(conn) => conn.ExecuteScalar<long>("SELECT count() FROM PropertyBag WHERE Key = @Key AND Value = @Value;", 
									"Key", c_schemaVersionPropertyName, 
									"Value", c_currentSchemaVersion)
									== c_currentSchemaVersion,
								(conn) =>
								{
									using (conn.BeginTransaction())
									{
										Log.Debug("Creating Telemetry DB.");
										conn.ExecuteNonQuery(
											@"
								CREATE TABLE DataPoint (
									DataPointId INTEGER PRIMARY KEY NOT NULL,
									SessionId TEXT NOT NULL,
									SequenceNumber INTEGER NOT NULL,
									Time INTEGER NOT NULL,
									ElapsedMilliseconds INTEGER,
									Attributes TEXT
								);

								CREATE TABLE PropertyBag (
									Key TEXT PRIMARY KEY NOT NULL,
									Value TEXT NOT NULL
								);");
										// The schema row is written in the same transaction as the
										// tables, so a file whose transaction did not commit lacks
										// it and fails the version check.
										SetProperty(conn, c_schemaVersionPropertyName, c_currentSchemaVersion.ToString(CultureInfo.InvariantCulture));

										SetProperty(conn, c_ratioSessionsCapturedPropertyName, c_defaultPercentSessionsCaptured.ToString(CultureInfo.InvariantCulture));

										conn.CommitTransaction();
									}
								},
								SQLiteUtility.IsDatabaseCorrupt);
		}

		private static string GetProperty(IConnector openConnector, string propertyKey)
		{
			return
				openConnector.ExecuteScalar<string>(
					"SELECT Value FROM PropertyBag WHERE Key = @Key;",
					"Key", propertyKey);
		}

		private static void SetProperty(IConnector openConnector, string propertyKey, string propertyValue)
		{
			// Key is the PropertyBag primary key, so INSERT OR REPLACE overwrites an existing
			// value rather than adding a duplicate row.
			openConnector.ExecuteNonQuery(
				"INSERT OR REPLACE INTO PropertyBag (Key, Value) VALUES (@Key, @Value);",
				"Key", propertyKey,
				"Value", propertyValue);
		}

		/// <summary>
		/// Called by the writer thread with a batch of queued points. One connection serves the
		/// whole batch, and each point is a separate INSERT with no transaction.
		/// </summary>
		private static void RecordDataPoint(IConnector connector, TelemetryDataPoint[] persistableItems)
		{
			using (connector.OpenConnection())
			{
				foreach (var operation in persistableItems)
				{
					// DataPointId is left out, so SQLite assigns it as the INTEGER PRIMARY KEY
					// rowid.
					connector.ExecuteNonQuery(
						@"
							INSERT INTO 
								DataPoint (SessionId, SequenceNumber, Time, ElapsedMilliseconds, Attributes) 
							VALUES 
								(@SessionId, @SequenceNumber, @Time, @ElapsedMilliseconds, @Attributes)",
						"SessionId", operation.SessionId,
						"SequenceNumber", operation.SequenceNumber,
						"Time", operation.Time.Ticks,
						"ElapsedMilliseconds", operation.ElapsedMilliseconds,
						"Attributes", operation.Attributes.ToJson());
				}
			}
		}

        /// <summary>
        /// Deletes all cache
        /// </summary>
        internal void ClearAllCache()
        {
            lock (m_disposedLock)
            {
                if (m_disposed)
                    return;

                using (var connector = m_db.CreateConnector())
                {
                    using (connector.OpenConnection())
                    {
                        using (connector.BeginTransaction())
                        {
							// Only data points are removed; PropertyBag keeps the schema version
							// and ratio, so the database stays valid.
							connector.ExecuteNonQuery("DELETE FROM DataPoint;");
                            connector.CommitTransaction();
                        }
                    }
                }
            }
        }
	}
}
