using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using Sytato.Utility.Logging;
using Microsoft.Win32;
using System.Reflection;

namespace Sytato.Utility.Data
{
    /// <summary>
    /// Provides methods for creating, upgrading, and opening connections to a single <see cref="IDbConnection"/>
    /// backed by a local file database.
    /// </summary>
    /// <remarks>
    /// All instances should be disposed when no longer needed to free up file locks.
    /// </remarks>
    [ObjectiveCVisible]
    public sealed class LocalFileDatabase : IConnectorProvider, IDisposable
    {
        /// <summary>
        /// Key used only by the registry corruption helpers, which do nothing here.
        /// </summary>
        private const string c_corruptDatabaseKeyName = @"Software\ExampleVendor\LocalFileDatabase\CorruptDatabases";
        static readonly Logger Log = LogManager.GetLogger("LocalFileDatabase");

        /// <summary>
        /// Held open for the instance's lifetime; released by Dispose, not by the pool.
        /// </summary>
        FileStream m_fileDatabaseLock;
        readonly Func<string, IDbConnection> m_fnCreateConnection;
        readonly string m_strPath;

        // internal use only
        internal static bool Test_ForceDatabaseCorruptionChecking;

        readonly bool m_shouldCheckForDatabaseCorruption;
        ObjectPool<IConnector> m_poolConnectors;

        /// <summary>
        /// Creates the database file at the specified path, or checks the version of the database and upgrades to
        /// the current version.
        /// </summary>
        /// <param name="strPath">The path to the database file.</param>
        /// <param name="fnCreateConnection">Given a connection string, returns a new <see cref="IDbConnection"/>
        /// to be used for executing queries against the database.</param>
        /// <param name="fnValidateDatabase">Verifies a connection is connected to a valid database, and that its
        /// schema version is usable.</param>
        /// <param name="fnCreateDatabase">Executes queries against a connection that is connected to an empty
        /// database to create all the necessary database objets.</param>
        /// <exception cref="ArgumentNullException"><paramref name="strPath"/> is null.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="fnCreateConnection"/> is null.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="fnValidateDatabase"/> is null.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="fnCreateDatabase"/> is null.</exception>
        /// <exception cref="InvalidOperationException">An exception was thrown while creating the database,
        /// or the database wasn't usable after creating it.</exception>
        /// <exception cref="InvalidOperationException">The database schema version is newer than the current
        /// schema version.</exception>
        public LocalFileDatabase(
            string strPath,
            Func<string, IDbConnection> fnCreateConnection,
            Func<IConnector, bool> fnValidateDatabase,
            Action<IConnector> fnCreateDatabase)
            : this(strPath,
                new LocalFileDatabaseSettings(
                    fnCreateConnection,
                    fnValidateDatabase,
                    fnCreateDatabase))
        {
        }

