/*
 * Builds the home page course cards for started plans, and moves the guided-learning SQLite
 * database forward one schema version per call. GetHomePageCourseCardInfos walks the started plan
 * ids and asks GetHomePageCourseCardInfo for each card. That method loads the plan data and picks
 * the first incomplete, loadable screen, returning null to skip a plan it cannot describe.
 * UpgradeDatabase switches on the current schema version and runs a single migration inside a
 * transaction. That same transaction writes the next version into DatabaseInfo, and the method
 * returns false for any version it has no case for.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Threading;
using Lorvinix.Sync.V3;

namespace Sytato.DigitalLibrary.GuidedLearning
{
	public sealed partial class GuidedLearningManager : IGuidedLearningManager, IDisposable
	{
		private sealed partial class GuidedLearningDatabase : IDisposable
		{
			/// <summary>
			/// Collects one card per started plan that yields usable info. A plan whose data is
			/// missing, or which has no resumable screen, is left out rather than failing the whole
			/// list.
			/// </summary>
			public ReadOnlyCollection<HomePageCourseCardInfo> GetHomePageCourseCardInfos(bool isWorkingOnline, Culture culture, IWorkState state)
			{
				// Each element pairs a plan external id with a last-modified value. Only the id is
				// used here, and plans are visited in the order this call returns them.
				var startedPlanExternalIds = GetStartedPlanExternalIdAndLastModifieds(state);
				var infoCollection = new List<HomePageCourseCardInfo>();
				foreach (var (planExternalId, _) in startedPlanExternalIds.UntilCanceled(state))
				{
					var info = GetHomePageCourseCardInfo(planExternalId, isWorkingOnline, culture);
					// A null result has already been logged by GetHomePageCourseCardInfo, so here
					// it is simply skipped.
					if (info != null)
						infoCollection.Add(info);
				}

				return infoCollection.EmptyIfCanceled(state);
			}

			/// <summary>
			/// Returns null in two cases, each logged: the plan data cannot be loaded, or the plan
			/// is unfinished but has no incomplete screen that can be loaded.
			/// </summary>
			private HomePageCourseCardInfo GetHomePageCourseCardInfo(string startedPlanExternalId, bool isWorkingOnline, Culture culture)
			{
				var planData = GetPlanData(startedPlanExternalId, isWorkingOnline, culture);
				if (planData == null)
				{
					Log.Error($"Could not get home page course card info for started plan '{startedPlanExternalId}'.");
					return null;
				}

				// Completed plans get only the id, kind, title and completion flag. NextScreen and
				// CompletedScreens stay unset on them.
				var isCompleted = GetIsPlanCompleted(planData);
				var info = new HomePageCourseCardInfo
				{
					Id = startedPlanExternalId,
					Kind = planData.TemplateData.Kind,
					Title = planData.Title,
					IsComplete = isCompleted,
				};

				if (!isCompleted)
				{
					var completedScreens = planData.Progress.CompletedScreens;
					// CompletedScreens is indexed by each screen entry's ScreenIndex, so every
					// Screen entry must carry a ScreenIndex and ScreenData. For example, with
					// CompletedScreens [true, false, true], screen 1 is chosen if it is loadable.
					// If screen 1 is not loadable, screen 2 is already done, so no screen matches
					// and the card is dropped.
					var nextScreen = planData.Entries.FirstOrDefault(x => x.Kind == GuidedLearningPlanEntryKind.Screen && !completedScreens[x.ScreenIndex.Value] && x.ScreenData.IsLoadable);
					if (nextScreen == null)
					{
						Log.Warn($"Could not get home page course card info for started plan '{startedPlanExternalId}' because there is no incomplete, loadable screen");
						return null;
					}

					// The card records the entry's title and its screen index, not the entry
					// itself.
					info.NextScreen = new GuidedLearningPlanScreenInfo(nextScreen.Title, nextScreen.ScreenIndex.Value);
					// The card holds the same CompletedScreens instance that the plan's progress
					// holds.
					info.CompletedScreens = completedScreens;
				}

				return info;
			}

			/// <summary>
			/// Runs exactly one migration step for the given version and leaves the new version
			/// number in DatabaseInfo. Because of that, calling it again with the new version
			/// continues the chain: 1→4, then 4→5 and on up to 12.
			/// </summary>
			private bool UpgradeDatabase(IConnector conn, int schemaVersion)
			{
				var success = false;
				switch (schemaVersion)
				{
					// Version 1 goes straight to 4. Entry is rebuilt by copying its rows in rowid
					// order into a new table with two unique index keys. The two template
					// reference tables are dropped and recreated empty, so their rows do not
					// survive this step.
					case 1:
						using (conn.OpenConnection())
						{
							using (conn.BeginTransaction())
							{
								conn.ExecuteNonQuery(@"
							create table Entry_Destination (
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
								unique(PlanTemplateId, EntryIndex),
								unique(PlanId, EntryIndex)
							);

							insert into Entry_Destination select PlanTemplateId, PlanId, EntryKind, EntryIndex, Depth, Title, Category, ScreenKind, ResourceId, SavedTextRange, SavedReference, VideoPageUrl, VideoUrl, CommandUrl, WebUrl from Entry order by rowid;
							drop table Entry;
							alter table Entry_Destination rename to Entry;

							drop table PlanTemplateBibleReference;
							drop table PlanTemplateStringReference;

							create table PlanTemplateBibleReference (
								PlanTemplateId integer not null references PlanTemplate(Id),
								BibleReferenceId integer not null references BibleReference(Id),
								unique (PlanTemplateId, BibleReferenceId),
								unique (BibleReferenceId, PlanTemplateId)
							);

							create table PlanTemplateStringReference (
								PlanTemplateId integer not null references PlanTemplate(Id),
								StringReferenceId integer not null references StringReference(Id),
								unique (PlanTemplateId, StringReferenceId),
								unique (StringReferenceId, PlanTemplateId)
							);

							update DatabaseInfo set Version = 4;
							");
								// The schema changes and the version bump commit together, so
								// DatabaseInfo only reports version 4 once the new tables are in
								// place.
								conn.CommitTransaction();
							}
						}

						// SQLite cannot vacuum inside a transaction, so this runs after the
						// transaction and connection scopes have closed, to reclaim space freed by
						// the dropped tables.
						conn.ExecuteNonQuery("vacuum;");
						success = true;
						break;

					case 4:
						// SQLite ignores foreign_keys changes made inside a transaction, so
						// enforcement is switched off first. Otherwise, dropping PlanTemplate
						// while other tables reference it would be checked as a delete of every
						// referenced row.
						conn.ExecuteNonQuery("pragma foreign_keys = 0;");
						using (conn.OpenConnection())
						{
							using (conn.BeginTransaction())
							{
								// One timestamp is taken and bound as @ModifiedDate, so every
								// copied template row gets the same ModifiedDate value to fill the
								// new not-null column.
								var modifiedDate = DateTimeOffset.Now.ToIso8601();
								conn.ExecuteNonQuery(@"
							create table PlanTemplate_Destination (
								Id integer primary key,
								Token text not null,
								Version text not null,
								ModifiedDate text not null,
								ResourceId text, -- not all templates are licensed
								ThumbnailId integer references Thumbnail(Id),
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

							insert into PlanTemplate_Destination
								select Id, Token, Version, @ModifiedDate, ResourceId, ThumbnailId, Title, FoldedTitle, DescriptionRichText, FoldedDescription, Kind, Level, DefaultSessionsCount, AverageSessionMinutes, DefaultSessionRecurrenceKind, DefaultSessionRecurrenceSkip, DefaultSessionRecurrenceDaysJson, SessionDivisionsJson, IsRecommended, ExtraReferences
								from PlanTemplate
								order by Id;

							drop table PlanTemplate;
							alter table PlanTemplate_Destination rename to PlanTemplate;

							update DatabaseInfo set Version = 5;
							", "ModifiedDate", modifiedDate);
								conn.CommitTransaction();
							}
						}
						conn.ExecuteNonQuery("pragma foreign_keys = 1;");
						conn.ExecuteNonQuery("vacuum;");
						success = true;
						break;

					case 5:
						// Foreign keys are disabled here for the same reason as in version 4,
						// since PlanSchedule is dropped and rebuilt.
						conn.ExecuteNonQuery("pragma foreign_keys = 0;");
						using (conn.OpenConnection())
						{
							using (conn.BeginTransaction())
							{
								// Every existing schedule is copied with LastUploadId and the
								// three Settings columns set to null. SyncState is set to
								// SyncItemState.Modified and ModifiedDate to the current time, so
								// no row is left with a null in the new not-null columns.
								conn.ExecuteNonQuery(@"
							create table PlanSchedule_Destination (
								Id integer primary key,
								SyncId text unique,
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

							insert into PlanSchedule_Destination
								select Id, SyncId, null, IsDeleted, Version, Epoch, @Modified, @ModifiedDate, null, null, null, ExtraPropertiesJson
								from PlanSchedule
								order by Id;

							drop table PlanSchedule;
							alter table PlanSchedule_Destination rename to PlanSchedule;
							create index PlanSchedule_LastUploadId on PlanSchedule(LastUploadId);

							update DatabaseInfo set Version = 6;
							", "Modified", SyncItemState.Modified, "ModifiedDate", DateTimeOffset.Now.ToIso8601());
								conn.CommitTransaction();
							}
						}
						conn.ExecuteNonQuery("pragma foreign_keys = 1;");
						conn.ExecuteNonQuery("vacuum;");
						success = true;
						break;

					// Every template-derived row is deleted: entries with a PlanTemplateId,
					// authors, references and associated resource ids. PlanTemplate and Thumbnail
					// are then dropped, and PlanTemplate is recreated with URL and location
					// columns in place of the Thumbnail link. Clearing TemplateClientInfo.Etag
					// removes the stored tag that belonged to the templates just discarded.
					case 6:
						using (conn.OpenConnection())
						{
							using (conn.BeginTransaction())
							{
								conn.ExecuteNonQuery(@"
							delete from Entry where PlanTemplateId is not null;
							delete from PlanTemplateAuthor;
							delete from PlanTemplateBibleReference;
							delete from PlanTemplateStringReference;
							delete from AssociatedResourceId;
							drop table PlanTemplate;
							drop table Thumbnail;

							create table PlanTemplate (
								Id integer primary key,
								Token text not null,
								Version text not null,
								ModifiedDate text not null,
								ResourceId text, -- not all templates are licensed
								ThumbnailImageUrl text,
								ThumbnailImageLocation text,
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

							update TemplateClientInfo set Etag = null;
							update DatabaseInfo set Version = 7;
							");
								conn.CommitTransaction();
							}
						}
						conn.ExecuteNonQuery("vacuum;");
						success = true;
						break;

					// This repeats the template wipe from version 6 to add the not-null Language
					// column, which existing rows could not fill. Thumbnail is not dropped because
					// version 6 already removed it.
					case 7:
						using (conn.OpenConnection())
						{
							using (conn.BeginTransaction())
							{
								conn.ExecuteNonQuery(@"
							delete from Entry where PlanTemplateId is not null;
							delete from PlanTemplateAuthor;
							delete from PlanTemplateBibleReference;
							delete from PlanTemplateStringReference;
							delete from AssociatedResourceId;
							drop table PlanTemplate;

							create table PlanTemplate (
								Id integer primary key,
								Token text not null,
								Version text not null,
								ModifiedDate text not null,
								ResourceId text, -- not all templates are licensed
								ThumbnailImageUrl text,
								ThumbnailImageLocation text,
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

							update TemplateClientInfo set Etag = null;
							update DatabaseInfo set Version = 8;
							");
								conn.CommitTransaction();
							}
						}
						conn.ExecuteNonQuery("vacuum;");
						success = true;
						break;

					case 8:
						// Cached thumbnail files are removed before the database step, since the
						// template rows that point at them are deleted below. TryDelete lets a
						// file that cannot be removed leave the loop running.
						foreach (var imagePath in Directory.EnumerateFiles(m_thumbnailImagesPath))
						{
							FileUtility.TryDelete(imagePath);
						}

						using (conn.OpenConnection())
						{
							using (conn.BeginTransaction())
							{
								// Here PlanTemplate rows are deleted but the table is kept, so
								// columns can be added to it with alter table. Requirement is
								// recreated with its partial indexes, and the PlanSchedule index
								// is created with "if not exists" so it is harmless where it
								// already exists.
								conn.ExecuteNonQuery(@"
							delete from Entry where PlanTemplateId is not null;
							delete from PlanTemplateAuthor;
							delete from PlanTemplateBibleReference;
							delete from PlanTemplateStringReference;
							delete from AssociatedResourceId;
							delete from PlanTemplate;

							drop table Requirement;
							create table Requirement (
								PlanTemplateId integer not null references PlanTemplate(Id),
								Kind text not null,
								Title text,
								CommandUrl text,
								Language text, -- combined with reference supersets, e.g. to require a Greek Bible
								ReferenceSupersetsJson text,
								ResourceId text,
								IsLocked bool -- a cached value, not applicable to internet
							);

							create index Requirement_PlanTemplateId on Requirement(PlanTemplateId);
							create index Requirement_CommandUrl on Requirement(CommandUrl) where CommandUrl is not null;
							create index Requirement_Language_ReferenceSupersetsJson on Requirement(Language, ReferenceSupersetsJson) where ReferenceSupersetsJson is not null;
							create index Requirement_ResourceId on Requirement(ResourceId) where ResourceId is not null;
							update TemplateClientInfo set Etag = null;

							alter table PlanTemplate add column ThumbnailImageIsBanner bool;
							alter table Entry add column IsLoadable bool;

							-- this was accidentally omitted in the upgrade from 5 to 6
							create index if not exists PlanSchedule_LastUploadId on PlanSchedule(LastUploadId);

							update DatabaseInfo set Version = 9;
							");
								conn.CommitTransaction();
							}
						}
						conn.ExecuteNonQuery("vacuum;");
						success = true;
						break;

					// Null IsLocked values are set to 1 before the copy, because the destination
					// column is not null. Rebuilding the table is needed to change the column's
					// constraint, and it drops the old indexes, so all four are recreated after
					// the rename. Unlike earlier steps, no vacuum follows.
					case 9:
						using (conn.OpenConnection())
						{
							using (conn.BeginTransaction())
							{
								conn.ExecuteNonQuery(@"
							update Requirement set IsLocked = 1 where IsLocked is null;

							create table Requirement_Destination (
								PlanTemplateId integer not null references PlanTemplate(Id),
								Kind text not null,
								Title text,
								CommandUrl text,
								Language text, -- combined with reference supersets, e.g. to require a Greek Bible
								ReferenceSupersetsJson text,
								ResourceId text,
								IsLocked bool not null default 1 -- a cached value, not applicable to internet
							);

							insert into Requirement_Destination
								select PlanTemplateId, Kind, Title, CommandUrl, Language, ReferenceSupersetsJson, ResourceId, IsLocked
								from Requirement;

							drop table Requirement;
							alter table Requirement_Destination rename to Requirement;
							create index Requirement_PlanTemplateId on Requirement(PlanTemplateId);
							create index Requirement_CommandUrl on Requirement(CommandUrl) where CommandUrl is not null;
							create index Requirement_Language_ReferenceSupersetsJson on Requirement(Language, ReferenceSupersetsJson) where ReferenceSupersetsJson is not null;
							create index Requirement_ResourceId on Requirement(ResourceId) where ResourceId is not null;

							update DatabaseInfo set Version = 10;
							");
								conn.CommitTransaction();
							}
						}
						success = true;
						break;

					case 10:
						using (conn.OpenConnection())
						{
							using (conn.BeginTransaction())
							{
								// The table gets a single row of nulls, so later code can update
								// that one row instead of inserting it.
								conn.ExecuteNonQuery(@"
							create table RequirementCheckerInfo (
								AppVersion text,
								LicenseManagerLicensesVersion text,
								ResourceManagerRevisionNumber integer
							);

							insert into RequirementCheckerInfo (AppVersion, LicenseManagerLicensesVersion, ResourceManagerRevisionNumber) values (null, null, null);
							update DatabaseInfo set Version = 11;
							");
								conn.CommitTransaction();
							}
						}
						success = true;
						break;

					case 11:
						using (conn.OpenConnection())
						{
							using (conn.BeginTransaction())
							{
								// SQLite only allows adding a not-null column when it has a
								// non-null default, so existing rows receive an empty Origin.
								conn.ExecuteNonQuery(@"
							alter table TemplateClientInfo add column Origin text not null default '';
							update DatabaseInfo set Version = 12;
							");
								conn.CommitTransaction();
							}
						}
						success = true;
						break;
				}

				// False means no case matched the given version and nothing was run.
				return success;
			}
		}
	}
}
