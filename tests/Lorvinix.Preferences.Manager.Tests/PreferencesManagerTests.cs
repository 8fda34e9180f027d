/*
 * Checks PreferencesManager storage by reading its Preferences.db SQLite file directly, and its
 * sync between two managers through a SyncServiceHandler on a ServiceHost. Each test works in
 * subfolders of a unique temporary folder that Dispose deletes. Rows are found by the legal sync
 * id derived from the preference key. Each check reads the stored value, the deletion flag and the
 * sync state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Lorvinix.Preferences;
using Lorvinix.Sync;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.WebService;
using Sytato.Utility.Net;
using Sytato.Utility.Preferences;
using Sytato.Utility.SQLite;
using Sytato.Utility.Threading;
using ServiceStandIns;
using Xunit;

namespace Lorvinix.Preferences.Manager.Tests
{
	public sealed class PreferencesManagerTests : IDisposable
	{
		/// <summary>
		/// Both tests create subfolders, so the folder exists by the time this recursive delete
		/// runs.
		/// </summary>
		public void Dispose() => Directory.Delete(m_folder, true);

		[Fact]
		public void StoresReadsAndDeletesAPreference()
		{
			string folder = Path.Combine(m_folder, "a");
			Directory.CreateDirectory(folder);
			using (var manager = new PreferencesManager(folder))
			{
				IPreferencesManager preferences = manager;
				// Flush comes before each ReadRow, which reads the database file through its own
				// connection.
				preferences.SetPreferenceValue("Library/First", 3);
				Assert.Equal(3, preferences.GetPreferenceValue<int>("Library/First"));
				manager.Flush();
				// A new value is stored as text with IsDeleted 0 and stays Modified until a sync.
				Assert.Equal(("3", 0L, (long) SyncClientItemState.Modified), ReadRow(folder, "Library/First"));

				// A deleted int reads back as 0. The row is kept with IsDeleted 1 and its last
				// value, still Modified, so the deletion can reach other clients.
				preferences.DeletePreferenceValue("Library/First");
				Assert.Equal(0, preferences.GetPreferenceValue<int>("Library/First"));
				manager.Flush();
				Assert.Equal(("3", 1L, (long) SyncClientItemState.Modified), ReadRow(folder, "Library/First"));
			}
			// After reopening, the nullable read gives null, so the deletion was persisted.
			using (var reopened = new PreferencesManager(folder))
				Assert.Null(((IPreferencesManager) reopened).GetPreferenceValue<int?>("Library/First"));
		}

		// Preferences reach a second client through the sync service, as 018 joins the repository with JsonSyncService.
		[Fact]
		public void PreferencesSyncToAnotherClient()
		{
			using (var host = new ServiceHost())
			using (var a = new PreferencesManager(Directory.CreateDirectory(Path.Combine(m_folder, "a")).FullName))
			using (var b = new PreferencesManager(Directory.CreateDirectory(Path.Combine(m_folder, "b")).FullName))
			{
				var uri = new Uri(host.Register("sync", new SyncServiceHandler()), "prefs/sync");
				((IPreferencesManager) a).SetPreferenceValue("Theme", "dark");
				((IPreferencesManager) a).SetPreferenceValue("Library/First", 3);
				// Downloaded keys arrive as sync ids, which is why the check below converts
				// "Theme" with CreateLegalIdFromText.
				var downloaded = new List<string>();
				b.KeysDownloaded += (s, e) => downloaded.AddRange(e.Value);

				// Client a uploads first and its rows become Synced; only then does b download
				// them.
				Assert.Equal(SyncResult.Success, Sync(a, uri));
				Assert.Equal((long) SyncClientItemState.Synced, ReadRow(Path.Combine(m_folder, "a"), "Theme").SyncState);
				Assert.Equal(SyncResult.Success, Sync(b, uri));
				Assert.Equal("dark", ((IPreferencesManager) b).GetPreferenceValue<string>("Theme"));
				Assert.Equal(3, ((IPreferencesManager) b).GetPreferenceValue<int>("Library/First"));
				Assert.Contains(SyncUtility.CreateLegalIdFromText("Theme"), downloaded);

				((IPreferencesManager) a).DeletePreferenceValue("Theme");
				// Order matters: a must upload the deletion before b syncs, after which b reads
				// null.
				Sync(a, uri);
				Sync(b, uri);
				Assert.Null(((IPreferencesManager) b).GetPreferenceValue<string>("Theme"));
			}
		}

		/// <summary>
		/// Each call builds a fresh repository and service for the manager, using the repository's
		/// ClientId, and blocks on the sync result.
		/// </summary>
		static SyncResult Sync(PreferencesManager manager, Uri uri)
		{
			var repository = manager.CreateSyncClientRepository();
			var service = new JsonSyncService<PreferencesSyncItem>(uri, repository.ClientId, new WebServiceRequestSettings());
			return new SyncClient(repository, service, new SyncClientSettings()).SyncAsync(SyncPurpose.Normal, WorkState.None).Result;
		}

		/// <summary>
		/// Assert.True(reader.Read()) fails the test when no row exists for the key.
		/// Convert.ToInt64 makes the integer columns compare as long whatever type the reader
		/// returns.
		/// </summary>
		static (string Prefs, long IsDeleted, long SyncState) ReadRow(string folder, string key)
		{
			using (var connection = SQLiteUtility.CreateDefaultConnection(Path.Combine(folder, "Preferences.db")))
			using (var command = connection.CreateCommand())
			{
				connection.Open();
				command.CommandText = "select Prefs, IsDeleted, SyncState from Preferences where SyncId = @SyncId";
				var parameter = command.CreateParameter();
				parameter.ParameterName = "@SyncId";
				parameter.Value = SyncUtility.CreateLegalIdFromText(key);
				command.Parameters.Add(parameter);
				using (var reader = command.ExecuteReader())
				{
					Assert.True(reader.Read());
					return (reader.GetString(0), Convert.ToInt64(reader.GetValue(1)), Convert.ToInt64(reader.GetValue(2)));
				}
			}
		}

		/// <summary>
		/// Unique per test instance, so the two tests never share database files.
		/// </summary>
		readonly string m_folder = Path.Combine(Path.GetTempPath(), "PreferencesManagerTests-" + Guid.NewGuid().ToString("N"));
	}
}
