/*
 * Holds the callbacks a local file database needs: one that makes an IDbConnection from a string,
 * one that checks a database through an IConnector, and one that creates it. All three must be
 * non-null, and the second constructor adds an optional corruption check that takes a string.
 */
using System;
using System.Data;

namespace Sytato.Utility.Data
{
    public  sealed class LocalFileDatabaseSettings
    {
        public LocalFileDatabaseSettings(Func<string, IDbConnection> createConnection,
            Func<IConnector, bool> validateDatabase,
            Action<IConnector> createDatabase)
        {
            // A null argument throws ArgumentNullException naming that parameter; the checks run
            // in parameter order, so the first null one is reported.
            this.CreateConnection = createConnection ?? throw new ArgumentNullException(nameof(createConnection));
            this.ValidateDatabase = validateDatabase ?? throw new ArgumentNullException(nameof(validateDatabase));
            this.CreateDatabase = createDatabase ?? throw new ArgumentNullException(nameof(createDatabase));
        }

        public LocalFileDatabaseSettings(Func<string, IDbConnection> createConnection,
            Func<IConnector, bool> validateDatabase,
            Action<IConnector> createDatabase,
            Func<string, bool> isDatabaseCorrupt) : this(createConnection, validateDatabase, createDatabase)
        {
            // Runs after the three-argument constructor, so this null check happens only once the
            // other three have passed.
            this.IsDatabaseCorrupt = isDatabaseCorrupt ?? throw new ArgumentNullException(nameof(isDatabaseCorrupt));
        }

        public Func<string, IDbConnection> CreateConnection { get; }
        public Func<IConnector, bool> ValidateDatabase { get; }
        public Action<IConnector> CreateDatabase { get; }
        /// <summary>
        /// Null when the three-argument constructor is used and settable later, so callers must
        /// allow for there being no corruption check.
        /// </summary>
        public Func<string, bool> IsDatabaseCorrupt { get; set; }
        public int? MaxIdleConnections { get; }
    }
}
