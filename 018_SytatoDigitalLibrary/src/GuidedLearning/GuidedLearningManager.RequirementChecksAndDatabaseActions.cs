/*
 * Decides which guided-learning rows should switch between locked and unlocked, and runs the SQL
 * that stores synced plans, schedules and progress. The helper's three check methods each ask an
 * IGuidedLearningTemplateRequirementChecker about the keys of a locked map and an unlocked map
 * (commands, language-reference pairs, resource ids). Each one appends the row ids of keys whose
 * state flipped to the shared lists m_rowsChangedToUnlocked and m_rowsChangedToLocked.
 * DatabaseActions holds static methods that work through an IConnector. A Plan row points to its
 * PlanSchedule and PlanProgress rows through PlanScheduleId and PlanProgressId, and Entry and
 * PlanSessionStartScreen rows hang off the plan and the schedule.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Torbevex.GuidedLearningApi.Sync.v1.Client;
using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Threading;
using Lorvinix.Sync.V3;

namespace Sytato.DigitalLibrary.GuidedLearning
{
	public sealed partial class GuidedLearningManager : IGuidedLearningManager, IDisposable
	{
		private sealed partial class RequirementsLockedHelper
		{
			/// <summary>
			/// Asks the checker twice, once for the commands of locked rows and once for those of
			/// unlocked rows, and records only transitions. A locked command that can now execute
			/// unlocks all its rows; an unlocked one that can't locks them. Commands whose state
			/// didn't change add nothing. Each result's Item1 is used as a key into the map it came
			/// from, so the checker must return only URLs it was given.
			/// </summary>
			private async Task CheckCommandRequirements(IGuidedLearningTemplateRequirementChecker checker, AsyncMethodContext context)
			{
				ReadOnlyCollection<Tuple<string, bool>> lockedCommandUrlsAndCanExecute = await checker.CanExecuteCommands(context, m_lockedCommandToRowIds.Keys).ConfigureAwait(continueOnCapturedContext: false);
				ReadOnlyCollection<Tuple<string, bool>> unlockedCommandUrlsAndCanExecute = await checker.CanExecuteCommands(context, m_unlockedCommandToRowIds.Keys).ConfigureAwait(continueOnCapturedContext: false);
				// Resumes on the thread pool after both awaits, before the loops that append to
				// the shared change lists.
				context.Switch(await context.ToThreadPool());
				foreach (Tuple<string, bool> lockedCommandUrlAndCanExecute in lockedCommandUrlsAndCanExecute)
				{
					if (lockedCommandUrlAndCanExecute.Item2)
					{
						m_rowsChangedToUnlocked.AddRange(m_lockedCommandToRowIds[lockedCommandUrlAndCanExecute.Item1]);
					}
				}
				foreach (Tuple<string, bool> unlockedCommandUrlAndCanExecute in unlockedCommandUrlsAndCanExecute)
				{
					if (!unlockedCommandUrlAndCanExecute.Item2)
					{
						m_rowsChangedToLocked.AddRange(m_unlockedCommandToRowIds[unlockedCommandUrlAndCanExecute.Item1]);
					}
				}
			}

			/// <summary>
			/// A locked pair unlocks only when every reference in its JSON list loads and has a
			/// resource for the language. An unlocked pair locks as soon as one reference fails
			/// either test. Example: Item2 holds two references and the second can't be loaded, so
			/// the delegate returns true and the pair stays or becomes locked. An empty JSON array
			/// makes Any false, so such a pair counts as covered. Keys and references are
			/// enumerated through UntilCanceled with the work state.
			/// </summary>
			private void CheckReferenceRequirements(IGuidedLearningTemplateRequirementChecker checker, IWorkState state)
			{
				Func<Tuple<string, string>, bool> isAnyReferenceSupersetUncovered = delegate(Tuple<string, string> languageAndReference)
				{
					// Item1 is the language and Item2 a JSON string array. A reference for which
					// TryLoadReference returns null counts as uncovered, and Any stops at the
					// first uncovered one.
					return AsyncEnumerableUtility.UntilCanceled(Sytato.Utility.Json.JsonUtility.FromJson<string[]>(languageAndReference.Item2).Select(Sytato.DataTypes.DataTypeUtility.TryLoadReference), state).Any((DataTypeReference referenceSuperset) => referenceSuperset == null || !GuidedLearningManager.RequirementsLockedHelper.HasResourceForLanguageAndReferenceSuperset(checker, languageAndReference.Item1, referenceSuperset, state));
				};
				foreach (Tuple<string, string> lockedLanguageAndReference in AsyncEnumerableUtility.UntilCanceled(m_lockedLanguageReferencePairToRowIds.Keys, state))
				{
					if (!isAnyReferenceSupersetUncovered(lockedLanguageAndReference))
					{
						m_rowsChangedToUnlocked.AddRange(m_lockedLanguageReferencePairToRowIds[lockedLanguageAndReference]);
					}
				}
				foreach (Tuple<string, string> unlockedLanguageAndReference in AsyncEnumerableUtility.UntilCanceled(m_unlockedLanguageReferencePairToRowIds.Keys, state))
				{
					if (isAnyReferenceSupersetUncovered(unlockedLanguageAndReference))
					{
						m_rowsChangedToLocked.AddRange(m_unlockedLanguageReferencePairToRowIds[unlockedLanguageAndReference]);
					}
				}
			}

			/// <summary>
			/// A null or empty language string becomes a null LanguageName, so the checker is asked
			/// with no language at all rather than an empty one.
			/// </summary>
			private static bool HasResourceForLanguageAndReferenceSuperset(IGuidedLearningTemplateRequirementChecker checker, string language, DataTypeReference referenceSuperset, IWorkState state)
			{
				LanguageName? languageName = (StringUtility.IsNullOrEmpty(language) ? ((LanguageName?)null) : new LanguageName?(new LanguageName(language)));
				return checker.HasResourceForLanguageAndReferenceSuperset(languageName, referenceSuperset, state);
			}

			/// <summary>
			/// The checker splits the given ids into available ones (Item1) and unavailable ones
			/// (Item2). Only Item1 of the locked query and Item2 of the unlocked query matter,
			/// since those are the ids whose state flips. Each returned id is looked up in the map
			/// it came from.
			/// </summary>
			private void CheckResourceIdRequirements(IGuidedLearningTemplateRequirementChecker checker, IWorkState state)
			{
				Tuple<ReadOnlyCollection<string>, ReadOnlyCollection<string>> lockedResourceIdsAvailableAndUnavailable = checker.GetAvailableAndUnavailableResourceIds(m_lockedResourceIdToRowIds.Keys, state);
				foreach (string availableResourceId in lockedResourceIdsAvailableAndUnavailable.Item1)
				{
					m_rowsChangedToUnlocked.AddRange(m_lockedResourceIdToRowIds[availableResourceId]);
				}
				Tuple<ReadOnlyCollection<string>, ReadOnlyCollection<string>> unlockedResourceIdsAvailableAndUnavailable = checker.GetAvailableAndUnavailableResourceIds(m_unlockedResourceIdToRowIds.Keys, state);
				foreach (string unavailableResourceId in unlockedResourceIdsAvailableAndUnavailable.Item2)
				{
					m_rowsChangedToLocked.AddRange(m_unlockedResourceIdToRowIds[unavailableResourceId]);
				}
			}
		}

		private static class DatabaseActions
		{
			/// <summary>
			/// Returns null when no Plan row has this sync id.
			/// </summary>
			public static long? GetPlanIdFromDocId(IConnector conn, string docId)
			{
				return conn.ExecuteScalar<long?>("\r\n\t\t\t\t\tselect Id\r\n\t\t\t\t\tfrom Plan\r\n\t\t\t\t\twhere SyncId = @DocId;\r\n\t\t\t\t\t", "DocId", docId);
			}

			public static void InsertPlan(IConnector conn, string externalId, string docId, long? version, int? epoch, SyncItemState syncState, string modifiedDate, string title, HeadingSyncItem syncItem)
			{
				// The insert and last_insert_rowid() run in one command, so the new plan's Id
				// comes back from the same call.
				long planId = conn.ExecuteScalar<long>("\r\n\t\t\t\t\tinsert into Plan (ExternalId, SyncId, Version, Epoch, SyncState, ModifiedDate,\r\n\t\t\t\t\t\tTitle,\r\n\t\t\t\t\t\tTemplateToken,\r\n\t\t\t\t\t\tTemplateVersion,\r\n\t\t\t\t\t\tExtraPropertiesJson)\r\n\t\t\t\t\tvalues (@ExternalId, @DocId, @Version, @Epoch, @SyncState, @ModifiedDate,\r\n\t\t\t\t\t\t@Title,\r\n\t\t\t\t\t\t@TemplateToken,\r\n\t\t\t\t\t\t@TemplateVersion,\r\n\t\t\t\t\t\t@ExtraPropertiesJson);\r\n\t\t\t\t\tselect last_insert_rowid();\r\n\t\t\t\t\t", "ExternalId", externalId, "DocId", docId, "Version", version, "Epoch", epoch, "SyncState", syncState, "ModifiedDate", modifiedDate, "Title", title, "TemplateToken", syncItem.TemplateToken, "TemplateVersion", syncItem.TemplateVersion, "ExtraPropertiesJson", syncItem.ExtraPropertiesJson);
				// Template entries are copied only when a PlanTemplate with exactly this token and
				// version exists. Otherwise the plan starts with no copied entries.
				long? planTemplateId = conn.ExecuteScalar<long?>("select Id from PlanTemplate where Token = @Token and Version = @Version", "Token", syncItem.TemplateToken, "Version", syncItem.TemplateVersion);
				if (planTemplateId.HasValue)
				{
					GuidedLearningDatabase.CopyTemplateEntriesForPlan(conn, planTemplateId.Value, planId);
				}
			}

			public static void UpdatePlanAndClearLastUploadId(IConnector conn, long planId, string externalId, long? version, int? epoch, SyncItemState syncState, string modifiedDate, string title, HeadingSyncItem syncItem)
			{
				// Overwrites every synced column, clears LastUploadId and resets IsDeleted to 0,
				// so a soft-deleted plan becomes live again. Schedule, progress and entry rows are
				// left as they are.
				conn.ExecuteNonQuery("\r\n\t\t\t\t\tupdate Plan\r\n\t\t\t\t\tset ExternalId = @ExternalId, LastUploadId = null, IsDeleted = 0, Version = @Version, Epoch = @Epoch, SyncState = @SyncState, ModifiedDate = @ModifiedDate,\r\n\t\t\t\t\t\tTitle = @Title,\r\n\t\t\t\t\t\tTemplateToken = @TemplateToken,\r\n\t\t\t\t\t\tTemplateVersion = @TemplateVersion,\r\n\t\t\t\t\t\tExtraPropertiesJson = @ExtraPropertiesJson\r\n\t\t\t\t\twhere Id = @Id;\r\n\t\t\t\t\t", "ExternalId", externalId, "Version", version, "Epoch", epoch, "SyncState", syncState, "ModifiedDate", modifiedDate, "Title", title, "TemplateToken", syncItem.TemplateToken, "TemplateVersion", syncItem.TemplateVersion, "ExtraPropertiesJson", syncItem.ExtraPropertiesJson, "Id", planId);
			}

			public static void SetPlanIsDeleted(IConnector conn, long planId, long? version, int? epoch, SyncItemState syncState, string modifiedDate)
			{
				// Soft delete: the plan row and its schedule, progress and entries stay, and only
				// IsDeleted and the sync metadata change.
				conn.ExecuteNonQuery("\r\n\t\t\t\t\tupdate Plan\r\n\t\t\t\t\tset IsDeleted = 1, SyncState = @SyncState, Version = @Version, Epoch = @Epoch, ModifiedDate = @ModifiedDate\r\n\t\t\t\t\twhere Id = @Id;\r\n\t\t\t\t\t", "Id", planId, "SyncState", syncState, "Version", version, "Epoch", epoch, "ModifiedDate", modifiedDate);
			}

			public static void DeletePlanAndAssociatedData(IConnector conn, long planId)
			{
				// Progress and schedule are removed before the Entry and Plan rows. Each helper
				// first nulls the plan's link to the child. A null id means there is no child to
				// remove.
				long? progressId = conn.ExecuteScalar<long?>("\r\n\t\t\t\t\tselect PlanProgressId\r\n\t\t\t\t\tfrom Plan\r\n\t\t\t\t\twhere Id = @PlanId;\r\n\t\t\t\t\t", "PlanId", planId);
				if (progressId.HasValue)
				{
					DeleteProgress(conn, planId, progressId.Value);
				}
				long? scheduleId = conn.ExecuteScalar<long?>("\r\n\t\t\t\t\tselect PlanScheduleId\r\n\t\t\t\t\tfrom Plan\r\n\t\t\t\t\twhere Id = @PlanId;\r\n\t\t\t\t\t", "PlanId", planId);
				if (scheduleId.HasValue)
				{
					DeleteSchedule(conn, planId, scheduleId.Value);
				}
				conn.ExecuteNonQuery("\r\n\t\t\t\t\tdelete from Entry where PlanId = @PlanId;\r\n\t\t\t\t\tdelete from Plan where Id = @PlanId;\r\n\t\t\t\t\t", "PlanId", planId);
			}

			public static long? GetScheduleId(IConnector conn, long planId)
			{
				return conn.ExecuteScalar<long?>("\r\n\t\t\t\t\tselect PlanScheduleId\r\n\t\t\t\t\tfrom Plan\r\n\t\t\t\t\twhere Id = @Id;\r\n\t\t\t\t\t", "Id", planId);
			}

			public static void InsertSchedule(IConnector conn, long planId, long? version, int? epoch, SyncItemState syncState, string modifiedDate, ScheduleSyncItem syncItem)
			{
				// When the recurrence can't be mapped, scheduleSettings is null and SettingsKind,
				// SettingsSkip and SettingsDaysJson are all stored as null.
				GuidedLearningPlanScheduleSettings scheduleSettings = GuidedLearningManager.TryMapSessionRecurrenceToScheduleSettings(syncItem.SessionRecurrence);
				string planScheduleSettingsKind = ((scheduleSettings == null) ? null : GuidedLearningManager.MapPlanScheduleSettingsKind(scheduleSettings.Kind));
				// Days are sorted before serializing, so the same set of days always produces the
				// same JSON.
				string dayJson = scheduleSettings?.Days == null ? null : Sytato.Utility.Json.JsonUtility.ToJson(scheduleSettings.Days.Order());
				long scheduleId = conn.ExecuteScalar<long>("\r\n\t\t\t\t\tinsert into PlanSchedule (Version, Epoch, SyncState, ModifiedDate,\r\n\t\t\t\t\t\tSettingsKind,\r\n\t\t\t\t\t\tSettingsSkip,\r\n\t\t\t\t\t\tSettingsDaysJson,\r\n\t\t\t\t\t\tExtraPropertiesJson)\r\n\t\t\t\t\tvalues (@Version, @Epoch, @SyncState, @ModifiedDate,\r\n\t\t\t\t\t\t@SettingsKind,\r\n\t\t\t\t\t\t@SettingsSkip,\r\n\t\t\t\t\t\t@SettingsDaysJson,\r\n\t\t\t\t\t\t@ExtraPropertiesJson);\r\n\t\t\t\t\tselect last_insert_rowid();\r\n\t\t\t\t\t", "Version", version, "Epoch", epoch, "SyncState", syncState, "ModifiedDate", modifiedDate, "SettingsKind", planScheduleSettingsKind, "SettingsSkip", scheduleSettings?.Skip, "SettingsDaysJson", dayJson, "ExtraPropertiesJson", syncItem.ExtraPropertiesJson);
				// Links the plan to the new schedule, then adds one PlanSessionStartScreen row per
				// session under the new schedule id.
				conn.ExecuteNonQuery("\r\n\t\t\t\t\tupdate Plan\r\n\t\t\t\t\t\tset PlanScheduleId = @PlanScheduleId\r\n\t\t\t\t\t\twhere Id = @PlanId;\r\n\t\t\t\t\t", "PlanScheduleId", scheduleId, "PlanId", planId);
				foreach (Session session in syncItem.Sessions)
				{
					GuidedLearningDatabase.InsertPlanSessionStartScreen(conn, scheduleId, GuidedLearningManager.MapPlanSession(session));
				}
			}

			public static void UpdateScheduleAndClearLastUploadId(IConnector conn, long scheduleId, long? version, int? epoch, SyncItemState syncState, string modifiedDate, ScheduleSyncItem syncItem)
			{
				// Uses the same settings mapping as InsertSchedule. Sessions are not rewritten
				// here, so existing PlanSessionStartScreen rows stay unchanged.
				GuidedLearningPlanScheduleSettings scheduleSettings = GuidedLearningManager.TryMapSessionRecurrenceToScheduleSettings(syncItem.SessionRecurrence);
				string planScheduleSettingsKind = ((scheduleSettings == null) ? null : GuidedLearningManager.MapPlanScheduleSettingsKind(scheduleSettings.Kind));
				string dayJson = scheduleSettings?.Days == null ? null : Sytato.Utility.Json.JsonUtility.ToJson(scheduleSettings.Days.Order());
				conn.ExecuteNonQuery("\r\n\t\t\t\t\tupdate PlanSchedule\r\n\t\t\t\t\tset LastUploadId = null, Version = @Version, Epoch = @Epoch, SyncState = @SyncState, ModifiedDate = @ModifiedDate,\r\n\t\t\t\t\t\tSettingsKind = @SettingsKind,\r\n\t\t\t\t\t\tSettingsSkip = @SettingsSkip,\r\n\t\t\t\t\t\tSettingsDaysJson = @SettingsDaysJson,\r\n\t\t\t\t\t\tExtraPropertiesJson = @ExtraPropertiesJson\r\n\t\t\t\t\twhere Id = @Id;\r\n\t\t\t\t\t", "Id", scheduleId, "Version", version, "Epoch", epoch, "SyncState", syncState, "ModifiedDate", modifiedDate, "SettingsKind", planScheduleSettingsKind, "SettingsSkip", scheduleSettings?.Skip, "SettingsDaysJson", dayJson, "ExtraPropertiesJson", syncItem.ExtraPropertiesJson);
			}

			public static void DeleteSchedule(IConnector conn, long planRowId, long scheduleRowId)
			{
				// Clears the plan's reference first, then removes the schedule's session start
				// screens, and finally the schedule row.
				conn.ExecuteNonQuery("\r\n\t\t\t\t\tupdate Plan set PlanScheduleId = null where Id = @PlanId;\r\n\t\t\t\t\tdelete from PlanSessionStartScreen where PlanScheduleId = @ScheduleId;\r\n\t\t\t\t\tdelete from PlanSchedule where Id = @ScheduleId;\r\n\t\t\t\t\t", "PlanId", planRowId, "ScheduleId", scheduleRowId);
			}

			public static long? GetProgressId(IConnector conn, long planId)
			{
				return conn.ExecuteScalar<long?>("\r\n\t\t\t\t\tselect PlanProgressId\r\n\t\t\t\t\tfrom Plan\r\n\t\t\t\t\twhere Id = @Id;\r\n\t\t\t\t\t", "Id", planId);
			}

			public static void InsertProgress(IConnector conn, long planId, long? version, int? epoch, SyncItemState syncState, string modifiedDate, ProgressSyncItem syncItem)
			{
				// One batch inserts the progress row and points the plan at it.
				// last_insert_rowid() is evaluated right after the insert, so it yields the new
				// PlanProgress Id. Completed screen indexes are stored as a single string built by
				// GetCompletedScreenIndexesString.
				conn.ExecuteNonQuery("\r\n\t\t\t\t\tinsert into PlanProgress (Version, Epoch, SyncState, ModifiedDate,\r\n\t\t\t\t\t\tCurrentScreenIndex,\r\n\t\t\t\t\t\tCompletedScreenIndexes,\r\n\t\t\t\t\t\tElapsedSeconds,\r\n\t\t\t\t\t\tExtraPropertiesJson)\r\n\t\t\t\t\tvalues (@Version, @Epoch, @SyncState, @ModifiedDate,\r\n\t\t\t\t\t\t@CurrentScreenIndex,\r\n\t\t\t\t\t\t@CompletedScreenIndexes,\r\n\t\t\t\t\t\t@ElapsedSeconds,\r\n\t\t\t\t\t\t@ExtraPropertiesJson);\r\n\t\t\t\t\tupdate Plan\r\n\t\t\t\t\t\tset PlanProgressId = (select last_insert_rowid())\r\n\t\t\t\t\t\twhere Id = @PlanId;\r\n\t\t\t\t\t", "PlanId", planId, "Version", version, "Epoch", epoch, "SyncState", syncState, "ModifiedDate", modifiedDate, "CurrentScreenIndex", syncItem.CurrentScreenIndex, "CompletedScreenIndexes", GuidedLearningManager.GetCompletedScreenIndexesString(syncItem.CompletedScreenIndexes), "ElapsedSeconds", syncItem.ElapsedSeconds, "ExtraPropertiesJson", syncItem.ExtraPropertiesJson);
			}

			public static void UpdateProgressAndClearLastUploadId(IConnector conn, long progressId, long? version, int? epoch, SyncItemState syncState, string modifiedDate, ProgressSyncItem syncItem)
			{
				// Rewrites every synced progress column and clears LastUploadId. The plan's
				// PlanProgressId link is not changed.
				conn.ExecuteNonQuery("\r\n\t\t\t\t\tupdate PlanProgress\r\n\t\t\t\t\tset LastUploadId = null, Version = @Version, Epoch = @Epoch, SyncState = @SyncState, ModifiedDate = @ModifiedDate,\r\n\t\t\t\t\t\tCurrentScreenIndex = @CurrentScreenIndex,\r\n\t\t\t\t\t\tCompletedScreenIndexes = @CompletedScreenIndexes,\r\n\t\t\t\t\t\tElapsedSeconds = @ElapsedSeconds,\r\n\t\t\t\t\t\tExtraPropertiesJson = @ExtraPropertiesJson\r\n\t\t\t\t\twhere Id = @Id;\r\n\t\t\t\t\t", "Id", progressId, "Version", version, "Epoch", epoch, "SyncState", syncState, "ModifiedDate", modifiedDate, "CurrentScreenIndex", syncItem.CurrentScreenIndex, "CompletedScreenIndexes", GuidedLearningManager.GetCompletedScreenIndexesString(syncItem.CompletedScreenIndexes), "ElapsedSeconds", syncItem.ElapsedSeconds, "ExtraPropertiesJson", syncItem.ExtraPropertiesJson);
			}

			public static void DeleteProgress(IConnector conn, long planRowId, long progressRowId)
			{
				// The plan's PlanProgressId is nulled before the progress row is deleted, so the
				// plan doesn't keep pointing at the removed row.
				conn.ExecuteNonQuery("\r\n\t\t\t\t\tupdate Plan set PlanProgressId = null where Id = @PlanId;\r\n\t\t\t\t\tdelete from PlanProgress where Id = @ProgressId;\r\n\t\t\t\t\t", "PlanId", planRowId, "ProgressId", progressRowId);
			}

			public static void GetValueInClauseAndParameters<T1, T2>(IEnumerable<T1> values, string parameterName, Func<T1, T2> fnGetParameterValue, out string valueInClause, out object[] valueInClauseParameters)
			{
				// Materialized once so that both index-based passes below see the same items in
				// the same order.
				ReadOnlyCollection<T1> valuesCollection = values.ToReadOnlyCollection();
				// The doubled braces survive this formatting and leave a {0} placeholder for the
				// index.
				string parameterNameFormat = StringUtility.FormatInvariant("@{0}{{0}}", parameterName);
				valueInClause = StringUtility.Join(valuesCollection.Select((T1 value, int index) => StringUtility.FormatInvariant(parameterNameFormat, index)), ",");
				valueInClauseParameters = valuesCollection.SelectMany((T1 value, int index) => EnumerableUtility.Enumerate((object)StringUtility.FormatInvariant(parameterNameFormat, index), (object)fnGetParameterValue(value)).AsEnumerable()).ToArray();
			}
		}

		private sealed partial class GuidedLearningDatabase : IDisposable
		{
			/// <summary>
			/// Year, month and day, with the hyphens quoted as literal characters.
			/// </summary>
			private const string c_dateFormat = "yyyy'-'MM'-'dd";

			private readonly string m_thumbnailImagesPath;

			private readonly string m_schema;

			private readonly int m_schemaVersion;

			private IConnectorProvider m_connectorProvider;
		}
	}
}
