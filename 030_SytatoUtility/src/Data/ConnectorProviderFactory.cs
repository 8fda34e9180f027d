using System;
using System.Data;
using System.IO;

namespace Sytato.Utility.Data
{
    /// <summary>
    /// Gives a <see cref="LocalFileDatabase"/> for each path relative to a folder.
    /// </summary>
    public sealed class ConnectorProviderFactory : IConnectorProviderFactory
    {
        /// <summary>
        /// Creates a factory for local file databases in <paramref name="basePath"/>.
        /// </summary>
        public static ConnectorProviderFactory CreateLocalFileDatabaseFactory(string basePath)
        {
            return new ConnectorProviderFactory(basePath ?? throw new ArgumentNullException(nameof(basePath)));
        }

        private ConnectorProviderFactory(string basePath)
        {
            BasePath = basePath;
        }

        /// <see cref="IConnectorProviderFactory.BasePath" />
        public string BasePath { get; }

        /// <summary>
        /// Creates, or validates and upgrades, the database at <paramref name="relativePath"/>.
        /// </summary>
        public IConnectorProvider GetProviderForPath(string relativePath, Func<string, IDbConnection> fnCreateConnection,
            Func<IConnector, bool> fnValidateDatabase, Action<IConnector> fnCreateDatabase)
        {
            return new LocalFileDatabase(Path.Combine(BasePath, relativePath),
                new LocalFileDatabaseSettings(fnCreateConnection, fnValidateDatabase, fnCreateDatabase));
        }

        /// <see cref="IConnectorProviderFactory.GetProviderForPath" />
        public IConnectorProvider GetProviderForPath(string relativePath, Func<string, IDbConnection> fnCreateConnection,
            Func<IConnector, bool> fnValidateDatabase, Action<IConnector> fnCreateDatabase, Func<string, bool> fnIsDatabaseCorrupt)
        {
            return new LocalFileDatabase(Path.Combine(BasePath, relativePath),
                new LocalFileDatabaseSettings(fnCreateConnection, fnValidateDatabase, fnCreateDatabase, fnIsDatabaseCorrupt));
        }
    }
}
