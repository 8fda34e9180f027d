/*
 * Keeps a per-user SQLite file of highlights (Markup rows), custom highlight styles, style
 * shortcuts and label templates, and an in-memory view of the palettes built from it. System
 * palettes are registered from outside and never stored. Custom palettes are the distinct palette
 * names of live CustomStyle rows. Empty palettes exist only in memory until a style is saved into
 * them. Each operation that writes styles opens its own connector and transaction and rebuilds the
 * cached custom palettes under m_paletteLock before committing. Events and a sync request are
 * raised only after the commit. The nested types run highlight migration, rename operations and
 * two-way sync of CustomStyle rows, and UpgradeDatabase moves an older schema forward one version
 * per call.
 */
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Data;
using Sytato.Utility.Net;
using Sytato.Utility.Threading;
using Sytato.Globalization;
using Lorvinix.Documents.Contracts.Highlighting;
using Lorvinix.Sync.Client.Database;
using Lorvinix.Sync.Client.Sqlite;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.IO;
using System.Xml.Linq;
using Lorvinix.Documents.Contracts;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.WebService;
using Lorvinix.UserEvents.Manager;
using Lorvinix.Sync;
using Sytato.Utility.Json;
using System.Globalization;
using Sytato.Utility.SQLite;
using Newtonsoft.Json.Linq;
using Sytato.Utility.Json.Web;
using Lorvinix.Documents.Contracts.Labels;
using HighlightingMigrationUtility = Lorvinix.Documents.Contracts.Highlighting.V1.HighlightingMigrationUtility;
using Sytato.DigitalLibrary.LabelEntry;
using static Sytato.Utility.Data.LocalFileDatabaseUtility;
using static Sytato.Utility.Data.DataReaderUtility;

namespace Sytato.DigitalLibrary.VisualMarkup
{
	/// <summary>
	/// Maintains the state of which resource has visual markups,
	/// and broadcasts when that data changes
	/// </summary>
	[ObjectiveCVisible]
	public sealed class VisualMarkupManager : DisposableService, IVisualMarkupNameMapping
	{
		/// <summary>
		/// Holds one connector and one open transaction for its whole life, created by
		/// BeginHighlightMigration. Callers read the pending MarkupMigrationInfo rows, stamp them
		/// as migrated, call Commit and then Dispose. The stamping updates are committed only
		/// through Commit.
		/// </summary>
		public sealed class HighlightMigrator : IDisposable
		{
			private Sytato.Utility.Data.IConnector m_conn;
			/// <summary>
			/// Also serves as the disposed flag: VerifyNotDisposed throws once this field is null.
			/// </summary>
			private Scope m_transaction;

			/// <summary>
			/// Returns the live Markup rows of one style whose MigrationVersion is still below
			/// HighlightMigrationVersion. Each row is stamped with the same style path.
			/// </summary>
			public ReadOnlyCollection<MarkupMigrationInfo> GetMarkupMigrationInfosForStyle(VisualMarkupNamedStyle style)
			{
				VerifyNotDisposed();

				if (style == null)
					throw new ArgumentNullException("style");

				// The path is computed once here rather than inside the per-row lambda, because
				// every row read belongs to the same style.
				string strStylePath = style.GetStylePath();
				using (var reader = VisualMarkupManagerSql.GetMarkupMigrationInfoForStyle(m_conn, style.Name))
					return reader.ReadToEnd(r => { var result = ReadMarkupMigrationInfo(r); result.MarkupStylePath = strStylePath; return result; });
			}

			/// <summary>
			/// An orphaned highlight is a live, unmigrated Markup row whose MarkupStyleName matches
			/// no CustomStyle Id. PaletteName is declared not null, so a null PaletteName after the
			/// left join can only mean there was no match.
			/// </summary>
			public ReadOnlyCollection<MarkupMigrationInfo> GetMarkupMigrationInfosForOrphanedHighlights()
			{
				VerifyNotDisposed();

				using (var reader = VisualMarkupManagerSql.GetMarkupMigrationInfoForOrphanedHighlights(m_conn))
					return reader.ReadToEnd(ReadMarkupMigrationInfo);
			}

			/// <summary>
			/// Stamps every Markup row of each style with the current migration version. The update
			/// has no IsDeleted or MigrationVersion filter, so deleted and already stamped rows are
			/// included.
			/// </summary>
			public void SetHighlightsMigratedForStyles(ReadOnlyCollection<VisualMarkupNamedStyle> styles)
			{
				foreach (var style in styles)
				{
					m_conn.ExecuteNonQuery("update Markup set MigrationVersion = @MigrationVersion where MarkupStyleName = @MarkupStyleName",
						"MarkupStyleName", style.Name,
						"MigrationVersion", VisualMarkupManagerSql.HighlightMigrationVersion);
				}
			}

			/// <summary>
			/// The subquery repeats the where clause of
			/// GetMarkupMigrationInfoForOrphanedHighlights, so the rows stamped here are the ones
			/// that query returned on the same transaction.
			/// </summary>
			public void SetHighlightsMigratedForOrphanedHighlights()
			{
				m_conn.ExecuteNonQuery(@"update Markup set MigrationVersion = @MigrationVersion where SyncId in (select m.SyncId from Markup m left outer join CustomStyle cs on m.MarkupStyleName = cs.Id where cs.PaletteName is null and m.IsDeleted = 0 and m.MigrationVersion < @MigrationVersion)",
					"MigrationVersion", VisualMarkupManagerSql.HighlightMigrationVersion);
			}

			public void Commit()
			{
				VerifyNotDisposed();

				m_conn.CommitTransaction();
			}

			/// <summary>
			/// The transaction scope is released before the connector it was begun on.
			/// </summary>
			public void Dispose()
			{
				m_transaction.DisposeAndNull();
				m_conn.DisposeAndNull();
			}

			/// <summary>
			/// The transaction begins at construction, so every read and update made through this
			/// instance shares it.
			/// </summary>
			internal HighlightMigrator(VisualMarkupManager instance)
			{
				m_conn = instance.m_db.CreateConnector();
				m_transaction = m_conn.BeginTransaction();
			}

			private void VerifyNotDisposed()
			{
				if (m_transaction == null)
					throw new ObjectDisposedException("HighlightMigrator");
			}

			/// <summary>
			/// Column positions follow both migration selects: 0 ResourceId, 1 SavedTextRange, 2
			/// SyncId, 3 SyncState (not read), 4 SyncDate, 5 ImportId. A null SyncDate stays null
			/// instead of being parsed.
			/// </summary>
			private static MarkupMigrationInfo ReadMarkupMigrationInfo(IDataRecord r)
			{
				var dtSyncDate = r.GetValue<string>(4);

				return new MarkupMigrationInfo
				{
					ResourceId = r.GetValue<string>(0),
					SavedTextRange = r.GetValue<string>(1),
					SyncId = r.GetValue<Guid>(2),
					SyncDate = dtSyncDate == null ? (DateTime?)null : DateTimeUtility.ParseIso8601(dtSyncDate),
					ImportId = r.GetValue<string>(5),
				};
			}
		}

		/// <summary>
		/// Groups the schema text, the version constants, the step-by-step upgrade scripts for
		/// versions 2 to 7, and the helpers that read and write CustomStyle rows on a
		/// caller-supplied connector.
		/// </summary>
		private static class VisualMarkupManagerSql
		{
			/// <summary>
			/// This must equal the version that the last UpgradeDatabase step writes. The version
			/// 14 step writes 15.
			/// </summary>
			public const int SchemaVersion = 15;
			/// <summary>
			/// A Markup row counts as pending migration while its MigrationVersion is below this
			/// value. New rows get the column default of 0.
			/// </summary>
			public const int HighlightMigrationVersion = 1;
			public const string GetInfo = @"select Version from Info;";
			public const string CreateDatabase = @"
create table Info (
	Version int not null
);

create table Markup (
	ResourceId text not null,
	ResourceVersion text not null,
	SavedTextRange text not null,
	MarkupStyleName text not null,
	SyncId guid not null,
	SyncState int not null,
	SyncDate text,
	IsDeleted int not null,
	ImportId text,
	MigrationVersion int not null default 0
);

create index Markup_ResourceId on Markup(ResourceId);
create index Markup_SyncId on Markup(SyncId);
create index Markup_ImportId on Markup(ImportId);

create table CustomStyle (
	Id text primary key not null,
	PaletteName text not null,
	Title text not null,
	ImportVersion text,
	ResourceMarkup text not null,
	Extra blob null,
	SyncState int not null,
	ModifiedDate text,
	SyncRevision integer,
	IsDeleted int not null);

create index CustomStyle_PaletteName on CustomStyle(PaletteName);
create index CustomStyle_Title on CustomStyle(Title);
create index CustomStyle_PaletteNameAndTitle on CustomStyle(PaletteName, Title);

create table StyleShortcut (
	Key text primary key not null,
	StyleId text not null,
	SyncState int not null,
	SyncDate text,
	IsDeleted int not null,
	MigrationVersion int not null default 0
);

CREATE TABLE LabelTemplates (
	Id integer primary key autoincrement,
	Name text not null,
	StylePath text not null,
	ShouldPromptForAttributes bool not null
);

CREATE TABLE LabelAttributes (
	Id integer primary key autoincrement,
	LabelTemplateId integer not null references LabelTemplates(Id) on delete cascade,
	Name text not null,
	Type int not null,
	IsRequired int not null default 0
);

CREATE TABLE LabelAttributeValues (
	Id integer primary key autoincrement,
	LabelAttributeId integer not null references LabelAttributes(Id) on delete cascade,
	Value text not null
);

CREATE INDEX LabelTemplates_Name on LabelTemplates(Name);
CREATE INDEX LabelTemplates_StylePath on LabelTemplates(StylePath);
CREATE INDEX LabelAttributes_Name on LabelAttributes(Name);
CREATE INDEX LabelAttributes_LabelTemplateId on LabelAttributes(LabelTemplateId);
CREATE INDEX LabelAttributeValues_LabelAttributeId on LabelAttributeValues(LabelAttributeId);

insert into Info (Version) values (@Version);
";
			public static IDataReader GetMarkupMigrationInfoForStyle(IConnector conn, string markupStyleName)
			{
				return conn.ExecuteReader(@"select ResourceId, SavedTextRange, SyncId, SyncState, SyncDate, ImportId from Markup where MarkupStyleName = @MarkupStyleName and IsDeleted = 0 and MigrationVersion < @MigrationVersion",
					"MarkupStyleName", markupStyleName,
					"MigrationVersion", HighlightMigrationVersion);
			}
			public static IDataReader GetMarkupMigrationInfoForOrphanedHighlights(IConnector conn)
			{
				return conn.ExecuteReader(@"select m.ResourceId, m.SavedTextRange, m.SyncId, m.SyncState, m.SyncDate, m.ImportId from Markup m left outer join CustomStyle cs on m.MarkupStyleName = cs.Id where cs.PaletteName is null and m.IsDeleted = 0 and m.MigrationVersion < @MigrationVersion",
					"MigrationVersion", HighlightMigrationVersion);
			}
			/// <summary>
			/// Soft-deletes imported styles and marks them ModifiedLocally so that sync uploads the
			/// deletion. Rows with a null ImportVersion are left alone, and so are rows carrying
			/// the one fixed ImportVersion value named in the query.
			/// </summary>
			public static void DeleteImportedStyles(IConnector conn)
			{
				conn.ExecuteNonQuery(@"update CustomStyle set IsDeleted = 1, SyncState = @SyncState, ModifiedDate = @ModifiedDate where ImportVersion is not null and ImportVersion <> '9999-12-31T23:59:59Z';",
					"SyncState", SyncClientItemState.ModifiedLocally, "ModifiedDate", DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now));
			}
			/// <summary>
			/// Soft-deletes every Markup row that came from an import, meaning any row with a
			/// non-null ImportId.
			/// </summary>
			public static void DeleteImportedMarkup(IConnector conn)
			{
				conn.ExecuteNonQuery(@"update Markup set IsDeleted = 1, SyncState = @SyncState where ImportId is not null;",
					"SyncState", ObsoleteSyncState.Requested);
			}

