/*
 * Stores sermon documents in a per-kind SQLite database under the connector provider's base path
 * and maps its rows to sermon DTOs for callers. The constructor sets up the database provider,
 * which creates the schema at version 24 on a new file or upgrades an older file after backing it
 * up. It then subscribes to the document manager's disposing and change events. LoadDocumentDto
 * turns a string document id into the local integer row id, caching that mapping under a
 * reader-writer lock and inserting a new Documents row when none exists. It then reads the
 * document row and, if asked, its non-deleted blocks into a SermonDocumentDto.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Threading;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Json;
using Sytato.Utility.Invariant;
using Sytato.Utility.Net;
using Sytato.Utility.SQLite;
using Lorvinix.Documents.Contracts;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.V3;
using Lorvinix.UserEvents.Manager;
using Lorvinix.SermonWriterApi.Client.Sync;
using Lorvinix.SermonWriterApi.Client.Dtos;
using Lorvinix.SermonWriterApi.Client.Sync.Dtos;

namespace Sytato.DigitalLibrary.Documents.Sermon
{
	/// <summary>
	/// Handles persisting sermon documents on the device.
	/// </summary>
	public sealed partial class SermonManager : DocumentKindManager
	{
		public SermonManager(DocumentManager documentManager)
		{
			m_documentManager = documentManager;
			// Keys are compared with ordinal comparison, so document ids must match character for
			// character, with no case or culture folding.
			m_documentIds = new Dictionary<string, long>(StringComparer.Ordinal);
			m_documentIdsLock = new ReaderWriterLockSlim();

			// The result is kept as a nullable int and written as AuthorUserId on every newly
			// inserted document row.
			m_userId = InvariantConvert.TryParseInt32(documentManager.LorvinixUserId);

			string kDocumentKind = SermonDocument.DocumentKind.Name;

			// For a kind name "K" this gives "K/K.db" relative to the provider's base path. The
			// absolute path is used only when backing the file up before an upgrade.
			string relativePath = Path.Combine(kDocumentKind, kDocumentKind + ".db");
			string absolutePath = Path.Combine(documentManager.ConnectorProviderFactory.BasePath, relativePath);
			// The provider gets a connection factory, an upgrade callback, a create callback and a
			// corruption check. The upgrade callback has target version 24, reads the current
			// version from DatabaseInfo, runs UpgradeDatabase and backs the file up tagged with
			// the old version. The create callback builds the full schema and stamps it with
			// version 24, so the two 24s must be changed together. The unique index on
			// Documents.ExternalId backs the lookup in LoadDocumentDto and allows at most one row
			// per external id.
			m_database = documentManager.ConnectorProviderFactory.GetProviderForPath(relativePath, SQLiteUtility.CreateDefaultConnection,
				conn => LocalFileDatabaseUtility.UpgradeDatabase(conn,
					24,
					c => c.ExecuteScalar<int>("select Version from DatabaseInfo;"),
					UpgradeDatabase,
					version => LocalFileDatabaseUtility.BackUpDatabaseFile(absolutePath, version.ToString(CultureInfo.InvariantCulture))),
				conn => conn.ExecuteNonQuery(@"
				create table DatabaseInfo (
					Version int not null
				);

				create table SyncInfo (
					Key text primary key not null,
					Value text
				);

				create table SyncUploadInfo (
					Id text primary key not null,
					Date text not null
				);

				create table Documents (
					Id integer primary key autoincrement,
					ExternalId text,
					SyncId text,
					LastUploadId text,
					IsDeleted bool not null default 0,
					Version integer,
					Epoch int,
					SyncState int not null,
					ModifiedDate text not null,
					Title text,
					GroupId int,
					AuthorName text,
					AuthorUserId int,
					ChurchTitle text,
					ChurchGroupId int,
					Series text,
					Date text,
					TagsJson text,
					AudienceJson text,
					Notes text,
					Description text,
					SlideGroupJson text,
					NotebookId text,
					IsTemplate bool not null default 0,
					LectionaryResourceId text,
					LectionaryReference text,
					LectionaryDay text,
					LectionarySeason text,
					LectionaryYear text,
					ExportsJson text,
					ExportsJsonPossiblyMissing bool,
					OccasionsJson text,
					UiVersion int not null default 0,
					Import bool not null default 0,
					ExtraPropertiesJson text,
					AutoPublishDate text,
					AutoPublishAuthorId int,
					AutoPublishAuthorName text,
					AutoPublishActive bool not null default 0,
					Language text
				);

				create unique index Documents_ExternalId on Documents(ExternalId);

				create table Blocks (
					Id integer primary key autoincrement,
					DocumentId integer not null references Documents(Id),
					BlockId text not null,
					LastUploadId text,
					IsDeleted bool not null default 0,
					Version integer,
					Epoch int,
					SyncState int not null,
					ModifiedDate text not null,
					Kind text not null,
					Question bool not null default 0,
					Handout bool not null default 0,
					Indent int not null default 0,
					Content text,
					PassageJson text,
					ClippingJson text,
					EditablePassageJson text,
					EditableClippingJson text,
					Style text,
					Rank integer not null,
					SlideGroupsJson text,
					NeedsSlides bool not null default 0,
					UiVersion int not null default 0,
					ExtraPropertiesJson text,
					unique (DocumentId, BlockId)
				);

				insert into DatabaseInfo (Version) values (@Version);
				", "Version", 24)
			, SQLiteUtility.IsDatabaseCorrupt);

			// Subscribing can throw ObjectDisposedException when the document manager is already
			// disposed. In that case the manager is recorded as disposing instead of failing
			// construction.
			try
			{
				m_documentManager.Disposing += DocumentManager_Disposing;
				m_documentManager.DocumentChanged += DocumentManager_DocumentChanged;
			}
			catch (ObjectDisposedException)
			{
				m_isDocumentManagerDisposing = true;
			}
		}

		/// <summary>
		/// Every document this manager creates is a SermonDocument built from the given info.
		/// </summary>
		public override Document CreateDocument(DocumentInfo info)
		{
			return new SermonDocument(info);
		}

		/// <summary>
		/// Because this is an iterator, the single sync client is built only when the sequence is
		/// enumerated, and again on each enumeration.
		/// </summary>
		public override IEnumerable<ISyncClient> CreateSyncV3Clients(WebServiceRequestSettings requestSettings, UserEventManager userEventManager, IServiceEndpointProvider serviceEndpointProvider)
		{
			yield return CreateDocumentSyncClient(requestSettings, userEventManager, serviceEndpointProvider);
		}

		/// <summary>
		/// This convenience overload always loads the content blocks as well as the document info.
		/// </summary>
		public SermonDocumentDto LoadDocumentDto(string documentId, string title)
		{
			return LoadDocumentDto(new LoadDocumentSettings()
				{
					DocumentId = documentId,
					Title = title,
					IncludeContentBlocks = true,
				});
		}

		public SermonDocumentDto LoadDocumentDto(LoadDocumentSettings settings)
		{
			// The disposal check comes first, so no lock is taken or database opened after
			// disposal.
			VerifyNotDisposed();
			string documentId = settings.DocumentId;
			string title = settings.Title;
			long id;

			bool isNewDocument = false;
			// A cache hit needs only the upgradeable read lock. On a miss the lock is upgraded to
			// a write lock around the query and insert, so two callers with the same uncached id
			// cannot both insert a Documents row.
			using (m_documentIdsLock.AcquireUpgradeableReadLock())
			{
				if (!m_documentIds.TryGetValue(documentId, out id))
				{
					using (m_documentIdsLock.AcquireWriteLock())
					{
						using (IConnector conn = m_database.CreateConnector())
						using (conn.OpenConnection())
						{
							// The document id is converted to a Guid and formatted in lower case
							// without dashes. That string is the ExternalId key stored in
							// Documents.
							string externalId = GuidUtility.ToLowerNoDashString(DocumentSyncUtility.ConvertDocumentIdToGuid(documentId));
							long? nullableId = conn.ExecuteScalar<long?>("select Id from Documents where ExternalId = @ExternalId limit 1;", "ExternalId", externalId);

							// When no row exists, one is created with default values: sync state
							// New, the current time in ISO 8601, the caller's title, the current
							// user as author and the audience list ["general"].
							if (nullableId == null)
							{
								isNewDocument = true;
								using (conn.BeginTransaction())
								{
									// last_insert_rowid runs in the same batch and returns the
									// autoincrement Id of the new row. That Id is both cached and
									// used for the reads below.
									m_documentIds[documentId] = id = conn.ExecuteScalar<long>(@"
									insert into Documents (ExternalId, SyncState, ModifiedDate, Title, AuthorUserId, AudienceJson)
									values (@ExternalId, @SyncState, @ModifiedDate, @Title, @AuthorUserId, @AudienceJson);
									select last_insert_rowid();
									", "ExternalId", externalId, "SyncState", SyncItemState.New, "ModifiedDate",
										 DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now), "Title", title,
										 "AuthorUserId", m_userId, "AudienceJson", ConvertAudiencesToJson(new string[] { "general" }));
									conn.CommitTransaction();
								}
							}
							else
							{
								m_documentIds[documentId] = id = nullableId.Value;
							}
						}
					}
				}
			}

			// Reading happens on a fresh connection outside the id lock. Only the id mapping is
			// serialized, not the row contents.
			using (IConnector conn = m_database.CreateConnector())
			using (conn.OpenConnection())
			{
				// These defaults remain when the row is missing. In that case the caller's title
				// is returned as it was passed in.
				string author = null, church = null, date = null;
				int? authorUserId = null, churchGroupId = null;
				string series = null, tagsJson = null, audiencesJson = null, slideGroupJson = null, notebookId = null, exportsJson = null, occasionsJson = null;
				string lectionaryResourceId = null, lectionaryReference = null;
				string lectionaryDay = null, lectionarySeason = null, lectionaryYear = null;
				string notesRichText = null, descriptionRichText = null;
				bool isTemplate = false;
				string autoPublishDate = null;
				int? autoPublishAuthorId = null;
				string autoPublishAuthorName = null;
				bool autoPublishActive = false;
				string language = null;
				int uiVersion = 0;
				bool import = false;

				using (IDataReader reader = conn.ExecuteReader(@"
					select Title,
						AuthorName,
						AuthorUserId,
						ChurchTitle,
						ChurchGroupId,
						Series,
						Date,
						TagsJson,
						AudienceJson,
						Notes,
						Description,
						SlideGroupJson,
						NotebookId,
						IsTemplate,
						ExportsJson,
						OccasionsJson,
						AutoPublishDate,
						AutoPublishAuthorId,
						AutoPublishAuthorName,
						AutoPublishActive,
						Language,
						UiVersion,
						Import,
						LectionaryResourceId,
						LectionaryReference,
						LectionaryDay,
						LectionarySeason,
						LectionaryYear
					from Documents
					where Id = @Id limit 1;", "Id", id))
				{
					// The column indexes here must follow the order of the select list above.
					// Inserting a column shifts every later index.
					if (reader.Read())
					{
						title = reader.GetValue<string>(0);
						author = reader.GetValue<string>(1);
						authorUserId = reader.GetValue<int?>(2);
						church = reader.GetValue<string>(3);
						churchGroupId = reader.GetValue<int?>(4);
						series = reader.GetValue<string>(5);
						date = reader.GetValue<string>(6);
						tagsJson = reader.GetValue<string>(7);
						audiencesJson = reader.GetValue<string>(8);
						notesRichText = reader.GetValue<string>(9);
						descriptionRichText = reader.GetValue<string>(10);
						slideGroupJson = reader.GetValue<string>(11);
						notebookId = reader.GetValue<string>(12);
						isTemplate = reader.GetValue<bool>(13);
						exportsJson = reader.GetValue<string>(14);
						occasionsJson = reader.GetValue<string>(15);
						autoPublishDate = reader.GetValue<string>(16);
						autoPublishAuthorId = reader.GetValue<int?>(17);
						autoPublishAuthorName = reader.GetValue<string>(18);
						autoPublishActive = reader.GetValue<bool>(19);
						language = reader.GetValue<string>(20);
						uiVersion = reader.GetValue<int>(21);
						import = reader.GetValue<bool>(22);
						lectionaryResourceId = reader.GetValue<string>(23);
						lectionaryReference = reader.GetValue<string>(24);
						lectionaryDay = reader.GetValue<string>(25);
						lectionarySeason = reader.GetValue<string>(26);
						lectionaryYear = reader.GetValue<string>(27);
					}
				}

				// The auto-publish DTO is built from the four stored columns.
				// MapAutoPublishInfoDto decides how null or inactive values are represented.
				AutoPublishInfoDto autoPublish = MapAutoPublishInfoDto(autoPublishDate,
					autoPublishAuthorId,
					autoPublishAuthorName,
					autoPublishActive);

				// A row inserted by this call has none of these fields set. It therefore takes the
				// current culture's language and an auto-publish entry holding only the default
				// date, replacing whatever the stored columns produced.
				if (isNewDocument)
				{
					language = Culture.Current.LanguageName.Language;
					autoPublish = new AutoPublishInfoDto()
					{
						Date = SermonDocument.GetDefaultAutoPublishDate(),
					};
				}

				// LectionaryInfo is null only when all five lectionary columns are null. For
				// example, if only LectionaryReference is set, the result is a DTO with that
				// reference and the other four fields null.
				var sermonInfoDto = new SermonInfoDto()
				{
					Author = new UserInfoDto()
					{
						Name = author,
						UserId = authorUserId,
					},
					Church = new GroupInfoDto()
					{
						Title = church,
						GroupId = churchGroupId
					},
					Series = series,
					Date = date,
					TagsInfo = ConvertJsonToTagInfo(tagsJson),
					Audiences = ConvertJsonToAudiences(audiencesJson),
					Notes = ParseRichTextBlocks(notesRichText),
					Description = ParseRichTextBlocks(descriptionRichText),
					SlideGroup = ConvertJsonToSlideGroup(slideGroupJson),
					NotebookId = notebookId,
					IsTemplate = isTemplate,
					LectionaryInfo = lectionaryResourceId == null && lectionaryReference == null && lectionaryDay == null && lectionarySeason == null && lectionaryYear == null ? null : new LectionaryInfoDto()
					{
						ResourceId = lectionaryResourceId,
						Reference = lectionaryReference,
						LectionaryDay = lectionaryDay,
						LectionarySeason = lectionarySeason,
						LectionaryYear = lectionaryYear,
					},
					Exports = ConvertJsonToExports(exportsJson),
					Occasions = ConvertJsonToOccasions(occasionsJson),
					AutoPublish = autoPublish,
					Language = language,
					UIVersion = uiVersion,
				};

				// When IncludeContentBlocks is false, Blocks stays null rather than becoming an
				// empty list, which separates "not loaded" from "document has no blocks".
				List<SermonBlockDto> contentBlocks = null;
				if (settings.IncludeContentBlocks)
				{
					var contentBlocksList = new List<SermonBlockDto>();
					contentBlocks = contentBlocksList;

					// Soft-deleted blocks are filtered out. Ordering by Rank and then BlockId
					// gives a stable order even when two blocks share a rank.
					using (IDataReader reader = conn.ExecuteReader(@"
						select BlockId,
							Kind,
							Question,
							Handout,
							Indent,
							Content,
							PassageJson,
							ClippingJson,
							EditablePassageJson,
							EditableClippingJson,
							Style,
							SlideGroupsJson,
							NeedsSlides,
							UiVersion
						from Blocks
						where DocumentId = @DocumentId and not IsDeleted
						order by Rank, BlockId;", "DocumentId", id))
					{
						// Each row becomes one SermonBlockDto, and the rich-text and JSON columns
						// are parsed into objects as the block is built.
						while (reader.Read())
						{
							string blockId = reader.GetValue<string>(0);
							string kind = reader.GetValue<string>(1);
							bool question = reader.GetValue<bool>(2);
							bool handout = reader.GetValue<bool>(3);
							int indent = reader.GetValue<int>(4);
							string rawContent = reader.GetValue<string>(5);
							string passageJson = reader.GetValue<string>(6);
							string clippingJson = reader.GetValue<string>(7);
							string editablePassageJson = reader.GetValue<string>(8);
							string editableClippingJson = reader.GetValue<string>(9);
							string style = reader.GetValue<string>(10);
							string slideGroupsJson = reader.GetValue<string>(11);
							bool needsSlides = reader.GetValue<bool>(12);
							int blockUiVersion = reader.GetValue<int>(13);

							contentBlocksList.Add(new SermonBlockDto()
							{
								Id = blockId,
								Kind = kind,
								Question = question,
								Handout = handout,
								Indent = indent,
								Content = ParseRichTextContent(rawContent),
								Passage = ConvertJsonToPassage(passageJson),
								Clipping = ConvertJsonToClipping(clippingJson),
								EditablePassage = ConvertJsonToEditablePassage(editablePassageJson),
								EditableClipping = ConvertJsonToEditableClipping(editableClippingJson),
								Style = style,
								SlideGroups = ConvertJsonToSlideGroups(slideGroupsJson),
								NeedsSlides = needsSlides,
								UIVersion = blockUiVersion,
							});
						}
					}
				}

				// The block list is returned as a read-only wrapper, so callers cannot add or
				// remove blocks through the DTO.
				return new SermonDocumentDto()
				{
					Title = title,
					Content = new SermonContentDto()
					{
						Info = sermonInfoDto,
						Blocks = contentBlocks?.AsReadOnly(),
						Import = import,
					},
				};
			}
		}

		/// <summary>
		/// This object is used as the lock for reading and writing m_isDocumentManagerDisposing.
		/// </summary>
		private readonly object m_isDocumentManagerDisposingLock = new object();
		/// <summary>
		/// This lock guards m_documentIds. Readers take an upgradeable read lock and upgrade it to
		/// a write lock only to fill in a missing entry.
		/// </summary>
		private System.Threading.ReaderWriterLockSlim m_documentIdsLock;
		private readonly Scoped<bool> m_isDeletingDocumentInDocumentManager = new Scoped<bool>();
		private DocumentManager m_documentManager;
		/// <summary>
		/// Set in the constructor when event subscription fails because the document manager is
		/// already disposed.
		/// </summary>
		private bool m_isDocumentManagerDisposing;
		/// <summary>
		/// Maps a caller's string document id to the integer Documents.Id of its local row, using
		/// ordinal keys.
		/// </summary>
		private readonly Dictionary<string, long> m_documentIds;
		/// <summary>
		/// The parsed user id, possibly null, that is stored as the author of documents created
		/// here.
		/// </summary>
		private readonly int? m_userId;
		/// <summary>
		/// Provides connectors to the sermon SQLite database that the constructor configured.
		/// </summary>
		private IConnectorProvider m_database;
		private EventHandler<GenericEventArgs<long>> SyncIdSet;
		private EventHandler<GenericEventArgs<long?>> BlockSyncStateModified;
	}
}
