using System;
using Sytato.Utility.Logging;
using System.Collections.Concurrent;
using System.Data.Common;
using System.Data.SQLite;
using System.Linq;
using System.Text;
using Sytato.Utility.Data;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Sytato.Utility.SQLite
{
    public static class SQLiteUtility
    {
        private static bool s_profileSlowQueries;

        /// <summary>
        /// This property is write-only, so callers can set it but never read it back.
        /// </summary>
        public static bool UseWriteAheadLogging
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { }
        }

        private static Logger s_log;
        private static readonly Func<object, string> s_retrieveSql;

        /// <summary>
        /// The logger is created on first use. If threads race on first access, the factory may run
        /// more than once, but only one Logger is stored and every caller gets that one.
        /// </summary>
        private static Logger Log
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get =>
                LazyInitializer.EnsureInitialized(ref SQLiteUtility.s_log,
                    () =>
                        new Logger(typeof(SQLiteUtility)));
        }

        private static Action<string, Func<object, string>, object, TimeSpan> s_profileCallback;

        /// <summary>
        /// The most parameters one SQLite statement takes by default.
        /// </summary>
        public const int DefaultMaxParameters = 999;

        /// <summary>
        /// The busy timeout of default connections, in seconds: one day.
        /// </summary>
        public static int DefaultTimeout => 24 * 60 * 60;

        /// <summary>
        /// Creates a connection from a System.Data.SQLite connection string.
        /// </summary>
        public static SQLiteConnection CreateConnection(string connectionString)
        {
            return new SQLiteConnection(connectionString);
        }

        /// <summary>
        /// Creates a writable connection to the file, with a truncated rollback journal and full synchronous writes.
        /// </summary>
        public static SQLiteConnection CreateDefaultConnection(string dataSource)
        {
            return CreateConnection(ConnectionUtility.CreateConnectionString("Data Source", dataSource, "Default Timeout", DefaultTimeout,
                "Journal Mode", "Truncate", "Synchronous", "Full"));
        }

        /// <summary>
        /// Creates a read-only connection to the file, with the journal kept in memory.
        /// </summary>
        public static SQLiteConnection CreateDefaultReadOnlyConnection(string dataSource)
        {
            return CreateConnection(ConnectionUtility.CreateConnectionString("Data Source", dataSource, "Default Timeout", DefaultTimeout,
                "Journal Mode", "memory", "Read Only", true));
        }

        /// <summary>
        /// Creates, or validates and upgrades, the SQLite database at <paramref name="path"/> with default connections.
        /// </summary>
        public static LocalFileDatabase CreateLocalFileDatabase(string path, Func<IConnector, bool> fnValidateDatabase, Action<IConnector> fnCreateDatabase)
        {
            return new LocalFileDatabase(path, new LocalFileDatabaseSettings(CreateDefaultConnection, fnValidateDatabase, fnCreateDatabase, IsDatabaseCorrupt));
        }

        /// <summary>
        /// Returns true if SQLite finds the file damaged or not a database at all.
        /// </summary>
        public static bool IsDatabaseCorrupt(string path)
        {
            try
            {
                using (var connection = CreateDefaultReadOnlyConnection(path))
                {
                    connection.Open();
                    using (var command = new SQLiteCommand("pragma integrity_check(1);", connection))
                        return !string.Equals(command.ExecuteScalar() as string, "ok", StringComparison.OrdinalIgnoreCase);
                }
            }
            catch (SQLiteException ex) when (IsCorruptionError(ex.ResultCode))
            {
                Log.Warn("Database '{0}' is corrupt: {1}", path, ex.Message);
                return true;
            }
        }

        /// <summary>
        /// Escapes '\', '%' and '_' with '\', for a LIKE pattern that uses <c>escape '\'</c>.
        /// </summary>
        public static string EscapeLikeParameter(string value)
        {
            var builder = new StringBuilder(value.Length);
            foreach (char ch in value)
            {
                if (ch == '\\' || ch == '%' || ch == '_')
                    builder.Append('\\');
                builder.Append(ch);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Formats the bytes as an SQLite blob literal, e.g. X'0AFF'.
        /// </summary>
        public static string FormatBytesForString(this byte[] bytes)
        {
            return "X'" + string.Concat(bytes.Select(b => b.ToString("X2"))) + "'";
        }

        private static bool IsCorruptionError(SQLiteErrorCode code)
        {
            code &= SQLiteErrorCode.NonExtendedMask;
            return code == SQLiteErrorCode.Corrupt || code == SQLiteErrorCode.NotADb;
        }
    }
}
