using System;
using System.Data;

namespace Sytato.Utility.Data
{
    /// <summary>
    /// Opens the databases of one folder: each relative path gives an <see cref="IConnectorProvider"/>.
    /// </summary>
    public interface IConnectorProviderFactory
    {
        /// <summary>
        /// The folder that relative paths start from.
        /// </summary>
        string BasePath { get; }

        /// <summary>
        /// Creates, or validates and upgrades, the database at <paramref name="relativePath"/> (see
        /// <see cref="LocalFileDatabase(string, LocalFileDatabaseSettings)"/>).
        /// </summary>
        IConnectorProvider GetProviderForPath(string relativePath, Func<string, IDbConnection> fnCreateConnection,
            Func<IConnector, bool> fnValidateDatabase, Action<IConnector> fnCreateDatabase, Func<string, bool> fnIsDatabaseCorrupt);
    }
}
