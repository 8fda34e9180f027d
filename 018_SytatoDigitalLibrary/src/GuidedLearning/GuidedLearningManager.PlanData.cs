/*
 * Loads one stored guided-learning plan from the local database and assembles it into a
 * GuidedLearningPlanData. GetPlanData reads the plan row joined to its schedule and parses the
 * schedule settings. It then reads the session start screen indexes and dates, and builds the
 * entry list with session-end markers between sessions. Next it fetches the template data, works
 * out the suggested resources, and loads or creates the progress. Most checks log an error and
 * return null rather than throw, but unsupported enum values reaching a switch default throw
 * InvalidOperationException. The template helpers at the end read entries, authors and references
 * for a template id in the same query-per-method style.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Torbevex.GuidedLearningApi.v1;
using Sytato.DataTypes;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Json;
using Lorvinix.Sync.V3;

namespace Sytato.DigitalLibrary.GuidedLearning
{
	public sealed partial class GuidedLearningManager : IGuidedLearningManager, IDisposable
	{
		private sealed partial class GuidedLearningDatabase : IDisposable
		{
			/// <summary>
			/// Every step that finds missing or inconsistent data logs and returns null, so callers
			/// get either a complete plan or null. The plan row is read and its connection disposed
			/// before the helper calls, each of which opens its own connection.
			/// </summary>
			public GuidedLearningPlanData? GetPlanData(string externalId, bool isWorkingOnline, Culture culture)
			{
				// Declared outside the using block so the values read from the row stay available
				// after the reader and connection are disposed.
				long id;
				long? planScheduleId;
				long? planProgressId;
				string planTemplateToken;
				string planTemplateVersion;
				string title;
				GuidedLearningPlanScheduleSettings? planScheduleSettings;
				using (var conn = CreateConnector())
				using (conn.OpenConnection())
				using (var reader = conn.ExecuteReader(
					@"
					select p.Id, p.PlanScheduleId, p.PlanProgressId, p.TemplateToken, p.TemplateVersion, p.Title, ps.SettingsKind, ps.SettingsSkip, ps.SettingsDaysJson
					from Plan p
					join PlanSchedule ps
					on p.planScheduleId = ps.Id
					where
						p.ExternalId = @ExternalId and
						not p.IsDeleted and
						p.SyncState != @DownloadError and
						not ps.IsDeleted and
						ps.SyncState != @DownloadError;
					",
					"ExternalId", externalId,
					"DownloadError", SyncItemState.DownloadError))
				{
					// No row means the plan or its schedule is deleted, either one is in
					// download-error state, or the external id is unknown. Only the first matching
					// row is read.
					if (!reader.Read())
					{
						Log.Error("Can't get plan data. Missing plan '{0}'.", externalId);
						return null;
					}

					reader.GetValues(out id, out planScheduleId, out planProgressId, out planTemplateToken, out planTemplateVersion, out title, out string? planScheduleSettingsKindString, out int? planScheduleSettingsSkip, out string planScheduleSettingsDaysJson);

					// Guards the planScheduleId.Value use further down.
					if (planScheduleId == null)
					{
						Log.Error("Can't get plan data. Missing plan schedule.");
						return null;
					}

					// A null kind means an own-pace schedule, which is consistent only when the
					// skip and days columns are also null; any leftover value makes the row
					// invalid.
					if (planScheduleSettingsKindString == null)
					{
						if (planScheduleSettingsSkip != null || planScheduleSettingsDaysJson != null)
						{
							Log.Error("Can't get plan data. Missing plan schedule settings kind.");
							return null;
						}

						planScheduleSettings = GuidedLearningPlanScheduleSettings.CreateOwnPace();
					}
					else
					{
						// May return null, for example when the skip column is null; that result
						// is checked only after the session rows have been read.
						planScheduleSettings = TryLoadScheduleSettings(planScheduleSettingsKindString, planScheduleSettingsSkip, planScheduleSettingsDaysJson);
					}
				}

				// Null here means a session date failed to deserialize or the first session does
				// not start at screen 0; both were already logged.
				var sessionStartScreenIndexesAndSessionDates = GetSessionStartScreenIndexesAndSessionDates(planScheduleId.Value);
				if (sessionStartScreenIndexesAndSessionDates == null)
					return null;

				var sessionStartScreenIndexes = sessionStartScreenIndexesAndSessionDates.Item1;
				var sessionDates = sessionStartScreenIndexesAndSessionDates.Item2;
				if (planScheduleSettings == null)
				{
					Log.Error("Can't get plan data. Missing schedule settings.");
					return null;
				}

				// sessionDates is null when no session row carries a date, so own-pace plans must
				// have no dates. Every other kind needs at least one, so a Daily plan whose Date
				// columns are all null is rejected.
				if (planScheduleSettings.Kind == GuidedLearningPlanScheduleSettingsKind.OwnPace && sessionDates != null)
				{
					Log.Error("Can't get plan data. Plan is of type \"OwnPace\", but sessionDates are not null.");
					return null;
				}

				if (planScheduleSettings.Kind != GuidedLearningPlanScheduleSettingsKind.OwnPace && sessionDates == null)
				{
					Log.Error("Can't get plan data. Missing session dates.");
					return null;
				}

				// The session start indexes tell GetPlanEntries where to insert session-end
				// markers.
				var planEntries = GetPlanEntries(id, sessionStartScreenIndexes, isWorkingOnline, culture);
				if (planEntries == null)
					return null;

				var planTemplateData = GetTemplateData(new GetTemplateDataSettings
				{
					Token = planTemplateToken,
					Version = planTemplateVersion,
					IsForStartedPlan = true,
					IsWorkingOnline = isWorkingOnline,
					Culture = culture,
				});
				if (planTemplateData == null)
				{
					Log.Error("Can't get plan data. Missing or invalid template data for template id '{0}'.", planTemplateToken);
					return null;
				}

				// get suggested resources
				var requiredResourceIds = planTemplateData.Requirements
					.Where(x => x.Kind == GuidedLearningTemplateRequirementKind.Resource)
					.Select(x => x.ResourceId)
					.ToSet();
				// Suggested resources are resource ids used by screen entries that the template
				// does not list as required, each with its number of screens. Screens on A, A and
				// B with B required give one suggestion (A, 2). The result is null when nothing
				// remains. ScreenData is set for every screen entry GetPlanEntries creates.
				planTemplateData.SuggestedResources = planEntries
					.Where(x => x.Kind == GuidedLearningPlanEntryKind.Screen)
					.Select(x => x.ScreenData!.ResourceId)
					.WhereNotNull()
					.GroupBy(x => x)
					.Where(resourceIdGroup => !requiredResourceIds.Contains(resourceIdGroup.Key))
					.Select(resourceIdGroup => new GuidedLearningSuggestedResource(resourceIdGroup.Key, resourceIdGroup.Count()))
					.ToReadOnlyCollection()
					.NullIfEmpty();

				var screensCount = planEntries.Count(x => x.Kind == GuidedLearningPlanEntryKind.Screen);
				// Without a stored progress row the plan starts fresh: current screen 0, one false
				// flag per screen, zero elapsed seconds. Either way the completion list is sized
				// to the screen count.
				var planProgress = planProgressId == null ? new GuidedLearningPlanProgress(0, Enumerable.Repeat(false, screensCount).ToList().AsReadOnly(), 0) : GetPlanProgress(planProgressId.Value, screensCount);
				if (planProgress == null)
				{
					Log.Error("Can't get plan data. Invalid progress.");
					return null;
				}

				return new GuidedLearningPlanData(externalId, title, planTemplateData, planEntries, sessionDates, planScheduleSettings, planProgress);
			}

			/// <summary>
			/// Null kind or null skip returns null without logging. Daily uses only the skip value,
			/// and Weekly also needs a non-empty set of days. A kind that maps but is handled by
			/// neither case reaches the default and throws instead of returning null.
			/// </summary>
			public static GuidedLearningPlanScheduleSettings? TryLoadScheduleSettings(string? planScheduleSettingsKindString, int? planScheduleSettingsSkip, string? planScheduleSettingsDaysJson)
			{
				if (planScheduleSettingsKindString == null || planScheduleSettingsSkip == null)
					return null;
				var planScheduleSettingsKind = MapPlanScheduleSettingsKind(planScheduleSettingsKindString);
				if (planScheduleSettingsKind == null)
				{
					Log.Error("Can't get plan data. Unknown plan schedule settings kind '{0}'.", planScheduleSettingsKindString);
					return null;
				}

				switch (planScheduleSettingsKind)
				{
					case GuidedLearningPlanScheduleSettingsKind.Daily:
						{
							return GuidedLearningPlanScheduleSettings.CreateDaily(planScheduleSettingsSkip.Value);
						}

					case GuidedLearningPlanScheduleSettingsKind.Weekly:
						{
							if (planScheduleSettingsDaysJson == null)
							{
								Log.Error("Can't get plan data. Must have days in weekly schedule.");
								return null;
							}

							// The days column holds a JSON array of DayOfWeek values; ToSet drops
							// duplicates, so [Monday, Monday, Friday] gives two days.
							var planScheduleSettingsDays = planScheduleSettingsDaysJson.FromJson<IEnumerable<DayOfWeek>>().ToSet().AsReadOnly();
							if (planScheduleSettingsDays.Count == 0)
							{
								Log.Error("Can't get plan data. Must have days in plan schedule settings days.");
								return null;
							}

							return GuidedLearningPlanScheduleSettings.CreateWeekly(planScheduleSettingsSkip.Value, planScheduleSettingsDays);
						}

					default:
						throw new InvalidOperationException($"Unsupported {nameof(GuidedLearningPlanScheduleSettingsKind)}: {planScheduleSettingsKindString}");
				}
			}

			/// <summary>
			/// Overload that opens and disposes its own connection around the query.
			/// </summary>
			public ReadOnlyCollection<Tuple<int, DateTime?>>? GetSessionTuples(long planScheduleId)
			{
				using (var conn = CreateConnector())
				using (conn.OpenConnection())
					return GetSessionTuples(conn, planScheduleId);
			}

			/// <summary>
			/// Returns one tuple per session start row in screen-index order, with a date when one
			/// is stored. It is null when a date fails to deserialize or the lowest index is not 0;
			/// an empty table gives an empty collection, not null.
			/// </summary>
			public ReadOnlyCollection<Tuple<int, DateTime?>>? GetSessionTuples(IConnector conn, long planScheduleId)
			{
				var sessionTuples = new List<Tuple<int, DateTime?>>();
				using (var reader = conn.ExecuteReader(
					@"
					select ScreenIndex, Date
					from PlanSessionStartScreen
					where PlanScheduleId = @PlanScheduleId
					order by ScreenIndex;
					",
					"PlanScheduleId", planScheduleId))
				{
					var first = true;
					while (reader.Read())
					{
						reader.GetValues(out int screenIndex, out string dateString);
						DateTime? date = null;
						if (dateString != null)
						{
							date = DeserializeDate(dateString);
							if (date == null)
							{
								Log.Error("Can't get plan data. Couldn't deserialize date '{0}'.", dateString);
								return null;
							}
						}

						// Because rows are ordered by ScreenIndex, the first row holds the lowest
						// index, and the first session must begin at screen 0.
						if (first && screenIndex != 0)
						{
							Log.Error("Can't get plan data. First session screen index must be 0, but was '{0}'.", screenIndex);
							return null;
						}

						sessionTuples.Add(Tuple.Create(screenIndex, date));
						first = false;
					}
				}

				return sessionTuples.AsReadOnly();
			}

			/// <summary>
			/// Splits the tuples into a set of start indexes and a list of only the non-null dates,
			/// in index order. Rows (0, d1) and (5, d2) give {0, 5} and [d1, d2]; rows (0, null)
			/// and (5, null) give {0, 5} and null.
			/// </summary>
			private Tuple<ISet<int>, ReadOnlyCollection<DateTime>?>? GetSessionStartScreenIndexesAndSessionDates(long planScheduleId)
			{
				var sessionTuples = GetSessionTuples(planScheduleId);
				if (sessionTuples == null)
					return null;

				var sessionStartScreenIndexes = new HashSet<int>();
				var sessionDates = new List<DateTime>();
				foreach (var sessionTuple in sessionTuples)
				{
					sessionStartScreenIndexes.Add(sessionTuple.Item1);
					if (sessionTuple.Item2 != null)
						sessionDates.Add(sessionTuple.Item2.Value);
				}

				return Tuple.Create(
					sessionStartScreenIndexes.AsReadOnly() as ISet<int>,
					sessionDates.AsReadOnly().NullIfEmpty());
			}

			/// <summary>
			/// The progress id comes from the plan row, and the Verify call requires that a
			/// matching progress row exists.
			/// </summary>
			private GuidedLearningPlanProgress? GetPlanProgress(long planProgressId, int screensCount)
			{
				using (var conn = CreateConnector())
				using (conn.OpenConnection())
				using (var reader = conn.ExecuteReader(
					@"
					select CurrentScreenIndex, CompletedScreenIndexes, ElapsedSeconds
					from PlanProgress
					where Id = @PlanProgressId;
					",
					"PlanProgressId", planProgressId))
				{
					Verify.IsTrue(reader.Read());
					// Only the current screen index may be null. The completed indexes are stored
					// as one string that is expanded to one boolean per screen.
					reader.GetValues(out int? currentScreenIndex, out string completedScreenIndexes, out int elapsedSeconds);

					var completedScreenBooleans = GetCompletedScreenBooleans(completedScreenIndexes, screensCount);
					// A completed-index string that cannot be expanded for this screen count makes
					// the whole progress, and so the plan, invalid.
					if (completedScreenBooleans == null)
						return null;

					return new GuidedLearningPlanProgress(currentScreenIndex, completedScreenBooleans.AsReadOnly(), elapsedSeconds);
				}
			}

			/// <summary>
			/// Builds Start, then the stored entries in EntryIndex order, then End. Screens are
			/// numbered from 0. With session starts {0, 3} and five screens, screens 0 to 2 are in
			/// session 0, SessionEnd(0) follows screen 2, and screens 3 and 4 are in session 1.
			/// Headings take the current session index. Returns null on an unknown entry kind, a
			/// missing required screen field, or no screens.
			/// </summary>
			private ReadOnlyCollection<GuidedLearningPlanEntry>? GetPlanEntries(long planId, ISet<int> sessionStartScreenIndexes, bool isWorkingOnline, Culture culture)
			{
				var entries = new List<GuidedLearningPlanEntry>
				{
					GuidedLearningPlanEntry.CreateStart(culture)
				};

				int sessionIndex = 0;
				int screenIndex = 0;
				using (var conn = CreateConnector())
				using (conn.OpenConnection())
				using (var reader = conn.ExecuteReader(
					@"
					select EntryKind, Depth, Title, Category, ScreenKind, ResourceId, SavedTextRange, SavedReference, VideoPageUrl, VideoUrl, CommandUrl, WebUrl, IsLoadable
					from Entry
					where PlanId = @PlanId
					order by EntryIndex;
					",
					"PlanId", planId))
				{
					while (reader.Read())
					{
						var entryKindString = reader.GetString(0);
						var entryKind = EnumUtility.TryParse<GuidedLearningPlanEntryKind>(entryKindString, CaseSensitivity.Insensitive);
						if (entryKind == null)
						{
							Log.Error("Can't get plan entry. Unknown entry kind '{0}'.", entryKindString);
							return null;
						}

						var depth = reader.GetInt32(1);
						var title = reader.GetValue<string>(2);

						switch (entryKind)
						{
							case GuidedLearningPlanEntryKind.Screen:
								{
									var category = reader.GetValue<string>(3);

									var screenKindString = reader.GetValue<string>(4);
									if (screenKindString == null)
									{
										Log.Error("Can't get plan screen. Missing screen kind.");
										return null;
									}

									var resourceId = reader.GetValue<string>(5);
									string? savedTextRange = null;
									DataTypeReference? savedReference = null;
									Uri? videoPageUrl = null;
									Uri? videoUrl = null;
									Uri? commandUrl = null;
									Uri? webUrl = null;
									// An unparseable screen kind becomes Unknown rather than
									// failing, so the screen is kept with no kind-specific data.
									var screenKind = EnumUtility.TryParse<GuidedLearningPlanScreenKind>(screenKindString, CaseSensitivity.Insensitive) ?? GuidedLearningPlanScreenKind.Unknown;
									switch (screenKind)
									{
										case GuidedLearningPlanScreenKind.TextRange:
											{
												if (resourceId == null)
												{
													Log.Error("Can't get plan screen. Missing resource id for text range screen.");
													return null;
												}

												savedTextRange = reader.GetValue<string>(6);
												if (savedTextRange == null)
												{
													Log.Error("Can't get plan screen. Missing text range for text range screen.");
													return null;
												}

												break;
											}

										case GuidedLearningPlanScreenKind.Reference:
											{
												var savedReferenceString = reader.GetValue<string>(7);
												// A reference that fails to load stays null, and the
												// fallback title below then uses the localized
												// unloadable-reference text.
												savedReference = savedReferenceString == null ? null : DataTypeUtility.TryLoadReference(savedReferenceString);

												if (title == null)
													title = GetReferenceScreenTitle(savedReference, culture);

												break;
											}

										case GuidedLearningPlanScreenKind.Video:
											{
												var videoPageUrlString = reader.GetValue<string>(8);
												// The Uri constructor throws on a malformed stored
												// string; that is not caught here, unlike the logged
												// null returns.
												videoPageUrl = videoPageUrlString == null ? null : new Uri(videoPageUrlString);

												var videoUrlString = reader.GetValue<string>(9);
												if (videoUrlString == null)
												{
													Log.Error("Can't get plan screen. Missing video url for video screen.");
													return null;
												}

												videoUrl = new Uri(videoUrlString);
												break;
											}
										case GuidedLearningPlanScreenKind.Command:
											{
												var commandUrlString = reader.GetValue<string>(10);
												if (commandUrlString == null)
												{
													Log.Error("Can't get plan screen. Missing command url for command screen.");
													return null;
												}

												commandUrl = new Uri(commandUrlString);
												break;
											}

										case GuidedLearningPlanScreenKind.Web:
											{
												var webUrlString = reader.GetValue<string>(11);
												if (webUrlString == null)
												{
													Log.Error("Can't get plan screen. Missing web url for web screen.");
													return null;
												}

												webUrl = new Uri(webUrlString);
												break;
											}

										case GuidedLearningPlanScreenKind.Unknown:
											break;
										default:
											throw new InvalidOperationException(StringUtility.FormatInvariant("Unsupported screen kind: '{0}'", screenKind));
									}

									// Video and web screens count as loadable exactly when working
									// online. Other kinds use the stored IsLoadable flag, and a
									// null flag means loadable.
									var isLoadable = screenKind == GuidedLearningPlanScreenKind.Video || screenKind == GuidedLearningPlanScreenKind.Web ? isWorkingOnline : reader.GetValue<bool?>(12) ?? true;
									var screenData = new GuidedLearningPlanScreenData(category, screenKind, resourceId, savedTextRange, savedReference, videoPageUrl, videoUrl, commandUrl, webUrl, isLoadable);
									entries.Add(GuidedLearningPlanEntry.CreateScreen(depth, title, sessionIndex, screenIndex, screenData));
									screenIndex++;

									// Checked after the increment, so a session end is added when
									// the next screen index starts a new session, which makes the
									// screen just added the last one of its session.
									if (sessionStartScreenIndexes.Contains(screenIndex))
									{
										entries.Add(GuidedLearningPlanEntry.CreateSessionEnd(sessionIndex));
										sessionIndex++;
									}

									break;
								}

							case GuidedLearningPlanEntryKind.Heading:
								{
									entries.Add(GuidedLearningPlanEntry.CreateHeading(depth, title, sessionIndex));
									break;
								}

							default:
								throw new InvalidOperationException($"Unsupported entry kind '{entryKindString}'.");
						}
					}

					entries.Add(GuidedLearningPlanEntry.CreateEnd(culture));
				}

				// The Start and End entries alone do not count; a plan with only headings or no
				// rows is rejected.
				if (!entries.Any(x => x.Kind == GuidedLearningPlanEntryKind.Screen))
					return null;

				return entries.AsReadOnly();
			}

			/// <summary>
			/// Renders the reference through its data type's format info for the given culture. A
			/// null reference falls back to the localized unloadable-reference title from the
			/// resources.
			/// </summary>
			private static string GetReferenceScreenTitle(DataTypeReference? reference, Culture culture)
			{
				return reference?.DataType.GetFormatInfo(culture).RenderReference(reference, DataTypeRenderStyle.All) ?? OurResources.ResourceManager.GetString(nameof(OurResources.GuidedLearningUnloadableReferenceScreenTitle), culture.ResourceCultureInfo)!;
			}

			/// <summary>
			/// Unlike GetPlanEntries, only a template start entry is prepended, entry kinds are not
			/// limited to screens and headings, and no screen data is read. A missing title is
			/// allowed only for reference screens, whose title is rendered.
			/// </summary>
			private ReadOnlyCollection<GuidedLearningTemplateEntry>? GetPlanTemplateEntries(long planTemplateId, Culture culture)
			{
				var entries = new List<GuidedLearningTemplateEntry>
				{
					GuidedLearningPlanEntry.CreateTemplateStart(culture)
				};

				using (var conn = CreateConnector())
				using (conn.OpenConnection())
				using (var reader = conn.ExecuteReader(
					@"
					select EntryKind, Depth, Title, Category, ScreenKind, SavedReference
					from Entry
					where PlanTemplateId = @PlanTemplateId
					order by EntryIndex;
					",
					"PlanTemplateId", planTemplateId))
				{
					while (reader.Read())
					{
						var entryKindString = reader.GetString(0);
						var entryKind = EnumUtility.TryParse<GuidedLearningPlanEntryKind>(entryKindString, CaseSensitivity.Insensitive);
						if (entryKind == null)
						{
							Log.Error("Can't get entries. Unknown entry kind '{0}'.", entryKindString);
							return null;
						}

						var depth = reader.GetInt32(1);
						string? title = reader.GetValue<string>(2);
						var category = reader.GetValue<string>(3);

						if (title == null)
						{
							var screenKindString = reader.GetValue<string>(4);
							// An exact, case-sensitive string match against the enum name, unlike
							// the case-insensitive parsing used for entry and screen kinds.
							if (screenKindString == GuidedLearningTemplateScreenKind.Reference.ToString())
							{
								var savedReferenceString = reader.GetValue<string>(5);
								var reference = savedReferenceString == null ? null : DataTypeUtility.TryLoadReference(savedReferenceString);
								title = GetReferenceScreenTitle(reference, culture);
							}
							else
							{
								Log.Error("Can't get entries. Missing title.");
								return null;
							}
						}

						entries.Add(new GuidedLearningTemplateEntry(entryKind.Value, depth, title, category));
					}
				}

				return entries.AsReadOnly();
			}

			/// <summary>
			/// Author names come in the ROWID order of the link rows, which keeps the order in
			/// which authors were linked to the template.
			/// </summary>
			private ReadOnlyCollection<string> GetPlanTemplateAuthors(long planTemplateId)
			{
				using (var conn = CreateConnector())
				using (conn.OpenConnection())
				using (var reader = conn.ExecuteReader(
					@"
					select a.Name
					from Author a join PlanTemplateAuthor pta on a.Id = pta.AuthorId
					where pta.PlanTemplateId = @PlanTemplateId
					order by pta.ROWID;
					",
					"PlanTemplateId", planTemplateId))
				{
					return reader.ReadToEnd(record => record.GetString(0));
				}
			}

			/// <summary>
			/// Bible references come first, then string references. References that fail to load
			/// are dropped from both lists.
			/// </summary>
			private ReadOnlyCollection<DataTypeReference> GetPlanTemplateReferences(long planTemplateId)
			{
				return GetPlanTemplateBibleReferences(planTemplateId)
					.Concat(GetPlanTemplateStringReferences(planTemplateId))
					.ToReadOnlyCollection();
			}

			private ReadOnlyCollection<DataTypeReference> GetPlanTemplateBibleReferences(long planTemplateId)
			{
				using (var conn = CreateConnector())
				using (conn.OpenConnection())
				using (var reader = conn.ExecuteReader(
					@"
					select br.DataTypeName, br.SavedBytes
					from PlanTemplateBibleReference ptbr join BibleReference br on ptbr.BibleReferenceId = br.Id
					where ptbr.PlanTemplateId = @PlanTemplateId;
					",
					"PlanTemplateId", planTemplateId))
				{
					return reader
						.ReadToEnd(record =>
						{
							record.GetValues(out string dataTypeName, out byte[] savedBytes);
							return TryLoadReference(dataTypeName, savedBytes);
						})
						.WhereNotNull()
						.ToReadOnlyCollection();
				}
			}

			/// <summary>
			/// Returns null when no registered data type has this name; otherwise the bytes are
			/// loaded as a reference of that type.
			/// </summary>
			private static DataTypeReference? TryLoadReference(string dataTypeName, byte[] savedBytes)
			{
				var dataType = DataTypeManager.Instance.DataTypes.GetValueOrDefault(dataTypeName);
				if (dataType == null)
					return null;

				return DataTypeUtility.TryLoadReference(dataType, savedBytes);
			}

			/// <summary>
			/// Each stored string is parsed as a reference, and strings that fail to parse are
			/// skipped.
			/// </summary>
			private ReadOnlyCollection<DataTypeReference> GetPlanTemplateStringReferences(long planTemplateId)
			{
				using (var conn = CreateConnector())
				using (conn.OpenConnection())
				using (var reader = conn.ExecuteReader(
					@"
					select sr.Value
					from PlanTemplateStringReference ptsr join StringReference sr on ptsr.StringReferenceId = sr.Id
					where ptsr.PlanTemplateId = @PlanTemplateId;
					",
					"PlanTemplateId", planTemplateId))
				{
					return reader
						.ReadToEnd(record => DataTypeUtility.TryLoadReference(record.GetString(0)))
						.WhereNotNull()
						.ToReadOnlyCollection();
				}
			}
		}
	}
}
