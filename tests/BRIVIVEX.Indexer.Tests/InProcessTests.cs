using System;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace BRIVIVEX.Indexer.Tests
{
	// Jobs of a running indexer driven in this process: Mono keeps IndexerProcess's named "already running" event inside
	// one process, so another app's IndexerProcess reaches an indexer of the same process only.
	public class InProcessTests : IDisposable
	{
		public InProcessTests()
		{
			m_oldDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
			m_dataHome = Path.Combine(Path.GetTempPath(), "indexer-data-" + Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", m_dataHome);
			m_userId = "u-" + Guid.NewGuid().ToString("N").Substring(0, 8);
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", m_oldDataHome);
		}

		// J3: a second indexer for the same user exits at once and runs nothing.
		[Fact]
		public void SecondInstanceExitsAtOnce()
		{
			using (var first = new TestIndexerProgram(m_userId, Enumerable.Empty<IndexerProcessCommand>()))
			using (var second = new TestIndexerProgram(m_userId, Enumerable.Empty<IndexerProcessCommand>()))
			{
				Assert.DoesNotContain("ExitAlreadyRunning", first.Calls);
				Assert.Contains("ExitAlreadyRunning", second.Calls);
				Assert.Null(second.Services);
			}
		}

		// J4: started with /commands:6, the indexer starts paused and publishes when it resumes.
		[Fact]
		public void StartsPausedWithThePauseCommand()
		{
			using (var program = new TestIndexerProgram(m_userId, new[] { IndexerProcessCommand.PauseIndexing }))
			{
				Assert.False(program.IndexingPaused);
				program.Start();
				Assert.True(program.IndexingPaused);
				Assert.Contains("PausedIcon", program.Calls);
			}
		}

		// J6: another app pauses, resumes and stops the indexer through IndexerProcess.
		[Fact]
		public void RemoteControlThroughIndexerProcess()
		{
			using (var program = new TestIndexerProgram(m_userId, Enumerable.Empty<IndexerProcessCommand>()))
			{
				program.Start();

				IndexerProcess.PauseIndexingForUser(program.User, program.Services);
				Assert.True(WaitFor(() => program.IndexingPaused));
				using (var memory = IndexerProcess.CreateCommandMemory(m_userId))
					Assert.True(WaitFor(() => memory.GetBytes().Length == 0));

				IndexerProcess.ResumeIndexingForUser(program.User, program.Services);
				Assert.True(WaitFor(() => !program.IndexingPaused));
				Assert.Contains("ResumedIcon", program.Calls);

				IndexerProcess.BeginStopForUser(program.User, null, null);
				Assert.True(program.Exited.WaitOne(TimeSpan.FromSeconds(10)));

				program.Dispose();
				using (var memory = IndexerProcess.CreateStatusMemory(m_userId))
				{
					byte[] bytes = memory.GetBytes();
					Assert.Equal(IndexerStatus.NotRunning, (IndexerStatus) BitConverter.ToInt32(bytes, 0));
					Assert.Equal(System.Diagnostics.Process.GetCurrentProcess().Id, BitConverter.ToInt32(bytes, 4));
				}
			}
		}

		// Commands sent while the indexer is not running are dropped (nothing is started for them).
		[Fact]
		public void PauseForAUserWithoutIndexerDoesNothing()
		{
			using (var program = new TestIndexerProgram(m_userId, Enumerable.Empty<IndexerProcessCommand>()))
			{
				var user = program.User;
				var services = program.Services;
				program.Dispose();
				IndexerProcess.PauseIndexingForUser(user, services);
				using (var memory = IndexerProcess.CreateCommandMemory(m_userId))
					Assert.Empty(memory.GetBytes());
			}
		}

		static bool WaitFor(Func<bool> condition)
		{
			for (int i = 0; i < 100; i++)
			{
				if (condition())
					return true;
				Thread.Sleep(100);
			}
			return false;
		}

		readonly string m_oldDataHome;
		readonly string m_dataHome;
		readonly string m_userId;
	}
}
