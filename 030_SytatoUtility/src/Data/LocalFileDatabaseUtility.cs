using System;
using System.Data;

namespace Sytato.Utility.Data
{
    /// <summary>
    /// Checks the schema version of a local file database and upgrades it step by step to the current version.
    /// </summary>
    public static class LocalFileDatabaseUtility
    {
        /// <summary>
        /// Upgrades the database from the version <paramref name="fnGetVersion"/> reads to
        /// <paramref name="nCurrentSchemaVersion"/>, calling <paramref name="fnUpgrade"/> until the version is current.
        /// </summary>
        /// <returns>True if the database is at the current version; false if an upgrade step did not raise it.</returns>
        public static bool UpgradeDatabase(this IConnector conn, int nCurrentSchemaVersion, Func<IConnector, int> fnGetVersion, Func<IConnector, int, bool> fnUpgrade)
        {
            return UpgradeDatabase(conn, nCurrentSchemaVersion, fnGetVersion, fnUpgrade, null);
        }

        /// <summary>
        /// As <see cref="UpgradeDatabase(IConnector, int, Func{IConnector, int}, Func{IConnector, int, bool})"/>, calling
        /// <paramref name="backupDatabaseAction"/> with the old version (e.g. to back the file up) before the first step.
        /// </summary>
        public static bool UpgradeDatabase(this IConnector connector, int currentSchemaVersion, Func<IConnector, int> databaseVersionReader, Func<IConnector, int, bool> databaseUpgrader, Action<int> backupDatabaseAction)
        {
            return UpgradeDatabase(connector, currentSchemaVersion, c => LocalFileDatabaseInfo.Create(databaseVersionReader(c)), databaseUpgrader, backupDatabaseAction, null);
        }

        /// <summary>
        /// Upgrades the database, reading its version with <paramref name="strGetInfoSql"/> and running, in a
        /// transaction, the SQL that <paramref name="fnGetUpgradeSql"/> gives for each older version; that SQL must
        /// raise the stored version.
        /// </summary>
        public static bool UpgradeDatabase(this IConnector conn, int nCurrentSchemaVersion, string strGetInfoSql, Func<int, string> fnGetUpgradeSql)
        {
            return UpgradeDatabase(conn, nCurrentSchemaVersion, strGetInfoSql, r => LocalFileDatabaseInfo.Create(r.GetValue<int>(0)), fnGetUpgradeSql, null);
        }

        /// <summary>
        /// As <see cref="UpgradeDatabase(IConnector, int, string, Func{int, string})"/>, reading the version and
        /// extra data from the first row of <paramref name="strGetInfoSql"/> and handing the data of the upgraded
        /// database to <paramref name="fnOnValidSchema"/>.
        /// </summary>
        public static bool UpgradeDatabase<TData>(this IConnector conn, int nCurrentSchemaVersion, string strGetInfoSql, Func<IDataReader, LocalFileDatabaseInfo<TData>> fnReadInfo, Func<int, string> fnGetUpgradeSql, Action<TData> fnOnValidSchema)
        {
            return UpgradeDatabase(conn, nCurrentSchemaVersion,
                c =>
                {
                    using (IDataReader reader = c.ExecuteReader(strGetInfoSql))
                        return reader.Read() ? fnReadInfo(reader) : default(LocalFileDatabaseInfo<TData>);
                },
                (c, nVersion) =>
                {
                    string strSql = fnGetUpgradeSql(nVersion);
                    if (string.IsNullOrEmpty(strSql))
                        return false;
                    using (c.BeginTransaction())
                    {
                        c.ExecuteNonQuery(strSql);
                        c.CommitTransaction();
                    }
                    return true;
                },
                null, fnOnValidSchema);
        }

        /// <summary>
        /// Upgrades the database to <paramref name="nCurrentSchemaVersion"/>: verifies that its version is not newer,
        /// calls <paramref name="fnBeforeUpgrade"/> once before upgrading, then <paramref name="fnUpgrade"/> until
        /// <paramref name="fnGetInfo"/> reads the current version, and finally hands its data to
        /// <paramref name="fnOnValidSchema"/>.
        /// </summary>
        /// <returns>True if the database is at the current version; false if an upgrade step did not raise it.</returns>
        /// <exception cref="DatabaseFutureSchemaVersionException">The database is newer than the current version.</exception>
        /// <exception cref="DatabaseVersionException">The database is older and upgrades are disabled.</exception>
        public static bool UpgradeDatabase<TData>(this IConnector conn, int nCurrentSchemaVersion, Func<IConnector, LocalFileDatabaseInfo<TData>> fnGetInfo, Func<IConnector, int, bool> fnUpgrade, Action<int> fnBeforeUpgrade, Action<TData> fnOnValidSchema)
        {
            using (conn.OpenConnection())
            {
                LocalFileDatabaseInfo<TData> info = fnGetInfo(conn);
                VerifySchemaVersion(info.Version, nCurrentSchemaVersion);

                if (info.Version < nCurrentSchemaVersion)
                {
                    if (DisableDatabaseUpgrades)
                        throw new DatabaseVersionException("Database version {0} needs an upgrade to {1}, but upgrades are disabled.".FormatInvariant(info.Version, nCurrentSchemaVersion));

                    fnBeforeUpgrade?.Invoke(info.Version);
                    while (info.Version < nCurrentSchemaVersion)
                    {
                        int nVersion = info.Version;
                        if (!fnUpgrade(conn, nVersion))
                            return false;
                        info = fnGetInfo(conn);
                        if (info.Version <= nVersion)
                            return false;
                    }
                }

                fnOnValidSchema?.Invoke(info.Data);
                return true;
            }
        }

        /// <summary>
        /// Throws if the database is newer than the code knows.
        /// </summary>
        /// <exception cref="DatabaseFutureSchemaVersionException">The database schema version is newer than the current schema version.</exception>
        public static void VerifySchemaVersion(long nDatabaseSchemaVersion, long nCurrentSchemaVersion)
        {
            if (nDatabaseSchemaVersion > nCurrentSchemaVersion)
                throw new DatabaseFutureSchemaVersionException("Database schema version {0} is newer than the current version {1}.".FormatInvariant(nDatabaseSchemaVersion, nCurrentSchemaVersion));
        }

        /// <summary>
        /// When true, a database older than the current version throws instead of being upgraded.
        /// </summary>
        public static bool DisableDatabaseUpgrades { get; set; }

        /// <summary>
        /// Copies the database to a backup file named with <paramref name="backupHint"/> (see
        /// <see cref="LocalFileDatabase.BackUpDatabaseFile"/>).
        /// </summary>
        public static void BackUpDatabaseFile(string sourcePath, string backupHint)
        {
            LocalFileDatabase.BackUpDatabaseFile(sourcePath, backupHint);
        }
    }
}
