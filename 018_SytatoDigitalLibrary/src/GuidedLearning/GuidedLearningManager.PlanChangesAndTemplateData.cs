/*
 * Stores and reads guided learning plans in a SQLite database: it saves a plan's progress, caches
 * which screens can be loaded, creates a plan from a template, soft-deletes a plan and assembles
 * template data. Each public write method opens its own connector, connection and transaction, and
 * commits only as its last step, so an early return leaves nothing committed. The static helpers
 * take an already open connector so their statements run inside the caller's transaction. Writes
 * stamp rows with SyncItemState.Modified and the current time as ISO 8601, and updates also clear
 * LastUploadId. GetTemplateData reads one template row and then calls further per-template
 * lookups.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Torbevex.GuidedLearningApi.v1;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Invariant;
using Sytato.Utility.Json;
using Lorvinix.Sync.V3;

namespace Sytato.DigitalLibrary.GuidedLearning
{
	public sealed partial class GuidedLearningManager : IGuidedLearningManager, IDisposable
	{
		private sealed partial class GuidedLearningDatabase : IDisposable
		{
			/// <summary>
			/// Stores the current screen, the completed screens and the elapsed time for the plan
			/// with this external id. It updates the plan's existing PlanProgress row if there is
			/// one, or otherwise inserts a new row and points the plan at it.
			/// </summary>
			public void SavePlanProgress(string externalId, GuidedLearningPlanProgress progress)
			{
				using (var conn = CreateConnector())
				{
					using (conn.OpenConnection())
					{
						using (conn.BeginTransaction())
						{
							// CompletedScreens holds one flag per screen, and the indexed Select
							// turns each flag into its index or null. For example, [true, false,
							// true] becomes 0, null, 2, and WhereNotNull then leaves 0 and 2.
							var completedScreenIndexes = progress.CompletedScreens
								.Select((isComplete, screenIndex) => isComplete ? screenIndex : (int?) null)
								.WhereNotNull();
							var completedScreenIndexesString = GetCompletedScreenIndexesString(completedScreenIndexes);
							// A null result, meaning there is no linked progress row yet, sends
							// the call to the insert branch below.
							var existingProgressId = GetPlanValue<long?>(conn, externalId, "PlanProgressId");
							if (existingProgressId != null)
							{
								// Clearing LastUploadId and setting the Modified state marks the
								// row as changed, so a later sync sees it again.
								conn.ExecuteNonQuery(@"
									update PlanProgress
									set
										LastUploadId = null,
										SyncState = @Modified,
										ModifiedDate = @ModifiedDate,
										CurrentScreenIndex = @CurrentScreenIndex,
										CompletedScreenIndexes = @CompletedScreenIndexes,
										ElapsedSeconds = @ElapsedSeconds
									where Id = @PlanProgressId;
									",
									"PlanProgressId", existingProgressId,
									"Modified", SyncItemState.Modified,
									"ModifiedDate", DateTimeOffset.Now.ToIso8601(),
									"CurrentScreenIndex", progress.CurrentScreenIndex,
									"CompletedScreenIndexes", completedScreenIndexesString,
									"ElapsedSeconds", progress.ElapsedSeconds);
							}
							else
							{
								// The nested last_insert_rowid() reads the id of the PlanProgress
								// row inserted just before on the same connection, which links the
								// plan to it. If no Plan row has this ExternalId, the progress row
								// is still inserted but nothing points at it.
								conn.ExecuteNonQuery(@"
									insert into PlanProgress (SyncState, ModifiedDate, CurrentScreenIndex, CompletedScreenIndexes, ElapsedSeconds)
									values (@Modified, @ModifiedDate, @CurrentScreenIndex, @CompletedScreenIndexes, @ElapsedSeconds);
									update Plan
									set PlanProgressId = (select last_insert_rowid())
									where ExternalId = @ExternalId;
									",
									"ExternalId", externalId,
									"Modified", SyncItemState.Modified,
									"ModifiedDate", DateTimeOffset.Now.ToIso8601(),
									"CurrentScreenIndex", progress.CurrentScreenIndex,
									"CompletedScreenIndexes", completedScreenIndexesString,
									"ElapsedSeconds", progress.ElapsedSeconds);
							}
							// The insert and the link are committed together, so no progress row
							// is left unlinked partway through.
							conn.CommitTransaction();
						}
					}
				}
			}

			/// <summary>
			/// Sets Entry.IsLoadable for the given screens of a plan. It returns without a commit,
			/// and so writes nothing, when no plan has this external id.
			/// </summary>
			public void CacheScreenIsLoadable(string externalId, ReadOnlyCollection<int> loadableScreenIndexes, ReadOnlyCollection<int> unloadableScreenIndexes)
			{
				using (var conn = CreateConnector())
				{
					using (conn.OpenConnection())
					{
						using (conn.BeginTransaction())
						{
							var planId = GetPlanValue<long?>(conn, externalId, "Id");
							if (planId == null)
								return;

							// map screen index to entry index (different because of supporting elements)
							var screenIndexToEntryIndex = GetScreenIndexToEntryIndex(conn, planId.Value);
							// The loadable list is written first. If an index appears in both
							// lists, the unloadable write runs second and its false value is the
							// one that stays.
							CacheScreenIsLoadable(conn, planId.Value, screenIndexToEntryIndex, loadableScreenIndexes, isLoadable: true);
							CacheScreenIsLoadable(conn, planId.Value, screenIndexToEntryIndex, unloadableScreenIndexes, isLoadable: false);
							conn.CommitTransaction();
						}
					}
				}
			}

			/// <summary>
			/// Numbers the plan's screen entries from 0 in EntryIndex order. For example, if the
			/// entries are 0 (not a screen), 1 (screen) and 2 (screen), the result is {0→1, 1→2}.
			/// </summary>
			private ReadOnlyDictionary<int, int> GetScreenIndexToEntryIndex(IConnector conn, long planId)
			{
				var screenIndexToEntryIndex = new Dictionary<int, int>();
				var index = 0;
				using (var reader = conn.ExecuteReader(@"
					select EntryIndex
					from Entry
					where
						PlanId = @PlanId and
						EntryKind = 'screen'
					order by EntryIndex;
					", "PlanId", planId))
				{
					while (reader.Read())
					{
						// The running counter is the screen index, and the value is the entry's
						// actual position among all entries.
						screenIndexToEntryIndex[index] = reader.GetInt32(0);
						++index;
					}
				}
				return screenIndexToEntryIndex.AsReadOnly();
			}

			private void CacheScreenIsLoadable(IConnector conn, long planId, ReadOnlyDictionary<int, int> screenIndexToEntryIndex, ReadOnlyCollection<int> screenIndexes, bool isLoadable)
			{
				// An empty list is skipped, which also keeps the SQL below from being built with
				// an empty "in ()".
				if (screenIndexes.Count == 0)
					return;
				// The dictionary indexer throws KeyNotFoundException for a screen index at or past
				// the plan's number of screens.
				var entryIndexes = screenIndexes.Select(screenIndex => screenIndexToEntryIndex[screenIndex]).ToReadOnlyCollection();
				CacheScreenIsLoadable(conn, planId, entryIndexes, isLoadable);
			}

			private void CacheScreenIsLoadable(IConnector conn, long planId, IEnumerable<int> screenEntryIndexes, bool isLoadable)
			{
				// The indexes go into the SQL as text rather than as parameters. For [3, 5] the
				// clause becomes "EntryIndex in (3,5)". Invariant formatting keeps each value as
				// plain digits.
				var entryIndexesString = screenEntryIndexes.Select(x => x.ToInvariantString()).Join(",");
				conn.ExecuteNonQuery(StringUtility.FormatInvariant(@"
					update Entry
					set IsLoadable = @IsLoadable
					where
						PlanId = @PlanId and
						EntryIndex in ({0})
					", entryIndexesString),
					"IsLoadable", isLoadable,
					"PlanId", planId);
			}

			/// <summary>
			/// Builds a plan inside one transaction, in this order: resolve the template, read its
			/// version and title, insert the schedule and one start-screen row per session, insert
			/// the plan, then copy the template's entries into it.
			/// </summary>
			public void CreatePlan(string externalId, string templateToken, string title, GuidedLearningPlanScheduleSettings scheduleSettings, ReadOnlyCollection<GuidedLearningPlanSessionData> sessions)
			{
				using (var conn = CreateConnector())
				{
					using (conn.OpenConnection())
					{
						using (conn.BeginTransaction())
						{
							// If no template is available for the token, the error is logged and
							// the method returns before anything is committed.
							var templateId = GetAvailablePlanTemplateId(conn, templateToken);
							if (templateId == null)
							{
								Log.Error("Can't create plan. Missing template '{0}'.", templateToken);
								return;
							}
							string templateVersion;
							var editedTitle = title;
							using (var reader = conn.ExecuteReader(@"
								select Version, Title
								from PlanTemplate
								where Id = @PlanTemplateId
								limit 1;
								", "PlanTemplateId", templateId.Value))
							{
								// The id was just read from PlanTemplate in the same transaction,
								// so the row is required to exist.
								Verify.IsTrue(reader.Read());
								string planTemplateTitle;
								reader.GetValues(out templateVersion, out planTemplateTitle);
								// A null title falls back to the template's own title.
								if (editedTitle == null)
									editedTitle = planTemplateTitle;
							}

							// The schedule is inserted before the plan because the plan row stores
							// the schedule's id.
							var planScheduleId = InsertPlanSchedule(conn, scheduleSettings);
							foreach (var session in sessions)
								InsertPlanSessionStartScreen(conn, planScheduleId, session);

							// The plan records the template version it was made from, and
							// GetPlanTemplateId later looks the template up again by token and
							// version.
							var planId = InsertPlan(conn, externalId, planScheduleId, templateToken, templateVersion, editedTitle);
							CopyTemplateEntriesForPlan(conn, templateId.Value, planId);
							conn.CommitTransaction();
						}
					}
				}
			}

			/// <summary>
			/// Deletes a plan softly: the row is kept with IsDeleted = 1 and marked modified so the
			/// change can sync. If no row matches the external id, nothing changes, but the
			/// transaction still commits.
			/// </summary>
			public void DeletePlan(string externalId)
			{
				using (var conn = CreateConnector())
				{
					using (conn.OpenConnection())
					{
						using (conn.BeginTransaction())
						{
							conn.ExecuteNonQuery(@"
								update Plan
								set
									LastUploadId = null,
									IsDeleted = 1,
									SyncState = @Modified,
									ModifiedDate = @ModifiedDate
								where ExternalId = @ExternalId;
								",
								"ExternalId", externalId,
								"Modified", SyncItemState.Modified,
								"ModifiedDate", DateTimeOffset.Now.ToIso8601());
							conn.CommitTransaction();
						}
					}
				}
			}

			/// <summary>
			/// Inserts a schedule row and returns its new rowid. When Days is present, it is sorted
			/// before it is turned into JSON, so the same set of days always gives the same text.
			/// For example, {Friday, Monday} is stored in the order Monday, Friday.
			/// </summary>
			private static long InsertPlanSchedule(IConnector conn, GuidedLearningPlanScheduleSettings scheduleSettings)
			{
				var settingsKind = MapPlanScheduleSettingsKind(scheduleSettings.Kind);
				var settingsDaysJson = scheduleSettings.Days == null ? null : JsonUtility.ToJson(scheduleSettings.Days.Order());
				return conn.ExecuteScalar<long>(@"
					insert into PlanSchedule (SyncState, ModifiedDate, SettingsKind, SettingsSkip, SettingsDaysJson)
					values (@Modified, @ModifiedDate, @SettingsKind, @SettingsSkip, @SettingsDaysJson);
					select last_insert_rowid();
					",
					"Modified", SyncItemState.Modified,
					"ModifiedDate", DateTimeOffset.Now.ToIso8601(),
					"SettingsKind", settingsKind,
					"SettingsSkip", scheduleSettings.Skip,
					"SettingsDaysJson", settingsDaysJson);
			}

			/// <summary>
			/// Writes one row that ties a session's start screen index and date to the schedule.
			/// </summary>
			public static void InsertPlanSessionStartScreen(IConnector conn, long planScheduleId, GuidedLearningPlanSessionData session)
			{
				conn.ExecuteNonQuery(@"
					insert into PlanSessionStartScreen (PlanScheduleId, ScreenIndex, Date)
					values (@PlanScheduleId, @ScreenIndex, @Date);
					",
					"PlanScheduleId", planScheduleId,
					"ScreenIndex", session.SessionStartScreenIndex,
					"Date", SerializeDate(session.Date));
			}

			/// <summary>
			/// Opens its own connection so that GetTemplateData can call it outside any
			/// transaction.
			/// </summary>
			private long? GetAvailablePlanTemplateId(string templateToken)
			{
				using (var conn = CreateConnector())
				{
					using (conn.OpenConnection())
					{
						return GetAvailablePlanTemplateId(conn, templateToken);
					}
				}
			}

			/// <summary>
			/// The inner join with Entry means a template counts as available only if at least one
			/// Entry row belongs to it. A token whose template has no entries selects no row.
			/// </summary>
			private static long? GetAvailablePlanTemplateId(IConnector conn, string templateToken)
			{
				return conn.ExecuteScalar<long?>(@"
					select pt.Id
					from PlanTemplate pt join Entry e on pt.Id = e.PlanTemplateId
					where pt.Token = @Token;
					", "Token", templateToken);
			}

			private long? GetPlanTemplateId(string templateToken, string templateVersion)
			{
				using (var conn = CreateConnector())
				{
					using (conn.OpenConnection())
					{
						return GetPlanTemplateId(conn, templateToken, templateVersion);
					}
				}
			}

			/// <summary>
			/// Matches both the token and the version, which lets a started plan find the exact
			/// template version it was created from.
			/// </summary>
			private static long? GetPlanTemplateId(IConnector conn, string templateToken, string templateVersion)
			{
				return conn.ExecuteScalar<long?>(@"
					select Id
					from PlanTemplate
					where Token = @Token and Version = @Version;
					", "Token", templateToken, "Version", templateVersion);
			}

			/// <summary>
			/// Inserts the plan row in the Modified sync state and returns the new rowid.
			/// </summary>
			private static long InsertPlan(IConnector conn, string externalId, long? planScheduleId, string templateToken, string templateVersion, string title)
			{
				return conn.ExecuteScalar<long>(@"
					insert into Plan (ExternalId, SyncState, ModifiedDate, PlanScheduleId, TemplateToken, TemplateVersion, Title)
					values (@ExternalId, @Modified, @ModifiedDate, @PlanScheduleId, @TemplateToken, @TemplateVersion, @Title);
					select last_insert_rowid();
					",
					"ExternalId", externalId,
					"Modified", SyncItemState.Modified,
					"ModifiedDate", DateTimeOffset.Now.ToIso8601(),
					"PlanScheduleId", planScheduleId,
					"TemplateToken", templateToken,
					"TemplateVersion", templateVersion,
					"Title", title);
			}

			/// <summary>
			/// Deleting the plan's existing entries first means a repeated call replaces them
			/// instead of adding duplicates. The copies carry the new PlanId and keep the
			/// template's EntryIndex order. PlanTemplateId and IsLoadable are not copied.
			/// </summary>
			public static void CopyTemplateEntriesForPlan(IConnector conn, long planTemplateId, long planId)
			{
				conn.ExecuteNonQuery(@"
					delete
					from Entry
					where PlanId = @PlanId;

					insert into Entry (PlanId, EntryKind, EntryIndex, Depth, Title, Category, ScreenKind, ResourceId, SavedTextRange, SavedReference, VideoPageUrl, VideoUrl, CommandUrl, WebUrl)
					select @PlanId, EntryKind, EntryIndex, Depth, Title, Category, ScreenKind, ResourceId, SavedTextRange, SavedReference, VideoPageUrl, VideoUrl, CommandUrl, WebUrl
					from Entry
					where PlanTemplateId = @PlanTemplateId
					order by EntryIndex;
					",
					"PlanTemplateId", planTemplateId,
					"PlanId", planId);
			}

			/// <summary>
			/// Finds a BibleReference row by data type name and saved bytes, or inserts one and
			/// returns its id. Equal references therefore share a single row. A new row also stores
			/// the start and past-end sort keys computed from the reference.
			/// </summary>
			private static long GetOrAddBibleReferenceId(IConnector conn, DataTypeReference bibleReference)
			{
				var referenceType = bibleReference.DataType.Name;
				var savedBytes = bibleReference.SaveToBytes();
				var id = conn.ExecuteScalar<long?>(@"
					select Id
					from BibleReference
					where DataTypeName = @DataTypeName and SavedBytes = @SavedBytes;
					", "DataTypeName", referenceType, "SavedBytes", savedBytes);
				if (id == null)
				{
					id = conn.ExecuteScalar<long>(@"
						insert into BibleReference (DataTypeName, SavedBytes, StartSortKey, PastEndSortKey)
						values (@DataTypeName, @SavedBytes, @StartSortKey, @PastEndSortKey);
						select last_insert_rowid();
						", "DataTypeName", referenceType, "SavedBytes", savedBytes, "StartSortKey", bibleReference.GetStartSortKey(), "PastEndSortKey", bibleReference.GetPastEndSortKey());
				}
				return id.Value;
			}

			/// <summary>
			/// Adds one link row between a template and a stored Bible reference.
			/// </summary>
			private static void InsertPlanTemplateBibleReference(IConnector conn, long planTemplateId, long bibleReferenceId)
			{
				conn.ExecuteNonQuery(@"
					insert into PlanTemplateBibleReference (PlanTemplateId, BibleReferenceId)
					values (@PlanTemplateId, @BibleReferenceId)
					",
					"PlanTemplateId", planTemplateId,
					"BibleReferenceId", bibleReferenceId);
			}

			/// <summary>
			/// Works like GetOrAddBibleReferenceId, but matches on the reference's saved string
			/// form only.
			/// </summary>
			private static long GetOrAddStringReferenceId(IConnector conn, DataTypeReference stringReference)
			{
				var value = stringReference.SaveToString();
				var stringReferenceId = conn.ExecuteScalar<long?>(@"
					select Id
					from StringReference
					where Value = @Value;
					", "Value", value);
				if (stringReferenceId == null)
				{
					stringReferenceId = conn.ExecuteScalar<long>(@"
						insert into StringReference (Value)
						values (@Value);
						select last_insert_rowid();
						", "Value", value);
				}
				return stringReferenceId.Value;
			}

			/// <summary>
			/// Adds one link row between a template and a stored string reference.
			/// </summary>
			private static void InsertPlanTemplateStringReference(IConnector conn, long planTemplateId, object stringReferenceId)
			{
				conn.ExecuteNonQuery(@"
					insert into PlanTemplateStringReference (PlanTemplateId, StringReferenceId)
					values (@PlanTemplateId, @StringReferenceId)
					",
					"PlanTemplateId", planTemplateId,
					"StringReferenceId", stringReferenceId);
			}

			/// <summary>
			/// A null argument throws, while XML that cannot be read returns null instead of
			/// throwing.
			/// </summary>
			private static ReadOnlyCollection<RichTextElement> TryLoadRichText(string richTextString)
			{
				if (richTextString == null)
					throw new ArgumentNullException(nameof(richTextString));
				try
				{
					return RichTextSerializer.Default.ReadRichTextFromXml(richTextString);
				}
				catch (InvalidOperationException) // bad xml
				{
					return null;
				}
				catch (FormatException) // unknown qualified name
				{
					return null;
				}
			}

			/// <summary>
			/// Returns null when the template cannot be found or its default schedule data is
			/// incomplete or unknown. A started plan looks the template up by its exact version.
			/// Otherwise the available template for the token is used, and the schedule defaults,
			/// entries, session divisions and suggested resources are filled in as well.
			/// </summary>
			public GuidedLearningTemplateData GetTemplateData(GetTemplateDataSettings settings)
			{
				long? templateId;
				if (settings.IsForStartedPlan)
				{
					// A started plan must supply the version it was created from.
					Verify.IsNotNull(settings.Version);
					templateId = GetPlanTemplateId(settings.Token, settings.Version);
				}
				else
				{
					templateId = GetAvailablePlanTemplateId(settings.Token);
				}
				if (templateId == null)
					return null;

				string templateVersion;
				string resourceId, thumbnailImageLocation, thumbnailImageUrl;
				GuidedLearningThumbnailImageData thumbnailImage;
				LanguageName language;
				string title;
				ReadOnlyCollection<RichTextElement> description;
				GuidedLearningTemplateKind? kind;
				GuidedLearningTemplateLevel? level;
				int sessionsCount;
				int? averageSessionMinutes;
				GuidedLearningPlanScheduleSettings planScheduleSettings = null;
				ReadOnlyCollection<GuidedLearningTemplateEntry> entries = null;
				ReadOnlyCollection<GuidedLearningTemplateSessionDivisionData> sessionDivisions = null;
				using (var conn = CreateConnector())
				{
					using (conn.OpenConnection())
					{
						using (var reader = conn.ExecuteReader(@"
							select
								Version, ResourceId, ThumbnailImageLocation, ThumbnailImageIsBanner, ThumbnailImageUrl, Language, Title, DescriptionRichText,
								Kind, Level,
								DefaultSessionsCount, AverageSessionMinutes,
								DefaultSessionRecurrenceKind, DefaultSessionRecurrenceSkip, DefaultSessionRecurrenceDaysJson,
								SessionDivisionsJson
							from PlanTemplate
							where Id = @PlanTemplateId;
							", "PlanTemplateId", templateId.Value))
						{
							Verify.IsTrue(reader.Read());
							templateVersion = reader.GetString(0);
							resourceId = reader.GetValue<string>(1);
							thumbnailImageLocation = reader.GetValue<string>(2);
							// The stored location is relative to m_thumbnailImagesPath, and no
							// thumbnail object is built when it is null.
							var thumbnailImagePath = thumbnailImageLocation == null ? null : Path.Combine(m_thumbnailImagesPath, thumbnailImageLocation);
							// A null banner flag is read as false.
							var thumbnailImageIsBanner = reader.GetValue<bool?>(3) ?? false;
							thumbnailImageUrl = reader.GetValue<string>(4);
							thumbnailImage = thumbnailImagePath == null ? null : new GuidedLearningThumbnailImageData(thumbnailImagePath, thumbnailImageIsBanner);
							language = new LanguageName(reader.GetString(5));
							title = reader.GetString(6);
							var planTemplateDescriptionRichText = reader.GetValue<string>(7);
							// Unlike TryLoadRichText, this parses the XML directly, so a parse
							// exception is not caught here.
							description = planTemplateDescriptionRichText == null ? null : RichTextSerializer.Default.ReadRichTextFromXml(planTemplateDescriptionRichText);
							var planTemplateKind = reader.GetValue<string>(8);
							kind = planTemplateKind == null ? (GuidedLearningTemplateKind?) null : new GuidedLearningTemplateKind(planTemplateKind);
							var planTemplateLevel = reader.GetValue<string>(9);
							level = planTemplateLevel == null ? (GuidedLearningTemplateLevel?) null : new GuidedLearningTemplateLevel(planTemplateLevel);
							sessionsCount = reader.GetInt32(10);
							averageSessionMinutes = reader.GetValue<int?>(11);

							// The default schedule and the session divisions are read only when
							// the plan has not been started yet.
							if (!settings.IsForStartedPlan) // plan-settings-only
							{
								var recurrenceKind = reader.GetValue<string>(12);
								if (recurrenceKind == null)
								{
									// With no recurrence kind, the default schedule is own pace.
									planScheduleSettings = GuidedLearningPlanScheduleSettings.CreateOwnPace();
								}
								else
								{
									var skip = reader.GetValue<int?>(13);
									if (skip == null)
									{
										Log.Error("Missing default session recurrence skip.");
										// Returning here still disposes the reader and the
										// connection through the using blocks.
										return null;
									}
									switch (recurrenceKind)
									{
										case "daily":
											planScheduleSettings = GuidedLearningPlanScheduleSettings.CreateDaily(skip.Value);
											break;
										case "weekly":
											var weekDaysJson = reader.GetValue<string>(14);
											if (weekDaysJson == null)
											{
												Log.Error("Missing default session recurrence days.");
												return null;
											}
											// ToSet drops duplicate days before the weekly
											// schedule is built.
											var days = JsonUtility.FromJson<IEnumerable<DayOfWeek>>(weekDaysJson).ToSet().AsReadOnly();
											planScheduleSettings = GuidedLearningPlanScheduleSettings.CreateWeekly(skip.Value, days);
											break;
										default:
											Log.Error("Unknown session recurrence kind: '{0}'", recurrenceKind);
											return null;
									}
								}

								// SessionDivisionsJson is read with GetString, so this path
								// expects a non-null value. Each division becomes a list of screen
								// indexes.
								sessionDivisions = JsonUtility.FromJson<ReadOnlyCollection<GuidedLearningTemplateSessionDivisionDto>>(reader.GetString(15))
									.Select(sessionDivision => new GuidedLearningTemplateSessionDivisionData(sessionDivision.ScreenIndexes.ToReadOnlyCollection())).ToReadOnlyCollection();
							} // plan-settings-only
						} // PlanTemplate
					}
				}

				var authors = GetPlanTemplateAuthors(templateId.Value);
				var references = GetPlanTemplateReferences(templateId.Value);
				// The requirements also drive the suggested resources below, so they are read
				// before the entries.
				var requirements = GetPlanTemplateRequirements(templateId.Value, settings.IsWorkingOnline, settings.Culture);

				List<GuidedLearningSuggestedResource> suggestedResources = null;
				if (!settings.IsForStartedPlan)
				{
					Verify.IsNotNull(settings.Culture);
					entries = GetPlanTemplateEntries(templateId.Value, settings.Culture);
					suggestedResources = new List<GuidedLearningSuggestedResource>();
					var resourceIdsAndUsageCounts = GetResourceIdsInTemplateEntriesAndUsageCounts(templateId.Value);
					// A resource is suggested only if entries use it and it is not already a
					// required resource. For example, if entries use A three times and B once, and
					// A is required, the result suggests only B with a usage count of 1.
					if (resourceIdsAndUsageCounts.Count != 0)
					{
						var requiredResourceIds = requirements
							.Where(x => x.Kind == GuidedLearningTemplateRequirementKind.Resource)
							.Select(x => x.ResourceId)
							.ToSet();
						foreach (var resourceIdAndUsageCount in resourceIdsAndUsageCounts)
						{
							var entryResourceId = resourceIdAndUsageCount.Item1;
							var usageCount = resourceIdAndUsageCount.Item2;
							if (!requiredResourceIds.Contains(entryResourceId))
								suggestedResources.Add(new GuidedLearningSuggestedResource(entryResourceId, usageCount));
						}
					}
				}

				// For a started plan, DefaultScheduleSettings, Entries, PossibleSessionDivisions
				// and SuggestedResources stay null.
				return new GuidedLearningTemplateData
				{
					Token = settings.Token,
					Version = templateVersion,
					ResourceId = resourceId,
					ThumbnailImage = thumbnailImage,
					ThumbnailImageUrl = thumbnailImageUrl,
					Language = language,
					Title = title,

					Authors = authors,

					DefaultSessionsCount = sessionsCount,
					AverageSessionMinutes = averageSessionMinutes,
					DefaultScheduleSettings = planScheduleSettings,
					Description = description,
					Kind = kind,
					Level = level,
					References = references,
					Requirements = requirements,

					SuggestedResources = suggestedResources?.AsReadOnly(),
					Entries = entries,
					PossibleSessionDivisions = sessionDivisions,
				};
			}

			/// <summary>
			/// Counts how many entries of the template use each resource. Entries without a
			/// ResourceId are excluded, so each tuple pairs a resource id with a count of at least
			/// 1.
			/// </summary>
			private ReadOnlyCollection<Tuple<string, int>> GetResourceIdsInTemplateEntriesAndUsageCounts(long planTemplateId)
			{
				using (var conn = CreateConnector())
				{
					using (conn.OpenConnection())
					{
						using (var reader = conn.ExecuteReader(@"
							select ResourceId, Count(ResourceId) as ResourceIdCount
							from Entry
							where
								PlanTemplateId = @PlanTemplateId and
								ResourceId is not null
							group by ResourceId;
							", "PlanTemplateId", planTemplateId))
						{
							return reader.ReadToEnd(record => Tuple.Create(record.GetString(0), record.GetInt32(1)));
						}
					}
				}
			}
		}
	}
}
