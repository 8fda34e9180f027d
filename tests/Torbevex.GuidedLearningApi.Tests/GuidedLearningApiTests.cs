/*
 * Runs the guided-learning template client and sync client over HTTP against a handler served by
 * an in-memory host, which each test creates and disposes. The template test seeds the handler
 * directly, then checks paging by limit and next token, the not-modified answer for a matching
 * ETag, lookup by version, and NotFound for an unknown token. The sync tests fill MemoryRepository
 * stores and sync each through a new client built on the same settings, so what one client pushes
 * to the handler the next one pulls down.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core.Http;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.V3;
using ServiceStandIns;
using Sytato.Utility.Threading;
using Torbevex.GuidedLearningApi.Sync.v1.Client;
using Torbevex.GuidedLearningApi.Sync.v1.Http;
using Torbevex.GuidedLearningApi.v1;
using Torbevex.GuidedLearningApi.v1.Http;
using Xunit;

namespace Torbevex.GuidedLearningApi.Tests
{
	// The template and sync clients against the API's own HTTP handlers, served by the stand-in host.
	public sealed class GuidedLearningApiTests : IDisposable
	{
		public GuidedLearningApiTests()
		{
			m_host = new ServiceHost();
			m_handler = new GuidedLearningHandler();
			// Register returns the base URI where the handler answers, and every client in the
			// test is built on it.
			m_settings = new HttpClientServiceSettings { BaseUri = m_host.Register("guidedlearning", m_handler) };
		}

		public void Dispose() => m_host.Dispose();

		[Fact]
		public async Task TemplatesArePagedByEtagAndFetchedByVersion()
		{
			foreach (string token in new[] { "t1", "t2", "t3" })
				m_handler.AddTemplate(new GuidedLearningTemplateDto { Token = token, Version = "1", Kind = new GuidedLearningTemplateKind("course") });
			// A second version of t1; the listing shows t1 at version 2 and the other tokens at 1,
			// so only the latest version of each token is listed.
			m_handler.AddTemplate(new GuidedLearningTemplateDto { Token = "t1", Version = "2" });
			var api = new HttpClientGuidedLearningApi(m_settings);

			var first = (await api.GetTemplatesAsync(new GetTemplatesRequestDto { Limit = 2 }, CancellationToken.None)).Value;
			// With a limit of 2 the first page holds t1 and t2; passing first.Next fetches t3, and
			// that last page has no Next.
			var second = (await api.GetTemplatesAsync(new GetTemplatesRequestDto { Limit = 2, Next = first.Next }, CancellationToken.None)).Value;
			Assert.Equal(new[] { "t1/2", "t2/1", "t3/1" }, first.Templates.Concat(second.Templates).Select(x => x.Token + "/" + x.Version));
			Assert.Null(second.Next);
			Assert.Equal("course", second.Templates.Single().Kind.ToString());
			// Nothing changed since the first page, so sending its ETag as IfNoneMatch gives
			// NotModified.
			Assert.True((await api.GetTemplatesAsync(new GetTemplatesRequestDto { IfNoneMatch = first.ETag }, CancellationToken.None)).Value.NotModified);

			// Naming version 1 returns the older t1 even though 2 is the latest.
			Assert.Equal("1", (await api.GetTemplateAsync(new GetTemplateRequestDto { Token = "t1", Version = "1" }, CancellationToken.None)).Value.Template.Version);
			Assert.Equal("NotFound", (await api.GetTemplateAsync(new GetTemplateRequestDto { Token = "t9" }, CancellationToken.None)).Error.Code);
		}

		[Fact]
		public async Task PlanCreatedOnOneClientReachesAnother()
		{
			var a = new MemoryRepository();
			// The plan is queued without a document id; a's sync creates it on the server, and b's
			// sync then downloads it.
			a.AddNewPlan(Guid.NewGuid(), "t1", "1", "My plan", new DailySessionRecurrence(1), 3);
			var b = new MemoryRepository();

			Assert.Equal(SyncResult.Success, await CreateClient(a).SyncAsync(SyncPurpose.Normal, WorkState.None));
			Assert.Equal(SyncResult.Success, await CreateClient(b).SyncAsync(SyncPurpose.Normal, WorkState.None));

			// b gets the plan first, then its schedule and progress, at the versions a was given
			Assert.Equal(a.Items.Values.Select(x => x.Version), b.Items.Values.Select(x => x.Version));
			Assert.Equal("My plan", ((HeadingSyncItem) b.Items.Values.First()).Title);
			var schedule = b.Items.Values.OfType<ScheduleSyncItem>().Single();
			// Skip is 1 because DailySessionRecurrence(1) was passed to AddNewPlan;
			// CurrentScreenIndex 3 is the last argument.
			Assert.Equal(1, ((DailySessionRecurrence) schedule.SessionRecurrence).Skip);
			Assert.Equal(3, b.Items.Values.OfType<ProgressSyncItem>().Single().CurrentScreenIndex);
			// Each item a uploaded is marked Synced once the server accepts it.
			Assert.All(a.States.Values, x => Assert.Equal(SyncItemState.Synced, x));
		}

		[Fact]
		public async Task ConflictingEditTakesTheServersVersion()
		{
			var a = new MemoryRepository();
			a.AddNewPlan(Guid.NewGuid(), "t1", "1", "My plan", null, 0);
			var b = new MemoryRepository();
			await CreateClient(a).SyncAsync(SyncPurpose.Normal, WorkState.None);
			await CreateClient(b).SyncAsync(SyncPurpose.Normal, WorkState.None);

			// both edit the progress at the version they synced; a's edit reaches the server first
			a.Edit(x => new ProgressSyncItem(x.SyncId, false, x.Version, x.Epoch, DateTimeOffset.UtcNow, null, 5, new[] { 0, 1, 2, 3, 4 }, 300));
			b.Edit(x => new ProgressSyncItem(x.SyncId, false, x.Version, x.Epoch, DateTimeOffset.UtcNow, null, 1, new[] { 0 }, 10));
			await CreateClient(a).SyncAsync(SyncPurpose.Normal, WorkState.None);
			// b's sync still succeeds: its own edit gives way to a's values, 5 and 300, and the
			// item ends Synced rather than Modified or SubmitError.
			Assert.Equal(SyncResult.Success, await CreateClient(b).SyncAsync(SyncPurpose.Normal, WorkState.None));

			var progress = b.Items.Values.OfType<ProgressSyncItem>().Single();
			Assert.Equal((5, 300), (progress.CurrentScreenIndex, progress.ElapsedSeconds));
			Assert.Equal(SyncItemState.Synced, b.States[progress.SyncId]);
		}

		private GuidedLearningSyncClient CreateClient(MemoryRepository repository) =>
			new GuidedLearningSyncClient(() => repository, new HttpClientGuidedLearningSyncApi(m_settings), null, null);

		private readonly ServiceHost m_host;
		private readonly GuidedLearningHandler m_handler;
		private readonly HttpClientServiceSettings m_settings;
	}
}
