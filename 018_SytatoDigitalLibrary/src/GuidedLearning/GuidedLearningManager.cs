/*
 * Keeps guided learning plans and templates in a local database. When a template client is set, it
 * downloads templates, and it re-checks whether template requirements lock or unlock plan content.
 * Template updates and requirement checks run as work items in one shared work group, and each has
 * its own cancellation source guarded by its own lock. A template change cancels any running
 * check, marks a new check as needed, and restarts the interrupted check in the update's finally
 * block. Plan changes raise SyncRequested, which the sync clients made by CreateSyncClient
 * subscribe to.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core.Http;
using Torbevex.Data;
using Torbevex.GuidedLearningApi.Sync.v1;
using Torbevex.GuidedLearningApi.Sync.v1.Client;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Logging;
using Sytato.Utility.Net;
using Sytato.Utility.SQLite;
using Sytato.Utility.Threading;
using Lorvinix.Sync.Client;
using Lorvinix.UserEvents.Manager;

namespace Sytato.DigitalLibrary.GuidedLearning
{
	public sealed partial class GuidedLearningManager : IGuidedLearningManager, IDisposable
	{
		public static readonly string CommerceId = "FEATURE:GUIDED-LEARNING-TOOL";
		
		/// <summary>
		/// The Thumbnails folder is created before the database is opened, because the database is
		/// given that folder's path; CreateDirectory also makes missing parent folders and does
		/// nothing if the folder exists.
		/// </summary>
		public GuidedLearningManager(GuidedLearningManagerSettings settings)
		{
			m_getResourceInfo = settings.GetResourceInfo;
			m_webRequestFactory = settings.WebRequestFactory;
			m_asyncWorkGroup = new AsyncWorkGroup();

			m_thumbnailImagesPath = Path.Combine(settings.GuidedLearningManagerPath, "Thumbnails");
			Directory.CreateDirectory(m_thumbnailImagesPath);

			string guidedLearningDatabaseFile = Path.Combine(settings.GuidedLearningManagerPath, "GuidedLearning.db");
			m_database = new GuidedLearningDatabase(guidedLearningDatabaseFile, m_thumbnailImagesPath);
			m_productId = settings.ProductId;
		}

		[Obsolete("Use GuidedLearningManagerSettings")]
		public GuidedLearningManager(string guidedLearningManagerPath, Func<string, ResourceField, ResourceInfo?> getResourceInfo, IHttpWebRequestFactory webRequestFactory)
			: this(new GuidedLearningManagerSettings { GuidedLearningManagerPath = guidedLearningManagerPath, GetResourceInfo = getResourceInfo, WebRequestFactory = webRequestFactory })
		{
		}

		/// <summary>
		/// The repository factory wraps this manager. The client is subscribed to SyncRequested, so
		/// CreatePlan, DeletePlan and SavePlanProgress ask it to sync up. Each call adds one more
		/// subscription.
		/// </summary>
		public ISyncClient CreateSyncClient(HttpClientServiceSettings facilityClientSettings, UserEventManager userEventManager)
		{
			var client = new GuidedLearningSyncClient(
				() => new OurSyncClientRepository(this),
				new Torbevex.GuidedLearningApi.Sync.v1.Http.HttpClientGuidedLearningSyncApi(facilityClientSettings),
				syncUpLimit: null,
				userEventManager: userEventManager);
			SyncRequested += client.RaiseSyncUpRequested;
			return client;
		}

		/// <summary>
		/// Assigned under the same lock that CanCheckRequirements reads with; Verify.IsNull checks
		/// that no checker has been set yet.
		/// </summary>
		public void SetRequirementChecker(IGuidedLearningTemplateRequirementChecker requirementChecker)
		{
			lock (m_canCheckRequirementsLock)
			{
				Verify.IsNull(m_requirementChecker);
				m_requirementChecker = requirementChecker;
			}
		}

		/// <summary>
		/// Setting a client is what makes IsWorkingOnline true, and it lets UpdateTemplatesAsync do
		/// any work.
		/// </summary>
		public void SetTemplateClient(GuidedLearningTemplateClient templateClient)
		{
			Verify.IsNull(m_templateClient);
			m_templateClient = templateClient;
		}

		/// <summary>
		/// Each call cancels and disposes the previous update's source, then links a new one to the
		/// caller's token. Only the newest update keeps a live token, and the caller's
		/// cancellation, a later call or Dispose can stop it.
		/// </summary>
		public IAsyncWorkItemController UpdateTemplates(IWorkState state, IEnumerable<string> tokens = null)
		{
			CancellationToken linkedToken;
			lock (m_updateTemplatesCancellationTokenSourceLock)
			{
				m_updateTemplatesCancellationTokenSource?.Cancel();
				m_updateTemplatesCancellationTokenSource?.Dispose();

				m_updateTemplatesCancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(state.CancellationToken);
				linkedToken = m_updateTemplatesCancellationTokenSource.Token;
			}

			return AsyncWorker.Start(m_asyncWorkGroup, context => UpdateTemplatesAsync(tokens, context), linkedToken);
		}

		private async Task UpdateTemplatesAsync(IEnumerable<string> tokens, AsyncMethodContext context)
		{
			// Without a template client the work item ends at once and leaves the local templates
			// as they are.
			if (m_templateClient == null)
				return;

			// Moves to the thread pool so the database and network work below doesn't run on the
			// caller's context.
			context.Switch(await context.ToThreadPool());

			// The ETag stored for this product is passed on, and a result with the same ETag
			// counts as no change.
			var etag = m_database.GetTemplateClientEtag(m_productId);
			var templatesResult = tokens != null ?
				await m_templateClient.GetTemplatesForTokens(tokens, etag, context.WorkState).ConfigureAwait(false) :
				await m_templateClient.GetTemplates(etag, context.WorkState).ConfigureAwait(false);

			context.ThrowIfCanceled();

			try
			{
				if (templatesResult != null)
				{
					// The running check is cancelled before the templates are rewritten, so that
					// it doesn't go on with rows read before the rewrite. Afterwards the stored
					// checker info is cleared and the check is flagged as needed, under the same
					// lock that the check uses.
					if (etag != templatesResult.ETag)
					{
						CancelCheckRequirements();
						m_database.UpdateTemplates(templatesResult.Templates, templatesResult.ETag, m_productId, context.WorkState);

						context.ThrowIfCanceled();

						lock (m_requirementsCheckLock)
						{
							m_database.SetRequirementCheckerInfo(new GuidedLearningTemplateRequirementCheckerInfo(null, null, null));
							m_needsRequirementsCheck = true;
						}
					}
					else
					{
						Log.Debug("ETag is the same, not updating local templates.");
					}
				}
				else
				{
					// A failed download of the template list is only logged; missing templates are
					// still fetched below.
					Log.Error("Couldn't update templates.");
				}

				// Missing templates are token/version pairs that plans refer to but the database
				// lacks. Each is fetched on its own, and the enumeration stops once the work is
				// cancelled.
				var missingTemplateInfos = m_database.GetMissingTemplateInfos(context.WorkState);
				foreach (var missingTemplateInfo in missingTemplateInfos.UntilCanceled(context.WorkState))
				{
					var templateDto = await m_templateClient.GetTemplate(missingTemplateInfo.Token, missingTemplateInfo.Version, context.WorkState).ConfigureAwait(false);
					if (templateDto != null)
					{
						CancelCheckRequirements();
						m_database.AddTemplateAndMoveEntriesToPlans(templateDto, missingTemplateInfo.PlanExternalIds);

						lock (m_requirementsCheckLock)
						{
							m_database.SetRequirementCheckerInfo(new GuidedLearningTemplateRequirementCheckerInfo(null, null, null));
							m_needsRequirementsCheck = true;
						}
					}
					else
					{
						// A failed download leaves those plans unchanged and moves on to the next
						// missing template.
						Log.Error("Couldn't download template (token: '{0}', version '{1}') for plans: '{2}'", missingTemplateInfo.Token, missingTemplateInfo.Version, StringUtility.Join(missingTemplateInfo.PlanExternalIds, "', '"));
					}
				}
			}
			finally
			{
				// The flag is read and cleared under the lock so that only one caller restarts the
				// check after a cancellation; this runs even when the update itself is cancelled.
				bool shouldResume;
				lock (m_requirementsCheckLock)
				{
					shouldResume = m_shouldResumeCheckingRequirements;
					m_shouldResumeCheckingRequirements = false;
				}
				// The interrupted check left m_isCheckingRequirements true because it exited
				// through cancellation, so the check restarts directly without going through
				// CheckRequirementsNowIfNeeded.
				if (shouldResume)
					CheckRequirementsNow();
			}
		}

		/// <summary>
		/// Every read passes IsWorkingOnline, so the database can shape its results by whether a
		/// template client exists.
		/// </summary>
		public GuidedLearningPlanData GetPlanData(string planId, Culture culture)
		{
			return m_database.GetPlanData(planId, IsWorkingOnline, culture);
		}

		public bool CanCheckRequirements()
		{
			lock (m_canCheckRequirementsLock)
				return m_requirementChecker != null;
		}

		/// <summary>
		/// Starts a check if one is needed, which fails if no checker is set, then polls every
		/// delay until the flag clears. Cancellation ends the wait quietly without throwing. For
		/// example, with a 100 ms delay and a 250 ms check, it returns after about three polls.
		/// </summary>
		public async Task DelayUntilHasCheckedRequirements(TimeSpan delay, IWorkState state)
		{
			CheckRequirementsNowIfNeeded();
			while (!state.Canceled && !HasCheckedRequirements())
			{
				await Task.Delay(delay).ConfigureAwait(false);
			}
		}

		/// <summary>
		/// The OR keeps a resume request from an earlier cancellation, and it adds one if a check
		/// is active now. The two locks are taken one after the other, never nested. The source is
		/// set to null so that CheckRequirementsNow creates a fresh one.
		/// </summary>
		private void CancelCheckRequirements()
		{
			lock (m_requirementsCheckLock)
			{
				m_shouldResumeCheckingRequirements = m_shouldResumeCheckingRequirements || m_isCheckingRequirements;
				Log.Debug($"Cancelling requirements check. Should resume: {m_shouldResumeCheckingRequirements}");
			}

			lock (m_checkRequirementsCancellationTokenSourceLock)
			{
				if (m_checkRequirementsCancellationTokenSource != null)
				{
					m_checkRequirementsCancellationTokenSource.Cancel();
					m_checkRequirementsCancellationTokenSource.Dispose();
					m_checkRequirementsCancellationTokenSource = null;
				}
			}
		}

		/// <summary>
		/// When no check is pending yet, this compares the checker info saved by the last finished
		/// check with the checker's current info, so a checker must be set. It only raises the
		/// flag; DelayUntilHasCheckedRequirements is what starts the check.
		/// </summary>
		public void SetRequirementsCheckNeeded()
		{
			lock (m_requirementsCheckLock)
			{
				if (!m_needsRequirementsCheck)
				{
					var info = m_database.GetRequirementCheckerInfo();
					var currentInfo = m_requirementChecker.GetInfo();
					m_needsRequirementsCheck = info != currentInfo;
				}

				Log.Debug($"Needs requirement check: {m_needsRequirementsCheck}");
			}
		}

		public ReadOnlyCollection<HomePageCourseCardInfo> GetHomePageCourseCardInfos(Culture culture, IWorkState state)
		{
			return m_database.GetHomePageCourseCardInfos(IsWorkingOnline, culture, state);
		}

		public ReadOnlyCollection<GuidedLearningOverviewPlanInfo> GetOverviewPlanInfos(Culture culture, IWorkState state)
		{
			return m_database.GetOverviewPlanInfos(IsWorkingOnline, culture, m_getResourceInfo, state);
		}

		/// <summary>
		/// The plan id is a new GUID written in lowercase without dashes. The title is not checked
		/// for null. The plan is written first, then a sync is requested, and then the stored plan
		/// is read back.
		/// </summary>
		public GuidedLearningPlanData CreatePlan(string templateToken, string title, GuidedLearningPlanScheduleSettings scheduleSettings, ReadOnlyCollection<GuidedLearningPlanSessionData> sessions, Culture culture)
		{
			if (templateToken == null)
				throw new ArgumentNullException(nameof(templateToken));
			if (scheduleSettings == null)
				throw new ArgumentNullException(nameof(scheduleSettings));
			if (sessions == null)
				throw new ArgumentNullException(nameof(sessions));

			var planId = GuidUtility.ToLowerNoDashString(Guid.NewGuid());
			m_database.CreatePlan(planId, templateToken, title, scheduleSettings, sessions);
			RaiseSyncRequested();
			return GetPlanData(planId, culture);
		}

		public void DeletePlan(string planId)
		{
			if (planId == null)
				throw new ArgumentNullException(nameof(planId));

			m_database.DeletePlan(planId);
			RaiseSyncRequested();
		}
		
		public GuidedLearningTemplateData GetTemplateData(string templateToken, Culture culture)
		{
			return m_database.GetTemplateData(new GuidedLearningDatabase.GetTemplateDataSettings { Token = templateToken, IsWorkingOnline = IsWorkingOnline, Culture = culture });
		}

		public void SavePlanProgress(string planId, GuidedLearningPlanProgress progress)
		{
			m_database.SavePlanProgress(planId, progress);
			RaiseSyncRequested();
		}

		/// <summary>
		/// The indexes are made into read-only collections before the database call. No sync is
		/// requested, since this only caches loadability locally.
		/// </summary>
		public void CacheScreenIsLoadable(string planId, IEnumerable<int> loadableScreenIndexes, IEnumerable<int> unloadableScreenIndexes)
		{
			m_database.CacheScreenIsLoadable(planId, loadableScreenIndexes.ToReadOnlyCollection(), unloadableScreenIndexes.ToReadOnlyCollection());
		}

		/// <summary>
		/// Both sources are cancelled first so that running work sees the cancellation. The work
		/// group is disposed before the database, because the work items use the database.
		/// </summary>
		public void Dispose()
		{
			lock (m_updateTemplatesCancellationTokenSourceLock)
			{
				m_updateTemplatesCancellationTokenSource?.Cancel();
				DisposableUtility.Dispose(ref m_updateTemplatesCancellationTokenSource);
			}

			lock (m_checkRequirementsCancellationTokenSourceLock)
			{
				m_checkRequirementsCancellationTokenSource?.Cancel();
				DisposableUtility.Dispose(ref m_checkRequirementsCancellationTokenSource);
			}

			DisposableUtility.Dispose(ref m_asyncWorkGroup);
			DisposableUtility.Dispose(ref m_database);
		}

		/// <summary>
		/// Online means only that a template client has been set; network reachability isn't
		/// checked.
		/// </summary>
		private bool IsWorkingOnline => m_templateClient != null;

		private bool HasCheckedRequirements()
		{
			lock (m_requirementsCheckLock)
				return !m_needsRequirementsCheck;
		}

		/// <summary>
		/// Setting m_isCheckingRequirements under the lock makes sure only one caller starts a
		/// check. The others return, and so does a caller when no check is needed.
		/// </summary>
		private void CheckRequirementsNowIfNeeded()
		{
			Verify.IsTrue(CanCheckRequirements());
			lock (m_requirementsCheckLock)
			{
				if (!m_needsRequirementsCheck || m_isCheckingRequirements)
					return;

				m_isCheckingRequirements = true;
			}

			CheckRequirementsNow();
		}

		/// <summary>
		/// Each call cancels any earlier check and starts a new one. Its token isn't linked to any
		/// caller, so only CancelCheckRequirements, a later call or Dispose can stop it.
		/// </summary>
		private void CheckRequirementsNow()
		{
			CancellationToken workToken;
			lock (m_checkRequirementsCancellationTokenSourceLock)
			{
				m_checkRequirementsCancellationTokenSource?.Cancel();
				m_checkRequirementsCancellationTokenSource?.Dispose();

				m_checkRequirementsCancellationTokenSource = new CancellationTokenSource();
				workToken = m_checkRequirementsCancellationTokenSource.Token;
			}

			AsyncWorker.Start(m_asyncWorkGroup, CheckRequirementsAsync, workToken);
		}

		/// <summary>
		/// Each pass loads the requirement rows, checks them, and writes the rows whose lock state
		/// flipped. It then stores the checker info taken before the check and compares it with the
		/// current info. If the info changed during the check, the loop runs again. Cancellation
		/// exits without touching the flags, which leaves m_isCheckingRequirements set for a
		/// resume.
		/// </summary>
		private async Task CheckRequirementsAsync(AsyncMethodContext context)
		{
			context.Switch(await context.ToThreadPool());
			var state = context.WorkState;

			bool needsCheckAgain = true;
			while (needsCheckAgain && !state.Canceled)
			{
				var requirementLockedHelper = m_database.GetPlanTemplateRequirementsLockedHelper(state);
				if (state.Canceled)
					return;

				m_requirementChecker.ResetCache();
				// The snapshot is taken before checking so that a checker change during the check
				// doesn't get stored as already checked.
				var requirementCheckerInfo = m_requirementChecker.GetInfo();
				using (Log.TimedInfo("Checking requirements"))
				{
					await requirementLockedHelper.CheckRequirements(m_requirementChecker, context).ConfigureAwait(false);

					if (state.Canceled)
						break;

					var changedToLocked = requirementLockedHelper.RowsChangedToLocked;
					var changedToUnlocked = requirementLockedHelper.RowsChangedToUnlocked;

					m_database.UpdateIsLockedForRequirements(changedToUnlocked, changedToLocked, state);

					if (state.Canceled)
						break;
				}

				// The pre-check snapshot is stored, not newInfo, so a change that happens
				// mid-check still shows up in SetRequirementsCheckNeeded. m_isCheckingRequirements
				// clears only when no further pass is needed.
				lock (m_requirementsCheckLock)
				{
					m_database.SetRequirementCheckerInfo(requirementCheckerInfo);
					var newInfo = m_requirementChecker.GetInfo();
					needsCheckAgain = requirementCheckerInfo != newInfo;
					m_needsRequirementsCheck = needsCheckAgain;
					if (!needsCheckAgain)
						m_isCheckingRequirements = false;
				}

				Log.Debug($"Finished checking requirements. Needs to check again: {needsCheckAgain}.");
			}
		}

		private sealed partial class RequirementsLockedHelper
		{
			public RequirementsLockedHelper()
			{
				m_lockedCommandToRowIds = new Dictionary<string, List<long>>();
				m_unlockedCommandToRowIds = new Dictionary<string, List<long>>();
				m_lockedLanguageReferencePairToRowIds = new Dictionary<Tuple<string, string>, List<long>>();
				m_unlockedLanguageReferencePairToRowIds = new Dictionary<Tuple<string, string>, List<long>>();
				m_lockedResourceIdToRowIds = new Dictionary<string, List<long>>();
				m_unlockedResourceIdToRowIds = new Dictionary<string, List<long>>();
				m_rowsChangedToLocked = new List<long>();
				m_rowsChangedToUnlocked = new List<long>();
			}

			public ReadOnlyCollection<long> RowsChangedToLocked => m_rowsChangedToLocked.ToReadOnlyCollection();	

			public ReadOnlyCollection<long> RowsChangedToUnlocked => m_rowsChangedToUnlocked.ToReadOnlyCollection();

			/// <summary>
			/// Expects the columns in this order: row id, kind, command, language, reference,
			/// resource id, is-locked. Rows of kind "internet" are skipped before the other columns
			/// are read. Reference or resource rows with a null key are ignored, and any other
			/// unknown kind throws. For example, row (12, "reference", null, "en", "r1", null,
			/// true) adds 12 to the locked pairs under ("en", "r1").
			/// </summary>
			public void AddCurrentRecord(IDataRecord reader)
			{
				var kind = reader.GetString(1);
				if (kind == "internet")
					return;
				
				var requirementRowId = reader.GetInt64(0);
				var command = reader.GetValue<string>(2);
				var lang = reader.GetValue<string>(3);
				var reference = reader.GetValue<string>(4);
				var resourceId = reader.GetValue<string>(5);
				var isLocked = reader.GetValue<bool>(6);

				Dictionary<string, List<long>> commandToRowIds;
				Dictionary<Tuple<string, string>, List<long>> languageReferencePairToRowIds;
				Dictionary<string, List<long>> resourceIdToRowIds;
				switch (kind)
				{
				case "command":
					commandToRowIds = isLocked ? m_lockedCommandToRowIds : m_unlockedCommandToRowIds;

					// GetOrAddValue creates the list the first time a key is seen, so rows with
					// the same key end up in one list.
					commandToRowIds.GetOrAddValue(command, () => new List<long>()).Add(requirementRowId);
					break;
				case "reference":
					if (reference == null)
						break;
					languageReferencePairToRowIds = isLocked ? m_lockedLanguageReferencePairToRowIds : m_unlockedLanguageReferencePairToRowIds;

					languageReferencePairToRowIds.GetOrAddValue(Tuple.Create(lang, reference), () => new List<long>()).Add(requirementRowId);
					break;
				case "resource":
					if (resourceId == null)
						break;
					resourceIdToRowIds = isLocked ? m_lockedResourceIdToRowIds : m_unlockedResourceIdToRowIds;

					resourceIdToRowIds.GetOrAddValue(resourceId, () => new List<long>()).Add(requirementRowId);
					break;
				default:
					throw new InvalidOperationException("Unsupported requirement kind: '" + kind + "'");
				}
			}

			public async Task CheckRequirements(IGuidedLearningTemplateRequirementChecker checker, AsyncMethodContext context)
			{
				await CheckCommandRequirements(checker, context).ConfigureAwait(false);
				CheckReferenceRequirements(checker, context.WorkState);
				CheckResourceIdRequirements(checker, context.WorkState);
			}

			private readonly Dictionary<string, List<long>> m_lockedCommandToRowIds;
			private readonly Dictionary<string, List<long>> m_unlockedCommandToRowIds;
			private readonly Dictionary<Tuple<string, string>, List<long>> m_lockedLanguageReferencePairToRowIds;
			private readonly Dictionary<Tuple<string, string>, List<long>> m_unlockedLanguageReferencePairToRowIds;
			private readonly Dictionary<string, List<long>> m_lockedResourceIdToRowIds;
			private readonly Dictionary<string, List<long>> m_unlockedResourceIdToRowIds;
			private readonly List<long> m_rowsChangedToLocked;
			private readonly List<long> m_rowsChangedToUnlocked;
		}

		/// <summary>
		/// OwnPace maps to no kind string. The reverse mapping below turns null or any unknown
		/// string into null rather than OwnPace.
		/// </summary>
		private static string MapPlanScheduleSettingsKind(GuidedLearningPlanScheduleSettingsKind planScheduleSettingsKind)
		{
			switch (planScheduleSettingsKind)
			{
			case GuidedLearningPlanScheduleSettingsKind.OwnPace:
				return null;
			case GuidedLearningPlanScheduleSettingsKind.Daily:
				return "daily";
			case GuidedLearningPlanScheduleSettingsKind.Weekly:
				return "weekly";
			default:
				throw new InvalidOperationException(StringUtility.FormatInvariant("Unsupported GuidedLearningPlanScheduleSettingsKind: '{0}'", planScheduleSettingsKind));
			}
		}

		private static GuidedLearningPlanScheduleSettingsKind? MapPlanScheduleSettingsKind(string planScheduleSettingsKindString)
		{
			switch (planScheduleSettingsKindString)
			{
			case "daily":
				return GuidedLearningPlanScheduleSettingsKind.Daily;
			case "weekly":
				return GuidedLearningPlanScheduleSettingsKind.Weekly;
			default:
				return null;
			}
		}

		/// <summary>
		/// A null session maps to null.
		/// </summary>
		private static GuidedLearningPlanSessionData MapPlanSession(Torbevex.GuidedLearningApi.Sync.v1.Client.Session session)
		{
			return session == null ? null : new GuidedLearningPlanSessionData(session.ScreenIndex, session.Date);
		}

		/// <summary>
		/// Null settings and OwnPace both give a null recurrence, meaning no schedule.
		/// </summary>
		private static SessionRecurrence TryMapScheduleSettingsToSessionRecurrence(GuidedLearningPlanScheduleSettings scheduleSettings)
		{
			SessionRecurrence retVal = null;
			if (scheduleSettings != null)
			{
				switch (scheduleSettings.Kind)
				{
				case GuidedLearningPlanScheduleSettingsKind.Daily:
					retVal = new DailySessionRecurrence(scheduleSettings.Skip);
					break;
				case GuidedLearningPlanScheduleSettingsKind.Weekly:
					retVal = new WeeklySessionRecurrence(scheduleSettings.Skip, scheduleSettings.Days);
					break;
				}
			}
			return retVal;
		}

		/// <summary>
		/// A missing Skip becomes 0, so a daily recurrence with no skip maps to CreateDaily(0).
		/// </summary>
		private static GuidedLearningPlanScheduleSettings TryMapSessionRecurrenceToScheduleSettings(SessionRecurrence sessionRecurrence)
		{
			GuidedLearningPlanScheduleSettings retVal = null;
			if (sessionRecurrence != null)
			{
				var dailySessionRecurrence = sessionRecurrence as DailySessionRecurrence;
				var weeklySessionRecurrence = sessionRecurrence as WeeklySessionRecurrence;
				if (dailySessionRecurrence != null)
					retVal = GuidedLearningPlanScheduleSettings.CreateDaily(dailySessionRecurrence.Skip.GetValueOrDefault());
				else if (weeklySessionRecurrence != null)
					retVal = GuidedLearningPlanScheduleSettings.CreateWeekly(weeklySessionRecurrence.Skip.GetValueOrDefault(), weeklySessionRecurrence.Days.ToSet().AsReadOnly());
			}
			return retVal;
		}

		/// <summary>
		/// Collapses runs of indexes, each one exactly one above the one before, into "start-end"
		/// ranges, and joins the parts with commas. For example, [0,1,2,5,7,8] gives "0-2,5,7-8": 5
		/// closes "0-2", 7 closes "5", and the end flushes "7-8". An empty input gives "". Order is
		/// kept as given, so [3,2] gives "3,2" and [1,1] gives "1,1".
		/// </summary>
		private static string GetCompletedScreenIndexesString(IEnumerable<int> completedScreenIndexes)
		{
			var sb = new StringBuilder();
			int? rangeStartScreenIndex = null;
			int? rangeEndScreenIndex = null;

			foreach (var completedScreenIndex in completedScreenIndexes)
			{
				if (rangeEndScreenIndex != null)
				{
					if (completedScreenIndex == (rangeEndScreenIndex.Value + 1))
					{
						rangeEndScreenIndex = completedScreenIndex;
					}
					else
					{
						if (sb.Length != 0)
							sb.Append(',');
						if (rangeStartScreenIndex == rangeEndScreenIndex)
							sb.AppendInvariant(rangeStartScreenIndex.Value);
						else
							AppendCompletedScreenIndexesRange(sb, rangeStartScreenIndex.Value, rangeEndScreenIndex.Value);
						rangeStartScreenIndex = completedScreenIndex;
						rangeEndScreenIndex = completedScreenIndex;
					}
				}
				else
				{
					rangeStartScreenIndex = completedScreenIndex;
					rangeEndScreenIndex = completedScreenIndex;
				}
			}

			// Writes out the last open run, which no later index closed.
			if (rangeEndScreenIndex != null)
			{
				if (sb.Length != 0)
					sb.Append(',');
				if (rangeStartScreenIndex == rangeEndScreenIndex)
					sb.AppendInvariant(rangeStartScreenIndex.Value);
				else
					AppendCompletedScreenIndexesRange(sb, rangeStartScreenIndex.Value, rangeEndScreenIndex.Value);
			}

			return sb.ToString();
		}

		private static void AppendCompletedScreenIndexesRange(StringBuilder sb, int startScreenIndex, int endScreenIndex)
		{
			sb.AppendInvariant(startScreenIndex);
			sb.Append('-');
			sb.AppendInvariant(endScreenIndex);
		}

		private event EventHandler SyncRequested;

		private void RaiseSyncRequested()
		{
			SyncRequested.Raise(this);
		}

		private static readonly Logger Log = LogManager.GetLogger("GuidedLearningManager");

		/// <summary>
		/// Each lock guards its own state. The first two guard the update and check cancellation
		/// sources, m_requirementsCheckLock guards the three flags below and the stored checker
		/// info, and m_canCheckRequirementsLock guards assigning and testing m_requirementChecker.
		/// </summary>
		private readonly Object m_updateTemplatesCancellationTokenSourceLock = new Object();
		private readonly Object m_checkRequirementsCancellationTokenSourceLock = new Object();
		private readonly Object m_requirementsCheckLock = new Object();
		private readonly Object m_canCheckRequirementsLock = new Object();

		private readonly Func<string, ResourceField, ResourceInfo?> m_getResourceInfo;
		private readonly IHttpWebRequestFactory m_webRequestFactory;

		private readonly string m_thumbnailImagesPath;

		private readonly string m_productId;

		private GuidedLearningDatabase m_database;
		private GuidedLearningTemplateClient m_templateClient;
		IGuidedLearningTemplateRequirementChecker m_requirementChecker;
		AsyncWorkGroup m_asyncWorkGroup;

		private CancellationTokenSource m_updateTemplatesCancellationTokenSource;
		private CancellationTokenSource m_checkRequirementsCancellationTokenSource;

		/// <summary>
		/// Set when plans must be checked against the requirement checker before they count as
		/// checked. Cleared only when a check pass ends with the checker info unchanged.
		/// </summary>
		private bool m_needsRequirementsCheck;
		/// <summary>
		/// True while a check runs, and it stays true after a cancelled check until that check is
		/// resumed and finishes.
		/// </summary>
		private bool m_isCheckingRequirements;
		/// <summary>
		/// Set when a template change cancels an active check; the update's finally block reads and
		/// clears it.
		/// </summary>
		private bool m_shouldResumeCheckingRequirements;
	}
}