        /// <summary>
        /// Creates the database file at the specified path, or checks the version of the database and upgrades to
        /// the current version.
        /// </summary>
        /// <param name="strPath">The path to the database file.</param>
        /// <param name="settings">The settings with which to create the database.</param>
        /// <exception cref="ArgumentNullException"><paramref name="strPath"/> is null.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="settings"/> is null.</exception>
        /// <exception cref="InvalidOperationException">
        /// An exception was thrown while creating the database, or the database wasn't usable after creating it.
        /// </exception>
        /// <exception cref="InvalidOperationException">The database schema version is newer than the current
        /// schema version.</exception>
        public LocalFileDatabase(string strPath, LocalFileDatabaseSettings settings)
        {
            if (strPath == null)
                throw new ArgumentNullException("strPath");
            if (settings == null)
                throw new ArgumentNullException("settings");

            // NOTE: To avoid performance issues, this check is only enabled via a test hook.
            var isProductionScenario = (Assembly.GetEntryAssembly() == null) && !Test_ForceDatabaseCorruptionChecking;
            // Corruption checking needs both the IsDatabaseCorrupt callback and a non-production
            // run, meaning an entry assembly exists or the test hook is set.
            m_shouldCheckForDatabaseCorruption = (settings.IsDatabaseCorrupt != null) && !isProductionScenario;
            if (m_shouldCheckForDatabaseCorruption)
            {
                if (GetIsDatabaseCorruptFromRegistry(strPath))
                {
                    if (settings.IsDatabaseCorrupt(strPath))
                    {
                        LogError("Detected database corruption in '{0}'; renaming file.", strPath);
                        try
                        {
                            // Colons are replaced because they are not valid in file names; the
                            // UTC timestamp keeps each renamed copy distinct.
                            File.Move(strPath, strPath + "-" + DateTimeUtility.ToIso8601(DateTime.UtcNow).Replace(':', '_') + ".corrupt");
                        }
                        catch (IOException)
                        {
                            // Just let the regular database failure recovery do its thing.
                        }

                        // The flag is cleared only when the rename took effect; a failed move
                        // keeps it for the next startup.
                        if (!File.Exists(strPath))
                        {
                            // Reset database corrupt flag now that the database has been renamed.
                            // This is merely an optimization so we don't have to call IsDatabaseCorrupt the next time.
                            SetIsDatabaseCorruptInRegistry(strPath, false);
                        }
                    }
                    else
                    {
                        Log.Info("Database isn't corrupt: {0}", strPath);
                        SetIsDatabaseCorruptInRegistry(strPath, false);
                    }
                }
            }

            m_strPath = strPath;
            m_fnCreateConnection = settings.CreateConnection;
            // Requires m_fnCreateConnection to be set first, since the pool factory reads it when
            // a connector is created.
            m_poolConnectors = CreateConnectorPool(strPath);

            var directoryName = Path.GetDirectoryName(strPath);
            Verify.IsNotNull(directoryName);
            // Creates the parent folder so a first run in a new directory succeeds.
            Directory.CreateDirectory(directoryName);

            // The scopes dispose the pool and lock if creation or validation throws; both are
            // cancelled only on success so they outlive the constructor.
            using (var poolScope = Scope.Create(m_poolConnectors))
            using (var locksScope = Scope.Create(DisposeDatabaseLocks))
            {
                var finfo = new FileInfo(strPath);

                if (finfo.Exists)
                {
                    VerifyExistingDatabase(strPath, settings.ValidateDatabase);
                }
                else
                {
                    CreateDatabase(strPath, settings.CreateDatabase, settings.ValidateDatabase);
                }

                // Both creating and verifying must leave the instance holding the file lock.
                Verify.IsNotNull(m_fileDatabaseLock);

                locksScope.Cancel();
                poolScope.Cancel();
            }

        }

        private void CreateDatabase(string strPath, Action<IConnector> fnCreateDatabase, Func<IConnector, bool> fnValidateDatabase)
        {
            // The database is built under a temporary name and copied into place only once
            // complete, so a failure never leaves a half-built file at strPath.
            var strTempPath = strPath + ".create";

            // 10.389 on iOS is showing the strTempPath may remain after a crash or other interruption, causing the
            // database to fail to create.  Retry a few times while the file remains.
            int nAttempts = 0;
            if (Log.IsInfoEnabled)
            {
                if (File.Exists(strTempPath))
                {
                    Log.Info("Previous attempt at creating '{0}' failed or was interrupted.", strPath);
                }
            }
            // Tries to delete a stale temp file at most five times, 50 ms apart; if it survives,
            // creation goes ahead anyway.
            while (nAttempts < 5 && !FileUtility.TryDelete(strTempPath))
            {
                Log.Warn("Deleting file '{0}' failed; retrying.", strTempPath);

                nAttempts++;
                System.Threading.Thread.Sleep(50);
            }

            Log.Info("Creating temporary database at {0}", strTempPath);

            using (var tempDbPool = CreateConnectorPool(strTempPath))
            {
                FileStream lockstream = null;

                using (var conn = CreateConnector(tempDbPool))
                {
                    using (conn.OpenConnection())
                    {
                        // The lock is opened while the connection is open so the connection string
                        // is checked for a supported journal mode before any schema is written.
                        OpenDatabaseLocks(strTempPath, conn.Connection, ref lockstream);
                    }

                    // The scope closes the lock only if fnCreateDatabase throws; on success the
                    // lock stays open across the copy below.
                    using (var lockscope = Scope.Create(lockstream))
                    {
                        fnCreateDatabase(conn);

                        lockscope.Cancel();
                    }
                }

                using (lockstream)
                {
                    Log.Info("Copying temp database to {0}", strPath);
                    // Overwrites any file at strPath; the copy runs while the temp file is still
                    // locked.
                    File.Copy(strTempPath, strPath, true);
                }
            }

            FileUtility.TryDelete(strTempPath);
            // Removes the temp database and its rollback journal; failures are ignored.
            FileUtility.TryDelete(strTempPath + "-journal");

            // The copied file is opened again and validated, and this is what takes the instance's
            // lasting lock.
            VerifyExistingDatabase(strPath, fnValidateDatabase);
        }

