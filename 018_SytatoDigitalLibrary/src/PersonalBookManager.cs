/*
 * Stores a user's personal books in a local SQLite file and exposes them as PersonalBook objects.
 * It also lets a SyncClient exchange them with a web service. The constructor opens or creates the
 * database and upgrades older schemas one version step at a time. Local saves and deletes go
 * through PersonalBookManager, which marks rows ModifiedLocally and raises SyncRequested. The
 * nested repository turns that event into a sync trigger and reads and writes the same Books,
 * Metadata and ArticleCache tables for the sync framework. Revision tokens in m_tokenSource are
 * shared between both paths, so books read locally carry the revision last seen by sync.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Net;
using Sytato.Utility.SQLite;
using Sytato.Utility.Windows;
using Lorvinix.Documents.Contracts.Pbb;
using Lorvinix.Sync;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.Client.Sqlite;
using Lorvinix.Sync.Client.Utility;
using Lorvinix.Sync.WebService;
using Lorvinix.UserEvents.Manager;

namespace Sytato.DigitalLibrary
	{
	/// <summary>
	/// Owns the database handle for its lifetime. Every public operation opens its own short-lived
	/// connector from m_db, and disposing the manager disposes that database.
	/// </summary>
	public class PersonalBookManager : DisposableService
		{
		/// <summary>
		/// SQL text and schema definitions for the three tables, keyed to the Books.Id local row id
		/// rather than the resource id.
		/// </summary>
		private static class Sql
			{
			/// <summary>
			/// Written into Info.Version when a new database is created. Existing files are brought
			/// up to this number by UpgradeDatabase.
			/// </summary>
			public const int SchemaVersion = 7;

			public const string GetInfo = "select Version from Info";
			/// <summary>
			/// Only rows with IsDeleted = 0 count, so books soft-deleted for sync, or inserted but
			/// not yet updated, are excluded.
			/// </summary>
			public const string CountBooks = "select count(Id) from Books where IsDeleted = 0";
			/// <summary>
			/// Column order here fixes the indices read by ReadPersonalBook: 0 Id through 11
			/// SyncRevision.
			/// </summary>
			public const string GetBooks = @"
				select Id, ResourceId, SourceFilePaths, Title, Authors, Description, Language, Copyright, ResourceType, CoverImage, LastCompiled, SyncRevision
					from Books where IsDeleted = 0";
			/// <summary>
			/// {0} is filled with a literal, comma-separated list of quoted resource ids built by
			/// GetBooksByResourceIds, not with parameters.
			/// </summary>
			public const string GetBooksByResourceIds = @"
				select Id, ResourceId, SourceFilePaths, Title, Authors, Description, Language, Copyright, ResourceType, CoverImage, LastCompiled, SyncRevision
					from Books where IsDeleted = 0 and ResourceId in ({0})";
			/// <summary>
			/// Column order fixes the indices read by ReadItem; unlike GetBooks it also returns
			/// ModifiedDate and IsDeleted and does not filter deleted rows.
			/// </summary>
			public const string GetBookSyncItemInfo = @"
				select ResourceId, SourceFilePaths, Title, Authors, Description, Language, Copyright, ResourceType, CoverImage, LastCompiled, ModifiedDate, SyncRevision, IsDeleted
					from Books where Id = @BookId";
			public const string GetBookMetadata = "select MetadataCategory, MetadataValue from Metadata where BookId = @BookId";
			public const string GetBookArticleCache = "select ArticleId, Context from ArticleCache where BookId = @BookId";
			public const string GetLocalBookId = "select Id from Books where ResourceId = @ResourceId";
			/// <summary>
			/// The row is created with IsDeleted = 1, so it stays hidden from GetBooks and
			/// CountBooks until UpdateBook sets IsDeleted = 0 with the real data. The trailing
			/// select returns the new Id.
			/// </summary>
			public const string InsertNewBook = @"insert into Books (ResourceId, ModifiedDate, SyncState, IsDeleted) values (@ResourceId, @ModifiedDate, @SyncState, 1); select last_insert_rowid();";
			public const string DeleteBook = "delete from Books where Id = @Id";
			/// <summary>
			/// Soft delete: the row is kept and flagged so the sync repository can still read it
			/// and report the deletion.
			/// </summary>
			public const string DeleteBookForSync = @"update Books set IsDeleted = 1, ModifiedDate = @ModifiedDate, SyncState = @SyncState where Id = @Id";
			public const string UpdateBook = @"update Books set SourceFilePaths = @SourceFilePaths, CoverImage = @CoverImage, LastCompiled = @LastCompiled,
					Title = @Title, Authors = @Authors, Language = @Language, Description = @Description, Copyright = @Copyright, ResourceType = @ResourceType,
					ModifiedDate = @ModifiedDate, SyncState = @SyncState, SyncRevision = @SyncRevision, IsDeleted = 0 where Id = @Id";
			public const string UpdateBookSyncRequested = "update Books set ModifiedDate = @ModifiedDate, SyncState = @SyncState where Id = @Id";
			public const string ClearMetadata = @"delete from Metadata where BookId = @BookId;";
			public const string InsertMetadata = @"insert into Metadata (BookId, MetadataCategory, MetadataValue) values (@BookId, @MetadataCategory, @MetadataValue); select last_insert_rowid();";
			public const string InsertBookArticleCache = @"insert into ArticleCache (BookId, ArticleId, Context) values (@BookId, @ArticleId, @Context); select last_insert_rowid();";
			public const string ClearBookArticleCache = @"delete from ArticleCache where BookId = @BookId;";

			public const string CreateDatabase = @"
create table Info (
	Version int not null
);

create table Books (
	Id integer primary key autoincrement,
	ResourceId text not null,
	SourceFilePaths text,
	Title text,
	Authors text,
	Description text,
	Language text,
	Copyright text,
	ResourceType text,
	CoverImage blob,
	LastCompiled text,
	ModifiedDate text not null,
	SyncRevision integer,
	SyncState int not null,
	IsDeleted bool not null
);

create table Metadata (
	Id integer primary key autoincrement,
	BookId integer not null,
	MetadataCategory integer not null,
	MetadataValue text not null
);

create table ArticleCache (
	Id integer primary key autoincrement,
	BookId integer not null,
	ArticleId text not null,
	Context text not null
);

create index Books_ResourceId on Books(ResourceId);
create index Metadata_BookId on Metadata(BookId);
create index ArticleCache_BookId on ArticleCache(BookId);

insert into Info (Version) values (@Version);
";

			/// <summary>
			/// Returns the SQL for the early, purely additive steps: version 1 adds ArticleCache
			/// and becomes 2, and version 2 adds its index and becomes 3. Any other version yields
			/// null.
			/// </summary>
			public static string GetUpgradeSql(int currentVersion)
				{
				switch (currentVersion)
					{
					case 1:
						return @"
						create table ArticleCache (
							Id integer primary key autoincrement,
							BookId integer not null,
							ArticleId text not null,
							Context text not null
						);

						update Info set Version = 2;";

					case 2:
						return @"
						create index ArticleCache_BookId on ArticleCache(BookId);

						update Info set Version = 3;";

					default:
						return null;
					}
				}
			}

		/// <summary>
		/// Separator between encoded source file paths in the SourceFilePaths column.
		/// </summary>
		private const char c_pathDelimiter = ';';

		/// <summary>
		/// Opened in the constructor and released in Dispose.
		/// </summary>
		private LocalFileDatabase m_db;
		/// <summary>
		/// Holds per-resource revision tokens that are handed to PersonalBook.Token, updated when
		/// sync reports new revision numbers and reset for items that sync changed.
		/// </summary>
		private readonly SyncRevisionTokenSource m_tokenSource;

		/// <summary>
		/// Requires an existing folder; a null path throws ArgumentNullException and a missing
		/// folder throws ArgumentException before any file is touched.
		/// </summary>
		public PersonalBookManager(string folderPath)
			{
			if (folderPath == null)
				throw new ArgumentNullException("folderPath");

			var folderInfo = new DirectoryInfo(folderPath);

			if (!folderInfo.Exists)
				throw new ArgumentException("Personal book manager folder does not exist: " + folderPath, "folderPath");

			// The first callback upgrades an existing file, reading the version from Info and
			// treating a missing row as 0. The second builds a new file at SchemaVersion.
			m_db = SQLiteUtility.CreateLocalFileDatabase(Path.Combine(folderInfo.FullName, "PersonalBookManager.db"), conn =>
				LocalFileDatabaseUtility.UpgradeDatabase(conn, Sql.SchemaVersion, c => c.ExecuteScalar<int?>(Sql.GetInfo) ?? 0, UpgradeDatabase), conn =>
				{
				// The sync framework's info table is created alongside the book tables so new
				// files and files upgraded past version 3 have the same layout.
				SqliteSyncClientRepositoryUtility.CreateSyncInfoTable(conn);

				conn.ExecuteNonQuery(Sql.CreateDatabase,
					"Version", Sql.SchemaVersion);
				});

			m_tokenSource = new SyncRevisionTokenSource();
			}

		/// <summary>
		/// Raised with the resource ids that sync is about to change locally; SyncBookIntegrated
		/// follows with the same kind of list once they are written.
		/// </summary>
		public event EventHandler<GenericEventArgs<ReadOnlyCollection<string>>> SyncBookIntegrating;
		public event EventHandler<GenericEventArgs<ReadOnlyCollection<string>>> SyncBookIntegrated;

		/// <summary>
		/// Each call builds a new repository bound to this manager, so every returned client is
		/// woken by later SyncRequested events.
		/// </summary>
		public SyncClient CreateSyncClient(WebServiceRequestSettings webServiceRequestSettings, UserEventManager userEventManager)
			{
			var repository = new OurSyncClientRepository(this);
			// The repository's ClientId identifies this database to the service, whose endpoint is
			// resolved through the named configuration setting.
			var service = new JsonSyncService<BookSyncItem>(ServiceEndpointUtility.GetConfigurationUri("PersonalBookBuilderBooksSyncUri", "books/sync"), repository.ClientId, webServiceRequestSettings, null);

			var settings = new SyncClientSettings
				{
				UserEventManager = userEventManager,
				UserEventName = "Pbb",
				MaxItemsPerSubmit = 10,
				};

			return new SyncClient(repository, service, settings);
			}

		/// <summary>
		/// Adapts the Books table to the sync framework. Items are identified by ResourceId, and
		/// Metadata and ArticleCache rows are folded into each BookSyncItem.
		/// </summary>
		private sealed class OurSyncClientRepository : SqliteSyncClientRepository<BookSyncItem>
			{
			private readonly PersonalBookManager m_manager;

			public OurSyncClientRepository(PersonalBookManager manager)
				{
				m_manager = manager;
				// Local saves, deletes and article-cache saves raise SyncRequested, which this
				// turns into a modified-item notification for the sync client.
				m_manager.SyncRequested += (s, e) => RaiseItemModified();
				}

			/// <summary>
			/// Tells the base repository which Books columns hold the sync id, revision, state and
			/// deletion flag, so it can query and update them directly.
			/// </summary>
			protected override SqliteSyncClientRepositoryItemSchema ItemSchema
				{
				get
					{
					return new SqliteSyncClientRepositoryItemSchema
						{
						TableName = "Books",
						IdColumnName = "ResourceId",
						RevisionNumberColumnName = "SyncRevision",
						StateColumnName = "SyncState",
						IsDeletedColumnName = "IsDeleted",
						};
					}
				}

			/// <summary>
			/// Inserts a placeholder row that stays hidden (IsDeleted = 1) until UpdateItem writes
			/// the item's data. Anything other than exactly one affected row is treated as failure.
			/// </summary>
			protected override void CreateItem(string itemId, SyncClientItemState itemState)
				{
				if (Connector.ExecuteNonQuery(Sql.InsertNewBook, "ResourceId", itemId, "SyncState", itemState, "ModifiedDate", DateTimeOffset.Now.ToIso8601()) != 1)
					throw new InvalidOperationException("Unable to create item.");
				}

			/// <summary>
			/// Overwrites the local row from a sync item. The book must already exist, because
			/// GetLocalBookId throws otherwise.
			/// </summary>
			protected override void UpdateItem(BookSyncItem item, SyncClientItemState itemState)
				{
				var bookId = GetLocalBookId(item.Id);

				// ModifiedDate.Value is read unconditionally, so the item must carry a modified
				// date. UpdateBook also clears IsDeleted, making a placeholder from CreateItem
				// visible.
				Connector.ExecuteNonQuery(Sql.UpdateBook,
					"Id", bookId,
					"SourceFilePaths", GetFilePathsString(item.Paths),
					"CoverImage", item.CoverImage,
					"LastCompiled", item.CompiledDate.HasValue ? item.CompiledDate.Value.ToIso8601() : (string)null,
					"Title", item.Title,
					"Authors", PersonalBook.GetAuthorsString(item.Authors),
					"Language", item.Language.Language,
					"Description", item.Description,
					"Copyright", item.Copyright,
					"ResourceType", item.ResourceType,
					"ModifiedDate", item.ModifiedDate.Value.ToIso8601(),
					"SyncState", itemState,
					"SyncRevision", item.RevisionNumber);

				// Metadata is replaced wholesale: all rows for the book are deleted and the item's
				// values reinserted, one row per value.
				Connector.ExecuteNonQuery(Sql.ClearMetadata,
					"BookId", bookId);

				foreach (var metadata in GetSerializableMetadata(item.Metadata))
					{
					Connector.ExecuteNonQuery(Sql.InsertMetadata,
						"BookId", bookId,
						"MetadataCategory", metadata.First,
						"MetadataValue", metadata.Second);
					}

				// The article cache is also replaced wholesale; a null ArticleContexts leaves the
				// book with no cache rows.
				Connector.ExecuteNonQuery(Sql.ClearBookArticleCache,
					"BookId", bookId);

				foreach (var c in item.ArticleContexts.EmptyIfNull())
					{
					Connector.ExecuteNonQuery(Sql.InsertBookArticleCache,
						"BookId", bookId,
						"ArticleId", c.Key,
						"Context", c.Value);
					}
				}

			/// <summary>
			/// Builds a sync item from the row and its child tables. It returns null when no row
			/// has this resource id, and includes soft-deleted rows so deletions can be uploaded.
			/// </summary>
			protected override BookSyncItem ReadItem(string itemId)
				{
				var bookId = GetNullableLocalBookId(itemId);

				if (!bookId.HasValue)
					return null;

				var item = new BookSyncItem();

				using (var reader = Connector.ExecuteReader(Sql.GetBookSyncItemInfo, "BookId", bookId.Value))
					{
					// The id lookup just found the row, so a missing row here is treated as an
					// inconsistent database.
					if (!reader.Read())
						throw new InvalidOperationException("Cannot read book row.");

					item.Id = reader.GetValue<string>(0);
					item.Paths = GetFilePathsCollection(reader.GetValue<string>(1)).NullIfEmpty();
					item.Title = reader.GetValue<string>(2);
					item.Authors = PersonalBook.GetAuthorsCollection(reader.GetValue<string>(3)).NullIfEmpty();
					item.Description = reader.GetValue<string>(4);
					item.Language = new LanguageName(reader.GetValue<string>(5));
					item.Copyright = reader.GetValue<string>(6);
					item.ResourceType = reader.GetValue<string>(7);
					item.CoverImage = reader.GetValue<byte[]>(8);

					var lastCompiled = reader.GetValue<string>(9);
					// A null LastCompiled stays null, while a non-null value must parse as ISO
					// 8601.
					item.CompiledDate = lastCompiled == null ? null : (DateTimeOffset?)DateTimeOffsetUtility.ParseIso8601(lastCompiled);

					// must not be null
					item.ModifiedDate = DateTimeOffsetUtility.ParseIso8601(reader.GetValue<string>(10));

					item.RevisionNumber = reader.GetValue<long?>(11);
					item.IsDeleted = reader.GetValue<bool>(12);
					}

				item.Metadata = ReadMetadata(bookId.Value);
				item.ArticleContexts = ReadArticleContexts(bookId.Value);

				return item;
				}

			/// <summary>
			/// Returns null for a book with no metadata rows. Otherwise repeated categories
			/// accumulate into lists, and single-valued ones keep the last row read.
			/// </summary>
			private BookMetadata ReadMetadata(long localBookId)
				{
				using (var reader = Connector.ExecuteReader(Sql.GetBookMetadata, "BookId", localBookId))
					{
					// Checking the first row before creating BookMetadata is what distinguishes
					// "no metadata" (null) from empty lists.
					if (!reader.Read())
						return null;

					var metadata = new BookMetadata();

					var abbreviatedTitles = new List<string>();
					var alternateTitles = new List<string>();
					var publicationDates = new List<string>();
					var subjectHeadings = new List<string>();

					do
						{
						var category = (MetadataCategory)reader.GetValue<long>(0);
						var metadataValue = reader.GetValue<string>(1);

						switch (category)
							{
							case MetadataCategory.AbbreviatedTitle:
								abbreviatedTitles.Add(metadataValue);
								break;
							case MetadataCategory.AlternateTitle:
								alternateTitles.Add(metadataValue);
								break;
							case MetadataCategory.PublicationDate:
								publicationDates.Add(metadataValue);
								break;
							case MetadataCategory.Publisher:
								// If a book has two Publisher rows, the second read overwrites the
								// first.
								metadata.Publisher = metadataValue;
								break;
							case MetadataCategory.SeriesTitle:
								metadata.SeriesTitle = metadataValue;
								break;
							case MetadataCategory.SubjectHeading:
								subjectHeadings.Add(metadataValue);
								break;
							// Any stored category outside these six stops the whole read.
							default:
								throw new InvalidOperationException("Unrecognized MetadataCategory value: {0}.".FormatInvariant(category));
							}
						}
					while (reader.Read());

					metadata.AbbreviatedTitles = abbreviatedTitles.AsReadOnly().NullIfEmpty();
					metadata.AlternateTitles = alternateTitles.AsReadOnly().NullIfEmpty();
					metadata.PublicationDates = publicationDates.AsReadOnly().NullIfEmpty();
					metadata.SubjectHeadings = subjectHeadings.AsReadOnly().NullIfEmpty();

					return metadata;
					}
				}

			/// <summary>
			/// Returns null when the book has no cache rows. ToDictionary throws on a repeated
			/// ArticleId, which the version 6 upgrade step removes from existing data.
			/// </summary>
			private ReadOnlyDictionary<string, string> ReadArticleContexts(long bookId)
				{
				using (var reader = Connector.ExecuteReader(Sql.GetBookArticleCache, "BookId", bookId))
					{
					// The anonymous projection keeps column order explicit before keying by
					// ArticleId.
					return reader.ReadToEnd(r => new
						{
						ArticleId = r.GetValue<string>(0),
						Context = r.GetValue<string>(1),
						}).ToDictionary(x => x.ArticleId, x => x.Context).AsReadOnly().NullIfEmpty();
					}
				}

			/// <summary>
			/// Hard delete of the book and its child rows, unlike the public Delete, which only
			/// flags the row for sync.
			/// </summary>
			protected override void DeleteItem(string itemId)
				{
				var bookId = GetLocalBookId(itemId);

				Connector.ExecuteNonQuery(Sql.ClearBookArticleCache, "BookId", bookId);
				Connector.ExecuteNonQuery(Sql.ClearMetadata, "BookId", bookId);
				Connector.ExecuteNonQuery(Sql.DeleteBook, "Id", bookId);
				}

			protected override IConnector CreateConnector()
				{
				return m_manager.m_db.CreateConnector();
				}

			/// <summary>
			/// Forwards to SyncBookIntegrating before sync writes these resource ids.
			/// </summary>
			protected override void ReportChangingItems(ReadOnlyCollection<string> modifiedItemIds)
				{
				EventHandlerUtility.Raise(m_manager.SyncBookIntegrating, m_manager, modifiedItemIds);
				}

			/// <summary>
			/// Tokens are reset before SyncBookIntegrated is raised, so handlers that reload books
			/// see tokens matching the integrated revisions.
			/// </summary>
			protected override void ReportChangedItems(ReadOnlyCollection<string> modifiedItemIds)
				{
				m_manager.m_tokenSource.ResetTokens(modifiedItemIds);
				EventHandlerUtility.Raise(m_manager.SyncBookIntegrated, m_manager, modifiedItemIds);
				}

			/// <summary>
			/// Keeps m_tokenSource in step with revisions the service assigned, which DoSave later
			/// writes back as SyncRevision.
			/// </summary>
			protected override void ReportNewRevisionNumbers(IEnumerable<SyncItemIdAndRevisionNumber> newRevisionNumbers)
				{
				m_manager.m_tokenSource.UpdateTokens(newRevisionNumbers);
				}

			private long? GetNullableLocalBookId(string resourceId)
				{
				return Connector.ExecuteScalar<long?>(Sql.GetLocalBookId, "ResourceId", resourceId);
				}

			/// <summary>
			/// Throwing variant for callers that require the book to exist, such as UpdateItem and
			/// DeleteItem.
			/// </summary>
			private long GetLocalBookId(string resourceId)
				{
				var localId = GetNullableLocalBookId(resourceId);

				if (!localId.HasValue)
					throw new InvalidOperationException("No book found with specified resource id.");

				return localId.Value;
				}

			/// <summary>
			/// Flattens metadata into category/value pairs, one per list entry, plus Publisher and
			/// SeriesTitle when not null. A null metadata object yields nothing, so UpdateItem then
			/// leaves the book with no metadata rows.
			/// </summary>
			private static IEnumerable<TupleStruct<MetadataCategory, string>> GetSerializableMetadata(BookMetadata metadata)
				{
				if (metadata != null)
					{
					foreach (var s in metadata.AbbreviatedTitles.EmptyIfNull())
						yield return TupleStruct.Create(MetadataCategory.AbbreviatedTitle, s);
					foreach (var s in metadata.AlternateTitles.EmptyIfNull())
						yield return TupleStruct.Create(MetadataCategory.AlternateTitle, s);
					foreach (var s in metadata.PublicationDates.EmptyIfNull())
						yield return TupleStruct.Create(MetadataCategory.PublicationDate, s);
					if (metadata.Publisher != null)
						yield return TupleStruct.Create(MetadataCategory.Publisher, metadata.Publisher);
					if (metadata.SeriesTitle != null)
						yield return TupleStruct.Create(MetadataCategory.SeriesTitle, metadata.SeriesTitle);
					foreach (var s in metadata.SubjectHeadings.EmptyIfNull())
						yield return TupleStruct.Create(MetadataCategory.SubjectHeading, s);
					}
				}
			}

		/// <summary>
		/// Raised by the Save overloads with the books just written; Delete and SaveArticleCache do
		/// not raise it.
		/// </summary>
		public event EventHandler<GenericEventArgs<ReadOnlyCollection<PersonalBook>>> BooksChanged;

		/// <summary>
		/// Private trigger for sync, subscribed to by every repository created through
		/// CreateSyncClient.
		/// </summary>
		event EventHandler SyncRequested;

		void RaiseSyncRequested()
			{
			EventHandlerUtility.Raise(SyncRequested, this);
			}

		/// <summary>
		/// Counts only non-deleted rows, so a database holding only soft-deleted books reports
		/// false.
		/// </summary>
		public bool HasBooks()
			{
			using (var conn = m_db.CreateConnector())
			using (conn.OpenConnection())
				return conn.ExecuteScalar<long>(Sql.CountBooks) != 0;
			}

		public ReadOnlyCollection<PersonalBook> GetBooks()
			{
			return DoGetBooks(Sql.GetBooks);
			}

		/// <summary>
		/// Example: ids A1 and O'Neil become 'A1', 'O''Neil' inside the in (...) list. A null id
		/// becomes '', and doubling each apostrophe keeps it inside the string literal.
		/// </summary>
		public ReadOnlyCollection<PersonalBook> GetBooksByResourceIds(IList<string> resourceIds)
			{
			return DoGetBooks(Sql.GetBooksByResourceIds.FormatInvariant(resourceIds.Select(r => "'{0}'".FormatInvariant((r ?? "").Replace("'", "''"))).Join(", ")));
			}

		/// <summary>
		/// Books are read fully and the reader closed before metadata queries run on the same
		/// connection, one query per book.
		/// </summary>
		private ReadOnlyCollection<PersonalBook> DoGetBooks(string getBooksQuery)
			{
			using (var conn = m_db.CreateConnector())
			using (conn.OpenConnection())
				{
				ReadOnlyCollection<PersonalBook> books;

				using (var reader = conn.ExecuteReader(getBooksQuery))
					books = reader.ReadToEnd(r => ReadPersonalBook(r)).ToList().AsReadOnly();

				books.ForEach(book => ReadMetadata(conn, book));

				return books;
				}
			}

		/// <summary>
		/// Token comes from m_tokenSource using the stored SyncRevision, which may be null for
		/// books never synced.
		/// </summary>
		private PersonalBook ReadPersonalBook(IDataRecord record)
			{
			var resourceId = record.GetValue<string>(1);
			var syncRevision = record.GetValue<long?>(11);

			var book = new PersonalBook(record.GetValue<long>(0))
							  {
							  ResourceId = resourceId,
							  Description = record.GetValue<string>(5),
							  Title = record.GetValue<string>(3),
							  Authors = record.GetValue<string>(4),
							  Language = new LanguageName(record.GetValue<string>(6)),
							  Copyright = record.GetValue<string>(7),
							  ResourceType = record.GetValue<string>(8),
							  CoverImage = record.GetValue<byte[]>(9),
							  Token = m_tokenSource.GetToken(resourceId, syncRevision),
							  };

			var filePaths = record.GetValue<string>(2);
			foreach (var filePath in GetFilePathsCollection(filePaths))
				book.SourceFilePaths.Add(filePath);

			DateTimeOffset dateTimeOffset;

			// A null or unparsable LastCompiled value leaves LastCompiledDate unset instead of
			// failing the read.
			if (Sytato.Utility.DateTimeOffsetUtility.TryParseIso8601(record.GetValue<string>(10), out dateTimeOffset))
				book.LastCompiledDate = dateTimeOffset;

			return book;
			}

		/// <summary>
		/// Unlike the repository's ReadMetadata, this hands each row to PersonalBook.AddMetadata
		/// and accepts any category value.
		/// </summary>
		private static void ReadMetadata(IConnector conn, PersonalBook book)
			{
			using (var reader = conn.ExecuteReader(Sql.GetBookMetadata, "BookId", book.Id))
				{
				while (reader.Read())
					{
					var category = (MetadataCategory)reader.GetValue<long>(0);
					var metadataValue = reader.GetValue<string>(1);

					book.AddMetadata(category, metadataValue);
					}
				}
			}

		/// <summary>
		/// Each call applies one upgrade step, writes the next version into Info and returns true.
		/// It returns false when no step exists, for example version 0, which GetUpgradeSql does
		/// not handle, or any version above 6.
		/// </summary>
		private bool UpgradeDatabase(IConnector conn, int currentSchemaVersion)
			{
			if (currentSchemaVersion <= 2)
				{
				var upgradeSql = Sql.GetUpgradeSql(currentSchemaVersion);
				if (upgradeSql == null)
					return false;

				conn.ExecuteNonQuery(upgradeSql);
				return true;
				}

			// Version 3 to 4 adds the sync columns by rebuilding Books. Ids are copied, so
			// Metadata and ArticleCache rows keep pointing at the right books, and every book is
			// marked ModifiedLocally so it is uploaded on the first sync.
			if (currentSchemaVersion == 3)
				{
				SqliteSyncClientRepositoryUtility.CreateSyncInfoTable(conn);

				// The ModifiedDate set here is completely arbitrary (but helps distinguish items that were updated in the sync upgrade case)
				conn.ExecuteNonQuery(@"
					drop index ArticleCache_BookId;

					alter table Books rename to Books_Old;

					create table Books (
						Id integer primary key autoincrement,
						ResourceId text not null,
						SourceFilePaths text,
						Title text,
						Authors text,
						Description text,
						Language text,
						Copyright text,
						ResourceType text,
						CoverImage blob,
						LastCompiled text,
						ModifiedDate text not null,
						SyncRevision integer,
						SyncState int not null,
						IsDeleted bool not null
					);

					insert into Books (Id, ResourceId, SourceFilePaths, Title, Authors, Description, Language, Copyright, ResourceType, CoverImage, LastCompiled, ModifiedDate, SyncState, IsDeleted)
						select Id, ResourceId, SourceFilePaths, Title, Authors, Description, Language, Copyright, ResourceType, CoverImage, LastCompiled, @ModifiedDate, @SyncState, 0 from Books_Old;

					create index Books_ResourceId on Books(ResourceId);
					create index Metadata_BookId on Metadata(BookId);
					create index ArticleCache_BookId on ArticleCache(BookId);

					update Info set Version = 4;",
					"ModifiedDate", DateTimeOffset.Now.ToIso8601(),
					"SyncState", SyncClientItemState.ModifiedLocally);

				return true;
				}

			// Versions 4 and 5 both go straight to 6: the stored path lists are split and
			// rewritten in the encoded form that GetFilePathsString produces.
			if (currentSchemaVersion <= 5)
				{
				using (conn.BeginTransaction())
					{
					// we need to fix up the file paths
					using (var reader = conn.ExecuteReader("select Id, SourceFilePaths from Books"))
						{
						while (reader.Read())
							{
							var bookId = reader.GetValue<long>(0);
							var oldFilePaths = reader.GetValue<string>(1);

							if (oldFilePaths != null)
								{
								// Version 5 lists are split on c_pathDelimiter and version 4 lists
								// on the platform path separator. Each part is then encoded and
								// rejoined with c_pathDelimiter.
								var newFilePaths = GetFilePathsString(oldFilePaths.Split(currentSchemaVersion == 5 ? c_pathDelimiter : Path.PathSeparator));

								conn.ExecuteNonQuery(@"update Books set SourceFilePaths = @SourceFilePaths where Id = @Id",
									"Id", bookId,
									"SourceFilePaths", newFilePaths);
								}
							}
						}

					// Set inside the same transaction as the rewrites, so a failure leaves both
					// the paths and the version unchanged.
					conn.ExecuteNonQuery("update Info set Version = 6");

					conn.CommitTransaction();
					}

				return true;
				}

			// Version 6 to 7 re-encodes every stored cover as PNG sized to
			// PersonalBook.CoverImageSizeConstraint. A cover that cannot be decoded is stored as
			// null. It then deletes the whole cache of any book with a repeated ArticleId: a book
			// whose cache holds A, A and B loses all three rows.
			if (currentSchemaVersion == 6)
				{
				using (conn.BeginTransaction())
					{
					// rescale cover images and re-encode them as PNG
					using (var reader = conn.ExecuteReader("select Id, CoverImage from Books where CoverImage is not null"))
						{
						while (reader.Read())
							{
							var bookId = reader.GetValue<long>(0);
							var coverImageBytes = reader.GetValue<byte[]>(1);
							var originalCoverImage = BitmapSourceUtility.CreateFromByteArray(coverImageBytes);
							var resizedCoverImage = originalCoverImage == null ? null : originalCoverImage.ScaleToUniformlyFitOrFill(PersonalBook.CoverImageSizeConstraint);
							var newCoverImageBytes = resizedCoverImage == null ? null : resizedCoverImage.ConvertToPngEncodedBytes();

							conn.ExecuteNonQuery("update Books set CoverImage = @CoverImage where Id = @Id",
								"Id", bookId,
								"CoverImage", newCoverImageBytes);
							}
						}

					// drop any ArticleCache entries that have articleid duplicates
					conn.ExecuteNonQuery("delete from ArticleCache where BookId in (select bookid from ArticleCache group by bookid, articleid having count(articleid) > 1)");

					conn.ExecuteNonQuery("update Info set Version = 7");

					conn.CommitTransaction();
					}

				return true;
				}

			return false;
			}

		/// <summary>
		/// Null stays null so UpdateBook stores NULL, while an empty collection produces an empty
		/// string. Each path is encoded before joining.
		/// </summary>
		private static string GetFilePathsString(IEnumerable<string> filePaths)
			{
			if (filePaths == null)
				return null;

			return filePaths.Select(UrlEncoding.Encode).Join(c_pathDelimiter.ToString());
			}
		/// <summary>
		/// Inverse of GetFilePathsString. Null or empty input yields an empty collection rather
		/// than null, and each part is decoded after splitting on c_pathDelimiter.
		/// </summary>
		private static ReadOnlyCollection<string> GetFilePathsCollection(string filePaths)
			{
			if (!filePaths.IsNullOrEmpty())
				return filePaths.Split(c_pathDelimiter).Select(UrlEncoding.Decode).ToList().AsReadOnly();
			else
				return ListUtility.CreateReadOnlyCollection<string>();
			}

		/// <summary>
		/// Writes the book, then raises BooksChanged for it and SyncRequested, in that order.
		/// </summary>
		public void Save(PersonalBook book)
			{
			DoSave(book);

			RaiseChangedBooks((new[] { book }).ToReadOnlyCollection());

			RaiseSyncRequested();
			}

		/// <summary>
		/// Each book is saved in its own transaction, so a failure partway leaves earlier books
		/// committed and raises neither event.
		/// </summary>
		public void Save(ReadOnlyCollection<PersonalBook> books)
			{
			foreach (var book in books)
				DoSave(book);

			RaiseChangedBooks(books);

			RaiseSyncRequested();
			}

		/// <summary>
		/// Inserts the row first for unsaved books, then writes all fields, metadata and sync state
		/// in one transaction.
		/// </summary>
		private void DoSave(PersonalBook book)
			{
			using (var conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
				{
				// A new book is given its local Id here. Its row stays hidden with IsDeleted = 1
				// until UpdateBook below clears it in the same transaction.
				if (!book.Id.HasValue)
					{
					book.Id = conn.ExecuteScalar<long>(Sql.InsertNewBook,
						"ResourceId", book.ResourceId,
						"SyncState", SyncClientItemState.UnmodifiedLocally,
						"ModifiedDate", DateTimeOffset.Now.ToIso8601());

					// New books start with a token that has no revision, so SyncRevision is stored
					// as null until sync reports one.
					book.Token = m_tokenSource.GetToken(book.ResourceId, null);
					}

				// Every save marks the row ModifiedLocally with the current time, which queues it
				// for upload.
				conn.ExecuteNonQuery(Sql.UpdateBook,
					"Id", book.Id,
					"SourceFilePaths", GetFilePathsString(book.SourceFilePaths),
					"CoverImage", book.CoverImage,
					"LastCompiled", book.LastCompiledDate.HasValue ? book.LastCompiledDate.Value.ToIso8601() : (string)null,
					"Title", book.Title,
					"Authors", book.Authors,
					"Language", book.Language.Language,
					"Description", book.Description,
					"Copyright", book.Copyright,
					"ResourceType", book.ResourceType,
					"ModifiedDate", DateTimeOffset.Now.ToIso8601(),
					"SyncState", SyncClientItemState.ModifiedLocally,
					"SyncRevision", book.Token.RevisionNumber);

				conn.ExecuteNonQuery(Sql.ClearMetadata,
					"BookId", book.Id);

				// Metadata rows are replaced wholesale with the pairs from GetAllMetadata.
				foreach (var metadata in book.GetAllMetadata())
					{
					conn.ExecuteNonQuery(Sql.InsertMetadata,
						"BookId", book.Id,
						"MetadataCategory", metadata.First,
						"MetadataValue", metadata.Second);
					}

				conn.CommitTransaction();
				}
			}

		// Delete

		public void Delete(PersonalBook book)
			{
			// Removes cache and metadata rows but only flags the book row as deleted and modified,
			// so sync can still read it and report the deletion. SyncRequested is raised only
			// after the commit.
			using (var conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
				{
				conn.ExecuteNonQuery(Sql.ClearBookArticleCache,
					"BookId", book.Id);

				conn.ExecuteNonQuery(Sql.ClearMetadata,
					"BookId", book.Id);

				conn.ExecuteNonQuery(Sql.DeleteBookForSync,
					"Id", book.Id,
					"ModifiedDate", DateTimeOffset.Now.ToIso8601(),
					"SyncState", SyncClientItemState.ModifiedLocally);

				conn.CommitTransaction();
				RaiseSyncRequested();
				}
			}

		// Article caching

		public PersonalBookArticleCache GetArticleCache(PersonalBook book)
			{
			// The cache is keyed by the local Id, which exists only after the first save.
			if (!book.Id.HasValue)
				throw new ArgumentException("Book has never been saved", "book");

			var result = new PersonalBookArticleCache(book.Id.Value);

			using (var conn = m_db.CreateConnector())
			using (conn.OpenConnection())
				{
				using (var reader = conn.ExecuteReader(Sql.GetBookArticleCache, "BookId", book.Id))
					{
					while (reader.Read())
						{
						var articleId = reader.GetValue<string>(0);
						var context = reader.GetValue<string>(1);

						result.Add(articleId, context);
						}
					}
				}

			return result;
			}

		public void SaveArticleCache(PersonalBookArticleCache articleCache)
			{
			// Replaces all of the book's cache rows in one transaction and marks the book
			// ModifiedLocally, because article contexts are part of the synced item.
			using (var conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
				{
				conn.ExecuteNonQuery(Sql.ClearBookArticleCache,
					"BookId", articleCache.BookId);

				foreach (var articleContext in articleCache.ArticleContexts)
					{
					conn.ExecuteNonQuery(Sql.InsertBookArticleCache,
						"BookId", articleCache.BookId,
						"ArticleId", articleContext.ArticleId,
						"Context", articleContext.Context);
					}

				conn.ExecuteNonQuery(Sql.UpdateBookSyncRequested,
					"Id", articleCache.BookId,
					"ModifiedDate", DateTimeOffset.Now.ToIso8601(),
					"SyncState", SyncClientItemState.ModifiedLocally);

				conn.CommitTransaction();
				RaiseSyncRequested();
				}
			}

		/// <summary>
		/// Shared by both Save overloads to notify BooksChanged subscribers.
		/// </summary>
		protected void RaiseChangedBooks(ReadOnlyCollection<PersonalBook> modifiedBooks)
			{
			EventHandlerUtility.Raise(BooksChanged, this, modifiedBooks);
			}

		/// <summary>
		/// Managed resources are released only when disposing. The base implementation runs even if
		/// releasing the database throws.
		/// </summary>
		protected override void Dispose(Boolean disposing)
			{
			try
				{
				if (disposing)
					{
					DisposableUtility.Dispose(ref m_db);
					}
				}
			finally
				{
				base.Dispose(disposing);
				}
			}
		}
	}
