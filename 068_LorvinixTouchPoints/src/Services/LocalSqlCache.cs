/*
 * Keeps unsent telemetry events in a local SQLite file, one JSON row per event, keyed by an
 * autoincrement id. The constructor first deletes the file if it fails SQLite's integrity check.
 * It then opens the database, creating the tables or upgrading the schema. AddEvent, GetAllEvents
 * and RemoveEvents each open their own connector, so cached rows outlive failed uploads until
 * removed by id. Dispose releases the connector provider.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Json;
using Sytato.Utility.Logging;
using Sytato.Utility.SQLite;
using Lorvinix.TouchPoints.Models;

namespace Lorvinix.TouchPoints.Services
{
	internal sealed class LocalSqlCache : IDisposable
	{
		#region Inner types

		/// <summary>
		/// Pairs a stored event with its row id; the id is what RemoveEvents uses to delete the
		/// row.
		/// </summary>
		public sealed class TouchPointsEventCacheItem
		{
			public long Id { get; set; }
			public EventWithRegistrationDto EventDto { get; set; }
		}
		#endregion

		/// <summary>
		/// Written into Info by the create script. A schema upgrade drops both tables and recreates
		/// them at this version, so any upgrade discards every cached event.
		/// </summary>
		private const int c_currentSchemaVersion = 5;
		private const string c_createTablesFormat =
			@"
			create table Info(
				Version integer not null
			);

			create table TouchPoints(
				TouchPointsLogId integer primary key autoincrement,
				Event text not null);

				insert into Info (Version) values ({0});
			";

		private static readonly Logger Log = LogManager.GetLogger("LocalSqlCache");
		private IConnectorProvider m_database;

		public LocalSqlCache(IConnectorProviderFactory connectorProviderFactory)
		{
			var path = PathUtility.Combine(connectorProviderFactory.BasePath ?? "", "TouchPointsManager.db");
			// Runs before the provider is built, so a corrupt file is deleted and then recreated
			// empty by the create callback.
			CheckDatabaseIntegrity(path);

			m_database = connectorProviderFactory.GetProviderForPath("TouchPointsManager.db",
				SQLiteUtility.CreateDefaultConnection,
				conn => LocalFileDatabase.UpgradeDatabase(conn, c_currentSchemaVersion,
					"select Version from Info;", GetDeleteOldSchemaUpgradeSql),
				conn =>
				{
					// Creates both tables and records the schema version in Info.
					conn.ExecuteNonQuery(StringUtility.FormatInvariant(c_createTablesFormat, c_currentSchemaVersion));
					return;
				},
				SQLiteUtility.IsDatabaseCorrupt);
		}

		/// <summary>
		/// Stores the provided event in the touch points database.
		/// </summary>
		/// <param name="eventDto">The event to store.</param>
		/// <returns>The id of the created record.</returns>
		public TouchPointsEventCacheItem AddEvent(EventWithRegistrationDto eventDto)
		{
			if (eventDto == null)
				throw new ArgumentNullException();

			long Id;

			using (var connection = m_database.CreateConnector())
			{
				using (connection.BeginTransaction())
				{
					// The insert and last_insert_rowid run on the same connection inside one
					// transaction, so the returned id belongs to this row.
					const String stmt =
						@"insert into TouchPoints (Event) values (@Event);
						select last_insert_rowid();";

					Id = connection.ExecuteScalar<long>(stmt,
						"Event", JsonUtility.ToJson(eventDto));

					connection.CommitTransaction();
				}
			}

			return new TouchPointsEventCacheItem { Id = Id, EventDto = eventDto };
		}

		/// <summary>
		/// Retrieves all the events in the cache.
		/// </summary>
		/// <returns>All the events in the touch points database.</returns>
		public ReadOnlyCollection<TouchPointsEventCacheItem> GetAllEvents()
		{
			var returnList = new List<TouchPointsEventCacheItem>();

			using (var connection = m_database.CreateConnector())
			using (connection.OpenConnection())
			using (var reader = connection.ExecuteReader("select TouchPointsLogId, Event from TouchPoints;"))
			{
				while (reader.Read())
				{
					long Id;
					string Event;
					reader.GetValues(out Id, out Event);
					// Each row's JSON is deserialized back into an EventWithRegistrationDto. The
					// returned item carries the row id for later deletion.
					returnList.Add(new TouchPointsEventCacheItem { EventDto = JsonUtility.FromJson<EventWithRegistrationDto>(Event), Id = Id });
				}
				return returnList.ToReadOnlyCollection();
			}
		}

		/// <summary>
		/// Delete specific events by their ids.
		/// </summary>
		/// <param name="events">The events to delete.</param>
		public void RemoveEvents(IEnumerable<TouchPointsEventCacheItem> events)
		{
			using (var connection = m_database.CreateConnector())
			{
				using (connection.BeginTransaction())
				{
					// Ids are formatted with the invariant culture and joined by commas. For
					// example, items with ids 3 and 7 give "delete from TouchPoints where
					// TouchPointsLogId in (3,7)".
					const String del = "delete from TouchPoints where TouchPointsLogId in ({0})";

					connection.ExecuteScalar<object>(StringUtility.FormatInvariant(del,
						StringUtility.Join(events.Select(x => x.Id).Select(x => x.ToString(CultureInfo.InvariantCulture)), ",")));

					connection.CommitTransaction();
				}
			}
		}

		/// <summary>
		/// Dispose of attached disposables
		/// </summary>
		public void Dispose()
		{
			DisposableUtility.Dispose(ref m_database);
			System.GC.SuppressFinalize(this);
		}

		private void CheckDatabaseIntegrity(string path)
		{
			// A missing file needs no check; the provider creates a fresh database.
			if (!File.Exists(path))
				return;

			var isIntact = false;

			try
			{
				using (var conn = SQLiteUtility.CreateDefaultReadOnlyConnection(path))
				{
					conn.Open();

					using (var cmd = new SQLiteCommand(@"PRAGMA integrity_check(1);", conn))
					{
						// integrity_check(1) reports at most one problem row; a sound database
						// returns the single row "ok".
						var output = cmd.ExecuteReader().DisposeAfter(reader => reader.ReadToEnd(r => r.GetValue(0).CastValue<string>()));

						isIntact = output.Count == 1 && string.Equals(output[0], "ok", StringComparison.OrdinalIgnoreCase);
					}
				}
			}
			catch (Exception ex)
			{
				// Any exception, such as a file that cannot be opened, leaves isIntact false, so
				// the file is deleted below.
				Log.Error("Database {0} failed integrity check - {1}", path, ex);
			}

			if (!isIntact)
			{
				var result = FileUtility.TryDelete(path);
				Log.Info("Delete database result = {0}", result);
			}
		}

		/// <summary>
		/// Drops both tables and reruns the create script at c_currentSchemaVersion.
		/// </summary>
		private static string GetDeleteOldSchemaUpgradeSql(int currentVersion)
		{
			return @"
			drop table if exists Info;
			drop table if exists TouchPoints;
			" + StringUtility.FormatInvariant(c_createTablesFormat, c_currentSchemaVersion);
		}
	}
}