        private void VerifyExistingDatabase(string strPath, Func<IConnector, bool> fnValidateDatabase)
        {
            using (var conn = CreateConnector())
            {
                try
                {
                    using (conn.OpenConnection())
                    {
                        // The instance lock must still be null here; OpenDatabaseLocks asserts
                        // this, so this method can run only once per instance.
                        OpenDatabaseLocks(strPath, conn.Connection, ref m_fileDatabaseLock);
                    }
                    Log.Info("Found existing database at {0}", strPath);

                    if (!fnValidateDatabase(conn))
                    {
                        // Expected that fnValidateDatabase throws if there's a problem
                        throw new InvalidOperationException("Invalid database: " + strPath);
                    }
                }
                catch (DbException ex)
                {
                    LogException(ex, "Error opening database at '{0}'.", strPath);
                    // Database errors become InvalidOperationException, while version errors pass
                    // through so callers can tell a too-new schema apart.
                    throw new InvalidOperationException("Invalid database: " + strPath, ex);
                }
                catch (DatabaseVersionException ex)
                {
                    LogException(ex, "Error opening database at '{0}'.", strPath);
                    throw; // Pass this exception up unchanged
                }
            }
        }

        /// <summary>
        /// Creates an <see cref="IConnector"/> of the database for exclusive use by a component.
        /// </summary>
        /// <returns>A stateful connection to a database.</returns>
        /// <remarks>
        /// <para>
        /// Each call returns an independent <see cref="IConnector"/> that must be opened by calling
        /// <see cref="IConnector.OpenConnection"/>.
        /// </para>
        /// </remarks>
        public IConnector CreateConnector()
        {
            return CreateConnector(m_poolConnectors);
        }

        /// <summary>
        /// Creates a new, unopened connection to the database file, outside the connector pool; the caller owns it.
        /// </summary>
        public IDbConnection CreateNewConnection()
        {
            return m_fnCreateConnection(m_strPath);
        }

        private static IConnector CreateConnector(ObjectPool<IConnector> pool)
        {
            // Connectors come from the pool; disposing one returns it rather than closing the
            // database.
            return pool.BorrowObject();
        }

        /// <summary>
        /// Copies the database to a file with the specified suffix.
        /// </summary>
        /// <param name="sourcePath">The local-file database to back up.</param>
        /// <param name="backupHint">Name to include in the backup file.</param>
        public static void BackUpDatabaseFile(string sourcePath, string backupHint)
        {
            if (sourcePath == null)
                throw new ArgumentNullException("sourcePath");
            if (backupHint == null)
                throw new ArgumentNullException("backupHint");
            if (backupHint.Length == 0)
                throw new ArgumentException("Backup hint cannot be empty.", "backupHint");

            // A bare file name has no directory and maps to "", so the backup goes into the
            // current directory.
            var dir = Path.GetDirectoryName(sourcePath) ?? "";
            var backupFileNameRoot = Path.GetFileName(sourcePath) + "-" + backupHint;
            var target = Path.Combine(dir, backupFileNameRoot + ".bak");

            int i = 1;
            // Never overwrites an earlier backup: "db-v3.bak" exists, so it tries "db-v3-1.bak",
            // then "db-v3-2.bak", and so on.
            while (File.Exists(target))
            {
                var fileName = backupFileNameRoot + "-" + (i++) + ".bak";
                target = Path.Combine(dir, fileName);
            }

            File.Copy(sourcePath, target);
        }

