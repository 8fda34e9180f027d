/*
 * Opens or creates the guided-learning SQLite database file and defines the full layout that a new
 * file gets. The constructor first fixes the target schema version, the thumbnail folder and the
 * schema script. It then hands the database path to SQLiteUtility.CreateLocalFileDatabase with two
 * callbacks: CreateDatabase, which runs the script on a new file, and an upgrade step. The upgrade
 * step passes GetVersion, the target version, UpgradeDatabase and a backup action to
 * LocalFileDatabaseUtility.UpgradeDatabase. The script's last insert stores the version in
 * DatabaseInfo, which is the row GetVersion reads back later.
 */
using System;
using Sytato.Utility.Data;
using Sytato.Utility.Invariant;
using Sytato.Utility.SQLite;

namespace Sytato.DigitalLibrary.GuidedLearning
{
	public sealed partial class GuidedLearningManager : IGuidedLearningManager, IDisposable
	{
		private sealed partial class GuidedLearningDatabase : IDisposable
		{
			/// <summary>
			/// The caller supplies both paths. Only databasePath is used to open the file here, and
			/// the thumbnail path is just kept in a field.
			/// </summary>
			public GuidedLearningDatabase(string databasePath, string thumbnailImagesPath)
			{
				// The number must describe the layout in m_schema, because CreateDatabase writes
				// it into DatabaseInfo through the @Version parameter. It is also the target
				// handed to the upgrade step.
				m_schemaVersion = 12;
				m_thumbnailImagesPath = thumbnailImagesPath;
				// The script inserts exactly one row each into DatabaseInfo, TemplateClientInfo
				// and RequirementCheckerInfo, so single-row reads of those tables find a row on a
				// new file. Plan references PlanSchedule and PlanProgress before they are created,
				// which SQLite accepts because foreign keys are only resolved when enforced. Link
				// tables declare unique in both column orders, giving an index for lookups from
				// either side. Entry's unique pairs still allow rows whose PlanTemplateId or
				// PlanId is null, since SQLite treats nulls as distinct in unique constraints.
				m_schema = @"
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

					create table TemplateClientInfo (
						Etag text,
						Origin text not null default ''
					);

					insert into TemplateClientInfo (Etag, Origin) values (null, '');

					create table RequirementCheckerInfo (
						AppVersion text,
						LicenseManagerLicensesVersion text,
						ResourceManagerRevisionNumber integer
					);

					insert into RequirementCheckerInfo (AppVersion, LicenseManagerLicensesVersion, ResourceManagerRevisionNumber) values (null, null, null);

					create table PlanTemplate (
						Id integer primary key,
						Token text not null,
						Version text not null,
						ModifiedDate text not null,
						ResourceId text, -- not all templates are licensed
						ThumbnailImageUrl text,
						ThumbnailImageLocation text,
						ThumbnailImageIsBanner bool,
						Language text not null,
						Title text,
						FoldedTitle text,
						DescriptionRichText text,
						FoldedDescription text,
						Kind text,
						Level text,
						DefaultSessionsCount int not null, -- calculated from the first entry in SessionDivisionsJson, for convenience
						AverageSessionMinutes int,
						DefaultSessionRecurrenceKind text,
						DefaultSessionRecurrenceSkip int,
						DefaultSessionRecurrenceDaysJson text,
						SessionDivisionsJson text not null,
						IsRecommended bool,
						ExtraReferences text,
						unique(Token, Version)
					);

					create table AssociatedResourceId (
						PlanTemplateId integer not null references PlanTemplate(Id),
						Value text not null,
						unique(Value, PlanTemplateId)
					);

					create index AssociatedResourceId_PlanTemplateId on AssociatedResourceId(PlanTemplateId);

					create table Requirement (
						PlanTemplateId integer not null references PlanTemplate(Id),
						Kind text not null,
						Title text,
						CommandUrl text,
						Language text, -- combined with reference supersets, e.g. to require a Greek Bible
						ReferenceSupersetsJson text,
						ResourceId text,
						IsLocked bool not null default 1 -- a cached value, not applicable to internet
					);

					create index Requirement_PlanTemplateId on Requirement(PlanTemplateId);
					create index Requirement_CommandUrl on Requirement(CommandUrl) where CommandUrl is not null;
					create index Requirement_Language_ReferenceSupersetsJson on Requirement(Language, ReferenceSupersetsJson) where ReferenceSupersetsJson is not null;
					create index Requirement_ResourceId on Requirement(ResourceId) where ResourceId is not null;

					create table Author (
						Id integer primary key,
						Name text unique not null,
						FoldedName text not null
					);

					create index Author_FoldedName on Author(FoldedName);

					create table PlanTemplateAuthor (
						PlanTemplateId integer not null references PlanTemplate(Id),
						AuthorId integer not null references Author(Id),
						unique(PlanTemplateId, AuthorId),
						unique(AuthorId, PlanTemplateId)
					);

					create table BibleReference (
						Id integer primary key,
						DataTypeName text not null,
						SavedBytes blob not null,
						StartSortKey blob not null,
						PastEndSortKey blob not null,
						unique(DataTypeName, StartSortKey, PastEndSortKey)
					);

					create table PlanTemplateBibleReference (
						PlanTemplateId integer not null references PlanTemplate(Id),
						BibleReferenceId integer not null references BibleReference(Id),
						unique (PlanTemplateId, BibleReferenceId),
						unique (BibleReferenceId, PlanTemplateId)
					);

					create table StringReference (
						Id integer primary key,
						Value text not null
					);

					create table PlanTemplateStringReference (
						PlanTemplateId integer not null references PlanTemplate(Id),
						StringReferenceId integer not null references StringReference(Id),
						unique (PlanTemplateId, StringReferenceId),
						unique (StringReferenceId, PlanTemplateId)
					);

					create table Plan (
						Id integer primary key,
						ExternalId text unique not null,
						SyncId text unique,
						LastUploadId text,
						IsDeleted bool not null default 0,
						Version integer,
						Epoch int,
						SyncState int not null,
						ModifiedDate text not null,
						PlanScheduleId integer unique references PlanSchedule(Id),
						PlanProgressId integer unique references PlanProgress(Id),
						TemplateToken text not null,
						TemplateVersion text not null,
						Title text not null,
						ExtraPropertiesJson text
					);

					create index Plan_LastUploadId on Plan(LastUploadId);

					create table Entry (
						PlanTemplateId integer references PlanTemplate(Id),
						PlanId integer references Plan(Id),
						EntryKind text not null,
						EntryIndex int not null,
						Depth int not null,
						Title text, -- must not be null unless it's a reference screen, in which case we will render the reference as a fall back
						-- remaining columns are only for screen entries
						Category text, -- human readable, not an enum
						ScreenKind text,
						ResourceId text, -- for the SavedTextRange or SavedReference
						SavedTextRange text,
						SavedReference text,
						VideoPageUrl text,
						VideoUrl text,
						CommandUrl text, -- a ref.ly link
						WebUrl text,
						IsLoadable bool, -- a cached value so we don't show unloadable screens in the next scheduled entries
						unique(PlanTemplateId, EntryIndex),
						unique(PlanId, EntryIndex)
					);

					create table PlanSchedule (
						Id integer primary key,
						LastUploadId text,
						IsDeleted bool not null default 0,
						Version integer,
						Epoch int,
						SyncState int not null,
						ModifiedDate text not null,
						SettingsKind text,
						SettingsSkip int,
						SettingsDaysJson text,
						ExtraPropertiesJson text
					);

					create index PlanSchedule_LastUploadId on PlanSchedule(LastUploadId);

					create table PlanSessionStartScreen (
						PlanScheduleId integer not null references PlanSchedule(Id),
						ScreenIndex int not null,
						Date text, -- format: yyyy-MM-dd; it's always relative to the user's local time
						unique(PlanScheduleId, ScreenIndex)
					);

					create table PlanProgress (
						Id integer primary key,
						LastUploadId text,
						IsDeleted bool not null default 0,
						Version integer,
						Epoch int,
						SyncState int not null,
						ModifiedDate text not null,
						CurrentScreenIndex int,
						CompletedScreenIndexes text not null, -- a comma separated list of screen indexes (e.g. 0,2,3,4,10); ranges of consecutive indexes should be combined with a dash (e.g. 0,2-4,10)
						ElapsedSeconds int not null,
						ExtraPropertiesJson text
					);

					create index PlanProgress_LastUploadId on PlanProgress(LastUploadId);

					insert into DatabaseInfo (Version) values (@Version);
					";

				// The fields above must be set first, because the callbacks read m_schemaVersion
				// and m_schema when the provider invokes them. The backup action receives a
				// version and passes it to the backup call as invariant-culture text, so the text
				// does not change with the user's culture settings.
				m_connectorProvider = SQLiteUtility.CreateLocalFileDatabase(databasePath,
					conn => LocalFileDatabaseUtility.UpgradeDatabase(conn, m_schemaVersion, GetVersion, UpgradeDatabase, version =>
					{
						// back up database file before upgrade
						LocalFileDatabaseUtility.BackUpDatabaseFile(databasePath, version.ToInvariantString());
					}),
					CreateDatabase);
			}

			/// <summary>
			/// This method is static because it needs no instance state, and it serves as the
			/// version reader for the upgrade step.
			/// </summary>
			private static int GetVersion(IConnector conn)
			{
				// ExecuteScalar<int> takes the first column of the first row. A file built by the
				// script holds one DatabaseInfo row, so this returns the version that was stored
				// at creation, for example 12.
				return conn.ExecuteScalar<int>(@"select Version from DatabaseInfo;");
			}

			/// <summary>
			/// This method is passed as the creation callback for a file that does not exist yet.
			/// </summary>
			private void CreateDatabase(IConnector conn)
			{
				// The whole script runs in one call, with "Version" bound to m_schemaVersion. The
				// final insert in the script uses that binding, so a new file records 12 and
				// GetVersion later reads 12.
				conn.ExecuteNonQuery(m_schema, "Version", m_schemaVersion);
			}
		}
	}
}