			/// <summary>
			/// Reads all live styles of one palette into a list before the reader closes. The
			/// result is a read-only list sorted by plain title, using the current culture and
			/// ignoring case.
			/// </summary>
			public static IEnumerable<VisualMarkupCustomStyle> GetCustomStylesWithPaletteName(IConnector conn, string paletteName)
			{
				var lstCustomStyles = new List<VisualMarkupCustomStyle>();

				using (var reader = conn.ExecuteReader("select Id, Title, ImportVersion, ResourceMarkup from CustomStyle where PaletteName = @PaletteName and IsDeleted = 0", "PaletteName", paletteName))
				{
					while (reader.Read())
					{
						string id, strTitle, strImportVersion, resourceMarkup;
						reader.GetValues(out id, out strTitle, out strImportVersion, out resourceMarkup);

						DateTime dt;
						// A null or unparseable ImportVersion becomes a null import date instead
						// of throwing.
						DateTime? importDate = DateTimeUtility.TryParseIso8601(strImportVersion, out dt) ? dt : default(DateTime?);
						lstCustomStyles.Add(new VisualMarkupCustomStyle(id, paletteName, strTitle, importDate, resourceMarkup));
					}
				}

				return lstCustomStyles.OrderBy(s => s.PlainTitle, StringComparer.CurrentCultureIgnoreCase).ToList().AsReadOnly();
			}

			public static VisualMarkupCustomStyle GetCustomStyle(IConnector conn, string customStyleId)
			{
				return GetCustomStyle(conn, customStyleId, false);
			}

			/// <summary>
			/// bIsDeleted selects either the live row or the soft-deleted row.
			/// CreateOrUpdateCustomStyle calls it with true to find a deleted style it can revive.
			/// </summary>
			public static VisualMarkupCustomStyle GetCustomStyle(IConnector conn, string customStyleId, bool bIsDeleted)
			{
				using (var reader = conn.ExecuteReader("select PaletteName, Title, ImportVersion, ResourceMarkup from CustomStyle where Id = @Id and IsDeleted = @IsDeleted", "Id", customStyleId, "IsDeleted", bIsDeleted))
				{
					if (!reader.Read())
						return null;

					string paletteName, strTitle, strImportVersion, resourceMarkup;
					reader.GetValues(out paletteName, out strTitle, out strImportVersion, out resourceMarkup);

					var importVersion = DateTimeUtility.TryParseIso8601(strImportVersion);

					return new VisualMarkupCustomStyle(
						customStyleId, paletteName, strTitle, importVersion, resourceMarkup
					);
				}
			}

			public static VisualMarkupCustomStyle GetCustomStyleByPaletteNameAndStyleTitle(IConnector conn, string paletteName, string styleTitle)
			{
				// Deleted rows are filtered out, so a soft-deleted style with the same palette
				// and title is never returned.
				using (var reader = conn.ExecuteReader("select Id, ImportVersion, ResourceMarkup from CustomStyle where PaletteName = @PaletteName and Title = @Title and IsDeleted = 0", "PaletteName", paletteName, "Title", styleTitle))
				{
					if (!reader.Read())
						return null;

					string strId, strImportVersion, resourceMarkup;
					reader.GetValues(out strId, out strImportVersion, out resourceMarkup);

					var importVersion = DateTimeUtility.TryParseIso8601(strImportVersion);

					return new VisualMarkupCustomStyle(
						strId, paletteName, styleTitle, importVersion, resourceMarkup
					);
				}
			}

			/// <summary>
			/// Splits both paths into palette and title. It renames the live CustomStyle row and
			/// repoints LabelTemplates in a single batch. For example, old palette A with title T
			/// moved to palette B with title T updates the matching row's PaletteName to B and
			/// every template whose StylePath equals the old path.
			/// </summary>
			public static void UpdateCustomStyleByPath(IConnector conn, string oldPath, string newPath)
			{
				string oldPaletteName, oldStyleTitle;
				HighlightingUtility.SplitStylePath(oldPath, out oldPaletteName, out oldStyleTitle);

				string newPaletteName, newStyleTitle;
				HighlightingUtility.SplitStylePath(newPath, out newPaletteName, out newStyleTitle);

				conn.ExecuteNonQuery(@"
					update CustomStyle set
							PaletteName = @NewPaletteName,
							Title = @NewStyleTitle,
							ModifiedDate = @ModifiedDate,
							SyncState = @SyncState
					where PaletteName = @OldPaletteName and
						Title = @OldStyleTitle and
						IsDeleted = 0;
					update LabelTemplates set
							StylePath = @NewStylePath
					where StylePath = @OldStylePath;",
					"OldPaletteName", oldPaletteName,
					"OldStyleTitle", oldStyleTitle,
					"NewPaletteName", newPaletteName,
					"NewStyleTitle", newStyleTitle,
					"NewStylePath", newPath,
					"OldStylePath", oldPath,
					"ModifiedDate", DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now),
					"SyncState", SyncClientItemState.ModifiedLocally);
			}