        ObjectPool<IConnector> CreateConnectorPool(string strPath)
        {
            var poolableObjectFactory = new ConnectorPoolableObjectFactory(pool =>
            {
                // Each pooled connector gets its own connection to strPath, which may be the temp
                // path during creation.
                IConnector connector = new Connector(m_fnCreateConnection(strPath));
                if (m_shouldCheckForDatabaseCorruption)
                {
                    // Wrapping means any failure marks the database as possibly corrupt for the
                    // next startup check.
                    connector = new ExceptionHandlingConnector(connector, (ex, sql) => HandleDatabaseFailure());
                }
                return new PoolableConnector(connector, pool);
            });

            // The 'useful' preset for the connection pool configuration
            // doesn't appear to apply retry logic in the pool, so we'll
            // use a custom configuration here...
            var config = new ObjectPoolConfig
                {
                    WhenExhaustedAction = WhenExhaustedAction.Retry,
                    MaxActive = 1000,
                    MaxIdle = 2,
                };

            return new ObjectPool<IConnector>(poolableObjectFactory, config);
        }

        /// <summary>
        /// Frees all database locks held by the instance.
        /// </summary>
        public void Dispose()
        {
            // The pool is disposed before the lock is released, so the lock outlasts every pooled
            // connection.
            DisposableUtility.Dispose(ref m_poolConnectors);
            DisposeDatabaseLocks();
        }

        /// <summary>
        /// Obtains an existing stateless connection to a database and upgrades it from its pre-existing version
        /// to the version specified by <paramref name="nCurrentSchemaVersion"/>.
        /// </summary>
        /// <param name="conn">The connection to upgrade.</param>
        /// <param name="nCurrentSchemaVersion">The schema version of the database after all upgrades are complete.</param>
        /// <param name="fnGetVersion">Obtains the schema version of the connected database.</param>
        /// <param name="fnUpgrade">Given a version number and connection, returns whether the database was upgraded.</param>
        /// <returns>Returns true if the database was upgraded; false otherwise.</returns>
        public static bool UpgradeDatabase(IConnector conn, int nCurrentSchemaVersion, Func<IConnector, int> fnGetVersion, Func<IConnector, int, bool> fnUpgrade)
        {
            return LocalFileDatabaseUtility.UpgradeDatabase(conn, nCurrentSchemaVersion, fnGetVersion, fnUpgrade);
        }

        /// <summary>
        /// Obtains an existing stateless connection to a database and upgrades it from its pre-existing version
        /// to the version specified by <paramref name="nCurrentSchemaVersion"/>.
        /// </summary>
        /// <param name="conn">The connection to upgrade.</param>
        /// <param name="nCurrentSchemaVersion">The schema version of the database after all upgrades are complete.</param>
        /// <param name="fnGetVersion">Obtains the schema version of the connected database.</param>
        /// <param name="fnUpgrade">Given a version number and connection, returns whether the database was upgraded.</param>
        /// <param name="fnBeforeUpgrade">Backs up the database at the prior version before upgrading</param>
        /// <returns>Returns true if the database was upgraded; false otherwise.</returns>
        public static bool UpgradeDatabase(IConnector conn, int nCurrentSchemaVersion, Func<IConnector, int> fnGetVersion, Func<IConnector, int, bool> fnUpgrade, Action<int> fnBeforeUpgrade)
        {
            return LocalFileDatabaseUtility.UpgradeDatabase(conn, nCurrentSchemaVersion, fnGetVersion, fnUpgrade, fnBeforeUpgrade);
        }

