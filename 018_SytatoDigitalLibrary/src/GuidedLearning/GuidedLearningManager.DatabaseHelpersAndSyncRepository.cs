/*
 * Holds the database helpers of the guided-learning store and the sync repository that connects
 * the sync client to the local Plan, PlanSchedule, PlanProgress and Requirement tables. The
 * database half turns requirement rows into typed requirement objects, toggles their IsLocked
 * flags, parses completed-screen range strings and formats dates in one invariant format. The
 * repository half answers the sync client by querying the SyncId, SyncState, Epoch and upload
 * columns directly. It hands item building, integration and sync-state transitions to a factory,
 * an integrator and a state manager created in its constructor. Writes that touch several rows or
 * tables run in one transaction, committed as the last step.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;
using Torbevex.GuidedLearningApi.Sync.v1;
using Torbevex.GuidedLearningApi.Sync.v1.Client;
using Torbevex.GuidedLearningApi.v1;
using Sytato.DataTypes;
using Sytato.Utility.Data;
using Sytato.Utility.Json;
using Sytato.Utility.Threading;
using Lorvinix.Sync.V3;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Invariant;

namespace Sytato.DigitalLibrary.GuidedLearning
{
	public sealed partial class GuidedLearningManager : IGuidedLearningManager, IDisposable
	{
		private sealed partial class GuidedLearningDatabase : IDisposable
		{
			public sealed class GetTemplateDataSettings
			{
				public string Token { get; set; }

				public string Version { get; set; }

				public bool IsForStartedPlan { get; set; }

				public bool IsWorkingOnline { get; set; }

				public Culture Culture { get; set; }
			}

			/// <summary>
			/// Immutable pairing of a template token and version with a collection of plan external
			/// ids; the collection is kept as passed in.
			/// </summary>
			public sealed class MissingTemplateInfo
			{
				public MissingTemplateInfo(string token, string version, ReadOnlyCollection<string> planExternalIds)
				{
					m_token = token;
					m_version = version;
					m_planExternalIds = planExternalIds;
				}

				public string Token => m_token;

				public string Version => m_version;

				public ReadOnlyCollection<string> PlanExternalIds => m_planExternalIds;

				private readonly string m_token;
				private readonly string m_version;
				private readonly ReadOnlyCollection<string> m_planExternalIds;
			}

			public sealed class MissingTemplateThumbnailInfo
			{
				public MissingTemplateThumbnailInfo(string token, string version, Uri uri)
				{
					m_token = token;
					m_version = version;
					m_uri = uri;
				}

				public string Token => m_token;

				public string Version => m_version;

				public Uri Uri => m_uri;

				private readonly string m_token;
				private readonly string m_version;
				private readonly Uri m_uri;
			}

			/// <summary>
			/// Reads every Requirement row of one plan template and maps each to a requirement by
			/// its Kind text. A row whose kind needs a title plus another column, but lacks either,
			/// maps to null and is dropped before sorting. The result is ordered by
			/// s_requirementKindToOrder and then by a sort title built for the culture's language.
			/// </summary>
			private ReadOnlyCollection<GuidedLearningTemplateRequirement> GetPlanTemplateRequirements(long planTemplateId, bool isWorkingOnline, Culture culture)
			{
				using (var conn = CreateConnector())
				using (conn.OpenConnection())
				using (var dr = conn.ExecuteReader(@"
					select Kind, Title, CommandUrl, Language, ReferenceSupersetsJson, ResourceId, IsLocked
					from Requirement
					where PlanTemplateId = @PlanTemplateId;
					", "PlanTemplateId", planTemplateId))
				{
					var requirements = dr.ReadToEnd(x =>
					{
						var kind = x.GetString(0);
						var title = x.GetValue<string>(1);
						var url = x.GetValue<string>(2);
						var language = x.GetValue<string>(3);
						var referenceSupersetsJson = x.GetValue<string>(4);
						var resourceId = x.GetValue<string>(5);
						var isLocked = x.GetValue<bool>(6);

						switch (kind)
						{
							// A command row needs both Title and CommandUrl; new Uri throws if the
							// stored text is not a valid absolute URI.
							case "command":
								if (title != null && url != null)
									return GuidedLearningTemplateRequirement.CreateForCommand(isLocked, title, new Uri(url));

								break;

							case "internet":
								// An internet requirement ignores every column except that it
								// carries the caller's online flag.
								return GuidedLearningTemplateRequirement.CreateForInternet(isWorkingOnline);

							case "reference":
								if (title != null && referenceSupersetsJson != null)
								{
									// ReferenceSupersetsJson holds a JSON string array, and each
									// entry is loaded through DataTypeUtility.TryLoadReference.
									// Entries that load to null are discarded, so a reference
									// requirement can end up with fewer references than the JSON
									// lists, or none.
									var dataTypeReferences = referenceSupersetsJson
										.FromJson<ReadOnlyCollection<string>>()
										.Select(DataTypeUtility.TryLoadReference)
										.WhereNotNull()
										.ToReadOnlyCollection();
									// A null Language column gives a null LanguageName rather than
									// an empty one.
									var languageName = language == null ? default(LanguageName?) : new LanguageName(language);
									return GuidedLearningTemplateRequirement.CreateForReference(isLocked, title, languageName, dataTypeReferences);
								}

								break;

							case "resource":
								if (title != null && resourceId != null)
									return GuidedLearningTemplateRequirement.CreateForResource(isLocked, title, resourceId);

								break;

							default:
								// An unknown kind throws inside the reader callback, so the whole
								// call fails instead of skipping the row.
								throw new InvalidOperationException("Unsupported requirement kind: '{0}'".FormatInvariant(kind));
						}

						// Reached only through a break above, when a kind's required columns are
						// null; the caller filters these out.
						return null;
					});

					// Example: rows for Command "Alpha", Internet and Reference "Beta" come back
					// as Internet (order 1), Reference (2), Command (4). Titles only decide the
					// order within the same kind.
					var sortTitleLanguage = culture.LanguageName;
					return requirements
						.WhereNotNull()
						.OrderBy(x => s_requirementKindToOrder[x.Kind])
						.ThenBy(x => SortTitleUtility.CreateSortTitle(x.Title, sortTitleLanguage))
						.ToReadOnlyCollection();
				}
			}

			/// <summary>
			/// Loads every requirement row of every template, with its rowid, into a
			/// RequirementsLockedHelper one record at a time. Cancellation is checked before each
			/// read, so a cancelled state returns a helper holding only the rows read so far.
			/// </summary>
			public GuidedLearningManager.RequirementsLockedHelper GetPlanTemplateRequirementsLockedHelper(IWorkState state)
			{
				using (var conn = CreateConnector())
				using (conn.OpenConnection())
				using (var dr = conn.ExecuteReader(@"
					select rowid, Kind, CommandUrl, Language, ReferenceSupersetsJson, ResourceId, IsLocked
					from Requirement;
					"))
				{
					var ret = new GuidedLearningManager.RequirementsLockedHelper();
					while (!state.Canceled && dr.Read())
						ret.AddCurrentRecord(dr);
					return ret;
				}
			}

			/// <summary>
			/// Clears IsLocked for one set of rowids and sets it for another, both inside a single
			/// transaction. When both lists are empty it returns without opening a connection.
			/// </summary>
			public void UpdateIsLockedForRequirements(ReadOnlyCollection<long> rowIdsToUnlock, ReadOnlyCollection<long> rowIdsToLock, IWorkState state)
			{
				if (rowIdsToUnlock.Count == 0 && rowIdsToLock.Count == 0)
					return;

				using (var conn = CreateConnector())
				using (conn.OpenConnection())
				using (conn.BeginTransaction())
				{
					// The rowids are joined as invariant integers into the IN list, so "1,2,3" is
					// built from the longs 1, 2 and 3.
					conn.ExecuteNonQuery(@"
						update Requirement
						set IsLocked = 0
						where rowId in ({0});
						".FormatInvariant(rowIdsToUnlock.Select(x => x.ToInvariantString()).Join(",")));

					// A cancel here returns before commit, so the unlock update above is not
					// committed either.
					if (state.Canceled)
						return;

					conn.ExecuteNonQuery(@"
						update Requirement
						set IsLocked = 1
						where rowId in ({0});
						".FormatInvariant(rowIdsToLock.Select(x => x.ToInvariantString()).Join(",")));

					// The commit only happens when no cancel was seen, keeping both updates
					// together.
					if (!state.Canceled)
						conn.CommitTransaction();
				}
			}

			/// <summary>
			/// Reads one column of the Plan row with the given ExternalId. The column name is
			/// spliced into the SQL text, while the external id travels as a parameter.
			/// </summary>
			private static T GetPlanValue<T>(IConnector conn, string externalId, string columnName)
			{
				return conn.ExecuteScalar<T>(@"
					select {0}
					from Plan
					where ExternalId = @ExternalId;
					".FormatInvariant(columnName), "ExternalId", externalId);
			}

			/// <summary>
			/// Releases the connector provider; CreateConnector depends on it afterwards.
			/// </summary>
			public void Dispose()
			{
				DisposableUtility.Dispose(ref m_connectorProvider);
			}

			public IConnector CreateConnector()
			{
				return m_connectorProvider.CreateConnector();
			}

			/// <summary>
			/// Parses a stored date in c_dateFormat with the invariant culture. A mismatching
			/// string is logged and yields null. Only FormatException is caught, so a null argument
			/// still throws from ParseExact.
			/// </summary>
			private static DateTime? DeserializeDate(string date)
			{
				try
				{
					return DateTime.ParseExact(date, c_dateFormat, CultureInfo.InvariantCulture);
				}
				catch (FormatException ex)
				{
					Log.Error("Could not parse date: '{0}'", date);
					return null;
				}
			}

			/// <summary>
			/// Inverse of DeserializeDate: null stays null, and any other value is written in the
			/// same fixed invariant format so it round-trips.
			/// </summary>
			private static string SerializeDate(DateTime? date)
			{
				return date == null ? null : date.Value.ToString(c_dateFormat, CultureInfo.InvariantCulture);
			}

			/// <summary>
			/// Parses comma-separated entries that are either a single index or an inclusive
			/// "first-last" range. For example, "0-2,5" gives 0, 1, 2, 5, while null or empty text
			/// gives an empty list. Empty entries between commas are skipped, and duplicates or
			/// overlapping ranges are kept, so "1,1-2" gives 1, 1, 2. Any bad entry logs the whole
			/// string and returns null for all of it. The upper bound is only checked when
			/// screensCount is given.
			/// </summary>
			public static ReadOnlyCollection<int> GetCompletedScreenIndexes(string completedScreenIndexesString, int? screensCount = null)
			{
				var screenIndexes = new List<int>();
				foreach (var indexesRange in (completedScreenIndexesString ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
				{
					// Splitting on '-' consumes any minus sign, so no negative index reaches the
					// parse. Text such as "1-2-3" yields three parts and is rejected.
					var parts = indexesRange.Split('-');
					var firstScreenIndexString = default(string);
					var secondScreenIndexString = default(string);
					if (parts.Length == 1)
					{
						firstScreenIndexString = parts[0];
					}
					else if (parts.Length == 2)
					{
						firstScreenIndexString = parts[0];
						secondScreenIndexString = parts[1];
					}
					else
					{
						Log.Error("Couldn't parse completed screen indexes: " + completedScreenIndexesString);
						return null;
					}

					var firstScreenIndex = TryParseScreenIndex(firstScreenIndexString, screensCount);
					if (!firstScreenIndex.HasValue)
					{
						Log.Error("Couldn't parse completed screen indexes: " + completedScreenIndexesString);
						return null;
					}

					var lastScreenIndex = firstScreenIndex;
					if (secondScreenIndexString != null)
					{
						lastScreenIndex = TryParseScreenIndex(secondScreenIndexString, screensCount);
						if (!lastScreenIndex.HasValue)
						{
							Log.Error("Couldn't parse completed screen indexes: " + completedScreenIndexesString);
							return null;
						}
					}

					// A reversed range such as "4-2" is rejected rather than swapped.
					if (firstScreenIndex.Value > lastScreenIndex.Value)
					{
						Log.Error("Couldn't parse completed screen indexes: " + completedScreenIndexesString);
						return null;
					}

					// Example: "2-4" gives rangeLength 4 - 2 + 1 = 3, adding 2, 3 and 4.
					var rangeLength = lastScreenIndex.Value - firstScreenIndex.Value + 1;
					foreach (var index in Enumerable.Range(firstScreenIndex.Value, rangeLength))
						screenIndexes.Add(index);
				}

				return screenIndexes.AsReadOnly();
			}

			/// <summary>
			/// Expands the parsed indexes into one flag per screen. With screensCount 4 and "1-2",
			/// the result is false, true, true, false. Because the parse is given screensCount,
			/// every index is below it and the array write stays in range. Parse failure propagates
			/// as null.
			/// </summary>
			private static ReadOnlyCollection<bool> GetCompletedScreenBooleans(string completedScreenIndexesString, int screensCount)
			{
				var screenIndexes = GetCompletedScreenIndexes(completedScreenIndexesString, screensCount);
				if (screenIndexes == null)
					return null;

				var screenIsCompleted = new bool[screensCount];
				foreach (var index in screenIndexes)
					screenIsCompleted[index] = true;

				return screenIsCompleted.AsReadOnly();
			}

			/// <summary>
			/// Returns null for text that does not parse as an integer, and also for an index at or
			/// past the screen count. For example, index 5 with 5 screens is logged and rejected,
			/// since valid indexes are 0 to 4.
			/// </summary>
			private static int? TryParseScreenIndex(string screenIndexString, int? numberOfScreens)
			{
				var screenIndex = screenIndexString.TryParseInt32();
				if (screenIndex != null && numberOfScreens != null && screenIndex >= numberOfScreens)
				{
					Log.Error("Screen index '{0}' is out of bounds. Number of screens: '{1}'.", screenIndexString, numberOfScreens);
					screenIndex = null;
				}

				return screenIndex;
			}

			/// <summary>
			/// Sort rank of each requirement kind used by GetPlanTemplateRequirements; a lower rank
			/// comes first.
			/// </summary>
			private static readonly ReadOnlyDictionary<GuidedLearningTemplateRequirementKind, int> s_requirementKindToOrder = new Dictionary<GuidedLearningTemplateRequirementKind, int>
			{
				[GuidedLearningTemplateRequirementKind.Internet] = 1,
				[GuidedLearningTemplateRequirementKind.Reference] = 2,
				[GuidedLearningTemplateRequirementKind.Resource] = 3,
				[GuidedLearningTemplateRequirementKind.Command] = 4,
			}.AsReadOnly();

			private static readonly ReadOnlyHashSet<GuidedLearningTemplateRequirementKind> s_supportedRequirementKinds = new HashSet<GuidedLearningTemplateRequirementKind>
			{
				GuidedLearningTemplateRequirementKind.Command,
				GuidedLearningTemplateRequirementKind.Internet,
				GuidedLearningTemplateRequirementKind.Reference,
				GuidedLearningTemplateRequirementKind.Resource,
			}.AsReadOnly();
		}

		private sealed partial class OurSyncClientRepository : GuidedLearningSyncClientRepository
		{
			/// <summary>
			/// Builds the helpers this repository delegates to. The item factory reads through the
			/// manager's database, the integrator works on the manager itself, and the state
			/// manager opens its own connections through CreateConnector.
			/// </summary>
			public OurSyncClientRepository(GuidedLearningManager manager)
			{
				m_manager = manager;
				m_syncItemFactory = new SyncItemFactory(manager.m_database);
				m_syncItemIntegrator = new SyncItemIntegrator(manager);
				m_syncStateManager = new SyncStateManager(CreateConnector);
			}

			protected override IEnumerable<SyncItem> GatherItemsToSubmitCore(bool includeErrorItems)
			{
				return m_syncItemFactory.CreateSyncItemsAndSetSyncStateToSubmitting(includeErrorItems);
			}

			/// <summary>
			/// Finds plans with a SyncId where the plan row, its schedule row or its progress row
			/// is in DownloadError. Each result row yields up to three ids, which are then
			/// flattened. For example, a plan whose progress alone failed contributes only a
			/// progress id.
			/// </summary>
			protected override ReadOnlyCollection<SyncId> GetDownloadErrorItemSyncIdsCore()
			{
				using (var conn = CreateConnector())
				using (conn.OpenConnection())
				using (var dr = conn.ExecuteReader(@"
					select p.SyncId, p.SyncState, ps.SyncState, pp.SyncState
						from Plan p
						left outer join PlanSchedule ps on p.PlanScheduleId = ps.Id
						left outer join PlanProgress pp on p.PlanProgressId = pp.Id
					where
						p.SyncId is not null and
						(p.SyncState = @DownloadError or ps.SyncState = @DownloadError or pp.SyncState = @DownloadError);
					", "DownloadError", SyncItemState.DownloadError))
				{
					return dr.ReadToEnd(x =>
					{
						var result = new List<SyncId>();

						var syncId = x.GetString(0);
						var planState = x.GetValue<SyncItemState>(1);
						var planScheduleState = x.GetValue<SyncItemState>(2);
						var planProgressState = x.GetValue<SyncItemState>(3);

						if (planState == SyncItemState.DownloadError)
							result.Add(SyncId.CreateHeadingId(syncId));
						if (planScheduleState == SyncItemState.DownloadError)
							result.Add(SyncId.CreateScheduleId(syncId));
						if (planProgressState == SyncItemState.DownloadError)
							result.Add(SyncId.CreateProgressId(syncId));
						return result;
					}).SelectMany(x => x).ToReadOnlyCollection();
				}
			}

			protected override ReadOnlyCollection<SyncItem> GetRequestedItemsCore(IEnumerable<SyncId> syncIds)
			{
				return m_syncItemFactory.CreateSyncItems(syncIds);
			}

			/// <summary>
			/// Groups the ids by kind and marks plans, schedules and progress rows as submit errors
			/// under the upload id. All of this happens in one transaction; ids of any other kind
			/// are passed over without effect.
			/// </summary>
			protected override void SetItemsAsSubmitErrorCore(IEnumerable<SyncId> syncIds, string uploadId)
			{
				using (var conn = CreateConnector())
				using (conn.OpenConnection())
				using (conn.BeginTransaction())
				{
					foreach (var grouping in syncIds.GroupBy(x => x.Kind))
					{
						switch (grouping.Key)
						{
							case SyncItemKind.Plan:
								SetSyncStateToSubmitErrorForPlans(conn, grouping, uploadId);
								break;

							case SyncItemKind.Schedule:
								SetSyncStateToSubmitErrorForPlanItems(conn, TableNames.PlanSchedule, "PlanScheduleId", grouping, uploadId);
								break;

							case SyncItemKind.Progress:
								SetSyncStateToSubmitErrorForPlanItems(conn, TableNames.PlanProgress, "PlanProgressId", grouping, uploadId);
								break;
						}
					}

					conn.CommitTransaction();
				}
			}

			/// <summary>
			/// With a null epoch, every plan loses its SyncId, and every Submitted or Synced row in
			/// each sync table becomes Modified. With an epoch, only rows whose Epoch is greater
			/// are affected; for example, epoch 5 resets rows at epoch 6 and keeps those at 5.
			/// SyncId is cleared on Plan only, and one parameter list serves every statement.
			/// </summary>
			protected override void SetItemsAsModifiedAfterEpochCore(int? epoch)
			{
				using (var conn = CreateConnector())
				using (conn.OpenConnection())
				using (conn.BeginTransaction())
				{
					var parameters = new object[]
					{
						"Modified", SyncItemState.Modified,
						"Submitted", SyncItemState.Submitted,
						"Synced", SyncItemState.Synced,
						"Epoch", epoch,
					};

					var updateSyncCommandText = epoch == null ? "update {0} set SyncId = null;" : "update {0} set SyncId = null where Epoch > @Epoch;";
					conn.ExecuteNonQuery(updateSyncCommandText.FormatInvariant(TableNames.Plan), parameters);

					var updateStateCommandText = epoch == null ? "update {0} set SyncState = @Modified where SyncState in (@Submitted, @Synced);" : "update {0} set SyncState = @Modified where SyncState in (@Submitted, @Synced) and Epoch > @Epoch;";
					foreach (var tableName in TableNames.AllWithSyncColumns)
						conn.ExecuteNonQuery(updateStateCommandText.FormatInvariant(tableName), parameters);

					conn.CommitTransaction();
				}
			}

			/// <summary>
			/// Probes each sync table in turn and stops at the first row found in the given state,
			/// so later tables are not queried.
			/// </summary>
			protected override bool HasItemsWithStateCore(SyncItemState state)
			{
				using (var conn = CreateConnector())
				using (conn.OpenConnection())
				{
					foreach (var tableName in TableNames.AllWithSyncColumns)
					{
						using (var dr = conn.ExecuteReader(@"
							select 1
							from {0}
							where SyncState = @SyncState
							limit 1;
							".FormatInvariant(tableName), "SyncState", state))
						{
							if (dr.Read())
								return true;
						}
					}
				}

				return false;
			}

			/// <summary>
			/// Reports a document as present only when a plan carries that SyncId and is not in
			/// DownloadError. A missing row gives false.
			/// </summary>
			protected override bool HasDocumentCore(string docId)
			{
				using (var conn = CreateConnector())
				using (conn.OpenConnection())
				using (var dr = conn.ExecuteReader("select SyncState from Plan where SyncId = @DocId limit 1;", "DocId", docId))
				{
					bool ret = false;
					if (dr.Read())
						ret = dr.GetValue<SyncItemState>(0) != SyncItemState.DownloadError;
					return ret;
				}
			}

			protected override void IntegrateItemCore(SyncItem item, string uploadId)
			{
				m_syncItemIntegrator.Integrate(item, uploadId);
			}

			/// <summary>
			/// Lists plans that still have no server SyncId and are not deleted, so the server can
			/// assign them one. ExternalId is stored as a lowercase guid string without dashes and
			/// is converted back here.
			/// </summary>
			protected override ReadOnlyCollection<CreateDocumentRequestItem> GetDocumentsWithoutIdCore()
			{
				using (var conn = CreateConnector())
				using (conn.OpenConnection())
				using (var dr = conn.ExecuteReader(@"
					select Id, ExternalId, TemplateToken, TemplateVersion
					from Plan
					where SyncId is null and not IsDeleted;
					"))
				{
					return dr.ReadToEnd(x =>
					{
						int internalId = (int) x.GetInt64(0);
						var externalId = GuidUtility.FromLowerNoDashString(x.GetString(1));
						var token = x.GetString(2);
						var version = x.GetString(3);
						return new CreateDocumentRequestItem(internalId, externalId, token, version);
					});
				}
			}

			/// <summary>
			/// Only plan ids can be assigned by the server; any other kind throws.
			/// </summary>
			protected override void SetSyncIdForItemCore(long internalId, SyncId syncId, long version)
			{
				if (syncId.Kind == SyncItemKind.Plan)
				{
					SetDocIdForPlan(internalId, syncId.DocId, version);
					return;
				}

				throw new InvalidOperationException("The server only sets sync ids for plans.");
			}

			/// <summary>
			/// The state manager returns the prior sync state and marks the item synced only if it
			/// was submitted.
			/// </summary>
			protected override SyncItemState SetItemAsSyncedCore(SyncId syncId, long version, int epoch, string uploadId)
			{
				return m_syncStateManager.GetSyncStateAndSetToSyncedIfSubmitted(syncId, version, epoch, uploadId);
			}

			/// <summary>
			/// Records the upload with its ISO 8601 time and then marks each listed plan, schedule
			/// or progress row as submitted under it. The upload row and the item updates commit
			/// together in one transaction.
			/// </summary>
			protected override void StoreUploadCore(string uploadId, IEnumerable<SyncId> syncIds, DateTimeOffset time)
			{
				using (var conn = CreateConnector())
				using (conn.OpenConnection())
				using (conn.BeginTransaction())
				{
					// store upload
					conn.ExecuteNonQuery("insert into SyncUploadInfo (Id, Date) values (@Id, @Date);", "Id", uploadId, "Date", time.ToIso8601());

					// store associations between upload and the plans/plan items
					foreach (var grouping in syncIds.GroupBy(x => x.Kind))
					{
						switch (grouping.Key)
						{
							case SyncItemKind.Plan:
								SetLastUploadIdAndSetSyncStateToSubmittedForPlans(conn, uploadId, grouping);
								break;

							case SyncItemKind.Schedule:
								SetLastUploadIdAndSetSyncStateToSubmittedForPlanItems(conn, TableNames.PlanSchedule, "PlanScheduleId", uploadId, grouping);
								break;

							case SyncItemKind.Progress:
								SetLastUploadIdAndSetSyncStateToSubmittedForPlanItems(conn, TableNames.PlanProgress, "PlanProgressId", uploadId, grouping);
								break;
						}
					}

					conn.CommitTransaction();
				}
			}

			/// <summary>
			/// Removes the upload record and returns any rows still submitted under it to Modified,
			/// in one transaction.
			/// </summary>
			protected override void DeleteUploadCore(string uploadId)
			{
				using (var conn = CreateConnector())
				using (conn.OpenConnection())
				using (conn.BeginTransaction())
				{
					// remove upload
					conn.ExecuteNonQuery("delete from SyncUploadInfo where Id = @Id;", "Id", uploadId);

					// change last upload id and sync state
					ClearLastUploadIdAndSetSyncStateToModifiedIfSubmitted(conn, uploadId);

					conn.CommitTransaction();
				}
			}

			private readonly GuidedLearningManager m_manager;
			private readonly SyncItemFactory m_syncItemFactory;
			private readonly SyncItemIntegrator m_syncItemIntegrator;
			private readonly SyncStateManager m_syncStateManager;
		}
	}
}
