using System;
using System.Collections.Generic;
using System.Data;
using Sytato.Utility.Data;
using Sytato.Utility.Net;
using Sytato.Utility.Preferences;
using Lorvinix.Documents.Contracts.LorvinixPreferences;
using Lorvinix.Preferences;
using Lorvinix.Preferences.Manager;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.WebService;
using Lorvinix.UserEvents.Manager;

namespace Sytato.DigitalLibrary;

public sealed class LorvinixPreferencesManager : PreferencesManagerCore
{
    readonly PreferencesSource m_userPreferences;

    /// <summary>
    /// PostDatabaseUpgradeHook runs after each schema upgrade step and receives the version just
    /// reached.
    /// </summary>
    public LorvinixPreferencesManager(IConnectorProviderFactory connectorProviderFactory) : base(connectorProviderFactory, PostDatabaseUpgradeHook)
    {
        // UserPreferences always returns the root preferences captured here.
        m_userPreferences = RootPreferences;
    }

    public PreferencesSource UserPreferences => m_userPreferences;

    public SyncClient CreateSyncClient(WebServiceRequestSettings webServiceRequestSettings, UserEventManager userEventManager)
    {
        // The repository's ClientId identifies this client to the sync service.
        var syncClientRepository = CreateSyncClientRepository();
        // The endpoint can be overridden by the "PreferencesSyncUri" configuration value, with
        // "prefs/sync" as the fallback.
        var syncService = new JsonSyncService<PreferencesSyncItem>(
            ServiceEndpointUtility.GetConfigurationUri("PreferencesSyncUri", "prefs/sync"),
            syncClientRepository.ClientId,
            webServiceRequestSettings);

        var syncClientSettings = new SyncClientSettings
        {
            UserEventManager = userEventManager,
            UserEventName = LorvinixPreferencesUtility.ServiceName,
        };

        return new SyncClient(syncClientRepository, syncService, syncClientSettings);
    }