        /// <summary>
        /// Obtains an existing stateless connection to a database and upgrades it from its pre-existing version
        /// to the version specified by <paramref name="nCurrentSchemaVersion"/>.
        /// </summary>
        /// <param name="conn">The connection to upgrade.</param>
        /// <param name="nCurrentSchemaVersion">The schema version of the database after all upgrades are complete.</param>
        /// <param name="strGetInfoSql">The query to use to obtain the version of the connected database.</param>
        /// <param name="fnGetUpgradeSql">Given a version number, returns query to invoke to upgrade the database to the next version.
        /// Returns the empty string or null when no queries are applicable to the specified version number.</param>
        /// <returns>Returns true if the database was upgraded; false otherwise.</returns>
        public static bool UpgradeDatabase(IConnector conn, int nCurrentSchemaVersion, string strGetInfoSql, Func<int, string> fnGetUpgradeSql)
        {
            return LocalFileDatabaseUtility.UpgradeDatabase(conn, nCurrentSchemaVersion, strGetInfoSql, fnGetUpgradeSql);
        }

        /// <summary>
        /// Obtains an existing stateless connection to a database and upgrades it from its pre-existing version
        /// to the version specified by <paramref name="nCurrentSchemaVersion"/>.
        /// </summary>
        /// <typeparam name="TData">The type of the database.</typeparam>
        /// <param name="conn">The connection to upgrade.</param>
        /// <param name="nCurrentSchemaVersion">The schema version of the database after all upgrades are complete.</param>
        /// <param name="strGetInfoSql">The query to use to obtain the current version of the connected database.</param>
        /// <param name="fnReadInfo">Reads the schema version and data from the specified data reader.</param>
        /// <param name="fnGetUpgradeSql">Given a version number, returns query to invoke to upgrade the database to the next version.</param>
        /// <param name="fnOnValidSchema">Invoked after the database schema has been validated, and its
        /// user-defined data has been read.</param>
        /// <returns>Returns true if the database was upgraded; false otherwise.</returns>
        public static bool UpgradeDatabase<TData>(IConnector conn, int nCurrentSchemaVersion, string strGetInfoSql, Func<IDataReader, LocalFileDatabaseInfo<TData>> fnReadInfo, Func<int, string> fnGetUpgradeSql, Action<TData> fnOnValidSchema)
        {
            return LocalFileDatabaseUtility.UpgradeDatabase(conn, nCurrentSchemaVersion, strGetInfoSql, fnReadInfo, fnGetUpgradeSql, fnOnValidSchema);
        }

        /// <summary>
        /// Obtains an existing stateless connection to a database and upgrades it from its pre-existing version
        /// to the version specified by <paramref name="nCurrentSchemaVersion"/>.
        /// </summary>
        /// <typeparam name="TData">The type of the database.</typeparam>
        /// <param name="conn">The connection to upgrade.</param>
        /// <param name="nCurrentSchemaVersion">The schema version of the database after all upgrades are complete.</param>
        /// <param name="fnGetInfo">Obtains the schema version and data from the connected database.</param>
        /// <param name="fnUpgrade">Given a connection and version number, returns whether the database was upgraded.</param>
        /// <param name="fnBeforeUpgrade">Backs up the database at the prior version before upgrading</param>
        /// <param name="fnOnValidSchema">Invoked after the database schema has been validated, and its
        /// user-defined data has been read.</param>
        /// <returns>Returns true if the database was upgraded; false otherwise.</returns>
        public static bool UpgradeDatabase<TData>(IConnector conn, int nCurrentSchemaVersion, Func<IConnector, LocalFileDatabaseInfo<TData>> fnGetInfo, Func<IConnector, int, bool> fnUpgrade, Action<int> fnBeforeUpgrade, Action<TData> fnOnValidSchema)
        {
            return LocalFileDatabaseUtility.UpgradeDatabase(conn, nCurrentSchemaVersion, fnGetInfo, fnUpgrade, fnBeforeUpgrade, fnOnValidSchema);
        }