			/// <summary>
			/// Id is the primary key. When an import version is given, any row with that Id,
			/// deleted or not, is hard-deleted first so the insert cannot collide. Without an
			/// import version, the caller has already checked that no row exists.
			/// </summary>
			public static void CreateCustomStyle(IConnector connector, string strId, string paletteName, string strTitle, DateTime? dtImportVersion, ResourceMarkup resourceMarkup)
			{
				if (dtImportVersion != null)
					connector.ExecuteNonQuery(@"delete from CustomStyle where Id = @Id;", "Id", strId);

				connector.ExecuteNonQuery(@"insert into CustomStyle (Id, PaletteName, Title, ImportVersion, ResourceMarkup, SyncState, IsDeleted, ModifiedDate) 
					values (@Id, @PaletteName, @Title, @ImportVersion, @ResourceMarkup, @SyncState, 0, @ModifiedDate);",
					"Id", strId, "PaletteName", paletteName, "Title", strTitle,
					"ImportVersion", (dtImportVersion == null ? null : DateTimeUtility.ToIso8601(dtImportVersion.Value)),
					"ResourceMarkup", resourceMarkup.SaveToXmlString(),
					"SyncState", SyncClientItemState.ModifiedLocally,
					"ModifiedDate", DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now)
				);
			}

			/// <summary>
			/// A soft delete by Id, so sync can upload the deletion.
			/// </summary>
			public static void DeleteCustomStyle(IConnector connector, string strName)
			{
				connector.ExecuteNonQuery("update CustomStyle set IsDeleted = 1, SyncState = @SyncState, ModifiedDate = @ModifiedDate where Id = @StyleName", "SyncState", SyncClientItemState.ModifiedLocally, "StyleName", strName, "ModifiedDate", DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now));
			}

			/// <summary>
			/// Soft-deletes every style of the palette. Rows that are already deleted get their
			/// SyncState and ModifiedDate stamped again.
			/// </summary>
			public static void DeleteStylesWithPaletteName(IConnector connector, string paletteName)
			{
				connector.ExecuteNonQuery("update CustomStyle set IsDeleted = 1, SyncState = @SyncState, ModifiedDate = @ModifiedDate where PaletteName= @PaletteName", "SyncState", SyncClientItemState.ModifiedLocally, "PaletteName", paletteName, "ModifiedDate", DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now));
			}

			/// <summary>
			/// Revives a soft-deleted row under a new title. PaletteName is left as stored.
			/// </summary>
			public static void UndeleteCustomStyle(IConnector connector, string customStyleId, string newTitle)
			{
				connector.ExecuteNonQuery("update CustomStyle set IsDeleted = 0, Title = @Title, SyncState = @SyncState, ModifiedDate = @ModifiedDate where Id = @Id;", "Title", newTitle, "SyncState", SyncClientItemState.ModifiedLocally, "Id", customStyleId, "ModifiedDate", DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now));
			}

			/// <summary>
			/// ImportVersion is always overwritten, so passing null clears a stored import date.
			/// </summary>
			public static void UpdateCustomStyle(IConnector connector, string strId, string strTitle, ResourceMarkup resourceMarkup, DateTime? dtImportVersion)
			{
				string resourceMarkupText = resourceMarkup.SaveToXmlString();
				string importVersionIso8601 = dtImportVersion.HasValue ? DateTimeUtility.ToIso8601(dtImportVersion.Value) : null;
				connector.ExecuteNonQuery(@"update CustomStyle set Title = @Title, ResourceMarkup = @ResourceMarkup, SyncState = @SyncState, ImportVersion = @ImportVersion, ModifiedDate = @ModifiedDate
					where Id = @Id;",
					"Id", strId, "Title", strTitle, "ResourceMarkup", resourceMarkupText, "ImportVersion", importVersionIso8601, "SyncState", SyncClientItemState.ModifiedLocally,
					"ModifiedDate", DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now)
				);
			}

			/// <summary>
			/// These names are what the cached custom palettes are built from. A palette exists
			/// here only while at least one live style carries its name.
			/// </summary>
			public static ReadOnlyCollection<string> GetCustomPalettesNames(IConnector conn)
			{
				using (var reader = conn.ExecuteReader("select distinct PaletteName from CustomStyle where IsDeleted = 0 order by PaletteName"))
					return reader.ReadToEnd(r => r.GetValue<string>(0));
			}

			/// <summary>
			/// Returns null when the Id is unknown or the style is soft-deleted.
			/// </summary>
			public static string GetCustomPaletteForStyle(IConnector conn, string customStyleId)
			{
				return conn.ExecuteScalar<string>("select PaletteName from CustomStyle where Id = @Id and IsDeleted = 0", "Id", customStyleId);
			}

			/// <summary>
			/// Returns the script that raises the schema from the given version to the next one.
			/// Each script ends by writing the new version into Info. Any version outside 2 to 7
			/// gives null, which UpgradeDatabase reports as no upgrade.
			/// </summary>
			public static string GetUpgradeSql(int nCurrentVersion)
			{
				switch (nCurrentVersion)
				{
					case 2:
						return @"
						alter table Markup add column ImportId text;

						create index Markup_ImportId on Markup(ImportId);

						update Info set Version = 3;";
					case 3:
						return @"
						create table CustomStyle (
							Id text primary key not null, -- guid OR LDLS3 { PaletteName=..., Title=... } ParametersDictionary string
							PaletteName text not null,
							Title text not null,
							ImportVersion text not null,
							ResourceMarkup text not null,
							SyncState int not null,
							SyncDate text,
							IsDeleted int not null
						);

						create index CustomStyle_PaletteName on CustomStyle(PaletteName);
						create index CustomStyle_Title on CustomStyle(Title);

						update Info set Version = 4;";
					// Seeds CustomPalette with one row per distinct palette name, using the name
					// as the Id. The version 8 step joins CustomStyle.PaletteName against that Id.
					case 4:
						return @"
						create table CustomPalette (
							Id text primary key not null,
							PaletteName text not null,
							SyncState int not null,
							SyncDate text,
							IsDeleted int not null
						);

						create index CustomPalette_PaletteName on CustomPalette(PaletteName);
						
						insert into CustomPalette (Id, PaletteName, SyncState, IsDeleted)
						select distinct PaletteName, PaletteName, 1, 0 from CustomStyle where PaletteName not null;

						update Info set Version = 5;";
					// Rebuilds Markup to add ResourceVersion. Existing rows get one fixed constant
					// because no real version is known for them.
					case 5:
						return @"
						drop index Markup_ResourceId;
						drop index Markup_SyncId;
						drop index Markup_ImportId;

						alter table Markup rename to Markup_Old;

						create table Markup (
							ResourceId text not null,
							ResourceVersion text not null,
							SavedTextRange text not null,
							MarkupStyleName text not null,
							SyncId guid not null,
							SyncState int not null,
							SyncDate text,
							IsDeleted int not null,
							ImportId text
						);

						insert into Markup
							(ResourceId, ResourceVersion, SavedTextRange, MarkupStyleName,
								SyncId, SyncState, SyncDate, IsDeleted, ImportId)
						select 
							ResourceId, '1980-01-01T00:00:00Z', SavedTextRange, MarkupStyleName,
								SyncId, SyncState, SyncDate, IsDeleted, ImportId
						from Markup_Old;

						create index Markup_ResourceId on Markup(ResourceId);
						create index Markup_SyncId on Markup(SyncId);
						create index Markup_ImportId on Markup(ImportId);

						drop table Markup_Old;

						update Info set Version = 6;";
					case 6:
						return @"
						drop index CustomStyle_PaletteName;
						drop index CustomStyle_Title;

						alter table CustomStyle rename to CustomStyle_Old;
						
						create table CustomStyle (
							Id text primary key not null,
							PaletteName text not null,
							Title text not null,
							ImportVersion text,
							ResourceMarkup text not null,
							SyncState int not null,
							SyncDate text,
							IsDeleted int not null
						);

						insert into CustomStyle
							(Id, PaletteName, Title, ImportVersion, ResourceMarkup, SyncState, IsDeleted)
						select 
							Id, PaletteName, Title, ImportVersion, ResourceMarkup, SyncState, IsDeleted
						from CustomStyle_Old;

						create index CustomStyle_PaletteName on CustomStyle(PaletteName);
						create index CustomStyle_Title on CustomStyle(Title);

						drop table CustomStyle_Old;

						update Info set Version = 7;";
					case 7:
						return @"
						create table StyleShortcut (
							Key text primary key not null,
							StyleId text not null,
							SyncState int not null,
							SyncDate text,
							IsDeleted int not null
						);
						
						update Info set Version = 8;";
					default:
						return null;
				}
			}
		}

		/// <summary>Raised when a visual markup has been removed or created</summary>
		public event EventHandler<VisualMarkupChangedEventArgs> VisualMarkupChanged;

		/// <summary>Raised immediately before markup is changed</summary>
		public event EventHandler VisualMarkupStyleChanging;

		/// <summary>Raised after changes have been committed to sync and the database</summary>
		public event EventHandler<VisualMarkupStyleChangedEventArgs> VisualMarkupStyleChanged;

		/// <summary>Raised when this visual markup manager is requesting that sync be performed</summary>
		private event EventHandler SyncRequested;

		/// <summary>
		/// Rejects a null user, a null folder or a folder that does not exist, then opens or
		/// creates visualmarkup.db in that folder. The first callback upgrades an existing file.
		/// The second builds a new one.
		/// </summary>
		public VisualMarkupManager(User user, string strVisualMarkupManagerFolder)
		{
			if (user == null)
				throw new ArgumentNullException("user");

			if (strVisualMarkupManagerFolder == null)
				throw new ArgumentNullException("strVisualMarkupManagerFolder");

			if (!Directory.Exists(strVisualMarkupManagerFolder))
				throw new InvalidOperationException("Visual markup manager folder does not exist: " + strVisualMarkupManagerFolder);

			m_lorvinixUserId = user.LorvinixId;

			m_strDatabaseFilePath = Path.Combine(strVisualMarkupManagerFolder, "visualmarkup.db");
			m_db = SQLiteUtility.CreateLocalFileDatabase(
				m_strDatabaseFilePath,
				conn =>
				{
					// Reads Info.Version and passes it to UpgradeDatabase, which applies at most
					// one step per call and returns whether it did. The backup callback copies the
					// file with the version number as its tag.
					bool isUpgraded = LocalFileDatabaseUtility.UpgradeDatabase(conn, VisualMarkupManagerSql.SchemaVersion,
						c => c.ExecuteScalar<int>("select Version from Info;"),
						UpgradeDatabase, version =>
						{
							LocalFileDatabaseUtility.BackUpDatabaseFile(m_strDatabaseFilePath,
								version.ToString(Culture.Invariant.FormatCultureInfo));
						});

					// Only an upgraded file refreshes the custom palette cache from the new
					// schema.
					if (isUpgraded)
						UpdateMarkupPalettesFromDatabase(conn);

					return isUpgraded;
				},
				conn =>
				{
					// A new file gets the final schema, a SyncInfo table at contract version 2 and
					// the rename operations table. It therefore never runs UpgradeToV2.
					conn.ExecuteNonQuery(VisualMarkupManagerSql.CreateDatabase, "Version", VisualMarkupManagerSql.SchemaVersion);
					conn.CreateSyncInfoTable(c_syncContractVersion);
					VisualMarkupRenameProvider.CreateRenameOperationsTable(conn);
				});

			m_paletteLock = new object();
		}

		/// <summary>
		/// Returns the live shortcuts not yet migrated, mapped from Key to StyleId. Key is the
		/// primary key, so ToDictionary meets no duplicate keys.
		/// </summary>
		public Dictionary<string, string> GetShortcutsNeedingMigration()
		{
			using (var conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (var reader = conn.ExecuteReader("select Key, StyleId from StyleShortcut where IsDeleted == 0 and MigrationVersion == 0"))
			{
				return reader.ReadToEnd(r => new KeyValuePair<string, string>(r.GetValue<string>(0), r.GetValue<string>(1)))
					.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
			}
		}

		public void MarkShortcutsAsMigrated()
		{
			using (var conn = m_db.CreateConnector())
			using (conn.BeginTransaction())
			{
				// Every row is stamped with 1, including deleted ones, which takes them all out of
				// the MigrationVersion == 0 filter above.
				conn.ExecuteNonQuery(@"update StyleShortcut set MigrationVersion = 1");

				conn.CommitTransaction();
			}
		}

		/// <summary>
		/// The scalar is 1 when at least one live Markup row is below the migration version and
		/// null when none is. Orphaned highlights and highlights bound to a style both count.
		/// </summary>
		public bool HasHighlightsToMigrate()
		{
			VerifyNotDisposed();

			using (var conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			{
				var result = conn.ExecuteScalar<long?>("select 1 from Markup where IsDeleted = 0 and MigrationVersion < @MigrationVersion", "MigrationVersion", VisualMarkupManagerSql.HighlightMigrationVersion);

				return result == 1L;
			}
		}

		/// <summary>
		/// Soft-deletes imported styles and markup in one transaction. It then rebuilds the palette
		/// cache on the same connection before committing, so the rebuild already sees the
		/// deletions.
		/// </summary>
		public void DeleteImportedContent()
		{
			using (var conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				VisualMarkupManagerSql.DeleteImportedStyles(conn);
				VisualMarkupManagerSql.DeleteImportedMarkup(conn);

				lock (m_paletteLock)
				{
					// The cache is cleared first because UpdateMarkupPalettesFromDatabase only
					// adds names it does not already hold. Palettes that still exist are reloaded
					// with their current style lists.
					m_listCustomPalettes.Clear();
					UpdateMarkupPalettesFromDatabase(conn);
				}

				conn.CommitTransaction();
			}

			// Events are raised after the transaction is disposed. The null argument to
			// RaiseVisualMarkupChanged means no single resource is named.
			RaiseSyncRequested();
			RaiseVisualMarkupStyleChanged(null);
			RaiseVisualMarkupChanged(VisualMarkupChangeType.Deleted, null);
		}

		/// <summary>
		/// The template row and its attribute rows are read inside one transaction. The transaction
		/// is never committed because nothing is written.
		/// </summary>
		public LabelTemplate GetTemplateForStylePath(string stylePath)
		{
			using (var connector = m_db.CreateConnector())
			using (connector.BeginTransaction())
				return GetTemplateForStylePath(connector, stylePath);
		}

		public void SaveLabelTemplate(LabelTemplate labelTemplate)
		{
			if (labelTemplate == null)
				throw new ArgumentNullException(nameof(labelTemplate));
			// A template without a name is rejected before any connection is opened.
			if (labelTemplate.Name.IsNullOrEmpty())
				throw new ArgumentException("LabelTemplate may not be saved without a name");

			using (var connector = m_db.CreateConnector())
			using (connector.BeginTransaction())
			{
				SaveLabelTemplate(connector, labelTemplate);
				connector.CommitTransaction();
			}
		}

		/// <summary>
		/// Does nothing for a template that was never saved, meaning one with a null Id. Otherwise
		/// it deletes by StylePath, so every template stored for that path goes. The schema
		/// declares cascading deletes for its attributes and values.
		/// </summary>
		public void DeleteLabelTemplate(LabelTemplate labelTemplate)
		{
			if (labelTemplate.Id != null)
				using (var connector = m_db.CreateConnector())
					using (connector.BeginTransaction())
					{
						DeleteLabelTemplate(connector, labelTemplate.StylePath);
						connector.CommitTransaction();
					}
		}

		/// <summary>
		/// Reads only the first template for the path and loads its attributes on the same
		/// connector. Returns null when the path has no template.
		/// </summary>
		private LabelTemplate GetTemplateForStylePath(IConnector conn, string stylePath)
		{
			LabelTemplate template = null;
			using (var data = conn.ExecuteReader("select Id, Name, ShouldPromptForAttributes from LabelTemplates where StylePath = @StylePath", "StylePath", stylePath))
				if (data.Read())
				{
					var id = data.GetValue<long>(0);

					template = new LabelTemplate(
						data.GetValue<string>(1),
						stylePath)
					{
						Id = id,
						ShouldPromptForAttributes = data.GetValue<bool>(2),
						Attributes = GetLabelTemplateAttributes(conn, id)
					};
				}

			return template;
		}

		/// <summary>
		/// Uses two queries: one for the template's attributes, then one for all their values,
		/// fetched with an IN list of the attribute ids. For example, attributes 7 and 9 give "in
		/// (7, 9)". Value rows (7,a) and (7,b) group to 7 → [a,b], and 9 gets an empty list. An
		/// attribute is dropped when CreateTypedAttribute returns null for it.
		/// </summary>
		private static ReadOnlyCollection<LabelEntryAttribute> GetLabelTemplateAttributes(IConnector conn, long id)
		{
			ReadOnlyCollection<Tuple<long, string, LabelEntryAttributeType, int>> dontDoItAllInSql = null;
			using (var attributesData = conn.ExecuteReader("select Id, Name, Type, IsRequired from LabelAttributes where LabelTemplateId = @Id", "Id", id))
				dontDoItAllInSql = attributesData.ReadToEnd(r => Tuple.Create(r.GetValue<long>(0), r.GetValue<string>(1), r.GetValue<LabelEntryAttributeType>(2), r.GetValue<int>(3)));

			Dictionary<long, ReadOnlyCollection<string>> valuesByAttribute;
			// Only integer ids are formatted into the SQL text. No user-supplied text enters it.
			using (var valuesData = conn.ExecuteReader($"select LabelAttributeId, Value from LabelAttributeValues where LabelAttributeId in ({string.Join(", ", dontDoItAllInSql.Select(x => x.Item1).Distinct())})"))
				valuesByAttribute =
					valuesData.ReadToEnd(x => new { id = x.GetValue<long>(0), value = x.GetValue<string>(1) })
						.GroupBy(x => x.id)
						.ToDictionary(
							x => x.Key,
							x => x.Select(y => y.value).ToReadOnlyCollection()
						);

			var attributes = new List<LabelEntryAttribute>();
			foreach (var attributeData in dontDoItAllInSql)
			{
				var lid = attributeData.Item1;
				var name = attributeData.Item2;
				var type = attributeData.Item3;
				var required = (attributeData.Item4 != 0);
				var values = valuesByAttribute.GetValueOrDefault(lid).EmptyIfNull().ToReadOnlyCollection();

				var attribute = LabelEntryAttributeTypeHelper.CreateTypedAttribute(name, type, values, required);

				if (attribute != null)
					attributes.Add(attribute);
			}

			return attributes.ToReadOnlyCollection();
		}

		/// <summary>
		/// Built once: the numeric values of LabelEntryAttributeType joined with ", " using the
		/// invariant culture. For example, values 0, 1 and 2 become "0, 1, 2". UpdateAttributes
		/// uses it to delete only attribute rows of known types.
		/// </summary>
		static readonly System.Lazy<string> s_lazyLabelEntryAttributeTypes = new Lazy<string>(() => Enum.GetValues(typeof(LabelEntryAttributeType)).Cast<int>().Select(x => x.ToString(System.Globalization.CultureInfo.InvariantCulture)).Join(", "));

		private void DeleteLabelTemplate(IConnector conn, string stylePath)
		{
			conn.ExecuteNonQuery("delete from LabelTemplates where StylePath = @StylePath", "StylePath", stylePath);
		}

		/// <summary>
		/// Updates by Id when one is set. If no row matched because the Id is stale, or there is no
		/// Id at all, it inserts and assigns the new rowid to the template. For example, Id 5 with
		/// no row 5 updates 0 rows, then inserts. The attributes are replaced afterwards in both
		/// cases.
		/// </summary>
		private void SaveLabelTemplate(IConnector conn, LabelTemplate labelTemplate)
		{
			var save = true;

			if (labelTemplate.Id != null)
			{
				int rows = conn.ExecuteNonQuery("update LabelTemplates set StylePath = @StylePath, ShouldPromptForAttributes = @ShouldPromptForAttributes, Name = @Name where Id = @Id",
					"StylePath", labelTemplate.StylePath,
					"ShouldPromptForAttributes", labelTemplate.ShouldPromptForAttributes,
					"Name", labelTemplate.Name,
					"Id", labelTemplate.Id);

				if (rows != 0)
					save = false;
			}

			if (save)
			{
				labelTemplate.Id = conn.ExecuteScalar<long>(@"insert into LabelTemplates (StylePath, ShouldPromptForAttributes, Name) values (@StylePath, @ShouldPromptForAttributes, @Name); select last_insert_rowid()",
					"StylePath", labelTemplate.StylePath,
					"ShouldPromptForAttributes", labelTemplate.ShouldPromptForAttributes,
					"Name", labelTemplate.Name
				);
			}

			UpdateAttributes(conn, labelTemplate.Id.Value, labelTemplate.Attributes);
		}

		private void UpdateAttributes(IConnector conn, long labelId, IEnumerable<LabelEntryAttribute> attributes)
		{
			// only delete attributes of the label attribute types
			conn.ExecuteNonQuery(StringUtility.FormatInvariant("delete from LabelAttributes where LabelTemplateId = @Id and Type in ({0})", s_lazyLabelEntryAttributeTypes.Value),
				"Id", labelId);

			// Each attribute gets a new row id, and its values are inserted under that id. A null
			// attribute list just leaves the template with no known-type attributes.
			foreach (LabelEntryAttribute attribute in attributes.EmptyIfNull())
			{
				var attributeId = conn.ExecuteScalar<long>(
					"insert into LabelAttributes (LabelTemplateId, Name, Type, IsRequired) values (@LabelTemplateId, @Name, @Type, @IsRequired); select last_insert_rowid()",
					"LabelTemplateId", labelId,
					"Name", attribute.Name,
					"Type", attribute.Type,
					"IsRequired", attribute.IsRequired
				);

				foreach (string v in attribute.GetStringValues())
				{
					conn.ExecuteNonQuery(
						"insert into LabelAttributeValues (LabelAttributeId, Value) values (@LabelAttributeId, @Value)",
						"LabelAttributeId", attributeId,
						"Value", v
					);
				}
			}
		}

		/// <summary>
		/// The optional backup, tagged "highlights", is taken before the migrator's transaction
		/// begins.
		/// </summary>
		public HighlightMigrator BeginHighlightMigration(bool shouldBackupDatabase)
		{
			if (shouldBackupDatabase)
				BackUpDatabaseFile(m_strDatabaseFilePath, "highlights");

			return new HighlightMigrator(this);
		}

		/// <summary>
		/// Authoritatively create or update a custom style to match the local source contents.
		/// </summary>
		public VisualMarkupNamedStyle CreateOrUpdateCustomStyle(Ldls3VisualMarkupStyle content)
		{
			var seqAllVisualMarkupTitles = from x in EnumUtility.GetValues<VisualMarkupNamedStyleCategory>() select VisualMarkupSystemStyle.GetVisualMarkupDisplayCategory(x);
			string paletteName = CreateUniqueTitle(content.PaletteName, seqAllVisualMarkupTitles, OurResources.VisualMarkupDefaultCustomPaletteTitle);

			CreateOrUpdateCustomStyle(paletteName, GetVersion2StyleName(content.Id), content.Title, content.CreateMarkup(), content.ImportVersion);

			return GetStyleByName(content.Id);
		}

		/// <summary>
		/// The empty palette lives only in the in-memory list. Nothing is written to the database
		/// until a style is saved into it.
		/// </summary>
		public VisualMarkupCustomPalette CreateEmptyPalette(string newPaletteName)
		{
			VisualMarkupCustomPalette customPalette = new VisualMarkupCustomPalette(GetUniqueNameForPalette(null, newPaletteName));
			AddEmptyPalette(customPalette);
			return customPalette;
		}

		/// <summary>
		/// Passes no import version, so an existing style with this name is always overwritten.
		/// </summary>
		public void CreateOrUpdateCustomStyle(VisualMarkupCustomStyle customStyle)
		{
			CreateOrUpdateCustomStyle(customStyle.PaletteTitle, customStyle.Name, customStyle.PlainTitle, customStyle.ResourceMarkup, null);
		}

		/// <summary>
		/// The existing names are the live database palettes, the empty palettes and the system
		/// category names. The old name is excluded so that a palette keeps its own name. A null or
		/// empty new name falls back to the default custom palette title.
		/// </summary>
		public string GetUniqueNameForPalette(string oldPaletteName, string newPaletteName)
		{
			using (var conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			lock (m_paletteLock)
			{
				IEnumerable<string> seqAllStyleTitles = VisualMarkupManagerSql.GetCustomPalettesNames(conn).Concat(m_listEmptyPalettes.Select(p => p.PaletteName)).Where(name => name != oldPaletteName);
				IEnumerable<string> seqAllVisualMarkupTitles = from x in EnumUtility.GetValues<VisualMarkupNamedStyleCategory>() select VisualMarkupSystemStyle.GetVisualMarkupDisplayCategory(x);
				newPaletteName = CreateUniqueTitle(newPaletteName, seqAllStyleTitles.Concat(seqAllVisualMarkupTitles), OurResources.VisualMarkupDefaultCustomPaletteTitle);
			}

			return newPaletteName;
		}

		/// <summary>
		/// Returns the name unchanged when it is the same as the old one. Otherwise the name is
		/// compared only with the titles of live styles in the same palette, excluding the style's
		/// current title.
		/// </summary>
		public string GetUniqueTitleForStyle(string oldStyleName, string newStyleName, string paletteName)
		{
			if (oldStyleName == newStyleName && newStyleName != null)
				return newStyleName;

			using (var conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			{
				IEnumerable<VisualMarkupCustomStyle> styles = VisualMarkupManagerSql.GetCustomStylesWithPaletteName(conn, paletteName).Where(style => style.PlainTitle != oldStyleName);
				newStyleName = CreateUniqueTitle(newStyleName, styles.Select(x => x.PlainTitle), OurResources.VisualMarkupDefaultCustomStyleTitle);
			}

			return newStyleName;
		}

		/// <summary>
		/// The palette is looked up before the delete, because the lookup ignores deleted rows. The
		/// style's label template is removed by path, and the style is soft-deleted.
		/// </summary>
		public void DeleteCustomStyle(VisualMarkupCustomStyle style)
		{
			using (var conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				var paletteName = VisualMarkupManagerSql.GetCustomPaletteForStyle(conn, style.Name);
				DeleteLabelTemplate(conn, HighlightingUtility.JoinStylePath(paletteName, style.PlainTitle));
				VisualMarkupManagerSql.DeleteCustomStyle(conn, style.Name);
				// This runs in the same transaction, so the deleted style is already excluded. If
				// it was the palette's last style, the palette stays visible as an empty palette.
				if (!VisualMarkupManagerSql.GetCustomPalettesNames(conn).Contains(paletteName))
				{
					AddEmptyPalette(new VisualMarkupCustomPalette(paletteName));
				}
				lock (m_paletteLock)
				{
					// The cached palette is removed so the rebuild reloads it without the deleted
					// style, or leaves it out if no live style remains.
					m_listCustomPalettes.RemoveWhere(palette => palette.PaletteName == paletteName);
					UpdateMarkupPalettesFromDatabase(conn);
				}

				conn.CommitTransaction();
			}

			RaiseSyncRequested();
			RaiseVisualMarkupStyleChanged(null);
		}

		/// <summary>
		/// Soft-deletes every style of the palette and removes it from both cached lists, so the
		/// palette disappears whether it was empty or not.
		/// </summary>
		public void DeletePalette(string paletteName)
		{
			using (var conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				VisualMarkupManagerSql.DeleteStylesWithPaletteName(conn, paletteName);
				lock (m_paletteLock)
				{
					m_listEmptyPalettes.RemoveWhere(palette => palette.PaletteName == paletteName);
					m_listCustomPalettes.RemoveWhere(palette => palette.PaletteName == paletteName);
					UpdateMarkupPalettesFromDatabase(conn);
				}

				conn.CommitTransaction();
			}

			RaiseSyncRequested();
			RaiseVisualMarkupStyleChanged(null);
		}

		/// <summary>
		/// Renames only an in-memory empty palette. When the old name is not an empty palette, the
		/// unique name is still returned and the change event still fires, but nothing changes. The
		/// replacement's place in the list does not matter because GetMarkupPalettes sorts by name.
		/// </summary>
		public string ChangeEmptyPaletteName(string oldPaletteName, string newPaletteName)
		{
			if (oldPaletteName == newPaletteName)
				return oldPaletteName;

			newPaletteName = GetUniqueNameForPalette(oldPaletteName, newPaletteName);

			lock (m_paletteLock)
			{
				IVisualMarkupPalette oldPalette = m_listEmptyPalettes.FirstOrDefault(p => p.PaletteName == oldPaletteName);
				if (oldPalette != null)
				{
					m_listEmptyPalettes.Remove(oldPalette);
					m_listEmptyPalettes.Add(new VisualMarkupCustomPalette(newPaletteName));
				}
			} // lock

			RaiseVisualMarkupStyleChanged(null);

			return newPaletteName;
		}

		public VisualMarkupRenameProvider GetRenameProvider()
		{
			return VisualMarkupManagerRenameProvider.CreateNew(this);
		}

		/// <summary>
		/// Gets rename providers that are incomplete.
		/// </summary>
		public IEnumerable<VisualMarkupRenameProvider> GetPendingRenameOperations()
		{
			ReadOnlyCollection<Guid> renameOperationIds;
			using (var conn = m_db.CreateConnector())
				renameOperationIds = VisualMarkupRenameProvider.GetPendingRenameOperationIds(conn);

			foreach (var renameOperationId in renameOperationIds)
				yield return VisualMarkupManagerRenameProvider.OpenPending(this, renameOperationId);
		}

		/// <summary>
		/// Adapts the base rename machinery to this manager. It supplies the manager's database,
		/// applies each operation to CustomStyle and LabelTemplates, and afterwards rebuilds the
		/// cached palettes each operation touched.
		/// </summary>
		private sealed class VisualMarkupManagerRenameProvider : VisualMarkupRenameProvider
		{
			private readonly VisualMarkupManager m_manager;

			/// <summary>
			/// Collects the old and new palette names of the operations applied in the current run.
			/// Both are needed: the source palette may have lost a style and the target may have
			/// gained one.
			/// </summary>
			private HashSet<string> m_seqPaletteNamesToRemoveFromCustomPalettes;

			internal static VisualMarkupManagerRenameProvider CreateNew(VisualMarkupManager manager)
			{
				return new VisualMarkupManagerRenameProvider(manager, Guid.NewGuid());
			}

			internal static VisualMarkupManagerRenameProvider OpenPending(VisualMarkupManager manager, Guid operationId)
			{
				var result = new VisualMarkupManagerRenameProvider(manager, operationId);
				result.ResumeOperation(VisualMarkupRenameOperationStatus.Pending);
				return result;
			}

			protected override IConnector GetConnector()
			{
				return m_manager.m_db.CreateConnector();
			}

			/// <summary>
			/// The set is rebuilt on every run. UntilCanceled stops the loop early when the work
			/// state is canceled, so only the operations actually applied are recorded. For
			/// example, moving A's style T to B adds both A and B.
			/// </summary>
			protected override void PerformRenameOperationsCore(IConnector conn, ReadOnlyCollection<VisualMarkupRenameOperation> renameOperations, IWorkState state)
			{
				m_seqPaletteNamesToRemoveFromCustomPalettes = new HashSet<string>();
				foreach (var renameOperation in renameOperations.UntilCanceled(state))
				{
					// Update in the database
					VisualMarkupManagerSql.UpdateCustomStyleByPath(conn, renameOperation.OldMarkupStylePath, renameOperation.NewMarkupStylePath);

					// Mark to update the view cache
					string oldpaletteName, newpaletteName, styleTitle;
					HighlightingUtility.SplitStylePath(renameOperation.OldMarkupStylePath, out oldpaletteName, out styleTitle);
					HighlightingUtility.SplitStylePath(renameOperation.NewMarkupStylePath, out newpaletteName, out styleTitle);
					m_seqPaletteNamesToRemoveFromCustomPalettes.Add(oldpaletteName);
					m_seqPaletteNamesToRemoveFromCustomPalettes.Add(newpaletteName);
				}
			}

			/// <summary>
			/// Removing the touched palettes and rebuilding reloads those that still have live
			/// styles and drops those that do not. A sync request and a change event follow even
			/// when nothing was recorded.
			/// </summary>
			protected override void OnRenameOperationsCompleted()
			{
				// Update the view cache
				if (!m_seqPaletteNamesToRemoveFromCustomPalettes.IsNullOrEmpty())
				{
					using (var conn = GetConnector())
					using (conn.OpenConnection())
					{
						lock (m_manager.m_paletteLock)
						{
							m_manager.m_listCustomPalettes.RemoveWhere(palette =>
								m_seqPaletteNamesToRemoveFromCustomPalettes.Any(modifiedPaletteName => modifiedPaletteName == palette.PaletteName));
							m_manager.UpdateMarkupPalettesFromDatabase(conn);
						}
					}
				}

				m_manager.RaiseSyncRequested();
				m_manager.RaiseVisualMarkupStyleChanged(null);
			}

			private VisualMarkupManagerRenameProvider(VisualMarkupManager manager, Guid operationId) : base(operationId)
			{
				m_manager = manager;
			}
		}

		/// <summary>
		/// There is no duplicate check. Callers such as CreateEmptyPalette get a unique name first.
		/// </summary>
		public void AddEmptyPalette(VisualMarkupCustomPalette palette)
		{
			lock (m_paletteLock)
				m_listEmptyPalettes.Add(palette);
		}

		/// <summary>
		/// Gets a read only list of palettes in the order they should be displayed
		/// in.
		/// </summary>
		public ReadOnlyCollection<IVisualMarkupPalette> GetMarkupPalettes()
		{
			List<IVisualMarkupPalette> listPalettes;

			lock (m_paletteLock)
			{
				listPalettes = new List<IVisualMarkupPalette>(m_listSystemPalettes);

				listPalettes.AddRange(m_listCustomPalettes.Concat(m_listEmptyPalettes).OrderBy(palette => palette.PaletteName));
			}

			return listPalettes.ToReadOnlyCollection();
		}

		public VisualMarkupNamedStyle GetStyleByStylePath(string markupStylePath)
		{
			if (markupStylePath == null)
				throw new ArgumentNullException(nameof(markupStylePath));
			VisualMarkupNamedStyle retval;
			// System styles are keyed by their Name, so a system style is found here when the path
			// passed in equals that name. Anything else must be a valid style path to reach the
			// database.
			if (!m_dictSystemStyles.TryGetValue(markupStylePath, out retval))
			{
				if (!HighlightingUtility.IsStylePath(markupStylePath))
				{
					Log.Info("Ignoring invalid markup style path {0}", markupStylePath);
					return null;
				}

				string paletteName, styleTitle;
				HighlightingUtility.SplitStylePath(markupStylePath, out paletteName, out styleTitle);

				using (var conn = m_db.CreateConnector())
				using (conn.OpenConnection())
				{
					// Only live rows are returned, so a deleted or unknown style gives null.
					retval = VisualMarkupManagerSql.GetCustomStyleByPaletteNameAndStyleTitle(conn, paletteName, styleTitle);
				}
			}
			return retval;
		}

		/// <summary>
		/// A system style resolves to the display name of its category. Any other path is split,
		/// and its palette part is returned without checking the database.
		/// </summary>
		public string GetPaletteNameForStylePath(string stylePath)
		{
			VisualMarkupNamedStyle style;
			if (m_dictSystemStyles.TryGetValue(stylePath, out style))
				return VisualMarkupSystemStyle.GetVisualMarkupDisplayCategory(style.Category);
			string retval, _;
			HighlightingUtility.SplitStylePath(stylePath, out retval, out _);
			return retval;
		}

		/// <summary>
		/// System style names and strings that already parse as GUIDs pass through. Any other name
		/// maps to a namespaced GUID derived from the user id and the name, the same mapping the
		/// version 10 upgrade applied to stored Ids. A given name therefore always resolves to the
		/// same row.
		/// </summary>
		public string GetVersion2StyleName(string styleName)
		{
			if (m_dictSystemStyles.ContainsKey(styleName))
				return styleName;
			Guid styleIdGuid;
			if (GuidUtility.TryParse(styleName, out styleIdGuid))
				return styleName;
			return HighlightingMigrationUtility.CreateNamespacedGuidForMigration(m_lorvinixUserId, styleName).ToString();
		}

		/// <summary>
		/// The paths of the styles of every palette whose plain title is this title (case ignored).
		/// </summary>
		public ICollection<string> GetStylePathsFromTitle(string title)
		{
			return GetStylePathsFromTitles(new[] { title });
		}

		/// <summary>
		/// The paths of the styles of every palette whose plain title is one of these titles (case ignored).
		/// </summary>
		public ICollection<string> GetStylePathsFromTitles(IEnumerable<string> titles)
		{
			var titleSet = new HashSet<string>(titles, StringComparer.OrdinalIgnoreCase);
			// Titles are matched ignoring case. A null plain title is treated as an empty string,
			// and the result set removes duplicate paths.
			return new HashSet<string>(GetMarkupPalettes().SelectMany(x => x.Styles).Where(x => titleSet.Contains(x.PlainTitle ?? "")).Select(x => x.GetStylePath()));
		}

		/// <summary>
		/// The system lookup uses the raw name. Only the custom lookup converts the name first, and
		/// deleted styles give null.
		/// </summary>
		public VisualMarkupNamedStyle GetStyleByName(string strName)
		{
			VisualMarkupNamedStyle value;
			if (!m_dictSystemStyles.TryGetValue(strName, out value))
			{
				strName = GetVersion2StyleName(strName);
				using (var conn = m_db.CreateConnector())
				using (conn.OpenConnection())
				{
					value = VisualMarkupManagerSql.GetCustomStyle(conn, strName);
				}
			}
			return value;
		}

		public void RegisterSystemPalettes(IEnumerable<VisualMarkupSystemPalette> palettes)
		{
			lock (m_paletteLock)
			{
				// ToDictionary throws if one palette holds two styles with the same Name.
				foreach (VisualMarkupSystemPalette palette in palettes)
				{
					m_listSystemPalettes.Add(palette);
					m_dictSystemStyles.AddRange(palette.Styles.ToDictionary(s => s.Name));
				}
			}
		}

		internal void RaiseVisualMarkupStyleChanging()
		{
			VisualMarkupStyleChanging.Raise(this);
		}

		/// <summary>
		/// A null stylePaths passes no specific paths. Callers pass null after broad changes such
		/// as deletes and renames.
		/// </summary>
		internal void RaiseVisualMarkupStyleChanged(IEnumerable<string> stylePaths)
		{
			VisualMarkupStyleChanged.Raise(this, new VisualMarkupStyleChangedEventArgs(stylePaths));
		}

		internal void RaiseVisualMarkupChanged(VisualMarkupChangeType changeType, string strResourceId)
		{
			VisualMarkupChanged.Raise(this,
				new VisualMarkupChangedEventArgs(changeType, strResourceId));
		}

		/// <summary>
		/// The sync repository created by CreateSyncClient subscribes to this and turns each
		/// request into RaiseItemModified.
		/// </summary>
		private void RaiseSyncRequested()
		{
			SyncRequested.Raise(this);
		}

		/// <summary>
		/// The database is released only on an explicit dispose. The base class is always disposed,
		/// even if releasing the database throws.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					m_db.DisposeAndNull();
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// Each call builds a new repository, which subscribes to SyncRequested. The endpoint comes
		/// from configuration, with "styles/sync" as the relative default. Requests to hosts
		/// starting with "internal." send indented JSON.
		/// </summary>
		public Lorvinix.Sync.Client.SyncClient CreateSyncClient(WebServiceRequestSettings webServiceRequestSettings, UserEventManager userEventManager)
		{
			var repository = new OurSyncClientRepository(this, webServiceRequestSettings);
			var uri = ServiceEndpointUtility.GetConfigurationUri("HighlightingStylesSyncUri", "styles/sync");
			var syncService = new JsonSyncService<HighlightingStyleSyncItem>(uri, repository.ClientId, webServiceRequestSettings, null);
			if (uri.Host.StartsWith("internal.", StringComparison.Ordinal))
				syncService.IndentsJson = true;
			var settings = new Lorvinix.Sync.Client.SyncClientSettings()
			{
				UserEventManager = userEventManager,
				UserEventName = "HighlightingStyles",
			};
			return new Lorvinix.Sync.Client.SyncClient(repository, syncService, settings);
		}

		/// <summary>
		/// Maps CustomStyle rows to and from HighlightingStyleSyncItem. Each item carries the
		/// style's label template and Extra data. Before syncing on contract version 1, it first
		/// pulls upgrade data.
		/// </summary>
		private sealed class OurSyncClientRepository : SqliteSyncClientRepository<HighlightingStyleSyncItem>
		{
			private readonly VisualMarkupManager m_manager;
			private readonly HighlightingUpgradeClient m_higlightUpgradeClient;
			private const string c_lastUpgradeMilestoneKey = "LastV2UpgradeMilestone";

			public OurSyncClientRepository(VisualMarkupManager manager, WebServiceRequestSettings requestSettings)
			{
				m_manager = manager;
				m_manager.SyncRequested += (s, e) => base.RaiseItemModified();

				var uri = ServiceEndpointUtility.GetConfigurationUri("HighlightingStylesSyncUri");
				m_higlightUpgradeClient = new HighlightingUpgradeClient(uri,
					new JsonWebServiceClientSettings() { RequestSettings = requestSettings });
			}

			/// <summary>
			/// The base setup runs first, then a stored contract version of 1 triggers UpgradeToV2
			/// before the sync itself continues.
			/// </summary>
			protected override void BeginSyncCore()
			{
				base.BeginSyncCore();

				var existingSyncContractVersion = GetSyncContractVersion();

				if (existingSyncContractVersion == 1)
				{
					UpgradeToV2();
				}
			}

			/// <summary>
			/// Works page by page. Each page is fetched from the stored milestone and applied in
			/// its own transaction along with the next milestone, so an interrupted upgrade resumes
			/// after the last committed page. Contract version 2 is stored only with the final,
			/// non-partial page.
			/// </summary>
			private void UpgradeToV2()
			{
				using (OpenConnection())
				{
					bool again = true;
					while (again)
					{
						var milestone = GetLastMilestone(Connector);

						var response = m_higlightUpgradeClient.GetUpgradeData(milestone);

						using (BeginTransaction())
						{
							foreach (var item in response.OK.Items.EmptyIfNull())
							{
								string stylePath;
								using (var reader = Connector.ExecuteReader(
									@"select PaletteName, Title from CustomStyle where Id = @Id",
									"Id", item.Id))
									stylePath = reader.ReadToEnd(record => HighlightingUtility.JoinStylePath(record.GetValue<string>(0), record.GetValue<string>(1))).FirstOrDefault();

								// Items whose Id has no CustomStyle row are skipped. An existing
								// label template for the style is kept, and only a missing one is
								// created from the item.
								if (stylePath != null)
								{
									var template = m_manager.GetTemplateForStylePath(Connector, stylePath);
									if (template == null)
									{
										template = new LabelTemplate(item.LabelTemplate.Name, stylePath)
										{
											ShouldPromptForAttributes = item.LabelTemplate.ShouldPrompt,
											Attributes = item.LabelTemplate.Attributes.EmptyIfNull().Select(LabelEntryAttributeTypeHelper.ToLabelEntryAttribute).WhereNotNull().ToReadOnlyCollection()
										};
										m_manager.SaveLabelTemplate(Connector, template);
									}

									// Extra is stored as compressed JSON, or as null when the item
									// has none.
									Connector.ExecuteNonQuery(
										@"update CustomStyle set Extra = @Extra where Id= @Id",
										"Id", item.Id,
										"Extra", item.Extra == null ? null : item.Extra.ToCompressedJson());
								}
							}

							SetLastMilestone(Connector, response.OK.Milestone);

							again = response.OK.IsPartial;
							if (!again)
							{
								SetExistingSyncContractVersion(c_syncContractVersion);
							}

							CommitTransaction();
						}

					}
				}
			}

			internal int GetSyncContractVersion()
			{
				using (OpenConnection())
				{
					return GetExistingSyncContractVersion();
				}
			}

			/// <summary>
			/// The milestone sits in the SyncInfo key/value table under c_lastUpgradeMilestoneKey.
			/// </summary>
			private static string GetLastMilestone(IConnector conn)
			{
				return conn.ExecuteScalar<string>(@"select Value from SyncInfo where Key = @Key limit 1", "Key", c_lastUpgradeMilestoneKey);
			}

			private static void SetLastMilestone(IConnector conn, string milestone)
			{
				// The milestone is written with insert or replace.
				conn.ExecuteNonQuery(@"insert or replace into SyncInfo (Key, Value) values (@Key, @Value)",
				"Key", c_lastUpgradeMilestoneKey,
				"Value", milestone);
			}

			protected override SqliteSyncClientRepositoryItemSchema ItemSchema
			{
				get
				{
					// Points the base repository at CustomStyle and its sync columns. SyncRevision
					// holds the server revision and SyncState holds the item state.
					return new SqliteSyncClientRepositoryItemSchema()
					{
						TableName = "CustomStyle",
						IdColumnName = "Id",
						RevisionNumberColumnName = "SyncRevision",
						StateColumnName = "SyncState",
						IsDeletedColumnName = "IsDeleted",
					};
				}
			}

			protected override IConnector CreateConnector()
			{
				return m_manager.m_db.CreateConnector();
			}

			/// <summary>
			/// Inserts a placeholder row with 'X' as palette and title, an empty markup group and
			/// IsDeleted set to 1, so live queries do not see it until UpdateItem fills it in.
			/// Anything other than exactly one inserted row throws.
			/// </summary>
			protected override void CreateItem(string itemId, SyncClientItemState itemState)
			{
				if (Connector.ExecuteNonQuery(@"
					insert into CustomStyle(Id, PaletteName, Title, ResourceMarkup, SyncState, ModifiedDate, IsDeleted)
					values (@Id, 'X', 'X', '<ResourceMarkupGroup />', @SyncState, @ModifiedDate, 1)",
						"Id", itemId, "SyncState", itemState, "ModifiedDate", DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now)) != 1)
				{
					throw new InvalidOperationException("Unable to create item.");
				}
			}

			/// <summary>
			/// Captures the style path before the row changes, or null when the row does not exist.
			/// CreateHintForChange pairs it with the new path.
			/// </summary>
			protected override object PreUpdateOrDeleteInfo(string itemId)
			{
				string retval = null;
				using (var reader = Connector.ExecuteReader(@"select PaletteName, Title from CustomStyle where Id = @Id", "Id", itemId))
				{
					if (reader.Read())
						retval = HighlightingUtility.JoinStylePath(reader.GetValue<string>(0), reader.GetValue<string>(1));
				}
				return retval;
			}

			/// <summary>
			/// Overwrites every synced column. Anything other than exactly one updated row throws.
			/// A label in the item is saved against the new style path, and a null label leaves any
			/// stored template as it was.
			/// </summary>
			protected override void UpdateItem(HighlightingStyleSyncItem item, SyncClientItemState itemState)
			{
				if (Connector.ExecuteNonQuery(@"
						update CustomStyle
						set PaletteName = @PaletteName,
							Title = @Title,
							ImportVersion = @ImportVersion,
							ResourceMarkup = @ResourceMarkup,
							Extra = @Extra,
							SyncState = @SyncState,
							ModifiedDate = @ModifiedDate,
							SyncRevision = @SyncRevision,
							IsDeleted = @IsDeleted
						where Id = @Id",
						"Id", item.Id,
						"PaletteName", item.Palette,
						"Title", item.Title,
						"ImportVersion", item.ImportDate == null ? null : DateTimeUtility.ToIso8601(item.ImportDate.Value),
						"ResourceMarkup", item.Format,
						"Extra", item.Extra == null ? null : item.Extra.ToCompressedJson(),
						"SyncState", itemState,
						"ModifiedDate", DateTimeOffsetUtility.ToIso8601((DateTimeOffset)item.ModifiedDate),
						"SyncRevision", item.RevisionNumber,
						"IsDeleted", item.IsDeleted) != 1)
				{
					throw new InvalidOperationException("Unable to update item.");
				}

				if (item.Label != null)
				{
					var template = new LabelTemplate(item.Label.Name, HighlightingUtility.JoinStylePath(item.Palette, item.Title))
					{
						ShouldPromptForAttributes = item.Label.ShouldPrompt,
						Attributes = item.Label.Attributes.EmptyIfNull().Select(LabelEntryAttributeTypeHelper.ToLabelEntryAttribute).WhereNotNull().ToReadOnlyCollection()
					};

					// The Id of an existing template for the path is looked up so
					// SaveLabelTemplate updates it instead of inserting a second one. A null Id
					// leads to an insert.
					template.Id = Connector.ExecuteScalar<long?>("select Id from LabelTemplates where StylePath = @StylePath", "StylePath", template.StylePath);
					m_manager.SaveLabelTemplate(Connector, template);
				}
			}

			protected override object CreateHintForChange(object preUpdateOrDeleteInfo, HighlightingStyleSyncItem item, SyncClientItemState itemState, SyncItemChangeKind changeType)
			{
				// The hint is [old path, new path]. ReportChangedItems reads the palette names
				// from both entries and reports the new paths.
				return new[]{(string)preUpdateOrDeleteInfo, HighlightingUtility.JoinStylePath(item.Palette, item.Title)};
			}

			/// <summary>
			/// Column positions: 0 PaletteName, 1 Title, 2 ImportVersion, 3 ResourceMarkup, 4
			/// Extra, 5 ModifiedDate, 6 SyncRevision, 7 IsDeleted. Returns null when the row does
			/// not exist.
			/// </summary>
			protected override HighlightingStyleSyncItem ReadItem(string itemId)
			{
				using (var reader = Connector.ExecuteReader(@"select PaletteName, Title, ImportVersion, ResourceMarkup, Extra, ModifiedDate, SyncRevision, IsDeleted from CustomStyle where Id = @Id", "Id", itemId))
				{
					if (reader.Read())
					{
						var importVersion = reader.GetValue<string>(2);
						var paletteName = reader.GetValue<string>(0);
						var styleTitle = reader.GetValue<string>(1);

						var template = m_manager.GetTemplateForStylePath(Connector, HighlightingUtility.JoinStylePath(paletteName, styleTitle));

						return new HighlightingStyleSyncItem()
						{
							Id = itemId,
							Palette = paletteName,
							Title = styleTitle,
							ImportDate = importVersion == null ? (DateTime?)null : DateTimeUtility.TryParseIso8601(importVersion),
							Format = reader.GetValue<string>(3),
							Extra = reader.IsDBNull(4) ? null : reader.GetValue<byte[]>(4).FromCompressedJson<JObject>(),
							ModifiedDate = DateTimeOffsetUtility.ParseIso8601(reader.GetValue<string>(5)),
							RevisionNumber = reader.GetValue<long?>(6),
							IsDeleted = (reader.GetValue<int>(7) != 0),
							Label = ToLabelTemplateData(template),
						};
					}

					return null;
				}
			}

			/// <summary>
			/// Removes the style's label template by path first, then hard-deletes the row.
			/// Anything other than exactly one deleted row throws.
			/// </summary>
			protected override void DeleteItem(string itemId)
			{
				using (var reader = Connector.ExecuteReader(@"select PaletteName, Title from CustomStyle where Id = @Id", "Id", itemId))
				{
					if (reader.Read())
					{
						var paletteName = reader.GetValue<string>(0);
						var styleTitle = reader.GetValue<string>(1);

						m_manager.DeleteLabelTemplate(Connector, HighlightingUtility.JoinStylePath(paletteName, styleTitle));
					}
				}

				if (Connector.ExecuteNonQuery(@"delete from CustomStyle where Id = @Id", "Id", itemId) != 1)
				{
					throw new InvalidOperationException("Unable to delete item.");
				}
			}

			protected override bool IsItemDeleted(string itemId)
			{
				return (Connector.ExecuteScalar<int>(@"select IsDeleted from CustomStyle where Id = @Id", "Id", itemId) == 1);
			}

			protected override void ReportChangingItems(ReadOnlyCollection<string> modifiedItemIds)
			{
				m_manager.RaiseVisualMarkupStyleChanging();
			}

			/// <summary>
			/// Collects both palettes named in each hint, then removes those palettes from the
			/// cache and rebuilds them on the repository's connection. The change event lists only
			/// the new style paths.
			/// </summary>
			protected override void ReportChangedItems(ReadOnlyCollection<SyncItemChange> changes)
			{
				var palettesChanged = EnumerableUtility.ToSet(changes.SelectMany(x =>
				{
					var hint = (x.Hint as string[]);
					if (hint != null)
					{
						string pA, sA, pB, sB;
						HighlightingUtility.SplitStylePath(hint[0], out pA, out sA);
						HighlightingUtility.SplitStylePath(hint[1], out pB, out sB);
						return new[] { pA, pB };
					}
					return new string[0];
				}));
				using (this.OpenConnection())
				{
					lock (m_manager.m_paletteLock)
					{
						m_manager.m_listCustomPalettes.RemoveWhere(palette => palettesChanged.Contains(palette.PaletteName));
						m_manager.UpdateMarkupPalettesFromDatabase(base.Connector);
					}
				}

				m_manager.RaiseVisualMarkupStyleChanged(
							changes
							.Select(x => (x.Hint as string[]))
							.Where(x => x != null)
							.Select(x => x[1])
							.WhereNotNull());
			}

			/// <summary>
			/// Returns null for a missing template. An empty attribute list is also sent as null.
			/// </summary>
			private LabelTemplateData ToLabelTemplateData(LabelTemplate template)
			{
				if (template != null)
					return new LabelTemplateData()
					{
						Name = template.Name,
						ShouldPrompt = template.ShouldPromptForAttributes,
						Attributes = template.Attributes
							.EmptyIfNull()
							.Select(LabelEntryAttributeTypeHelper.ToLabelAttributeData)
							.ToReadOnlyCollection()
							.NullIfEmpty()
					};

				return null;
			}
		}

		/// <summary>
		/// Callers that hold the cache lock remove the palettes they changed before calling this.
		/// Cached palettes whose names are gone are dropped, and names missing from the cache are
		/// loaded with their styles. A palette already cached is kept as it is. For example, cache
		/// {A,B} with database {B,C} ends as {B,C} with only C freshly read.
		/// </summary>
		private void UpdateMarkupPalettesFromDatabase(IConnector connector)
		{
			var palettesNamesFromDatabase = VisualMarkupManagerSql.GetCustomPalettesNames(connector);

			m_listCustomPalettes.RemoveWhere(palette => !palettesNamesFromDatabase.Any(paletteName => paletteName == palette.PaletteName));

			foreach (string paletteName in palettesNamesFromDatabase.Where(name => !m_listCustomPalettes.Any(p => p.PaletteName == name)))
			{
				m_listCustomPalettes.Add(
					new VisualMarkupCustomPalette(paletteName,
						VisualMarkupManagerSql.GetCustomStylesWithPaletteName(connector, paletteName)
					)
				);
			}
		}

		/// <summary>
		/// Normalizes the title, and falls back to the normalized default when the result is null
		/// or empty. ResolveDuplicateTitle then picks a title that no existing title is equivalent
		/// to.
		/// </summary>
		private static string CreateUniqueTitle(string strTitle, IEnumerable<string> seqExistingTitles, string defaultTitle)
		{
			if (strTitle != null)
				strTitle = UserTitleUtility.NormalizeTitle(strTitle);

			if (strTitle.IsNullOrEmpty())
				strTitle = UserTitleUtility.NormalizeTitle(defaultTitle);

			HashSet<string> hsExistingTitles = seqExistingTitles.Select(x => UserTitleUtility.NormalizeTitle(x)).ToSet();

			// This is the LINQ Contains with a comparer, so it scans every existing title using
			// AreTitlesEquivalent instead of the set's own hashing.
			return UserTitleUtility.ResolveDuplicateTitle(strTitle, x => hsExistingTitles.Contains(x, new GenericEqualityComparer<string>(UserTitleUtility.AreTitlesEquivalent)));
		}

		/// <summary>
		/// Makes the title unique among the palette's other styles, then finds the live row or
		/// revives a deleted one under the new title. A revived or updated row keeps its stored
		/// palette, and paletteName is used for new rows and for the uniqueness check. The sync
		/// request is always raised. The change event fires only when a row was created or updated,
		/// with the path only for updates.
		/// </summary>
		private void CreateOrUpdateCustomStyle(string paletteName, string styleId, string styleTitle, ResourceMarkup resourceMarkup, DateTime? dtImportVersion)
		{
			bool bSuccess = false;
			string changedStylePath = null;
			using (var conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				IEnumerable<VisualMarkupCustomStyle> seqExistingTitles = VisualMarkupManagerSql.GetCustomStylesWithPaletteName(conn, paletteName);
				styleTitle = CreateUniqueTitle(styleTitle, seqExistingTitles.Where(x => x.Name != styleId).Select(x => x.PlainTitle), OurResources.VisualMarkupDefaultCustomStyleTitle);

				VisualMarkupCustomStyle customStyle = VisualMarkupManagerSql.GetCustomStyle(conn, styleId, false);
				if (customStyle == null)
				{
					customStyle = VisualMarkupManagerSql.GetCustomStyle(conn, styleId, true);
					if (customStyle != null)
						VisualMarkupManagerSql.UndeleteCustomStyle(conn, styleId, styleTitle);
				}

				if (customStyle == null)
				{
					VisualMarkupManagerSql.CreateCustomStyle(conn, styleId, paletteName, styleTitle, dtImportVersion, resourceMarkup);

					bSuccess = true;
				}
				else if (dtImportVersion == null || dtImportVersion > customStyle.ImportVersion)
				{
					VisualMarkupManagerSql.UpdateCustomStyle(conn, customStyle.Name, styleTitle, resourceMarkup, dtImportVersion);
					bSuccess = true;
					changedStylePath = HighlightingUtility.JoinStylePath(customStyle.PaletteTitle, styleTitle);
				}

				lock (m_paletteLock)
				{
					// If this style is in an empty palette, we change that palette from empty palette to custom palette and raise notification that visual markup style has changed.
					m_listEmptyPalettes.RemoveWhere(palette => palette.PaletteName == paletteName);
					m_listCustomPalettes.RemoveWhere(palette => palette.PaletteName == paletteName);
					UpdateMarkupPalettesFromDatabase(conn);
				} // lock

				conn.CommitTransaction();
			}

			RaiseSyncRequested();

			if (bSuccess)
				RaiseVisualMarkupStyleChanged(changedStylePath == null ? null : new[] { changedStylePath });
		}

		/// <summary>
		/// Applies exactly one step and returns true, or returns false for a version it does not
		/// know. Versions 7 and below run the scripts from GetUpgradeSql without an explicit
		/// transaction here.
		/// </summary>
		private bool UpgradeDatabase(IConnector conn, int currentSchemaVersion)
		{
			if (currentSchemaVersion <= 7)
			{
				var upgradeSql = VisualMarkupManagerSql.GetUpgradeSql(currentSchemaVersion);
				if (upgradeSql == null)
					return false;
				conn.ExecuteNonQuery(upgradeSql);
				return true;
			}

			if (currentSchemaVersion == 8)
			{
				using (var transaction = conn.BeginTransaction())
				{
					// Version 8 step: renames CustomStyle aside and recreates it with ModifiedDate
					// and SyncRevision in place of SyncDate. It also gives Markup its
					// MigrationVersion column.
					conn.ExecuteNonQuery(@"
						drop index CustomStyle_PaletteName;
						drop index CustomStyle_Title;
						drop index CustomPalette_PaletteName;	
						alter table CustomStyle rename to CustomStyle_Old;
						create table CustomStyle (
							Id text primary key not null,
							PaletteName text not null,
							Title text not null,
							ImportVersion text, 
							ResourceMarkup text not null,
							SyncState int not null,
							ModifiedDate text,
							SyncRevision integer,
							IsDeleted int not null);
						alter table Markup add column MigrationVersion int not null default 0;");

					ReadOnlyCollection<MigrationDataForSyncUpdate> migrationData;
					// The old PaletteName held a CustomPalette Id, so the real palette name and
					// its sync date come from the join. Both are null when the palette row is
					// missing.
					using (var rows = conn.ExecuteReader(@"
						select 
							CustomStyle_Old.Id,
							CustomPalette.PaletteName,
							CustomPalette.SyncDate,
							CustomStyle_Old.Title,
							CustomStyle_Old.ImportVersion,
							CustomStyle_Old.ResourceMarkup,
							CustomStyle_Old.SyncState,
							CustomStyle_Old.SyncDate,
							CustomStyle_Old.IsDeleted
						from CustomStyle_Old
						left outer join CustomPalette on
							(CustomPalette.Id = CustomStyle_Old.PaletteName)"))
					{
						migrationData = rows.ReadToEnd(r =>
						{
							var d = new MigrationDataForSyncUpdate();
							r.GetValues(out d.CustomStyleId, out d.PaletteName, out d.PaletteSyncDate, out d.Title, out d.ImportVersion, out d.ResourceMarkup, out d.SyncState, out d.SyncDate, out d.IsDeleted);

							return d;
						});
					}

					// Ends as the highest revision derived from any synced style, or 0 when none
					// was synced, and seeds SyncInfo with it.
					long lastSyncRevision = 0;

					foreach (var item in migrationData)
					{
						long? itemSyncRevision = null;
						// A style that was never synced gets the current time as its modified date
						// and no revision.
						string modifiedDateIso8601 = DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now);

						if (item.PaletteSyncDate == null)
						{
							// if null, the palette containing this custom style is no longer on the server.
							// place this style in a missing-resource palette, with the same syncstate as the style orphaned and let it get uploaded.
							item.PaletteName = HighlightingMigrationUtility.MissingPaletteName;
						}

						if (item.SyncDate != null)
						{
							var syncDate = DateTimeUtility.ParseIso8601(item.SyncDate);
							itemSyncRevision = MigrationUtility.CreateRevisionNumberFromSyncDate(syncDate);
							lastSyncRevision = Math.Max(lastSyncRevision, itemSyncRevision.Value);
							modifiedDateIso8601 = DateTimeOffsetUtility.ToIso8601((DateTimeOffset)syncDate);
						}

						var title = item.Title;
						if (title.IsNullOrEmpty())
						{
							Guid styleId;
							if (GuidUtility.TryParse(item.CustomStyleId, out styleId))
							{
								// Only empty titles on GUID Ids get a generated name.
								title = HighlightingMigrationUtility.CreateNameForEmptyStyleName(styleId);
							}
						}

						// A palette name that is null or empty also goes to the missing palette,
						// so the not-null PaletteName column is satisfied.
						string newPaletteName = item.PaletteName.IsNullOrEmpty() ? HighlightingMigrationUtility.MissingPaletteName : item.PaletteName;
						conn.ExecuteNonQuery(@"
							insert into CustomStyle(
								Id, PaletteName, Title,
								ImportVersion, ResourceMarkup,
								SyncState, ModifiedDate,
								SyncRevision, IsDeleted)
							values (
								@Id, @PaletteName, @Title,
								@ImportVersion, @ResourceMarkup,
								@SyncState, @ModifiedDate,
								@SyncRevision, @IsDeleted)",
										"Id", item.CustomStyleId, "PaletteName", newPaletteName, "Title", title, "ImportVersion", item.ImportVersion,
										"ResourceMarkup", item.ResourceMarkup, "SyncState", item.SyncState,
										"ModifiedDate", modifiedDateIso8601,
										"SyncRevision", itemSyncRevision, "IsDeleted", item.IsDeleted);
					}

					conn.CreateSyncInfoTableWithServerId(MigrationUtility.UpgradedSyncServerId, lastSyncRevision);

					conn.ExecuteNonQuery(@"
							drop table CustomStyle_Old;
							drop table CustomPalette;
							create index CustomStyle_PaletteName on CustomStyle(PaletteName);
							create index CustomStyle_Title on CustomStyle(Title);
							update Info set Version = 9;");

					conn.CommitTransaction();
					return true;
				}
			}
			else if (currentSchemaVersion == 9)
			{
				using (conn.BeginTransaction())
				{
					VisualMarkupRenameProvider.CreateRenameOperationsTable(conn);
					conn.ExecuteNonQuery("create index CustomStyle_PaletteNameAndTitle on CustomStyle(PaletteName, Title)");
					conn.ExecuteNonQuery("update Info set Version = 10");
					conn.CommitTransaction();
					return true;
				}
			}
			else if (currentSchemaVersion == 10)
			{
				// Upgrade all ids that are not guids to namespaced guids
				ReadOnlyCollection<TupleStruct<string, string>> seqAllCustomStyleIds;
				// Version 10 step: all Ids and titles are read before the transaction, then every
				// non-GUID Id is replaced by its namespaced GUID. Markup rows that referenced the
				// old Id are repointed in the same batch.
				using (var reader = conn.ExecuteReader("select Id, Title from CustomStyle"))
					seqAllCustomStyleIds = reader.ReadToEnd(r => new TupleStruct<string, string>(r.GetValue<string>(0), r.GetValue<string>(1)));

				using (conn.BeginTransaction())
				{
					foreach (var tup in seqAllCustomStyleIds)
					{
						Guid styleIdGuid;
						if (!GuidUtility.TryParse(tup.First, out styleIdGuid))
						{
							styleIdGuid = HighlightingMigrationUtility.CreateNamespacedGuidForMigration(m_lorvinixUserId, tup.First);
							// An empty title is replaced by one generated from the new GUID.
							var title = tup.Second.IsNullOrEmpty() ? HighlightingMigrationUtility.CreateNameForEmptyStyleName(styleIdGuid) : tup.Second;
							conn.ExecuteNonQuery(@"
								update CustomStyle set Id = @NewId, Title = @Title where Id = @OldId;
								update Markup set MarkupStyleName = @NewId where MarkupStyleName = @OldId;",
								"NewId", styleIdGuid.ToString(), "OldId", tup.First, "Title", title);
						}
					}

					conn.ExecuteNonQuery("update Info set Version = 11");

					conn.CommitTransaction();
					return true;
				}
			}
			else if (currentSchemaVersion == 11)
			{
				using (conn.BeginTransaction())
				{
					// Version 11 only advances the version number.
					conn.ExecuteNonQuery("update Info set Version = 12");
					conn.CommitTransaction();
					return true;
				}
			}
			else if (currentSchemaVersion == 12)
			{
				// Add MigrationVersion column to Shortcuts table
				using (conn.BeginTransaction())
				{
					// Existing shortcuts get MigrationVersion 0, which makes them show up in
					// GetShortcutsNeedingMigration.
					conn.ExecuteNonQuery("alter table StyleShortcut add column MigrationVersion int not null default 0");
					conn.ExecuteNonQuery("update Info set Version = 13");
					conn.CommitTransaction();
					return true;
				}
			}
			else if (currentSchemaVersion == 13)
			{
				// Add LabelTemplates and LabelAttributes and LabelAttributeValues tables
				using (conn.BeginTransaction())
				{
					conn.ExecuteNonQuery(@"
CREATE TABLE LabelTemplates (
	Id integer primary key autoincrement,
	Name text not null,
	StylePath text not null,
	ShouldPromptForAttributes bool not null
);

CREATE TABLE LabelAttributes (
	Id integer primary key autoincrement,
	LabelTemplateId integer not null references LabelTemplates(Id) on delete cascade,
	Name text not null,
	Type int not null,
	IsRequired int not null default 0
);

CREATE TABLE LabelAttributeValues (
	Id integer primary key autoincrement,
	LabelAttributeId integer not null references LabelAttributes(Id) on delete cascade,
	Value text not null
);

CREATE INDEX LabelTemplates_Name on LabelTemplates(Name);
CREATE INDEX LabelTemplates_StylePath on LabelTemplates(StylePath);
CREATE INDEX LabelAttributes_Name on LabelAttributes(Name);
CREATE INDEX LabelAttributes_LabelTemplateId on LabelAttributes(LabelTemplateId);
CREATE INDEX LabelAttributeValues_LabelAttributeId on LabelAttributeValues(LabelAttributeId);

UPDATE Info set Version = 14;
");
					conn.CommitTransaction();
					return true;
				}
			}
			else if (currentSchemaVersion == 14)
			{
				// Add Extra column to CustomStyle
				using (conn.BeginTransaction())
				{
					// The Extra column holds the compressed JSON written by sync and by
					// UpgradeToV2. It is null when neither has supplied one.
					conn.ExecuteNonQuery("alter table CustomStyle add Extra blob null; UPDATE Info set Version = 15;");
					conn.CommitTransaction();
					return true;
				}
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// The manager's logger. GetStyleByStylePath uses it to record invalid style paths.
		/// </summary>
		private static readonly Logger Log = LogManager.GetLogger("VisualMarkupManager");
		/// <summary>
		/// A new file stores this value, and UpgradeToV2 stores it when done. A stored value of 1
		/// is what triggers that upgrade.
		/// </summary>
		const int c_syncContractVersion = 2;

		/// <summary>
		/// The user id fed into the namespaced GUIDs, so the same old style name maps to the same
		/// Id each time.
		/// </summary>
		private readonly string m_lorvinixUserId;
		private readonly string m_strDatabaseFilePath;

		/// <summary>
		/// Guards the three palette lists. RegisterSystemPalettes also writes the system style
		/// dictionary under it.
		/// </summary>
		private readonly object m_paletteLock;
		/// <summary>
		/// Filled only by RegisterSystemPalettes and listed first by GetMarkupPalettes.
		/// </summary>
		private readonly List<IVisualMarkupPalette> m_listSystemPalettes = new List<IVisualMarkupPalette>();
		/// <summary>
		/// Palettes with no live styles that exist only in memory. A palette leaves this list when
		/// a style is saved into it or when it is deleted.
		/// </summary>
		private readonly List<IVisualMarkupPalette> m_listEmptyPalettes = new List<IVisualMarkupPalette>();
		/// <summary>
		/// Cache of palettes built from live CustomStyle rows. UpdateMarkupPalettesFromDatabase
		/// keeps it in step with the database.
		/// </summary>
		private readonly List<IVisualMarkupPalette> m_listCustomPalettes = new List<IVisualMarkupPalette>();
		/// <summary>
		/// System styles keyed by Name. Lookups check it before going to the database.
		/// </summary>
		private readonly Dictionary<string, VisualMarkupNamedStyle> m_dictSystemStyles = new Dictionary<string, VisualMarkupNamedStyle>();

		/// <summary>
		/// Opened in the constructor and released in Dispose. Every connector in this class comes
		/// from it.
		/// </summary>
		LocalFileDatabase m_db;
		/// <summary>
		/// One row of the version 8 join. GetValues fills the fields in select order, so
		/// PaletteSyncDate is third there even though it is declared last.
		/// </summary>
		private sealed class MigrationDataForSyncUpdate
		{
			public string CustomStyleId;
			public string PaletteName;
			public string Title;
			public string ImportVersion;
			public string ResourceMarkup;
			public int SyncState;
			public string SyncDate;
			public int IsDeleted;
			public string PaletteSyncDate;
		}
	}
}
