using System;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace BRIVIVEX.Indexer.Tests
{
	// Jobs of a running indexer driven in this process (the one driven from another process is in StartTests).
	public class InProcessTests : IDisposable
	{
		public InProcessTests()
		{
			m_oldDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
			m_dataHome = Path.Combine(Path.GetTempPath(), "indexer-data-" + Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", m_dataHome);
			m_userId = "u-" + Guid.NewGuid().ToString("N").Substring(0, 8);
			XDisplay.Hold();
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", m_oldDataHome);
		}

		// A second indexer for the same user exits at once and runs nothing.
		[Fact]
		public void SecondInstanceExitsAtOnce()
		{
			using (var first = new TestIndexerProgram(m_userId, Enumerable.Empty<IndexerProcessCommand>()))
			using (var second = new TestIndexerProgram(m_userId, Enumerable.Empty<IndexerProcessCommand>()))
			{
				Assert.False(first.Called("ExitAlreadyRunning"));
				Assert.True(second.Called("ExitAlreadyRunning"));
				Assert.Null(second.Services);
			}
		}

		// Started with /commands:6, the indexer starts paused and publishes when it resumes.
		[Fact]
		public void StartsPausedWithThePauseCommand()
		{
			using (var program = new TestIndexerProgram(m_userId, new[] { IndexerProcessCommand.PauseIndexing }))
			{
				Assert.False(program.IndexingPaused);
				program.Start();
				Assert.True(program.IndexingPaused);
				Assert.True(program.Called("PausedIcon"));
			}
		}

		// With the disk full before discovery the indexer publishes the low storage, tells the user and stops.
		[Fact]
		public void LowDiskStopsBeforeDiscovery()
		{
			using (var program = new TestIndexerProgram(m_userId, Enumerable.Empty<IndexerProcessCommand>()))
			using (var memory = IndexerProcess.CreateStorageMemory(m_userId))
			{
				program.FreeSpace = 0;
				program.Start();
				Assert.True(WaitFor(() => program.Called("Done")));
				Assert.True(program.Called("LowStorage"));
				Assert.Equal(StorageStatus.DiscoveryLow, (StorageStatus) BitConverter.ToInt32(memory.GetBytes(), 0));
				Assert.True(program.Services.LibraryIndex.NeedsUpdateFromResourceManager(program.Services.ResourceManager));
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

		// The tray menu shows the items the state allows, and its clicks pause, resume, cancel and download now.
		[Fact]
		public void TrayMenuFollowsTheState()
		{
			using (var program = new WindowsIndexerProgram(new[] { "/user:" + m_userId, "/lang:en" }))
			{
				// As in the program, the tray is changed on one thread only: what the indexer posts runs here, as this
				// thread pumps its messages (a tooltip set on a timer thread while a click sets the icon crashes GDI+).
				typeof(IndexerProgram).GetProperty("SynchronizationContext").SetValue(program, new System.Windows.Forms.WindowsFormsSynchronizationContext());
				// Paused before the indexes are built (a start with /commands:6): the tray shows the paused tooltip (as
				// far as it holds) and the indexer can be resumed from the tray.
				program.PauseIndexing();
				Assert.True(WaitFor(() => { System.Windows.Forms.Application.DoEvents(); return Icon(program).ToolTipText.StartsWith("Indexing " + program.LongApplicationTitle + " Search Resources - Paused"); }));
				Assert.Equal(new[] { "Resume Indexing" }, VisibleItems(program));
				Click(program, "Resume Indexing");
				Assert.False(program.IndexingPaused);

				Set(program, "Indexing", true);
				Assert.Equal(new[] { "Pause Indexing" }, VisibleItems(program));

				Click(program, "Pause Indexing");
				Assert.True(program.IndexingPaused);
				Assert.Equal(new[] { "Resume Indexing" }, VisibleItems(program));
				Click(program, "Resume Indexing");
				Assert.False(program.IndexingPaused);

				Set(program, "DownloadInProgress", true);
				Set(program, "DownloadPaused", true);
				Assert.Equal(new[] { "Cancel downloading", "Download Now", "Pause Indexing" }, VisibleItems(program));
				Click(program, "Download Now");
				Click(program, "Cancel downloading");
				Assert.False(program.DownloadInProgress);
				Assert.False(program.DownloadPaused);

				Set(program, "DownloadedResourcesReady", true);
				Assert.Equal(new[] { "Restart Application", "Pause Indexing" }, VisibleItems(program));
				Set(program, "ApplicationUpdateReady", true);
				Assert.Equal(new[] { "Install Update and Restart", "Pause Indexing" }, VisibleItems(program));
			}
		}

		static void Set(IndexerProgram program, string property, bool value)
		{
			typeof(IndexerProgram).GetProperty(property).SetValue(program, value);
		}

		static Sytato.Utility.Windows.NotificationAreaIcon Icon(WindowsIndexerProgram program)
		{
			return (Sytato.Utility.Windows.NotificationAreaIcon) typeof(WindowsIndexerProgram).GetField("m_notification", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(program);
		}

		static System.Windows.Forms.ContextMenuStrip Menu(WindowsIndexerProgram program)
		{
			const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
			object icon = Icon(program);
			icon.GetType().GetMethod("UpdateContextMenu", flags).Invoke(icon, null);
			return (System.Windows.Forms.ContextMenuStrip) icon.GetType().GetProperty("ContextMenu", flags).GetValue(icon);
		}

		static string[] VisibleItems(WindowsIndexerProgram program)
		{
			return Menu(program).Items.Cast<System.Windows.Forms.ToolStripItem>().Where(item => item.Available).Select(item => item.Text).ToArray();
		}

		static void Click(WindowsIndexerProgram program, string caption)
		{
			Menu(program).Items.Cast<System.Windows.Forms.ToolStripItem>().Single(item => item.Text == caption).PerformClick();
		}

		internal static bool WaitFor(Func<bool> condition, int nSeconds = 10)
		{
			for (int i = 0; i < nSeconds * 10; i++)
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