    /// <summary>
    /// Only three schema versions do work here; any other version is a no-op.
    /// </summary>
    static void PostDatabaseUpgradeHook(IConnector conn, int schemaVersion)
    {
        if (schemaVersion == (int) LorvinixPreferencesSchemaVersion.Session)
        {
            // bug in 25.0 prelease 'session' builds caused duplicate preferences to be synced in the form of "User/x/PreferenceName"
            // this post upgrade hook will migrate affected preferences to their proper's names, and drop any rows containing bogus syncids, if a row with a proper syncid already exists
            conn.ExecuteNonQuery(@"
					drop index Preferences_SyncId;

					alter table Preferences rename to Preferences_Old;

					create table Preferences (
						SyncId text not null,
						Prefs text not null,
						Modified text,
						IsDeleted bool not null,
						SyncState int not null,
						SyncRevision integer
						);");

			// Rows are copied into the new table one by one, so the unique index is created only
			// after the copy finishes.
			using (var reader = conn.ExecuteReader("select SyncId, Prefs, Modified, IsDeleted, SyncState, SyncRevision from Preferences_Old"))
			{
				while (reader.Read())
				{
					var syncId = reader.GetValue<string>(0);
					var prefs = reader.GetValue<string>(1);
					var modified = reader.GetValue<string>(2);
					var isDeleted = reader.GetValue<bool>(3);
					var syncState = reader.GetValue<int>(4);
					var syncRevision = reader.GetValue<long?>(5);

					// "User/x/Name" rows with a second slash are copied as "Name" unless a row with
					// that name is already present; every other row is copied as it is and takes
					// the place of any row with the same name.
					if (syncId.StartsWith("User/", StringComparison.Ordinal) && syncId.IndexOf('/', 5) is var separator and not -1)
					{
						syncId = syncId.Substring(separator + 1);
						if (conn.ExecuteScalar<int?>("select SyncState from Preferences where SyncId = @SyncId", "SyncId", syncId).HasValue)
							continue;
					}
					else
					{
						conn.ExecuteNonQuery("delete from Preferences where SyncId = @SyncId", "SyncId", syncId);
					}

					conn.ExecuteNonQuery("insert into Preferences (SyncId, Prefs, Modified, IsDeleted, SyncState, SyncRevision) values (@SyncId, @Prefs, @Modified, @IsDeleted, @SyncState, @SyncRevision)",
						"SyncId", syncId,
						"Prefs", prefs,
						"Modified", modified,
						"IsDeleted", isDeleted,
						"SyncState", syncState,
						"SyncRevision", syncRevision);
				}
			}

			// The index is rebuilt last so the copy cannot hit it part way through.
			conn.ExecuteNonQuery(@"
					drop table Preferences_Old;

					create unique index Preferences_SyncId on Preferences(SyncId);");
        }
		else if (schemaVersion == (int) LorvinixPreferencesSchemaVersion.RemoveSessionsFromPreferences)
		{
            // bug in 25.0 prelease 'session' builds caused duplicate preferences to be synced in the form of "User/x/PreferenceName" BUT NOT for "Library/First"
            // this bug is fixed in the previous schema upgrade hook... but there exists an upgrade path where the "Library/First" update comes in first, followed by the full sync of preferences that includes the dirty preferenes in the form of "User/x/PreferenceName"
            // this upgrade will run in both cases (Library First or full preferences first) to put things in order.
            // we look for rows with "User/x/PreferenceName" syncids. if it exists, we run the logic below.
            // if SyncState for "PreferenceName" is "Dirty", we reset it to "Sync" so it gets uploaded again.
            // if SyncState for "PreferenceName" wasn't "Dirty", we just cleanup and delete the bogus "User/x/PreferenceName" rows.

            var uglyPrefsToFix = new List<string>();
            // SyncIds are gathered first and the table is changed only after the reader is closed,
            // so the rows are not modified while they are being read.
            using (var reader = conn.ExecuteReader("select SyncId from Preferences"))
            {
                while (reader.Read())
                {
                    var syncId = reader.GetValue<string>(0);

                    if (syncId.StartsWith("User/", StringComparison.Ordinal))
                    {
                        uglyPrefsToFix.Add(syncId);
                    }
                }
            }

            foreach (var uglySyncId in uglyPrefsToFix)
            {
                // "User/x/Name" becomes "Name"; a "User/x" with no second slash is skipped and
                // stays as it is.
                if (uglySyncId.IndexOf('/', 5) is var separator and not -1)
                {
                    var simpleSyncId = uglySyncId.Substring(separator + 1);
                    // A null result means no row has the plain name yet.
                    var existingState = conn.ExecuteScalar<int?>("select SyncState from Preferences where SyncId = @SyncId", "SyncId", simpleSyncId);

                    if (existingState.HasValue)
                    {
                        // replace syncstate if it's dirty, remove bogus row
                        if (existingState == (int)SyncClientItemState.Dirty)
                        {
                            // A plain row that was still Dirty is set back to Sync. The prefixed
                            // copy is always deleted after this check.
                            conn.ExecuteNonQuery("update Preferences set SyncState = @SyncState where SyncId = @SyncId",
                                "SyncId", simpleSyncId,
                                "SyncState", SyncClientItemState.Sync);
                        }

                        conn.ExecuteNonQuery("delete from Preferences where SyncId = @SyncId", "SyncId", uglySyncId);
                    }
                    else
                    {
                        // update syncid to use simple syncid
                        conn.ExecuteNonQuery("update Preferences set SyncId = @GoodSyncId where SyncId = @BadSyncId",
                            "GoodSyncId", simpleSyncId,
                            "BadSyncId", uglySyncId);
                    }
                }
            }
        }
        else if (schemaVersion == (int) LorvinixPreferencesSchemaVersion.UpdateEmbedFontPaths)
        {
            var fontsVersionPrefsToFix = new Dictionary<string, string>();
            // Matches Prefs values that start with a quote followed by the old font path; % is the
            // LIKE wildcard.
            using (var reader = conn.ExecuteReader("select SyncId, Prefs from Preferences WHERE Prefs LIKE @OldFontPath", "OldFontPath", "\"Lorvinix;Component/Fonts/%"))
            {
                while (reader.Read())
                {
                    var syncId = reader.GetValue<string>(0);
                    var prefs = reader.GetValue<string>(1);
                    // Add cannot hit a duplicate key if SyncId is unique, which the index created
                    // above ensures.
                    fontsVersionPrefsToFix.Add(syncId, prefs);
                }
            }

            foreach (var kv in fontsVersionPrefsToFix)
            {
                // Every occurrence of the old path in the value is rewritten, not just the leading
                // one.
                conn.ExecuteNonQuery("update Preferences set Prefs = @NewEmbedPath where SyncId = @SyncId",
                    "NewEmbedPath", kv.Value.Replace("Lorvinix;Component/Fonts", "Lorvinix.Fonts;Component/Fonts"),
                    "SyncId", kv.Key);
            }
        }
    }
}
