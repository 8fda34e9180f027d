/*
 * Builds the overview list of guided learning plans from a local SQL database, and refreshes the
 * stored plan templates from a downloaded set. GetOverviewPlanInfos first walks started plans and
 * marks each as completed or started; for a started plan it groups the screens left to do into
 * session infos. It then walks the templates that have entries, and marks a recommended template
 * as new only when no started plan used its token. UpdateTemplates works inside one transaction:
 * it sorts the existing templates by token and version, inserts and copies entries, removes stale
 * templates, stores the etag, and commits only if not canceled. The public queries open their own
 * connector, while the static helpers take the caller's connector so they share its transaction.
 */
using Torbevex.GuidedLearningApi.v1;
using Sytato.DataTypes;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Json;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;
using Lorvinix.Documents.CustomResourceMetadata.Client;
using Lorvinix.Sync.V3;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO.Compression;
using System.Linq;

namespace Sytato.DigitalLibrary.GuidedLearning
{
	/// <summary>
	/// Creates and manages guided learning plans.
	/// </summary>
	public sealed partial class GuidedLearningManager
		: IGuidedLearningManager, IDisposable
	{
		private sealed partial class GuidedLearningDatabase
			: IDisposable
		{
			/// <summary>
			/// The result lists started and completed plans first, then templates, and it is empty
			/// if the work is canceled.
			/// </summary>
			public ReadOnlyCollection<GuidedLearningOverviewPlanInfo> GetOverviewPlanInfos(bool isWorkingOnline, Culture culture, Func<string, ResourceField, ResourceInfo?> getResourceInfo, IWorkState state)
			{
				// Collects the template tokens behind started plans, so that a recommended
				// template the user has already begun is not flagged as new.
				var processedPlanTemplateTokens = new HashSet<string>();
				var items = new List<GuidedLearningOverviewPlanInfo>();

				foreach (var (externalId, lastModified) in GetStartedPlanExternalIdAndLastModifieds(state).UntilCanceled(state))
				{
					// Plans for which GetPlanData returns null for this online state and culture
					// are left out of the list.
					var planData = GetPlanData(externalId, isWorkingOnline, culture);
					if (planData == null)
						continue;

					var templateData = planData.TemplateData;
					GuidedLearningOverviewPlanInfo item;
					if (GetIsPlanCompleted(planData))
					{
						item = GuidedLearningOverviewPlanInfo.CreateCompleted(externalId, templateData.Token, lastModified, templateData.ThumbnailImage, templateData.Language, planData.Title, templateData.Authors, templateData.Description, templateData.Kind, templateData.Level, templateData.References, templateData.ThumbnailImageUrl);
					}
					else
					{
						var completedScreens = planData.Progress.CompletedScreens;

						// The query is lazy and keeps only screen entries that are not completed
						// and are loadable. It indexes CompletedScreens by ScreenIndex, and it
						// expects every screen entry to have ScreenIndex and ScreenData set.
						var screenEntries = planData.Entries.Where(x =>
							x.Kind == GuidedLearningPlanEntryKind.Screen &&
							!completedScreens[x.ScreenIndex!.Value] &&
							x.ScreenData!.IsLoadable);

						var screenInfos = GetGuidedLearningPlanSessionInfos(screenEntries, planData.SessionDates);
						item = GuidedLearningOverviewPlanInfo.CreateStarted(externalId, templateData.Token, lastModified, templateData.ThumbnailImage, templateData.Language, planData.Title, templateData.Authors, templateData.Description, templateData.Kind, templateData.Level, templateData.References, completedScreens, screenInfos, false, templateData.ThumbnailImageUrl);
					}

					items.Add(item);
					processedPlanTemplateTokens.Add(templateData.Token);
				}

				foreach (var (token, lastModified, isRecommended) in GetAvailableTemplateTokenAndLastModifiedAndIsRecommendeds(state).UntilCanceled(state))
				{
					// Example: a recommended token "x" with no started plan is new, but once a
					// plan was started from "x" it is not. A template can still appear here even
					// though a plan uses it.
					var isNew = isRecommended && !processedPlanTemplateTokens.Contains(token);

					// Version stays at its default and IsForStartedPlan is false, because this
					// lookup serves the template list and not a particular started plan.
					var getTemplateDataSettings = new GetTemplateDataSettings
					{
						IsForStartedPlan = false,
						IsWorkingOnline = isWorkingOnline,
						Culture = culture,
						Token = token,
						Version = default,
					};

					var templateData = GetTemplateData(getTemplateDataSettings);
					if (templateData == null)
						continue;

					// A template that has no resource id from getResourceInfo or from its own data
					// is listed only when its language matches the culture. For example, a German
					// template is skipped under an English culture.
					if (!getResourceInfo(token, ResourceField.ResourceId).HasValue && templateData.ResourceId == null)
					{
						if (templateData.Language.Language != culture.LanguageName.Language)
							continue;
					}

					var lockedRequirementCount = templateData.Requirements.Count(x => x.IsLocked);
					items.Add(GuidedLearningOverviewPlanInfo.CreateTemplate(token, lastModified, templateData.ThumbnailImage, templateData.Language, templateData.Title, templateData.Authors, templateData.DefaultSessionsCount, templateData.AverageSessionMinutes, null, templateData.Description, templateData.Kind, templateData.Level, templateData.References, isNew, templateData.Requirements.Count, lockedRequirementCount, templateData.ThumbnailImageUrl));
				}

				return items.EmptyIfCanceled(state);
			}

			/// <summary>
			/// Walks the entries and gives each one that has ScreenData a running screen index,
			/// which it uses to look up CompletedScreens. If the template has requirements, only
			/// the screens that meet a requirement must be completed; otherwise every screen must
			/// be. A plan with no screens counts as completed. Example: for entries [text, screenA,
			/// screenB] where only screenB is required, screenB gets index 1, so the result is
			/// CompletedScreens[1].
			/// </summary>
			private static bool GetIsPlanCompleted(GuidedLearningPlanData planData)
			{
				var hasRequirements = planData.TemplateData.Requirements.Count > 0;
				var requiredResourceIds = planData.TemplateData.Requirements.Select(x => x.ResourceId).WhereNotNull().ToSet();
				var requiredCommandUris = planData.TemplateData.Requirements.Select(x => x.CommandUri).WhereNotNull().ToSet();
				var requiredReferenceSupersets = planData.TemplateData.Requirements
					.Where(x => x.ReferenceSupersets != null)
					.SelectMany(x => x.ReferenceSupersets!)
					.ToReadOnlyCollection();
				var completedScreens = planData.Progress.CompletedScreens;
				// Starts at -1 so that the first screen entry gets index 0.
				var screenEntryIndex = -1;
				for (var i = 0; i < planData.Entries.Count; i++)
				{
					var entry = planData.Entries[i];
					if (entry.ScreenData == null)
						continue;

					// Incremented before the requirement check, so a screen that is skipped still
					// advances the index for the screens after it.
					screenEntryIndex++;

					if (hasRequirements && !IsEntryRequired(entry, requiredResourceIds, requiredCommandUris, requiredReferenceSupersets))
						continue;

					if (!completedScreens[screenEntryIndex])
						return false;
				}

				return true;
			}

			/// <summary>
			/// An entry is required if its resource id, its command URI or its reference matches
			/// any requirement. References match when DataTypeUtility.IntersectsWithConversion
			/// reports an intersection with a required superset. The caller makes sure ScreenData
			/// is not null.
			/// </summary>
			private static bool IsEntryRequired(GuidedLearningPlanEntry entry, HashSet<string> requiredResourceIds, HashSet<Uri> requiredCommandUris, ReadOnlyCollection<DataTypeReference> requiredReferenceSupersets)
			{
				if (entry.ScreenData!.ResourceId != null && requiredResourceIds.Contains(entry.ScreenData.ResourceId))
					return true;

				if (entry.ScreenData.CommandUri != null && requiredCommandUris.Contains(entry.ScreenData.CommandUri))
					return true;

				if (entry.ScreenData.Reference != null && requiredReferenceSupersets.Any(x => DataTypeUtility.IntersectsWithConversion(x, entry.ScreenData.Reference)))
					return true;

				return false;
			}

			private static ReadOnlyCollection<GuidedLearningPlanSessionInfo> GetGuidedLearningPlanSessionInfos(IEnumerable<GuidedLearningPlanEntry> screenEntries, ReadOnlyCollection<DateTime>? sessionDates)
			{
				// Without session dates, only the first remaining session is reported; with dates,
				// up to three are reported.
				int sessionCountToUseInSessionInfos = sessionDates is null ? 1 : 3;
				// GroupBy keeps the order in which sessions first appear. Example: with dates and
				// remaining screens in sessions 2, 2, 3, 4, 5, the result covers sessions 2, 3 and
				// 4. Each session index must lie within sessionDates.
				return screenEntries.GroupBy(x => x.SessionIndex!.Value).Take(sessionCountToUseInSessionInfos).Select(screensGroupedBySessionIndex =>
				{
					int sessionIndex = screensGroupedBySessionIndex.Key;
					DateTime? sessionDate = sessionDates?[sessionIndex];
					return GetGuidedLearningPlanSessionInfo(screensGroupedBySessionIndex, sessionDate);
				}).ToReadOnlyCollection();
			}

			private static GuidedLearningPlanSessionInfo GetGuidedLearningPlanSessionInfo(IEnumerable<GuidedLearningPlanEntry> screenEntries, DateTime? sessionDate)
			{
				return new GuidedLearningPlanSessionInfo(screenEntries.Select(screenEntry => new GuidedLearningPlanScreenInfo(screenEntry.Title, screenEntry.ScreenIndex!.Value)).ToReadOnlyCollection(), sessionDate);
			}

			/// <summary>
			/// A started plan needs a schedule row and may lack a progress row. Rows that are
			/// deleted or in the DownloadError state are excluded at each level.
			/// </summary>
			private ReadOnlyCollection<(string ExternalId, DateTimeOffset LastModified)> GetStartedPlanExternalIdAndLastModifieds(IWorkState state)
			{
				using (var conn = CreateConnector())
				using (conn.OpenConnection())
				using (var reader = conn.ExecuteReader(@"
					select p.ExternalId, p.ModifiedDate, ps.ModifiedDate, pp.ModifiedDate
					from Plan p
						join PlanSchedule ps
						on p.PlanScheduleId = ps.Id
						left outer join PlanProgress pp
						on p.PlanProgressId = pp.Id
					where
						not p.IsDeleted and
						p.SyncState != @DownloadError and
						not ps.IsDeleted and
						ps.SyncState != @DownloadError and
						(
							pp.Id is null or
							(
								not pp.IsDeleted and
								pp.SyncState != @DownloadError
							)
						);
					",
					"DownloadError", SyncItemState.DownloadError))
				{
					return reader
						.ReadToEnd(state, record =>
						{
							record.GetValues(out string externalId, out string planModifiedDateText, out string planScheduleModifiedDateText, out string? planProgressModifiedDateText);
							// The greatest of the up to three date texts is taken before parsing.
							// This matches the latest time only when the texts share one ISO 8601
							// format and offset. A missing progress date is dropped by
							// WhereNotNull.
							var modifiedDate = DateTimeOffsetUtility.ParseIso8601(new[] { planModifiedDateText, planScheduleModifiedDateText, planProgressModifiedDateText }.WhereNotNull().Max()!);
							return (externalId, modifiedDate);
						})
						.EmptyIfCanceled(state);
				}
			}

			private ReadOnlyCollection<(string Token, DateTimeOffset LastModified, bool IsRecommended)> GetAvailableTemplateTokenAndLastModifiedAndIsRecommendeds(IWorkState state)
			{
				// Returns early on cancel so that no connection is opened.
				if (state.Canceled)
					return ListUtility.CreateReadOnlyCollection<(string, DateTimeOffset, bool)>();

				using (var conn = CreateConnector())
				using (conn.OpenConnection())
				using (var reader = conn.ExecuteReader(@"
					select distinct pt.Token, pt.ModifiedDate, pt.IsRecommended
					from PlanTemplate pt
						join Entry e
						on pt.Id = e.PlanTemplateId;
					"))
				{
					return reader
						.ReadToEnd(state, record =>
						{
							record.GetValues(out string token, out string modifiedDateText, out bool? isRecommended);
							var lastModified = DateTimeOffsetUtility.ParseIso8601(modifiedDateText);
							// A null IsRecommended is read as false.
							return (token, lastModified, isRecommended.GetValueOrDefault());
						})
						.EmptyIfCanceled(state);
				}
			}

			/// <summary>
			/// Has no distinct, so an Id repeats once per entry and callers turn the result into a
			/// set. It runs on the caller's connection so it sees the open transaction.
			/// </summary>
			private static ReadOnlyCollection<long> GetPlanTemplateIdsWithEntries(IConnector conn)
			{
				using (var reader = conn.ExecuteReader(@"
					select pt.Id
					from PlanTemplate pt
						join Entry e
						on pt.Id = e.PlanTemplateId;
					"))
					return reader.ReadToEnd(record => record.GetInt64(0));
			}

			public string? GetTemplateClientEtag(string origin)
			{
				using (var conn = CreateConnector())
				using (conn.OpenConnection())
					return conn.ExecuteScalar<string?>(@"select Etag from TemplateClientInfo where Origin = @Origin;", "Origin", origin ?? "");
			}

			private static void SetTemplateClientEtag(IConnector conn, string? etag, string? origin)
			{
				Log.Debug("Setting template client etag to '{0}'", etag);
				// The update has no where clause, so it changes every row of TemplateClientInfo
				// and does nothing if the table is empty.
				conn.ExecuteNonQuery(@"
					update TemplateClientInfo
					set Etag = @Etag, Origin = @Origin;
					",
					"Etag", etag,
					"Origin", origin ?? "");
			}

			public GuidedLearningTemplateRequirementCheckerInfo GetRequirementCheckerInfo()
			{
				using (var conn = CreateConnector())
				using (conn.OpenConnection())
				using (var reader = conn.ExecuteReader(@"
					select AppVersion, LicenseManagerLicensesVersion, ResourceManagerRevisionNumber
					from RequirementCheckerInfo
					limit 1;",
					new object[0]))
				{
					// An empty table yields an info with all three values null.
					return !reader.Read()
						? new GuidedLearningTemplateRequirementCheckerInfo(null, null, null)
						: new GuidedLearningTemplateRequirementCheckerInfo(reader.GetValue<string>(0), reader.GetValue<string>(1), reader.GetValue<long?>(2));
				}
			}

			public void SetRequirementCheckerInfo(GuidedLearningTemplateRequirementCheckerInfo info)
			{
				Log.Debug($"Setting requirement checker info to AppVersion: '{info.AppVersion}', LicenseManagerLicensesVersion: '{info.LicenseManagerLicensesVersion}', ResourceManagerRevisionNumber: '{info.ResourceManagerRevisionNumber}'.");
				using (var conn = CreateConnector())
				using (conn.OpenConnection())
				{
					// The update has no where clause, so it writes every row, and none if
					// RequirementCheckerInfo is empty.
					conn.ExecuteNonQuery(@"
						update RequirementCheckerInfo
						set
							AppVersion = @AppVersion,
							LicenseManagerLicensesVersion = @LicenseManagerLicensesVersion,
							ResourceManagerRevisionNumber = @ResourceManagerRevisionNumber;
						",
						"AppVersion", info.AppVersion,
						"LicenseManagerLicensesVersion", info.LicenseManagerLicensesVersion,
						"ResourceManagerRevisionNumber", info.ResourceManagerRevisionNumber);
				}
			}

			/// <summary>
			/// Updates the templates with the specified data.
			/// </summary>
			public void UpdateTemplates(IEnumerable<GuidedLearningTemplateDto> templates, string etag, string origin, IWorkState state)
			{
				// ToDictionary throws on duplicate tokens. Tokens are removed from this dictionary
				// as existing rows match them, so whatever is left is added as new templates.
				var templateByToken = templates.ToDictionary(x => x.Token, x => x);

				using (Log.TimedDebug("Updating templates ({0} licensed)", templateByToken.Count))
				{
					using (var conn = CreateConnector())
					using (conn.OpenConnection())
					using (conn.BeginTransaction())
					{
						var planTemplateIdsWithEntries = HashSetUtility.AsReadOnly(GetPlanTemplateIdsWithEntries(conn).ToSet());
						var planTemplateVersionsByTokenForStartedPlans = GetTemplateVersionsByTokenForStartedPlans(conn);

						var existingPlanTemplatesToKeep = new Dictionary<long, ReadOnlyCollection<GuidedLearningTemplateEntryDto>>();
						var existingPlanTemplatesToRemove = new List<long>();
						var existingPlanTemplatesToReplace = new List<long>();
						using (var reader = conn.ExecuteReader(@"
							select Id, Token, Version
							from PlanTemplate
							"))
						{
							// Cancellation stops the sort early, and the commit at the end is then
							// skipped.
							while (!state.Canceled && reader.Read())
							{
								reader.GetValues(out long id, out string token, out string planTemplateVersion);

								// A row with the same token and version is kept. If it has no
								// entries yet, the incoming entries are queued for insertion, and
								// the token is removed so it is not added again.
								if (templateByToken.TryGetValue(token, out var updatedTemplate)
									&& updatedTemplate != null
									&& updatedTemplate.Version == planTemplateVersion)
								{
									if (!planTemplateIdsWithEntries.Contains(id))
										existingPlanTemplatesToKeep[id] = updatedTemplate.Entries.ToReadOnlyCollection();

									templateByToken.Remove(token);
								}
								else if (planTemplateVersionsByTokenForStartedPlans.TryGetValue(token, out var startedPlanTemplateVersions)
									&& startedPlanTemplateVersions != null
									&& startedPlanTemplateVersions.Contains(planTemplateVersion))
								{
									// The version is no longer offered but a started plan still
									// uses it, so only the template's entries are deleted and the
									// row stays.
									existingPlanTemplatesToRemove.Add(id);
								}
								else
								{
									// The version is neither offered nor used by a started plan,
									// so the whole template is removed.
									existingPlanTemplatesToReplace.Add(id);
								}
							}
						}

						Log.Debug("Inserting entries for {0} existing templates.", existingPlanTemplatesToKeep.Count);
						// One timestamp is shared by every modified date written in this update.
						var currentDate = DateTimeOffset.Now;
						foreach (var kvp in existingPlanTemplatesToKeep.UntilCanceled(state))
						{
							// ModifiedDate is updated only when entries were actually inserted,
							// and that moves the template's last-modified time in the overview.
							bool wasEntryInserted = TryInsertTemplateEntries(conn, kvp.Key, kvp.Value);
							if (wasEntryInserted)
							{
								conn.ExecuteNonQuery(@"
									update PlanTemplate
									set ModifiedDate = @ModifiedDate
									where Id = @Id;
									",
									"ModifiedDate", DateTimeOffsetUtility.ToIso8601(currentDate),
									"Id", kvp.Key);
							}
						}

						Log.Debug("Adding {0} new licensed templates.", templateByToken.Count);
						foreach (var template in templateByToken.Values.UntilCanceled(state))
							AddTemplate(conn, template, currentDate);

						// Finds started plans that have a template row with the same token and
						// version but no entries of their own. The reader is read to the end and
						// disposed before the copying begins.
						var startedPlanInfos = conn.ExecuteReader(@"
							select pt.Id, p.Id
							from PlanTemplate pt
							join Plan p
							on pt.Token = p.TemplateToken and
								pt.Version = p.TemplateVersion
							where
								not p.IsDeleted and
								p.SyncState != @DownloadError and
								p.Id not in
								(
									select distinct e.PlanId
									from Entry e
									where e.PlanId is not null
								);
							",
							"DownloadError", SyncItemState.DownloadError)
							.DisposeAfter(reader => reader.ReadToEnd(record => new { PlanTemplateId = record.GetInt64(0), PlanId = record.GetInt64(1) }));

						Log.Debug("Copying entries for {0} started plans.", startedPlanInfos.Count);
						foreach (var info in startedPlanInfos)
							CopyTemplateEntriesForPlan(conn, info.PlanTemplateId, info.PlanId);

						Log.Debug("Deleting entries for {0} existing, unlicensed templates.", existingPlanTemplatesToRemove.Count);
						foreach (var planTemplateId in existingPlanTemplatesToRemove.UntilCanceled(state))
							DeletePlanTemplateEntries(conn, planTemplateId);

						Log.Debug("Removing {0} existing unlicensed templates.", existingPlanTemplatesToReplace.Count);
						foreach (var planTemplateId in existingPlanTemplatesToReplace.UntilCanceled(state))
							RemoveTemplate(conn, planTemplateId);

						// The etag is written in the same transaction, so the stored etag and the
						// stored templates are committed together or not at all.
						SetTemplateClientEtag(conn, etag, origin);

						// When canceled, nothing is committed, so none of the changes above,
						// including the etag, take effect.
						if (!state.Canceled)
						{
							Log.Debug("Committing template updates.");
							conn.CommitTransaction();
						}
					}
				}
			}
		}
	}
}
