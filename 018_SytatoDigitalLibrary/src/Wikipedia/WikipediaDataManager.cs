using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Logging;
using Sytato.Utility.Net;
using Sytato.Utility.SQLite;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Wikipedia
{
    /// <summary>
    /// Handles Wikipedia data caching and management
    /// </summary>
    public sealed class WikipediaDataManager : IDisposable, IWikipediaDataManager
    {
        #region Constructors

        /// <summary>
        /// Creates a new WikipediaDataManager and opens the underlying
        /// database file.
        /// </summary>
        public WikipediaDataManager(IConnectorProviderFactory connectorProviderFactory, IHttpWebRequestFactory webRequestFactory)
        {
            // The provider is given the validate, create and corruption-check callbacks, so an
            // existing file is upgraded through ValidateDatabase and a new one is built by
            // CreateDatabase at the current schema version.
            m_provider = connectorProviderFactory.GetProviderForPath(
                c_databaseName,
            SQLiteUtility.CreateDefaultConnection,
            ValidateDatabase,
            CreateDatabase,
            SQLiteUtility.IsDatabaseCorrupt);

            // Image files live under a "Cache" folder beside the database; the images table stores
            // only file names, and every read rebuilds the full path from CachePath.
            m_imageCache = new WikipediaImageCache(Path.Combine(connectorProviderFactory.BasePath, "Cache"),
                webRequestFactory);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Caches a new Wikipedia article.
        /// </summary>
        /// <param name="articleInformation">The information about the article to add.</param>
        public void AddArticle(WikipediaClientArticleInformation articleInformation)
        {
            // Each call opens its own connector, so the manager keeps no connection open between
            // calls.
            using (IConnector connector = m_provider.CreateConnector())
            using (connector.OpenConnection())
            {
                // Holds the new article id returned by last_insert_rowid(); the image rows use it
                // as their article_id.
                long response;
                // The existence check and the insert share one transaction, so a row for the same
                // title and version cannot appear between them on this connection.
                using (connector.BeginTransaction())
                {
                    // The match is on title and version only, in any language, so an article that
                    // already exists under another language with the same version is skipped.
                    // Returning here leaves the transaction without a commit, and ArticleAdded is
                    // not raised.
                    if (connector.ExecuteScalar<string>(c_fetchTestExistenceUsingTitleAndVersion,
                                                        "title", articleInformation.Title,
                                                        "version", articleInformation.Version) != null)
                        return;

                    // No version of the article exists, so we can safely insert the new version now.
                    response = connector.ExecuteScalar<long>(c_insertDataSqlString,
                                                             "data", articleInformation.Data,
                                                             "version", articleInformation.Version,
                                                             "converterVersion", articleInformation.ConverterVersion,
                                                             "title", articleInformation.Title,
                                                             "foldedTitle", StringFolder.Index.Fold(articleInformation.Title),
                                                             "url", articleInformation.Url,
                                                             "creation", DateTimeUtility.ToIso8601(DateTime.Now),
                                                             "cached", DateTimeUtility.ToIso8601(articleInformation.Cached),
                                                             "language", articleInformation.LanguageName.Language);

                    // any images are also cached now.
                    foreach (WikipediaCachedImageInformation cachedImageInformation in articleInformation.CachedImages)
                        connector.ExecuteNonQuery(c_insertImagesForArticleById, "articleId", response, "filename", Path.GetFileName(cachedImageInformation.Path), "uri", cachedImageInformation.Url);

                    // The commit comes before the event, so handlers that read the database
                    // already see the new article and its images.
                    connector.CommitTransaction();

                    EventHandlerUtility.Raise(ArticleAdded, this, articleInformation);
                }
            }
        }

        /// <summary>
        /// Gets the information for a cached article.
        /// </summary>
        /// <param name="title">The title of the article to retrieve.</param>
        /// <param name="languageName">The LanguageName of the article to retrieve</param>
        /// <param name="version">The version of the article to retrieve.</param>
        /// <returns>The cached article information, or null if no such article was found.</returns>
        public WikipediaClientArticleInformation GetArticle(string title, LanguageName languageName,
                                                            int version)
        {
            WikipediaClientArticleInformation article = null;

            using (IConnector connector = m_provider.CreateConnector())
            using (connector.OpenConnection())
            {
                // Title, version and language together pick out at most one row in practice, so
                // the loop below keeps only the last row it reads.
                var results = connector.ExecuteReader(c_fetchArticleInformationByTitleVersionAndLanguage,
                                                      "title", title,
                                                      "version", version,
                                                      "language", languageName.Language);

                while (results.Read())
                {
                    // Step through the results (at most, this may return one row) and
                    // cache the data.
                    int articleId = (int) DataReaderUtility.GetValue<long>(results, 0);
                    string url     = DataReaderUtility.GetValue<string>(results, 1);
                    string dateCachedString = DataReaderUtility.GetValue<string>(results, 2);
                    // An empty cached value becomes the default DateTime (year 1) instead of
                    // failing to parse. Upgraded rows get '' from the version 2 to 3 default.
                    DateTime dateCached = StringUtility.IsNullOrEmpty(dateCachedString)
                                              ? new DateTime()
                                              : DateTimeUtility.ParseIso8601(dateCachedString);
                    byte[] data   = DataReaderUtility.GetValue<byte[]>(results, 3);
                    // A stored language that TryCreate cannot parse falls back to the language the
                    // caller asked for.
                    LanguageName? dataLanguageName = LanguageName.TryCreate(DataReaderUtility.GetValue<string>(results, 4));
                    int converterVersion = DataReaderUtility.GetValue<int>(results, 5);

                    var cachedImages = new List<WikipediaCachedImageInformation>();

                    // The image query runs while the article reader is still open on the same
                    // connector.
                    var imageResults = connector.ExecuteReader(c_fetchImageFilenamesAndUrisByArticleId, "articleId", articleId);
                    while (imageResults.Read())
                    {
                        var imagePath = DataReaderUtility.GetValue<string>(imageResults, 0);
                        var imageUri = DataReaderUtility.GetValue<string>(imageResults, 1);

                        // Only the file name is stored, so a moved cache folder still resolves.
                        // For example "a.png" becomes CachePath\a.png.
                        cachedImages.Add(new WikipediaCachedImageInformation(imageUri, Path.Combine(m_imageCache.CachePath, imagePath)));
                    }

                    article = new WikipediaClientArticleInformation(title, data, version, converterVersion, url, dateCached, cachedImages, dataLanguageName ?? languageName);
                }
            }

            return article;
        }

        /// <summary>
        /// Gets the information for a cached article.
        /// </summary>
        /// <param name="title">The title of the article to retrieve.</param>
        /// <param name="languageName">The LanguageName of the article to retrieve</param>
        /// <returns>The cached article information, or null if no such article was found.</returns>
        public WikipediaClientArticleInformation GetLastViewedVersionOfArticle(string title, LanguageName languageName)
        {
            WikipediaClientArticleInformation article = null;

            using (IConnector connector = m_provider.CreateConnector())
            using (connector.OpenConnection())
            {
                // Rows are ordered by last_visited as ISO 8601 text, which sorts in time order. A
                // NULL last_visited sorts lowest in SQLite, so a never-opened revision is returned
                // only when no revision of that title and language has been visited.
                var results = connector.ExecuteReader(c_fetchLastVisitedArticleByTitleAndLanguage,
                                                      "title", title,
                                                      "language", languageName.Language);

                while (results.Read())
                {
                    // Step through the results (at most, this may return one row) and
                    // cache the data.
                    int articleId = (int) DataReaderUtility.GetValue<long>(results, 0);
                    string url = DataReaderUtility.GetValue<string>(results, 1);
                    string dateCachedString = DataReaderUtility.GetValue<string>(results, 2);
                    DateTime dateCached = StringUtility.IsNullOrEmpty(dateCachedString)
                                              ? new DateTime()
                                              : DateTimeUtility.ParseIso8601(dateCachedString);
                    byte[] data = DataReaderUtility.GetValue<byte[]>(results, 3);
                    LanguageName? dataLanguageName = LanguageName.TryCreate(DataReaderUtility.GetValue<string>(results, 4));
                    // The version comes from the row, not the caller, because this lookup picks
                    // the revision itself.
                    int version = DataReaderUtility.GetValue<int>(results, 5);
                    int converterVersion = DataReaderUtility.GetValue<int>(results, 6);

                    var cachedImages = new List<WikipediaCachedImageInformation>();

                    var imageResults = connector.ExecuteReader(c_fetchImageFilenamesAndUrisByArticleId, "articleId", articleId);
                    while (imageResults.Read())
                    {
                        var imagePath = DataReaderUtility.GetValue<string>(imageResults, 0);
                        var imageUri = DataReaderUtility.GetValue<string>(imageResults, 1);

                        cachedImages.Add(new WikipediaCachedImageInformation(imageUri, Path.Combine(m_imageCache.CachePath, imagePath)));
                    }

                    article = new WikipediaClientArticleInformation(title, data, version, converterVersion, url, dateCached, cachedImages, dataLanguageName ?? languageName);
                }
            }

            return article;
        }

        /// <summary>
        /// Gets a list of all the distinct cached article titles.
        /// </summary>
        /// <returns>A list of all the distinct cached article titles.</returns>
        public ReadOnlyCollection<string> GetArticleTitles()
        {
            var titles = new List<string>();

            using (IConnector connector = m_provider.CreateConnector())
            using (connector.OpenConnection())
            {
                // DISTINCT merges titles shared by several versions or languages into one entry.
                IDataReader results = connector.ExecuteReader("SELECT DISTINCT(title) FROM articles;");
                while (results.Read())
                {
                    titles.Add(DataReaderUtility.GetValue<string>(results, 0));
                }
            }

            return titles.ToReadOnlyCollection();
        }

        /// <summary>
        /// Gets a list of all article titles, folded, that contain a match for a title passed in
        /// </summary>
        /// <param name="match">The folded item that will be searched for in the database</param>
        /// <returns>A list of all the distinct cached article titles with matches.</returns>
        public ReadOnlyCollection<string> GetArticleTitlesWhereFoldedTitleHasPartialMatch(string match)
        {
            var titles = new List<string>();
            // The match is folded the same way as folded_title on insert, so the comparison runs
            // on folded forms of both sides.
            string foldedMatch = StringFolder.Index.Fold(match);

            using (IConnector connector = m_provider.CreateConnector())
            using (connector.OpenConnection())
            {
                // The trailing "%" makes this a prefix search. For example "abc" becomes "abc%"
                // and matches "abcdef" but not "xabc". Titles are not de-duplicated, so one title
                // can appear once per stored version or language.
                IDataReader results = connector.ExecuteReader("SELECT title FROM articles WHERE folded_title LIKE @match;", "match", foldedMatch + "%");

                while (results.Read())
                {
                    titles.Add(DataReaderUtility.GetValue<string>(results, 0));
                }
            }

            return titles.ToReadOnlyCollection();
        }

        /// <summary>
        /// Gets a list of all cached revisions for the article specified.
        /// </summary>
        /// <param name="title">The title of the article to get revision information for.</param>
        /// <param name="languageName">The LanguageName to get revisions for (restrict to).</param>
        /// <returns>A list of all the cached revisions for the article specified.</returns>
        public ReadOnlyCollection<WikipediaRevisionInformation> RevisionsForArticle(string title, LanguageName languageName)
        {
            var revisions = new List<WikipediaRevisionInformation>();

            using (IConnector connector = m_provider.CreateConnector())
            using (connector.OpenConnection())
            {
                IDataReader results = connector.ExecuteReader(c_fetchRevisionInformationByTitleAndLanguage,
                                                              "title", title,
                                                              "language", languageName.Language);

                while (results.Read())
                {
                    string dateCachedString = DataReaderUtility.GetValue<string>(results, 0);
                    DateTime dateCached = StringUtility.IsNullOrEmpty(dateCachedString)
                                              ? new DateTime()
                                              : DateTimeUtility.ParseIso8601(dateCachedString);
                    var version = DataReaderUtility.GetValue<int>(results, 1);
                    // An unparseable stored language falls back to the requested one, as in
                    // GetArticle.
                    LanguageName? dataLanguageName = LanguageName.TryCreate(DataReaderUtility.GetValue<string>(results, 2));

                    revisions.Add(new WikipediaRevisionInformation(title, version, dateCached, dataLanguageName ?? languageName));
                }
            }

            return revisions.ToReadOnlyCollection();
        }

        /// <summary>
        /// Gets the latest revision number for a title and LanguageName.
        /// </summary>
        /// <param name="title">The title to get the version of.</param>
        /// <param name="languageName">The LanguageName to restrict results to.</param>
        /// <returns>The latest revision that applies to those parameters, or -1 if there are none.</returns>
        public int LatestVersionForTitle(string title, Sytato.Utility.LanguageName languageName)
        {
            // The ordering puts the highest converter_version first and then the highest version,
            // so a newer conversion of an older revision wins over an older conversion of a newer
            // one.
            int latestVersion = -1;
            using (IConnector connector = m_provider.CreateConnector())
            using (connector.OpenConnection())
                latestVersion = connector.ExecuteScalar<int?>(c_fetchLatestVersionForTitleAndLanguage, "title", title, "language",
                                                              languageName.Language) ?? -1;

            return latestVersion;
        }

        /// <summary>
        /// Updates the last visited date to DateTime.Now for a specified title.
        /// </summary>
        /// <param name="title">The title of the article to update.</param>
        /// <param name="languageName">The LanguageName of the article to update</param>
        /// <param name="version">The version number of the article to update.</param>
        public void UpdateLastVisitedForArticle(string title, LanguageName languageName, int version)
        {
            using (IConnector connector = m_provider.CreateConnector())
            using (connector.OpenConnection())
                connector.ExecuteNonQuery(c_updateLastVisitedDateByTitleVersionAndLanguage,
                                          "lastVisited", DateTimeUtility.ToIso8601(DateTime.Now), "title", title,
                                          "version", version, "language", languageName.Language);
        }

        /// <summary>
        /// Downloads each listed image that is not already on disk and returns only the ones that
        /// downloaded successfully. The loop stops early when workState is canceled.
        /// </summary>
        public ReadOnlyCollection<WikipediaCachedImageInformation> FetchImagesForArticle(WikipediaClientArticleInformation article, IWorkState workState)
        {
            var downloadedImages = new List<WikipediaCachedImageInformation>();
            foreach (var imageInformation in article.CachedImages.UntilCanceled(workState))
            {
                // An image with no URL cannot be fetched and is skipped, as is one whose file
                // already exists.
                if (File.Exists(imageInformation.Path) || StringUtility.IsNullOrEmpty(imageInformation.Url))
                    continue;

                if (m_imageCache.DownloadImage(imageInformation))
                {
                    downloadedImages.Add(imageInformation);
                }
            }

            return downloadedImages.ToReadOnlyCollection();
        }

        /// <summary>
        /// Records image rows for an existing article by its ArticleId; all rows are written in one
        /// transaction, so either all of them are committed or none are.
        /// </summary>
        public void CacheImageInformationForArticle(WikipediaClientArticleInformation article, ReadOnlyCollection<WikipediaCachedImageInformation> cachedImageInformation)
        {
            using (IConnector connector = m_provider.CreateConnector())
            using (connector.OpenConnection())
            using (connector.BeginTransaction())
            {
                foreach (WikipediaCachedImageInformation cachedImage in cachedImageInformation)
                {
                    connector.ExecuteNonQuery("INSERT INTO images (article_id, filename, uri) VALUES (@articleId, @filename, @uri);", "articleId", article.ArticleId, "filename", Path.GetFileName(cachedImage.Path), "uri", cachedImage.Url);
                }
                connector.CommitTransaction();
            }
        }

        /// <summary>
        /// Flush old downloaded images from the image cache.
        /// </summary>
        /// <remarks>
        /// Since images are purgeable, and active article associations can change without notice,
        /// this method only prunes images that are associated with articles that were last opened more than two weeks ago.
        /// </remarks>
        public int PruneOldImages()
        {
            // Counts the image files actually deleted, not the rows matched.
            int response = 0;
            using (IConnector connector = m_provider.CreateConnector())
            using (connector.OpenConnection())
            using (connector.BeginTransaction())
            {
                // Only articles whose last_visited is earlier than date('now', '-14 days')
                // qualify. A NULL last_visited never satisfies "<", so images of articles that
                // were never opened are kept. date() yields 'YYYY-MM-DD', compared as text against
                // the stored ISO 8601 timestamps.
                IDataReader results = connector.ExecuteReader(c_fetchImageIdsAndFilenamesWhoseArticleHasntBeenViewedInTwoWeeks);
                while (results.Read())
                {
                    long imageId = DataReaderUtility.GetValue<long>(results, 0);
                    string imagePath = DataReaderUtility.GetValue<string>(results, 1);

                    string fullImagePath = Path.Combine(m_imageCache.CachePath, imagePath);

                    // A row is deleted only together with an existing file, so rows whose file is
                    // already gone stay in the table and are matched again on later runs.
                    if (File.Exists(fullImagePath))
                    {
                        // The file is removed at once and is not part of the database transaction,
                        // so it is gone even if the commit later fails.
                        File.Delete(fullImagePath);
                        response++;

                        connector.ExecuteNonQuery(c_deleteImageWithId, "id", imageId);
                    }
                }
                connector.CommitTransaction();
            }
            return response;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the image cache used for article images.
        /// </summary>
        public WikipediaImageCache ImageCache { get { return m_imageCache; } }

        #endregion

        #region Events

        /// <summary>
        /// Raised after a new article and its image rows have been committed; not raised when an
        /// existing title and version was found.
        /// </summary>
        public event EventHandler<GenericEventArgs<WikipediaClientArticleInformation>> ArticleAdded;

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Releases the resources used by this WikipediaDataManager.
        /// </summary>
        public void Dispose()
        {
            DisposableUtility.Dispose(ref m_provider);
        }

        #endregion

        #region Internal Methods
        /// <summary>
        /// Empties both tables in one transaction; image files under the cache folder are left on
        /// disk.
        /// </summary>
        internal void ClearCache()
        {
            using (IConnector connector = m_provider.CreateConnector())
            using (connector.OpenConnection())
            using (connector.BeginTransaction())
            {
                connector.ExecuteNonQuery("DELETE FROM articles; DELETE FROM images;");
                connector.CommitTransaction();
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Hack to update the folded titles for users who have cached articles that had not folded titles before this column was added.
        /// </summary>
        /// <param name="connector">The connector to use</param>
        private void AddFoldedTitlesWhereNoneCurrentlyExist(IConnector connector)
        {
            using (connector.OpenConnection())
            using (connector.BeginTransaction())
            {
                // Rows upgraded by the version 4 to 5 step carry the column default '', which
                // marks the ones that still need a folded title.
                IDataReader dataReader = connector.ExecuteReader("SELECT id, title FROM articles WHERE folded_title='';");
                StringFolder stringFolder = StringFolder.Index;
                while (dataReader.Read())
                {
                    int id = (int) DataReaderUtility.GetValue<long>(dataReader, 0);
                    var title = DataReaderUtility.GetValue<string>(dataReader, 1);
                    string foldedTitle = stringFolder.Fold(title);
                    connector.ExecuteNonQuery("UPDATE articles SET folded_title=@foldedTitle WHERE id=@id", "foldedTitle", foldedTitle, "id", id);
                }
                connector.CommitTransaction();
            }
        }

        /// <summary>
        /// Hack to update the columns of the url and date created values to where they belong.
        /// </summary>
        /// <param name="connector">The connector to use</param>
        private void SwapUrlAndCreationColumns(IConnector connector)
        {
            using (connector.OpenConnection())
            using (connector.BeginTransaction())
            {
                IDataReader dataReader = connector.ExecuteReader("SELECT id, url, creation FROM articles;");

                while (dataReader.Read())
                {
                    int id = (int) DataReaderUtility.GetValue<long>(dataReader, 0);
                    string url = DataReaderUtility.GetValue<string>(dataReader, 1);
                    string creationDateString = DataReaderUtility.GetValue<string>(dataReader, 2);

                    // The parameters are crossed on purpose: the value read from url is written to
                    // creation and the value read from creation is written to url.
                    connector.ExecuteNonQuery("UPDATE articles SET url=@url, creation=@creationDateString WHERE id=@articleId", "url", creationDateString, "creationDateString", url, "articleId", id);

                }

                connector.CommitTransaction();
            }
        }

        private bool ValidateDatabase(IConnector connector)
        {
            // Delegates to the shared upgrade helper, which compares the stored schema version
            // with c_currentSchemaVersion and calls UpgradeDatabase when they differ.
            return LocalFileDatabaseUtility.UpgradeDatabase(connector, c_currentSchemaVersion, GetCurrentSchemaVersion, UpgradeDatabase);
        }

        private int GetCurrentSchemaVersion(IConnector connector)
        {
            // Reads the single row of the info table that holds the schema version.
            return connector.ExecuteScalar<int>("SELECT version FROM info");
        }

        /// <summary>
        /// Applies one upgrade step per pass. Each step's SQL bumps info.version itself, and the
        /// version is re-read afterwards, so the loop advances only as far as the database really
        /// moved.
        /// </summary>
        private bool UpgradeDatabase(IConnector connector, int schemaVersion)
        {
            using (connector.OpenConnection())
            while (schemaVersion < c_currentSchemaVersion)
            {
                s_log.Debug("Updating Wikipedia database from version {0}", schemaVersion);

                string sql = GetUpgradeSql(schemaVersion);
                // A version with no upgrade script ends the loop, and the method then returns
                // false because the version is still below the current one.
                if (StringUtility.IsNullOrEmpty(sql))
                    break;

                using (connector.BeginTransaction())
                {
                    connector.ExecuteNonQuery(sql);
                    connector.CommitTransaction();
                }

                // 4 -> 5 'folded_title' column was added, and this can't be filled in the sql query
                // Hack to update it in code.
                if (schemaVersion == 4)
                    AddFoldedTitlesWhereNoneCurrentlyExist(connector);

                // 5 -> 6 'url' and 'creation' had their values put into the wrong place
                if (schemaVersion == 5)
                    SwapUrlAndCreationColumns(connector);

                // Re-reading the version rather than incrementing it keeps the loop in step with
                // whatever the SQL wrote.
                schemaVersion = GetCurrentSchemaVersion(connector);
            }

            return schemaVersion == c_currentSchemaVersion;
        }

        private void CreateDatabase(IConnector connector)
        {
            using (connector.BeginTransaction())
            {
                s_log.Debug("Creating Wikipedia database");
                // The new database is stamped with the current schema version, so no upgrade steps
                // run on it.
                connector.ExecuteNonQuery(c_createTablesSqlString, "version", c_currentSchemaVersion);
                connector.CommitTransaction();
            }
        }

        /// <summary>
        /// Gets the sql for upgrading a database to the next version.
        /// </summary>
        /// <param name="currentVersion">The current version.</param>
        /// <returns>The sql statements to upgrade the database, or null if no more upgrade paths exist for the version.</returns>
        private static string GetUpgradeSql(int currentVersion)
        {
            string sql = null;
            switch (currentVersion)
            {
                case 1:
                    sql = @"
CREATE TABLE images (
	id INTEGER PRIMARY KEY AUTOINCREMENT,
	article_id INTEGER,
	uri TEXT NOT NULL,
	filename TEXT NOT NULL
);

ALTER TABLE articles ADD COLUMN last_visited TEXT;

UPDATE info SET version=2;";
                    break;
                case 2:
                    sql = @"
ALTER TABLE articles ADD COLUMN url TEXT NOT NULL DEFAULT '';
ALTER TABLE articles ADD COLUMN cached TEXT NOT NULL DEFAULT '';
UPDATE info SET version=3;";
                    break;
                case 3:
                    sql = @"
ALTER TABLE articles ADD COLUMN language TEXT NOT NULL DEFAULT '';
UPDATE articles SET language='en';
UPDATE info SET version=4;
";
                    break;
                case 4:
                    sql = @"
ALTER TABLE articles ADD COLUMN folded_title TEXT NOT NULL DEFAULT '';
UPDATE info SET version=5;";
                    break;
                case 5:
                    // This step only bumps the version; the real change for it is the column swap
                    // done in code after the commit.
                    sql = @"UPDATE info SET version=6;";
                    break;
                case 6:
                    // SQLite's ALTER TABLE cannot add a NOT NULL column without a default, so the
                    // table is rebuilt. Existing rows get converter_version 1 and keep their ids,
                    // so image article_id links still hold.
                    sql = @"
ALTER TABLE articles RENAME TO articles_old;

CREATE TABLE articles (
	id INTEGER PRIMARY KEY AUTOINCREMENT,
	data BLOB NOT NULL,
	version INT NOT NULL,
	converter_version INT NOT NULL,
	title TEXT NOT NULL,
	folded_title TEXT NOT NULL,
	url TEXT NOT NULL,
	creation TEXT NOT NULL,
	cached TEXT NOT NULL,
	last_visited TEXT,
	language TEXT NOT NULL
);

INSERT INTO articles (
	id, data, version, converter_version, title, folded_title, url, creation, cached, last_visited, language)
	SELECT
		id, data, version, 1, title, folded_title, url, creation, cached, last_visited, language
	FROM articles_old;

DROP TABLE articles_old;
UPDATE info SET version=7;";
                    break;

            }
            return sql;
        }

        #endregion

        #region Private Fields/Constants

        /// <summary>
        /// The logger to use for logging in this class.
        /// </summary>
        static readonly Logger s_log = LogManager.GetLogger("BRIVIVEX.Panels.Wikipedia.WikipediaDataManager");

        const string c_databaseName = @"Wikipedia.db";

        private const int c_currentSchemaVersion = 7;

        #region Data String Constants

        #region Create Table String
        /// <summary>
        /// SQL string for creating DB tables.
        /// </summary>
        const string c_createTablesSqlString = @"
CREATE TABLE info (
	version INT NOT NULL
);

CREATE TABLE articles (
	id INTEGER PRIMARY KEY AUTOINCREMENT,
	data BLOB NOT NULL,
	version INT NOT NULL,
	converter_version INT NOT NULL,
	title TEXT NOT NULL,
	folded_title TEXT NOT NULL,
	url TEXT NOT NULL,
	creation TEXT NOT NULL,
	cached TEXT NOT NULL,
	last_visited TEXT,
	language TEXT NOT NULL
);

CREATE TABLE images (
	id INTEGER PRIMARY KEY AUTOINCREMENT,
	article_id INTEGER,
	uri TEXT NOT NULL,
	filename TEXT NOT NULL
);

INSERT INTO info (version) VALUES (@version);";

        /// <summary>
        /// The trailing SELECT returns the new row id in the same call, so the caller can link
        /// images without a second lookup.
        /// </summary>
        const string c_insertDataSqlString = @"INSERT INTO articles (data, version, converter_version, title, folded_title, creation, url, cached, language) VALUES (@data, @version, @converterVersion, @title, @foldedTitle, @creation, @url, @cached, @language); SELECT last_insert_rowid();";
        const string c_fetchArticleIdByTitleAndVersion = @"SELECT id FROM articles WHERE title=@title AND version=@version;";
        const string c_fetchArticleInformationByTitleVersionAndLanguage = @"SELECT id, url, cached, data, language, converter_version FROM articles WHERE title=@title AND version=@version AND language=@language;";
        const string c_fetchTestExistenceUsingTitleAndVersion = @"SELECT title FROM articles WHERE title=@title AND version=@version;";
        const string c_fetchRevisionInformationByTitleAndLanguage = @"SELECT cached, version, language FROM articles WHERE title=@title AND language=@language;";
        /// <summary>
        /// LIMIT 1 together with the two-key ordering picks a single version even when several rows
        /// share the title and language.
        /// </summary>
        const string c_fetchLatestVersionForTitleAndLanguage = @"SELECT version FROM articles WHERE title=@title AND language=@language ORDER BY converter_version DESC, version DESC LIMIT 1;";
        const string c_updateLastVisitedDateByTitleVersionAndLanguage = @"UPDATE articles SET last_visited=@lastVisited WHERE title=@title AND version=@version AND language=@language;";
        const string c_fetchLastVisitedArticleByTitleAndLanguage =
            @"SELECT id, url, cached, data, language, version, converter_version FROM articles WHERE title=@title AND language=@language ORDER BY last_visited DESC LIMIT 1;";

        const string c_fetchImageFilenamesAndUrisByArticleId = @"SELECT filename, uri FROM images WHERE article_id=@articleId;";
        const string c_insertImagesForArticleById = @"INSERT INTO images (article_id, filename, uri) VALUES (@articleId, @filename, @uri)";
        /// <summary>
        /// The subquery selects articles by last_visited, so every image of a stale article is
        /// listed at once.
        /// </summary>
        const string c_fetchImageIdsAndFilenamesWhoseArticleHasntBeenViewedInTwoWeeks = @"SELECT id, filename FROM images WHERE article_id IN (SELECT id FROM articles WHERE last_visited < date('now', '-14 days'));";
        const string c_deleteImageWithId = @"DELETE FROM images WHERE id=@id";
        #endregion
        #endregion

        /// <summary>
        /// The underlying configuration object
        /// </summary>
        IConnectorProvider m_provider;

        private WikipediaImageCache m_imageCache;

        #endregion

    }
}
