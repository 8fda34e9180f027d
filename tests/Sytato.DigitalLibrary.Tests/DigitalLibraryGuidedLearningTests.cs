/*
 * Drives the guided learning manager against a service that the constructor registers on m_host
 * and that is reached through m_settings. CreateManager gives each install name its own folder
 * under m_folder and waits for a template update before returning, so every manager starts out
 * knowing template t1. The tests build a plan from that template, sync a plan and its progress
 * from one install to another, cancel a template fetch before it starts, and check that a
 * requirements check resumes after the update that stopped it is canceled.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core.Http;
using Lorvinix.Sync.Client;
using ServiceStandIns;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.GuidedLearning;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Torbevex.GuidedLearningApi.v1;
using Xunit;

namespace Sytato.DigitalLibrary.Tests
{
	/// <summary>
	/// Jobs of 018's GuidedLearning: course plans from the service's templates, and plans synced between two installs,
	/// against the stand-in guided learning service.
	/// </summary>
	public sealed class DigitalLibraryGuidedLearningTests : IDisposable
	{
		public DigitalLibraryGuidedLearningTests()
		{
			m_host = new ServiceHost();
			m_service = new GuidedLearningHandler();
			m_settings = new HttpClientServiceSettings { BaseUri = m_host.Register("guidedlearning", m_service) };
			m_folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			// Three web screens, One, Two and Three, are nested under one heading; Select is lazy,
			// and ToList enumerates it once when the heading is built.
			var screens = new[] { "One", "Two", "Three" }.Select(x => new GuidedLearningTemplateEntryDto { Kind = new GuidedLearningTemplateEntryKind("screen"),
				Screen = new GuidedLearningTemplateScreenDto { Title = x, Kind = new GuidedLearningTemplateScreenKind("web"), Web = new GuidedLearningTemplateScreenWebDto { Url = "https://example.com/" + x } } });
			// The one session division lists screens 0 and 2, and the first test reads two default
			// sessions back from the template.
			m_service.AddTemplate(new GuidedLearningTemplateDto
			{
				Token = "t1", Version = "1", Language = "en", Title = "Intro", Kind = new GuidedLearningTemplateKind("course"),
				SessionDivisions = new[] { new GuidedLearningTemplateSessionDivisionDto { ScreenIndexes = new[] { 0, 2 } } },
				Entries = new[] { new GuidedLearningTemplateEntryDto { Kind = new GuidedLearningTemplateEntryKind("heading"), Heading = new GuidedLearningTemplateHeadingDto { Title = "Week 1", Entries = screens.ToList() } } },
			});
		}

		public void Dispose()
		{
			m_host.Dispose();
			// An IOException from the delete is swallowed so that cleanup does not fail the test.
			try { Directory.Delete(m_folder, true); } catch (IOException) { }
		}

		[Fact]
		public void PlanIsCreatedFromTemplate()
		{
			using (var manager = CreateManager("a"))
			{
				var template = manager.GetTemplateData("t1", Culture.EnglishUS);
				Assert.Equal(("Intro", 2, "course"), (template.Title, template.DefaultSessionsCount, template.Kind.ToString()));

				var plan = manager.CreatePlan("t1", "My plan", GuidedLearningPlanScheduleSettings.CreateOwnPace(),
					new[] { new GuidedLearningPlanSessionData(0), new GuidedLearningPlanSessionData(2) }.ToList().AsReadOnly(), Culture.EnglishUS);
				// Only heading and screen entries are compared, so other entry kinds the plan may
				// hold are filtered out; the heading comes first, then its screens in template
				// order.
				Assert.Equal(new[] { "Week 1", "One", "Two", "Three" }, plan.Entries.Where(x => x.Kind == GuidedLearningPlanEntryKind.Heading || x.Kind == GuidedLearningPlanEntryKind.Screen).Select(x => x.Title));
				Assert.Equal(new[] { false, false, false }, plan.Progress.CompletedScreens);
			}
		}

		[Fact]
		public async Task PlanAndProgressReachAnotherInstall()
		{
			string planId;
			using (var first = CreateManager("a"))
			{
				planId = first.CreatePlan("t1", "My plan", GuidedLearningPlanScheduleSettings.CreateDaily(1), new[] { new GuidedLearningPlanSessionData(0, new DateTime(2026, 1, 5)) }.ToList().AsReadOnly(), Culture.EnglishUS).Id;
				// Progress is current screen 1, the first screen done and 90 elapsed seconds; the
				// second install reads these values back after both syncs.
				first.SavePlanProgress(planId, new GuidedLearningPlanProgress(1, new[] { true, false, false }.ToList().AsReadOnly(), 90));
				Assert.Equal(SyncResult.Success, await first.CreateSyncClient(m_settings, null).SyncAsync(SyncPurpose.Normal, WorkState.None));
			}

			using (var second = CreateManager("b"))
			{
				// The second install has its own empty folder, so whatever it reads came through
				// the service from the first.
				Assert.Equal(SyncResult.Success, await second.CreateSyncClient(m_settings, null).SyncAsync(SyncPurpose.Normal, WorkState.None));
				var plan = second.GetPlanData(planId, Culture.EnglishUS);
				// The 1 passed to CreateDaily comes back as ScheduleSettings.Skip.
				Assert.Equal(("My plan", 1), (plan.Title, plan.ScheduleSettings.Skip));
				Assert.Equal((1, 90), (plan.Progress.CurrentScreenIndex, plan.Progress.ElapsedSeconds));
				Assert.Equal(new[] { true, false, false }, plan.Progress.CompletedScreens);
			}
		}

		// A template update whose work is canceled before it starts ends with no result.
		[Fact]
		public void CanceledTemplateFetchEndsWithoutAResult()
		{
			using (var canceled = new System.Threading.CancellationTokenSource())
			{
				canceled.Cancel();
				var client = new GuidedLearningTemplateClient(m_settings);
				// The token is canceled before the call, so GetTemplates ends with null; the 30
				// second wait makes a hang fail the test instead of blocking it.
				var fetch = Task.Run(() => client.GetTemplates(null, WorkState.FromCancellationToken(canceled.Token)));
				Assert.True(fetch.Wait(TimeSpan.FromSeconds(30)));
				Assert.Null(fetch.Result);
			}
		}

		// A requirements check stopped by a template update starts again even when the caller then cancels that
		// update, so waiting for checked requirements ends.
		[Fact]
		public async Task RequirementsCheckResumesAfterACanceledTemplateUpdate()
		{
			using (var manager = CreateManager("a"))
			using (var update = new CancellationTokenSource())
			using (var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(20)))
			{
				// On its first pass the checker waits for its own context to be canceled and then
				// cancels update, the token the template update below runs with.
				var checker = new FirstPassWaitsRequirementChecker(update.Cancel);
				manager.SetRequirementChecker(checker);
				var checkedRequirements = manager.DelayUntilHasCheckedRequirements(TimeSpan.FromMilliseconds(10), WorkState.FromCancellationToken(timeout.Token));
				// Waiting on Started ensures that the first pass is blocked inside the check
				// before the update begins.
				Assert.True(checker.Started.Wait(TimeSpan.FromSeconds(20)));

				m_service.AddTemplate(new GuidedLearningTemplateDto { Token = "t2", Version = "1", Language = "en", Title = "More", Kind = new GuidedLearningTemplateKind("course") });
				// The update stops the running check, whose callback then cancels the update's own
				// token; that is the case under test.
				manager.UpdateTemplates(WorkState.FromCancellationToken(update.Token)).AsyncWorkItem.Wait();

				await checkedRequirements;
				// Had the check not resumed, the delay could have ended only through the 20 second
				// timeout token, which this assert rules out.
				Assert.False(timeout.IsCancellationRequested);
			}
		}

		private GuidedLearningManager CreateManager(string install)
		{
			// Each install name becomes a separate subfolder, so managers "a" and "b" keep
			// separate local data.
			var manager = new GuidedLearningManager(new GuidedLearningManagerSettings { GuidedLearningManagerPath = Path.Combine(m_folder, install), ProductId = "desktop" });
			manager.SetTemplateClient(new GuidedLearningTemplateClient(m_settings));
			// The template update is waited for and checked with Verify before the manager is
			// returned.
			var update = manager.UpdateTemplates(WorkState.None).AsyncWorkItem;
			update.Wait();
			update.Verify();
			return manager;
		}

		private readonly ServiceHost m_host;
		private readonly GuidedLearningHandler m_service;
		private readonly HttpClientServiceSettings m_settings;
		private readonly string m_folder;

		// Its first pass waits until the check is cancelled and then calls whenCanceled; later passes end at once.
		private sealed class FirstPassWaitsRequirementChecker : IGuidedLearningTemplateRequirementChecker
		{
			public FirstPassWaitsRequirementChecker(Action whenCanceled)
			{
				m_whenCanceled = whenCanceled;
			}

			/// <summary>
			/// Set once the first pass has registered its cancellation callback.
			/// </summary>
			public ManualResetEventSlim Started { get; } = new ManualResetEventSlim();

			public async Task<ReadOnlyCollection<Tuple<string, bool>>> CanExecuteCommands(AsyncMethodContext context, IEnumerable<string> commandUrls)
			{
				// Interlocked.Increment lets only the first call take the waiting branch, even
				// when calls overlap on several threads.
				if (Interlocked.Increment(ref m_passes) == 1)
				{
					var canceled = new TaskCompletionSource<bool>();
					// The callback runs m_whenCanceled before completing the task; on a token that
					// is already canceled, Register runs it at once.
					context.CancellationToken.Register(() => { m_whenCanceled(); canceled.TrySetResult(true); });
					Started.Set();
					await canceled.Task.ConfigureAwait(false);
				}
				return commandUrls.Select(x => Tuple.Create(x, true)).ToList().AsReadOnly();
			}

			public Tuple<ReadOnlyCollection<string>, ReadOnlyCollection<string>> GetAvailableAndUnavailableResourceIds(IEnumerable<string> resourceIds, IWorkState state) =>
				Tuple.Create(resourceIds.ToList().AsReadOnly(), new List<string>().AsReadOnly());

			public bool HasResourceForLanguageAndReferenceSuperset(LanguageName? language, DataTypeReference referenceSuperset, IWorkState state) => true;

			public void ResetCache() { }

			public GuidedLearningTemplateRequirementCheckerInfo GetInfo() => new GuidedLearningTemplateRequirementCheckerInfo("1", "1", 1);

			private readonly Action m_whenCanceled;
			private int m_passes;
		}
	}
}
