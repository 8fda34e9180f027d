using System;
using System.Collections.Generic;
using System.Threading;
using Sytato.DigitalLibrary;
using Sytato.DigitalLibrary.Utility;

namespace BRIVIVEX.Indexer.Tests
{
	/// <summary>
	/// An indexer program whose front end records what the base asks of it; its work runs on the test's threads.
	/// </summary>
	sealed class TestIndexerProgram : IndexerProgram
	{
		public TestIndexerProgram(string userId)
		{
			UserId = userId;
		}

		public TestIndexerProgram(string userId, IEnumerable<IndexerProcessCommand> commands)
		{
			CommandLineUserId = userId;
			CommandLineCommands = commands;
			FinishInitialization();
		}

		public readonly List<string> Calls = new List<string>();
		public readonly ManualResetEvent Exited = new ManualResetEvent(false);
		public DigitalLibraryServices Services { get; private set; }
		public User User { get; private set; }

		public void Start() { StartWork(); }

		public long FreeSpace = long.MaxValue;
		protected override long GetAvailableFreeSpace() { return FreeSpace; }
		protected override void ShowLowStorageMessage() { Record("LowStorage"); }

		void Record(string call) { lock (Calls) Calls.Add(call); }

		public bool Called(string call) { lock (Calls) return Calls.Contains(call); }

		protected override void ApplicationExit() { Record("ApplicationExit"); Exited.Set(); }
		protected override void SetUpStartupHandlers() { Record("SetUpStartupHandlers"); }
		protected override void RemoveStartupHandler() { }
		protected override void ExitAlreadyRunning() { Record("ExitAlreadyRunning"); Exited.Set(); }
		protected override IndexerProgressReporterBase GetIndexerProgressReporter() { throw new NotSupportedException(); }
		protected override void ExitApplicationIfFinished_Done() { Record("Done"); }
		protected override string ProcessFinishedApplicationUpdate_GetInstallerPath(string strDownloadPath) { return ""; }
		protected override void InstallUpdate() { Record("InstallUpdate"); }
		protected override void BeginInvoke(Action fn) { ThreadPool.QueueUserWorkItem(_ => fn()); }
		protected override SynchronizationContext GetSynchronizationContext() { return new SynchronizationContext(); }
		protected override void PauseIndexing_SetNotifyIcon() { Record("PausedIcon"); }
		protected override void FinishResumeIndexing() { Record("ResumedIcon"); }
		protected override void OnServicesCreated(DigitalLibraryServices services, User user) { Services = services; User = user; }
	}

	/// <summary>
	/// Keeps this process connected to the X display (Xvfb resets itself, refusing connections for a moment, whenever its
	/// last client leaves, as each indexer started by a test does when it exits).
	/// </summary>
	static class XDisplay
	{
		public static void Hold()
		{
			lock (s_lock)
			{
				if (!s_held)
					s_held = System.Windows.Forms.Screen.PrimaryScreen != null;
			}
		}

		static readonly object s_lock = new object();
		static bool s_held;
	}
}