        /// <summary>
        /// Verifies the version of a database against the maximum known version, throwing an exception if the
        /// database version is too new to be usable.
        /// </summary>
        /// <param name="nDatabaseSchemaVersion">The schema version of the database currently on disk.</param>
        /// <param name="nCurrentSchemaVersion">The maximum schema version supported by the code.</param>
        /// <exception cref="InvalidOperationException">The database schema version is newer than the current
        /// schema version.</exception>
        public static void VerifySchemaVersion(long nDatabaseSchemaVersion, long nCurrentSchemaVersion)
        {
            LocalFileDatabaseUtility.VerifySchemaVersion(nDatabaseSchemaVersion, nCurrentSchemaVersion);
        }

        /// <summary>
        /// Gets and sets a value indicating whether database upgrades are disabled.
        /// </summary>
        /// <remarks>
        /// If upgrades are disabled and versions do not match, an exception will be thrown.
        ///
        /// This is not enabled on iOS, because we have no clean way of saving users' data.
        /// </remarks>
        public static bool DisableDatabaseUpgrades
        {
            get
            {
                return LocalFileDatabaseUtility.DisableDatabaseUpgrades;
            }
            set
            {
                LocalFileDatabaseUtility.DisableDatabaseUpgrades = value;
            }
        }

        void OpenDatabaseLocks(string path, IDbConnection connection, ref FileStream fileDatabaseLock)
        {
            Verify.IsNull(fileDatabaseLock);
            // FileShare.ReadWrite lets the database's own connections keep using the file while
            // this stream is held.
            fileDatabaseLock = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);

            var conString = connection.ConnectionString;
            // NOTE: The 'Split' expression processes the conString within the following scenario: 
            // Data Source=:memory:;Version=3;New=False;Compress=No;Journal Mode=Truncate;
            var tokens = conString.Split(';').Select(x => x.Trim());
            var list = tokens.ToList();

            // Prevent other processes (such as Dropbox) from seeing half-committed databases.
            // Must follow *all* lock attempts around to other connections in-process.
            var check1 = list.Any(x => x.Equals("journal mode=truncate", StringComparison.OrdinalIgnoreCase));

            // NOTE: Android connections are currently marked as 'memory mode', in addition to
            // connections marked as read-only. Since the journal mode of the connection is read-only,
            // this should provide equivalent protection for read operations. This fix specifically 
            // allows the initial creation of the database, which also relieves need for specific 
            // version of SQLite to be licensed and used by the mobile apps.
            var check2 = list.Any(x => x.Equals("journal mode=memory", StringComparison.OrdinalIgnoreCase));
            var check3 = list.Any(x => x.Equals("read only=true", StringComparison.OrdinalIgnoreCase));

            // Accepted with truncate journal mode, memory journal mode, or a read-only connection.
            if (!check1 && !check2 && !check3)
                throw new InvalidOperationException("LocalFileDatabase requires 'journal mode=truncate'.");
        }

        void DisposeDatabaseLocks()
        {
            DisposableUtility.Dispose(ref m_fileDatabaseLock);
        }

        /// <summary>
        /// Called by the connector wrapper whenever a database operation fails.
        /// </summary>
        void HandleDatabaseFailure()
        {
            // Write down that there was an exception because it's possibly that the database is corrupt.
            SetIsDatabaseCorruptInRegistry(m_strPath, true);
        }

        static bool GetIsDatabaseCorruptFromRegistry(string databasePath)
        {
            return false;
        }

        static void SetIsDatabaseCorruptInRegistry(string databasePath, bool isCorrupt)
        {
        }

        static void LogError(string format, params object[] args)
        {
            Log.Error(format, args);
        }

        static void LogException(Exception ex, string format, params object[] args)
        {
            // The exception text is appended after the format so it is logged in full, on its own
            // line.
            Log.Error(format + Environment.NewLine + ex, args);
        }
    }
}
