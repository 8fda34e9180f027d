/*
 * Keeps up to nine bookmarks in user preference slots and moves older bookmarks out of a local
 * SQLite file into those slots. The constructor opens the database only when the file already
 * exists, upgrades it to schema version 4 and records whether any unmigrated rows remain.
 * MigrateOldBookmarkDataToPreferences must run before that leftover data shows up through
 * GetBookmarks, which reads only the preference slots. Create, update and delete calls write
 * straight to a slot and then raise BookmarksChanged. A download of preference keys that look like
 * single-digit bookmark keys raises the same event.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Sytato.Utility;
using Sytato.Utility.Data;
using Lorvinix.Documents.Contracts.BookmarkPreferences;
using Sytato.Utility.SQLite;
using Sytato.Globalization;

namespace Sytato.DigitalLibrary
{

	/// <summary>
	/// This class manages and stores information about a user's Bookmarks.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class BookmarksManager : DisposableService
	{
		/// <summary>	The number of Bookmarks stored. </summary>
        public const int BookmarkCount = 9;

        /// <summary>
        /// Passed to the upgrade helper as the target version; UpgradeDatabase writes this same
        /// value (4) into Info after its only step.
        /// </summary>
        private const int c_nSchemaVersion = 4;

		#region BookmarksChanged Event

		/// <summary>
		/// Raised when bookmarks managers goes through a update or load
		/// and some changes may have occurred.
		/// </summary>
		public event EventHandler BookmarksChanged;

		#endregion

        /// <summary>
        /// Assigned only when the database file exists, so it stays null otherwise; the migration
        /// code reaches it only when m_bookmarkDataToMigrate is true, which also requires the file.
        /// </summary>
        private IConnectorProvider m_database;
		private readonly BookmarkPreferences m_bookmarkPreferences;
        /// <summary>
        /// True only when the file existed, validation succeeded and at least one non-deleted row
        /// still has MigrationVersion 0.
        /// </summary>
        private bool m_bookmarkDataToMigrate;

        public BookmarksManager(IConnectorProviderFactory factory, LorvinixPreferencesManager userPreferencesManager)
        {
            m_bookmarkPreferences = new BookmarkPreferences(userPreferencesManager.UserPreferences);
            m_bookmarkDataToMigrate = false;

            const string databaseFilename = "bookmarks.db";
            var databaseRelativePath = Path.Combine("BookmarksManager", databaseFilename);
            // For example, a base path of "data" gives "data/BookmarksManager/bookmarks.db", with
            // the platform separator.
            var databasePath = Path.Combine(factory.BasePath, databaseRelativePath);
            var fileInfo = new FileInfo(databasePath);

            if (fileInfo.Exists)
            {
                // Set only through the last callback given to the upgrade helper; the
                // unmigrated-row query runs only when it has been set.
                bool databaseValidated = false;

                m_database = factory.GetProviderForPath(
                    databaseRelativePath,
                    SQLiteUtility.CreateDefaultConnection,
                    conn =>
                    LocalFileDatabaseUtility.UpgradeDatabase(
                        conn,
                        BookmarksManager.c_nSchemaVersion,
                        c => LocalFileDatabaseInfo.Create((int)c.ExecuteScalar<long>("select Version from Info")),
                        BookmarksManager.UpgradeDatabase,
                        version  =>
                        {
                            if (factory.BasePath != null) // Only do backups if not on top of an in-memory database
                                LocalFileDatabaseUtility.BackUpDatabaseFile(databasePath, version.ToString(CultureInfo.InvariantCulture));
                        },
                        obj => databaseValidated = true),
                    (conn => { }),
                    SQLiteUtility.IsDatabaseCorrupt);

                if (databaseValidated)
                {
                    using (var connector = m_database.CreateConnector())
                    using (connector.OpenConnection())
                    {
                        // The query returns the PositionIndex of a matching row; a non-null result
                        // is taken to mean that at least one row still needs migrating.
                        long? cntNewBookmarks = connector.ExecuteScalar<long?>(@"select PositionIndex from Bookmarks where MigrationVersion = 0 and IsDeleted <> 1");
                        m_bookmarkDataToMigrate = cntNewBookmarks.HasValue;
                    }
                }
            }

            // Lets changes from downloaded preferences reach BookmarksChanged subscribers even
            // though no local method was called.
            userPreferencesManager.KeysDownloaded += OnBookmarkDownloaded;
        }

        private void OnBookmarkDownloaded(object sender, GenericEventArgs<System.Collections.ObjectModel.ReadOnlyCollection<string>> e)
        {
            // The pattern allows exactly one digit: "Bookmark/3" matches, while "Bookmark/10" and
            // "Bookmark/" do not. This covers slot indexes 0 to 8 when BookmarkCount is 9.
            Regex regex = new Regex(@"^Bookmark/[0-9]$");

            if (e.Value.Any(regex.IsMatch))
                RaiseBookmarksChanged();
        }

        public void MigrateOldBookmarkDataToPreferences()
        {
            // Returns at once when there is no database or nothing is left, so a second call does
            // no work.
            if (!m_bookmarkDataToMigrate)
                return;

            using (var conn = m_database.CreateConnector())
            using (conn.OpenConnection())
            {
                var reader = conn.ExecuteReader(@"select PositionIndex, Title, AppCommand, ResourceId from Bookmarks where IsDeleted <> 1 and MigrationVersion = 0");
                var bookmarks = reader.ReadToEnd(r => new
                {
                    PositionIndex = r.GetValue<long>(0), Title = r.GetValue<string>(1), Command = r.GetValue<string>(2), ResourceId = r.GetValue<string>(3)
                });

                // The rows are already collected in a list, and the reader is closed before the
                // update statements run on the same connection.
                reader.Dispose();

                foreach (var bookmark in bookmarks)
                {
                    // The stored PositionIndex picks the preference slot, so a row with index 4
                    // overwrites whatever slot 4 holds.
                    var pref = m_bookmarkPreferences.GetBookMarkPreference((int)bookmark.PositionIndex);
                    pref.SetValue(new BookmarkPreference()
                    {
                        Title = bookmark.Title, Command = bookmark.Command, ResourceId = bookmark.ResourceId
                    });
                    // Marking each row as it is copied means rows already copied are skipped if a
                    // later row throws and the method is called again.
                    conn.ExecuteNonQuery(@"update Bookmarks set MigrationVersion = 1 where PositionIndex = @PositionIndex", "PositionIndex", bookmark.PositionIndex);
                }
            }

            // Cleared only after the loop finishes, so a failure part way through leaves the flag
            // set for a retry.
            m_bookmarkDataToMigrate = false;
        }

        /// <summary>
        /// Upgrade step for the helper: from version 3 it adds MigrationVersion with default 0, so
        /// every existing row counts as unmigrated, and it sets Version to 4. It returns false for
        /// any other version.
        /// </summary>
        private static bool UpgradeDatabase(IConnector conn, int currentVersion)
        {
            if (currentVersion == 3)
            {
                using (conn.BeginTransaction())
                {
                    conn.ExecuteNonQuery(
                        @"alter table Bookmarks add column MigrationVersion int not null default 0;");
                    conn.ExecuteNonQuery(@"update Info set Version=4");

                    // The column change and the version bump are committed together in one
                    // transaction.
                    conn.CommitTransaction();
                }

                return true;
            }

            return false;
        }

        private static Bookmark CreateBookmarkFromPreference(int index, BookmarkPreference preference)
        {
            // The command is stored as a string and parsed back into a ParametersDictionary here,
            // so it round-trips through ToString.
            return new Bookmark(index, preference.Title, new ParametersDictionary(preference.Command), preference.ResourceId);
        }

        /// <summary>
        /// Lazily checks slots 0 through 8 during enumeration and skips empty ones. If only slots 2
        /// and 5 hold values, it yields two bookmarks with PositionIndex 2 and 5.
        /// </summary>
        public IEnumerable<Bookmark> GetBookmarks()
        {
            for (var i = 0; i < BookmarkCount; i++)
            {
                var pref = m_bookmarkPreferences.GetBookMarkPreference(i).GetValue();

                if (pref == null)
                    continue;

                yield return CreateBookmarkFromPreference(i, pref);
            }
        }

        /// <summary>
		/// Returns a Bookmark given the positionIndex.
		/// </summary>
		public Bookmark GetBookmarkFromPositionIndex(int nPositionIndex)
		{
            var pref = m_bookmarkPreferences.GetBookMarkPreference(nPositionIndex).GetValue();

            // An empty slot gives null rather than an exception.
            return pref != null ? CreateBookmarkFromPreference(nPositionIndex, pref) : null;
		}

        /// <summary>
        /// Creates or updates a Bookmark and stores it in the preferences.
        /// </summary>
        /// <param name="strTitle">Title of the new Bookmark.</param>
        /// <param name="paramsCommand">The Target Model parameter values that will generate the resource.</param>
        /// <param name="strResourceId">The resource in the new Bookmark.</param>
        /// <param name="nPositionIndex">The positionIndex of the Bookmark to create or update.</param>
        /// <returns>A new Bookmark representing the resource.</returns>
        public Bookmark UpdateOrCreateBookmark(string strTitle, ParametersDictionary paramsCommand, string strResourceId, int nPositionIndex)
        {
            if (strTitle == null)
                throw new ArgumentNullException(@"strTitle");
            if (paramsCommand == null)
                throw new ArgumentNullException(@"paramsCommand");

            // The normalized title is both stored and returned, so callers see the same title that
            // GetBookmarks will later report.
            strTitle = UserTitleUtility.NormalizeTitle(strTitle);
            var pref = m_bookmarkPreferences.GetBookMarkPreference(nPositionIndex);
            // The index is not range-checked here; the value fully replaces the slot's previous
            // title, command and resource.
            pref.SetValue(new BookmarkPreference()
            {
                Title = strTitle, Command = paramsCommand.ToString(), ResourceId = strResourceId
            });

            EventHandlerUtility.Raise(BookmarksChanged, this);

            // The returned bookmark holds the caller's ParametersDictionary object, while the
            // stored copy is its string form.
            return new Bookmark(nPositionIndex, strTitle, paramsCommand, strResourceId);
        }

        /// <summary>
		/// This method deletes the given Bookmark, and raises the BookmarksChanged event.
		/// </summary>
		/// <param name="bookmark">The Bookmark to remove</param>
		public void DeleteBookmark(Bookmark bookmark)
		{
			if (bookmark == null)
				throw new ArgumentNullException(@"bookmark");

            var pref = m_bookmarkPreferences.GetBookMarkPreference(bookmark.PositionIndex);

            // Only the PositionIndex of the argument is used, so this clears whatever that slot
            // currently holds.
            pref.DeleteValue();

            EventHandlerUtility.Raise(BookmarksChanged, this);
		}

        /// <summary>
        /// Raises the BookmarksChanged event.
        /// </summary>
        public void RaiseBookmarksChanged()
        {
            EventHandlerUtility.Raise(this.BookmarksChanged, this);
        }

		/// <summary>
		/// Performs object-defined task associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			try
			{
                if (disposing)
                    DisposableUtility.Dispose(ref m_database); //make sure SQLite gets cleaned up
			}
			finally
			{
				// Runs in finally so that base cleanup still happens if disposing the database
				// throws.
				base.Dispose(disposing);
			}
		}
	}
}
