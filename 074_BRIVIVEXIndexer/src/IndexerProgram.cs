#region Using directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Sytato.DigitalLibrary;
using Sytato.DigitalLibrary.Utility;
using Sytato.Globalization;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;
using Lorvinix.ErrorReporting;

#endregion

namespace BRIVIVEX.Indexer
{
	/// <summary>
	/// The platform-independent part of the indexer program: for one user it discovers resources, brings the library
	/// catalog, key links, reverse interlinears and the Bible, personal-book and library indexes up to date on a worker
	/// thread, monitors downloads and updates, publishes its status to other processes and takes their commands
	/// (see <see cref="IndexerProcess"/>), then exits. The platform's front end supplies the hooks.
	/// </summary>
	public abstract class IndexerProgram : IDisposable
	{
		#region Construction and start-up

		/// <summary>
		/// The derived constructor sets the command-line values, then calls <see cref="FinishInitialization"/>.
		/// </summary>
		protected IndexerProgram()
		{
			m_dataLock = new object();
			m_workState = new IndexerWorkState();
			m_pendingCommands = new List<IndexerProcessCommand>();
			m_bAutoIndexPersonalBooks = true;
			CommandLineCommands = Enumerable.Empty<IndexerProcessCommand>();
		}

		/// <summary>
		/// The user ID given on the command line (/user:), or null for the last user.
		/// </summary>
		public string CommandLineUserId { get; protected set; }

		/// <summary>
		/// The language given on the command line (/lang:), or null.
		/// </summary>
		public string CommandLineLanguage { get; protected set; }

		/// <summary>
		/// The commands given on the command line (/commands:), run once work starts.
		/// </summary>
		public IEnumerable<IndexerProcessCommand> CommandLineCommands { get; protected set; }

		/// <summary>
		/// The ID of the user whose library is indexed (names the cross-process objects).
		/// </summary>
		public string UserId { get; protected set; }

		/// <summary>
		/// Applies the command-line language, if any, to the current thread's culture.
		/// </summary>
		protected void SetCultureFromLanguage()
		{
			if (StringUtility.IsNullOrEmpty(CommandLineLanguage))
				return;

			try
			{
				Culture.Create(new LanguageName(CommandLineLanguage)).ApplyToCurrentThread();
			}
			catch (ArgumentException)
			{
				Log.Warn("Ignoring unknown language '{0}'.", CommandLineLanguage);
			}
		}

		/// <summary>
		/// Parses a command list as <see cref="IndexerProcess"/> writes it: invariant integers separated by commas.
		/// Null or empty gives no commands.
		/// </summary>
		protected static IEnumerable<IndexerProcessCommand> ParseCommandLineCommands(string strCommands)
		{
			if (StringUtility.IsNullOrEmpty(strCommands))
				return Enumerable.Empty<IndexerProcessCommand>();

			return strCommands.Split(',')
				.Select(s => (IndexerProcessCommand) int.Parse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture))
				.ToList();
		}

		/// <summary>
		/// Sets up the application and the user, makes sure one indexer runs per user, creates the user's services and
		/// the notification icon. Work starts later, in <see cref="StartWork"/>.
		/// </summary>
		protected void FinishInitialization()
		{
			Lorvinix4ApplicationUtility.SetApplication(GetType().Assembly);
			Lorvinix4ApplicationUtility.InitializeLogging();
			Log.Info("Starting indexer {0} for user '{1}'.", Lorvinix4ApplicationUtility.ProductVersion, CommandLineUserId);
			Lorvinix4ApplicationUtility.CheckForCompatibilityMode();
			Lorvinix4ApplicationUtility.EnableOrDisableDatabaseUpgrades();

			m_userManager = UserManager.CreateCommon(CommonPaths.GetLocalDataPath());
			User user = CommandLineUserId != null ? m_userManager.GetUser(CommandLineUserId) : m_userManager.GetLastUser();
			if (user == null && !StringUtility.IsNullOrEmpty(CommandLineUserId))
			{
				// A user the user manager does not list yet (no sign-in has been stored) is indexed in its data folder.
				Log.Info("User '{0}' is not known to the user manager; using its data folder.", CommandLineUserId);
				user = new User(m_userManager, new UserData(Path.Combine(CommonPaths.GetLocalDataPath(), "Users"), CommandLineUserId));
			}
			if (user == null)
			{
				Log.Error("There is no user to index for; exiting.");
				ExitAtStartup();
				return;
			}

			string strLastRunDisplayVersion;
			if (!Lorvinix4ApplicationUtility.VerifyApplicationVersion(user, out strLastRunDisplayVersion))
			{
				ExitAtStartup();
				return;
			}

			Lorvinix4ApplicationUtility.SetCurrentUser(user);
			UserId = user.Id;

			// One indexer per user: the named event, held by every process that runs one.
			bool bCreatedNew;
			m_eventAlreadyRunning = IndexerProcess.CreateAlreadyRunningEvent(UserId, out bCreatedNew);
			if (!bCreatedNew)
			{
				Log.Info("The indexer is already running for user '{0}'.", UserId);
				SendCommandsToRunningIndexer(CommandLineCommands);
				OnAlreadyRunning();
				m_bExitRequested = true;
				SetUpStartupHandlers();
				ExitAlreadyRunning();
				return;
			}

			m_errorReporter = Lorvinix4ApplicationUtility.CreateErrorReporter(user, "Indexer", c_strErrorReportingApiKey);
			Lorvinix4ApplicationUtility.RegisterStartup("Indexer", m_errorReporter, null);
			m_bRegisteredStartup = true;

			CreateCrossProcessObjects();
			SetStatus(IndexerStatus.Initializing);

			m_services = new DigitalLibraryServices(user);
			OnServicesCreated(m_services, user);
			m_updatePreferences = m_services.OldUserPreferences.OpenPreferences<UpdateManagerPreferences>();

			lock (m_dataLock)
				m_pendingCommands.AddRange(CommandLineCommands);

			ShowNotificationAreaIcon();
			SetUpStartupHandlers();
		}

		/// <summary>
		/// Starts the work, once the message loop runs (the first idle time): captures the synchronization context,
		/// runs the commands received so far and starts the worker thread.
		/// </summary>
		protected void StartWork()
		{
			RemoveStartupHandler();
			SynchronizationContext = GetSynchronizationContext();

			if (m_bExitRequested)
			{
				ApplicationExit();
				return;
			}

			ProcessPendingCommands();
			OnProcessCommands();

			m_threadWorker = new Thread(DoWork) { Name = "Indexer", IsBackground = true };
			m_threadWorker.Start();
		}

		/// <summary>
		/// The synchronization context of the program's main (UI) thread, captured by <see cref="StartWork"/>.
		/// </summary>
		public SynchronizationContext SynchronizationContext { get; private set; }

		private void ExitAtStartup()
		{
			m_bExitRequested = true;
			SetUpStartupHandlers();
		}

		#endregion

		#region State

		/// <summary>
		/// The lock under which the state flags are read and written.
		/// </summary>
		public object DataLockObject
		{
			get { return m_dataLock; }
		}

		/// <summary>Whether the indexes are being built.</summary>
		public bool Indexing { get; protected set; }

		/// <summary>Whether indexing is paused.</summary>
		public bool IndexingPaused { get; protected set; }

		/// <summary>Whether downloads are running.</summary>
		public bool DownloadInProgress { get; protected set; }

		/// <summary>Whether a downloaded application update waits to be installed.</summary>
		public bool ApplicationUpdateReady { get; protected set; }

		/// <summary>Whether downloaded resources wait for a restart of the application.</summary>
		public bool DownloadedResourcesReady { get; protected set; }

		/// <summary>Whether downloading waits for the download hours.</summary>
		public bool DownloadPaused { get; protected set; }

		/// <summary>Whether the hidden menu items are offered.</summary>
		public bool ShowHiddenUI { get; protected set; }

		/// <summary>The bytes of the downloads in progress.</summary>
		public long TotalBytes { get; protected set; }

		/// <summary>The updates seen by the download monitor.</summary>
		public HashSet<DownloadableUpdate> KnownUpdatesSet { get; protected set; }

		/// <summary>The updates seen by the download monitor, by status.</summary>
		public Dictionary<DownloadableUpdateStatus, List<DownloadableUpdate>> StatusToUpdateDictionary { get; protected set; }

		/// <summary>The installer of the downloaded application update, if any.</summary>
		public string ApplicationUpdateInstallerPath { get; protected set; }

		/// <summary>The module's long title, e.g. "Torbevex Bible Study".</summary>
		public string LongApplicationTitle
		{
			get { return OurResources.ResourceManager.GetString(CommonPaths.LongApplicationTitleKey); }
		}

		/// <summary>The module's short title, e.g. "Bible Study".</summary>
		public string ShortApplicationTitle
		{
			get { return OurResources.ResourceManager.GetString("Short" + CommonPaths.LongApplicationTitleKey.Substring("Long".Length)); }
		}

		/// <summary>
		/// Whether an application update or downloaded resources wait to be used.
		/// </summary>
		public bool IsUpdateReady()
		{
			lock (m_dataLock)
				return ApplicationUpdateReady || DownloadedResourcesReady;
		}

		/// <summary>
		/// Whether the work is done (called under <see cref="DataLockObject"/>).
		/// </summary>
		protected bool UnsafeIsFinished()
		{
			return m_bWorkFinished;
		}

		#endregion

		#region Status and cross-process objects

		private void CreateCrossProcessObjects()
		{
			m_memoryStatus = IndexerProcess.CreateStatusMemory(UserId);
			m_eventCheckStatus = IndexerProcess.CreateCheckStatusEvent(UserId);
			m_memoryCommand = IndexerProcess.CreateCommandMemory(UserId);
			m_eventCheckCommand = IndexerProcess.CreateCheckCommandEvent(UserId);
			m_eventCheckCommand.EventRaised += CheckCommand_EventRaised;
			m_eventShutDown = IndexerProcess.CreateShutDownEvent();
			m_eventShutDown.EventRaised += ShutDown_EventRaised;
			m_eventUserShutDown = IndexerProcess.CreateShutDownEvent(UserId);
			m_eventUserShutDown.EventRaised += ShutDown_EventRaised;
			m_memoryResumeIn = IndexerProcess.CreateResumeInMemory(UserId);
			m_eventResumeInChanged = IndexerProcess.CreateResumeInChangedEvent(UserId);
			m_memoryStorage = IndexerProcess.CreateStorageMemory(UserId);
			m_eventStorageChanged = IndexerProcess.CreateStorageChangedEvent(UserId);
			m_eventApplicationUpdateReady = IndexerProcess.CreateApplicationUpdateReadyEvent(UserId);
			m_eventResourceUpdateReady = IndexerProcess.CreateResourceUpdateReadyEvent(UserId);
			m_eventDownloadsCanceled = IndexerProcess.CreateDownloadsCanceledEvent(UserId);
		}

		/// <summary>
		/// Publishes the status and this process's ID, then raises the CheckStatus event.
		/// </summary>
		private void SetStatus(IndexerStatus status)
		{
			CrossProcessMemory memory = m_memoryStatus;
			if (memory == null)
				return;

			Log.Info("Indexer status: {0}.", status);
			byte[] bytes = new byte[8];
			BitConverter.GetBytes((int) status).CopyTo(bytes, 0);
			BitConverter.GetBytes(System.Diagnostics.Process.GetCurrentProcess().Id).CopyTo(bytes, 4);
			using (memory.Lock())
				memory.SetBytes(bytes);
			m_eventCheckStatus.RaiseEvent();
		}

		private static void RaiseEvent(CrossProcessEvent crossProcessEvent)
		{
			if (crossProcessEvent != null)
				crossProcessEvent.RaiseEvent();
		}

		private void SendCommandsToRunningIndexer(IEnumerable<IndexerProcessCommand> commands)
		{
			if (!commands.Any())
				return;

			using (CrossProcessMemory memory = IndexerProcess.CreateCommandMemory(UserId))
			using (CrossProcessEvent eventCheckCommand = IndexerProcess.CreateCheckCommandEvent(UserId))
			{
				using (memory.Lock())
				{
					List<byte> bytes = new List<byte>(memory.GetBytes());
					foreach (IndexerProcessCommand command in commands)
					{
						if (bytes.Count + 4 <= c_nMaximumCommandBytes)
							bytes.AddRange(BitConverter.GetBytes((int) command));
					}
					memory.SetBytes(bytes.ToArray());
				}
				eventCheckCommand.RaiseEvent();
			}
		}

		private void CheckCommand_EventRaised(object sender, EventArgs e)
		{
			byte[] bytes;
			using (m_memoryCommand.Lock())
			{
				bytes = m_memoryCommand.GetBytes();
				m_memoryCommand.SetBytes(new byte[0]);
			}

			lock (m_dataLock)
			{
				for (int nOffset = 0; nOffset + 4 <= bytes.Length; nOffset += 4)
					m_pendingCommands.Add((IndexerProcessCommand) BitConverter.ToInt32(bytes, nOffset));
			}

			if (SynchronizationContext != null)
				ProcessPendingCommands();
		}

		private void ProcessPendingCommands()
		{
			List<IndexerProcessCommand> commands;
			lock (m_dataLock)
			{
				commands = new List<IndexerProcessCommand>(m_pendingCommands);
				m_pendingCommands.Clear();
			}

			foreach (IndexerProcessCommand command in commands)
				ProcessCommand(command);
		}

		private void ProcessCommand(IndexerProcessCommand command)
		{
			Log.Info("Processing command {0}.", command);
			switch (command)
			{
				case IndexerProcessCommand.EnterDownloadOnlyMode:
				case IndexerProcessCommand.IgnoreDownloadTime:
					// Commands of the 4.x indexer; nothing to do.
					break;
				case IndexerProcessCommand.UpdateDownloadTime:
					DownloadNow();
					break;
				case IndexerProcessCommand.StopPersonalBookIndexing:
					lock (m_dataLock)
					{
						m_bAutoIndexPersonalBooks = false;
						if (m_personalBookState != null)
							m_personalBookState.Cancel();
					}
					break;
				case IndexerProcessCommand.StartPersonalBookIndexing:
					lock (m_dataLock)
						m_bAutoIndexPersonalBooks = true;
					break;
				case IndexerProcessCommand.PauseIndexing:
					PauseIndexing();
					break;
				case IndexerProcessCommand.ResumeIndexing:
					ResumeIndexing();
					break;
				case IndexerProcessCommand.InstallUpdate:
					BeginInvoke(InstallUpdate);
					break;
				case IndexerProcessCommand.CancelDownloads:
					CancelDownload();
					CancelDownloads_ShowCanceledNotification();
					RaiseEvent(m_eventDownloadsCanceled);
					break;
				default:
					Log.Warn("Ignoring unknown command {0}.", (int) command);
					break;
			}
		}

		private void ShutDown_EventRaised(object sender, EventArgs e)
		{
			Log.Info("Shut down requested.");
			m_workState.Cancel();
			m_eventWake.Set();
			if (SynchronizationContext != null)
				BeginInvoke(ApplicationExit);
			else
				m_bExitRequested = true;
		}

		#endregion

		#region Pause, resume, downloads

		/// <summary>
		/// Pauses indexing (not downloading) until <see cref="ResumeIndexing"/>, or until the pause times out.
		/// </summary>
		public void PauseIndexing()
		{
			lock (m_dataLock)
			{
				if (IndexingPaused)
					return;
				IndexingPaused = true;
				m_dtResumeAt = DateTime.UtcNow + s_tsPauseDuration;
			}

			Log.Info("Pausing indexing.");
			m_workState.Pause();
			IndexerProgressReporterBase reporter = m_reporter;
			if (reporter != null)
				reporter.Pause();

			DisposableUtility.Dispose(ref m_timerResume);
			m_timerResume = new Timer(ResumeTimer_Tick, null, TimeSpan.Zero, TimeSpan.FromMinutes(1));

			PauseIndexing_SetNotifyIcon();
		}

		/// <summary>
		/// Resumes paused indexing.
		/// </summary>
		public void ResumeIndexing()
		{
			lock (m_dataLock)
			{
				if (!IndexingPaused)
					return;
				IndexingPaused = false;
			}

			Log.Info("Resuming indexing.");
			DisposableUtility.Dispose(ref m_timerResume);
			PublishResumeIn(TimeSpan.Zero);
			m_workState.Resume();
			IndexerProgressReporterBase reporter = m_reporter;
			if (reporter != null)
				reporter.Resume();

			if (Indexing)
				SetIndexingNotificationIconToolTip();
			else
				ClearIndexingNotificationIconToolTip();
			FinishResumeIndexing();
		}

		private void ResumeTimer_Tick(object state)
		{
			TimeSpan tsLeft;
			lock (m_dataLock)
			{
				if (!IndexingPaused)
					return;
				tsLeft = m_dtResumeAt - DateTime.UtcNow;
			}

			if (tsLeft <= TimeSpan.Zero)
			{
				ResumeIndexing();
				return;
			}

			PublishResumeIn(tsLeft);
			// Shown rounded up to the minute: 59.5 minutes left reads "1:00".
			int nMinutes = (int) Math.Ceiling(tsLeft.TotalMinutes);
			SetIndexingNotificationIconToolTip(nMinutes / 60, nMinutes % 60);
		}

		private void PublishResumeIn(TimeSpan ts)
		{
			CrossProcessMemory memory = m_memoryResumeIn;
			if (memory == null)
				return;
			using (memory.Lock())
				memory.SetBytes(BitConverter.GetBytes(ts.Ticks));
			RaiseEvent(m_eventResumeInChanged);
		}

		/// <summary>
		/// Cancels the downloads in progress.
		/// </summary>
		public void CancelDownload()
		{
			Log.Info("Canceling downloads.");
			lock (m_dataLock)
			{
				m_bDownloadsCanceled = true;
				DownloadInProgress = false;
				DownloadPaused = false;
			}

			DownloadManager downloadManager = m_services == null ? null : m_services.DownloadManager;
			if (downloadManager != null)
			{
				foreach (DownloadJob job in downloadManager.GetJobs())
					job.Cancel();
			}
			ClearDownloadingNotificationIconToolTip();
			m_eventWake.Set();
		}

		/// <summary>
		/// Starts waiting downloads now, outside the download hours.
		/// </summary>
		public void DownloadNow()
		{
			Log.Info("Downloading now.");
			lock (m_dataLock)
			{
				m_bIgnoreDownloadHours = true;
				DownloadPaused = false;
			}
			m_eventWake.Set();
		}

		/// <summary>
		/// Removes the records of application updates that the running application has caught up with.
		/// </summary>
		protected void FinalizeApplicationUpdates()
		{
			Version verApplication = GetType().Assembly.GetName().Version;
			FinalizeApplicationUpdates_UpdateRegistry(verApplication);

			if (m_services == null)
				return;
			foreach (DownloadableUpdate update in m_services.UpdateManager.GetInProgressUpdates().Where(u => u.Type == DownloadableUpdateType.Application))
			{
				Version verUpdate;
				if (VersionUtility.TryParse(update.SourceVersion, out verUpdate) && verApplication.CompareTo(verUpdate) >= 0)
					FinalizeApplicationUpdates_RemoveJob(update, m_services.UpdateManager, m_services.DownloadManager);
			}
		}

		#endregion

		#region Work

		private void DoWork()
		{
			try
			{
				DoWorkCore();
			}
			catch (Exception ex)
			{
				ApplicationUtility.LogException(ex, "The indexer's work failed.");
			}
			finally
			{
				lock (m_dataLock)
				{
					m_bWorkFinished = true;
					Indexing = false;
					DownloadInProgress = false;
				}
				Log.Info("The indexer's work is done.");
				ExitApplicationIfFinished();
			}
		}

		private void DoWorkCore()
		{
			DigitalLibraryServices services = m_services;
			ResourceManager resourceManager = services.ResourceManager;

			SetStatus(IndexerStatus.PreparingLibrary);

			// Discovery: wait until the resource manager has looked at every discovery path.
			ProtectFromSleepDuringDiscovery();
			try
			{
				if (resourceManager.IsDiscoveryRequired())
				{
					Log.Info("Discovering resources.");
					if (!CheckStorage(StorageStatus.DiscoveryLow))
					{
						ShowLowStorageMessage();
						return;
					}
					using (ManualResetEvent eventDone = new ManualResetEvent(false))
					{
						EventHandler handler = (sender, e) =>
						{
							if (!resourceManager.IsDiscovering)
								eventDone.Set();
						};
						resourceManager.IsDiscoveringChanged += handler;
						try
						{
							if (resourceManager.StartResourceDiscovery())
							{
								while (!eventDone.WaitOne(TimeSpan.FromSeconds(1)) && resourceManager.IsDiscovering && !m_workState.Canceled)
								{
								}
							}
						}
						finally
						{
							resourceManager.IsDiscoveringChanged -= handler;
						}
					}
				}
			}
			finally
			{
				FinishSleepPrevention();
			}
			if (m_workState.Canceled)
				return;

			// The catalog, the key links and the reverse interlinears, in the order IndexerProcess checks them.
			SetPreparingNotificationIconToolTipCore(1);
			if (services.LibraryCatalog.NeedsUpdateFromResourceManager(resourceManager))
			{
				Log.Info("Updating the library catalog.");
				services.LibraryCatalog.UpdateFromResourceManager(resourceManager, m_workState);
			}
			if (m_workState.Canceled)
				return;

			SetPreparingNotificationIconToolTipCore(2);
			if (services.KeyLinkManager.NeedsUpdateFromLibraryCatalog())
			{
				Log.Info("Updating the key links.");
				services.KeyLinkManager.UpdateFromLibraryCatalog(m_workState);
			}
			if (m_workState.Canceled)
				return;

			SetPreparingNotificationIconToolTipCore(3);
			if (services.ReverseInterlinearManager.NeedsUpdateFromLibraryCatalog())
			{
				Log.Info("Updating the reverse interlinears.");
				services.ReverseInterlinearManager.UpdateFromLibraryCatalog(m_workState);
			}
			ClearPreparingNotificationIconToolTip();
			if (m_workState.Canceled)
				return;

			BuildIndexes(services, resourceManager);
			if (m_workState.Canceled)
				return;

			MonitorDownloads(services);
		}

		private void BuildIndexes(DigitalLibraryServices services, ResourceManager resourceManager)
		{
			PersonalBookIndexingWorkState personalBookState = new PersonalBookIndexingWorkState(m_workState);
			lock (m_dataLock)
			{
				m_personalBookState = personalBookState;
				if (!m_bAutoIndexPersonalBooks)
					personalBookState.Cancel();
			}

			var indexes = new List<Tuple<LibraryIndex, IPausableWorkState>>();
			if (services.BibleIndex.NeedsUpdateFromResourceManager(resourceManager))
				indexes.Add(Tuple.Create((LibraryIndex) services.BibleIndex, (IPausableWorkState) m_workState));
			if (!personalBookState.Canceled && services.PersonalBookIndex.NeedsUpdateFromResourceManager(resourceManager))
				indexes.Add(Tuple.Create((LibraryIndex) services.PersonalBookIndex, (IPausableWorkState) personalBookState));
			if (services.LibraryIndex.NeedsUpdateFromResourceManager(resourceManager))
				indexes.Add(Tuple.Create(services.LibraryIndex, (IPausableWorkState) m_workState));
			if (indexes.Count == 0)
				return;

			if (!CheckStorage(StorageStatus.IndexingLow))
			{
				LibraryIndexDone_ShowLowStorageMessage();
				return;
			}

			using (GetPreventSystemSleepScope())
			using (IndexerProgressReporterBase reporter = GetIndexerProgressReporter())
			{
				var builds = new List<Tuple<LibraryIndex, IPausableWorkState, IIndexerProgress>>();
				foreach (var index in indexes)
				{
					int nIndexable, nMergeSources;
					index.Item1.UpdateFromResourceManager(services.LibraryCatalog, resourceManager, services.ReverseInterlinearManager, index.Item2, out nIndexable, out nMergeSources);
					IIndexerProgress progress;
					reporter.AddIndexerProgress(nIndexable, nMergeSources, out progress);
					builds.Add(Tuple.Create(index.Item1, index.Item2, progress));
				}

				lock (m_dataLock)
				{
					Indexing = true;
					m_reporter = reporter;
				}
				SetStatus(IndexerStatus.IndexingLibrary);
				if (IndexingPaused)
					reporter.Pause();
				else
					SetIndexingNotificationIconToolTip();
				reporter.Start();

				try
				{
					foreach (var build in builds)
					{
						if (build.Item2.Canceled)
							continue;
						using (ManualResetEvent eventDone = new ManualResetEvent(false))
						{
							LibraryIndex index = build.Item1;
							index.BuildAfterUpdate(resourceManager, services.ReverseInterlinearManager, services.LibraryCatalog, build.Item2, build.Item3, result =>
							{
								Log.Info("Building {0} finished: {1}.", index.GetType().Name, result);
								eventDone.Set();
							});
							eventDone.WaitOne();
						}
					}
				}
				finally
				{
					reporter.Stop();
					lock (m_dataLock)
					{
						Indexing = false;
						m_reporter = null;
					}
					ClearIndexingNotificationIconToolTip();
				}
			}

			if (!CheckStorage(StorageStatus.IndexingLow))
				LibraryIndexDone_ShowLowStorageMessage();
		}

		private void MonitorDownloads(DigitalLibraryServices services)
		{
			UpdateManager updateManager = services.UpdateManager;
			DownloadManager downloadManager = services.DownloadManager;

			PrepareMonitorDownloadJobs(updateManager);

			bool bShownDownloadingMessage = false;
			while (!m_workState.Canceled)
			{
				ReadOnlyCollection<DownloadableUpdate> updates = updateManager.GetInProgressUpdates();
				if (updates.Count == 0 && downloadManager.GetJobCount() == 0)
					break;
				lock (m_dataLock)
				{
					if (m_bDownloadsCanceled)
						break;
				}

				foreach (DownloadableUpdate update in updates)
				{
					if (KnownUpdatesSet != null && KnownUpdatesSet.Add(update) && StatusToUpdateDictionary != null)
					{
						List<DownloadableUpdate> list;
						if (StatusToUpdateDictionary.TryGetValue(update.Status, out list))
							list.Add(update);
					}
				}

				// Downloads wait for the download hours, unless the user asked for them now.
				int nStartHour = m_updatePreferences.StartDownloadHour;
				int nStopHour = m_updatePreferences.StopDownloadHour;
				bool bIgnoreHours;
				lock (m_dataLock)
					bIgnoreHours = m_bIgnoreDownloadHours;
				if (!bIgnoreHours && !IsWithinDownloadHours(DateTime.Now.Hour, nStartHour, nStopHour))
				{
					lock (m_dataLock)
						DownloadPaused = true;
					SetStatus(IndexerStatus.WaitingToDownload);
					ShowDownloadingPausedMessage(nStartHour);
					m_eventWake.WaitOne(TimeSpan.FromMinutes(1));
					continue;
				}

				if (!CheckStorage(StorageStatus.DownloadingLow))
				{
					StartNewDownloadJobs_ShowLowStorageMessage();
					break;
				}

				lock (m_dataLock)
				{
					DownloadPaused = false;
					DownloadInProgress = true;
					TotalBytes = updates.Sum(u => u.Size);
				}
				SetStatus(Indexing ? IndexerStatus.BackgroundDownloading : IndexerStatus.Downloading);
				if (!bShownDownloadingMessage)
				{
					bShownDownloadingMessage = true;
					ShowDownloadingMessage();
				}

				long nDownloaded = 0;
				foreach (DownloadableUpdate update in updates)
				{
					DownloadJob job = updateManager.GetDownloadJob(downloadManager, update);
					if (job == null)
						continue;

					switch (job.GetStatus())
					{
					case DownloadStatus.Finished:
						nDownloaded += update.Size;
						if (update.Type == DownloadableUpdateType.Application)
							ProcessFinishedApplicationUpdate(update, job, downloadManager);
						else
						{
							lock (m_dataLock)
								DownloadedResourcesReady = true;
							SetStatus(IndexerStatus.HasUpdates);
							ShowResourceUpdateMessage();
							RaiseEvent(m_eventResourceUpdateReady);
						}
						break;
					case DownloadStatus.Failed:
					case DownloadStatus.Canceled:
						Log.Warn("Download of {0} ended: {1}.", update, job.GetStatus());
						downloadManager.RemoveJob(job);
						break;
					}
				}

				long nTotal = Math.Max(1, TotalBytes);
				SetDownloadingNotificationIconToolTip(UpdateManager.RenderDownloadSize(TotalBytes), (int) (nDownloaded * 100 / nTotal));
				PreventSystemFromGoingToSleep();
				m_eventWake.WaitOne(TimeSpan.FromSeconds(5));
			}

			lock (m_dataLock)
			{
				DownloadInProgress = false;
				DownloadPaused = false;
			}
			ClearDownloadingNotificationIconToolTip();
			if (IsUpdateReady())
			{
				SetStatus(IndexerStatus.HasUpdates);
				SetUpdateReadyNotificationIconToolTip();
			}
		}

		/// <summary>
		/// Whether downloads may run at the given hour: always when the start and stop hours are equal, else from the
		/// start hour up to (not including) the stop hour, across midnight when the stop hour comes first.
		/// </summary>
		internal static bool IsWithinDownloadHours(int nHour, int nStartHour, int nStopHour)
		{
			if (nStartHour == nStopHour)
				return true;
			if (nStartHour < nStopHour)
				return nHour >= nStartHour && nHour < nStopHour;
			return nHour >= nStartHour || nHour < nStopHour;
		}

		private void ProcessFinishedApplicationUpdate(DownloadableUpdate update, DownloadJob job, DownloadManager downloadManager)
		{
			string strInstallerPath = ProcessFinishedApplicationUpdate_GetInstallerPath(job.DownloadFolder);
			if (!StringUtility.IsNullOrEmpty(strInstallerPath))
			{
				Version verUpdate;
				if (!VersionUtility.TryParse(update.SourceVersion, out verUpdate))
					verUpdate = new Version();
				ProcessFinishedApplicationUpdate_PersistInstallerPath(verUpdate, strInstallerPath);
				lock (m_dataLock)
				{
					ApplicationUpdateInstallerPath = strInstallerPath;
					ApplicationUpdateReady = true;
				}
				SetStatus(IndexerStatus.HasUpdates);
				ProcessFinishedApplicationUpdate_ShowApplicationUpdateNotification();
			}
			ProcessFinishedApplicationUpdate_RemoveJob(job, downloadManager);
			if (!StringUtility.IsNullOrEmpty(strInstallerPath))
				RaiseEvent(m_eventApplicationUpdateReady);
		}

		/// <summary>
		/// Publishes the storage status for the phase and tells whether there is room to go on.
		/// </summary>
		private bool CheckStorage(StorageStatus lowStatus)
		{
			StorageStatus status = GetAvailableFreeSpace() < c_nMinimumFreeBytes ? lowStatus : StorageStatus.Normal;
			CrossProcessMemory memory = m_memoryStorage;
			if (memory != null)
			{
				using (memory.Lock())
					memory.SetBytes(BitConverter.GetBytes((int) status));
				RaiseEvent(m_eventStorageChanged);
			}
			if (status != StorageStatus.Normal)
				Log.Warn("Storage is low: {0}.", status);
			return status == StorageStatus.Normal;
		}

		/// <summary>
		/// The free bytes on the disk of the user's data.
		/// </summary>
		protected virtual long GetAvailableFreeSpace()
		{
			try
			{
				string strPath = Lorvinix4ApplicationUtility.UserDataPath ?? CommonPaths.GetLocalDataPath();
				return new DriveInfo(Path.GetPathRoot(Path.GetFullPath(strPath))).AvailableFreeSpace;
			}
			catch (IOException)
			{
				return long.MaxValue;
			}
			catch (ArgumentException)
			{
				return long.MaxValue;
			}
		}

		#endregion

		#region Exit

		/// <summary>
		/// Exits once the work is done, unless a message is displayed (the message's dismissal calls this again).
		/// </summary>
		protected void ExitApplicationIfFinished()
		{
			lock (m_dataLock)
			{
				if (IsDisplayingMessage())
					return;
				if (!ExitApplicationIfFinished_ShouldExit())
					return;
			}
			ExitApplicationIfFinished_Done();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!disposing || m_bDisposed)
				return;
			m_bDisposed = true;

			m_workState.Cancel();
			m_eventWake.Set();
			DisposableUtility.Dispose(ref m_timerResume);
			if (m_threadWorker != null && !m_threadWorker.Join(TimeSpan.FromSeconds(30)))
				Log.Warn("The indexer's worker did not stop.");

			if (m_memoryStatus != null)
				SetStatus(IndexerStatus.NotRunning);

			ShutdownAdditionalServices();

			DisposableUtility.Dispose(ref m_eventCheckCommand);
			DisposableUtility.Dispose(ref m_eventShutDown);
			DisposableUtility.Dispose(ref m_eventUserShutDown);
			DisposableUtility.Dispose(ref m_eventCheckStatus);
			DisposableUtility.Dispose(ref m_eventResumeInChanged);
			DisposableUtility.Dispose(ref m_eventStorageChanged);
			DisposableUtility.Dispose(ref m_eventApplicationUpdateReady);
			DisposableUtility.Dispose(ref m_eventResourceUpdateReady);
			DisposableUtility.Dispose(ref m_eventDownloadsCanceled);
			DisposableUtility.Dispose(ref m_memoryCommand);
			DisposableUtility.Dispose(ref m_memoryStatus);
			DisposableUtility.Dispose(ref m_memoryResumeIn);
			DisposableUtility.Dispose(ref m_memoryStorage);
			DisposableUtility.Dispose(ref m_services);
			DisposableUtility.Dispose(ref m_userManager);
			DisposableUtility.Dispose(ref m_eventAlreadyRunning);

			if (m_bRegisteredStartup)
				Lorvinix4ApplicationUtility.RegisterShutdown();
			Log.Info("Indexer disposed.");
		}

		#endregion

		#region Hooks of the platform's front end

		/// <summary>Shuts down the services the front end started (icon, forms).</summary>
		protected virtual void ShutdownAdditionalServices() { }

		/// <summary>Exits the application (ends the message loop).</summary>
		protected abstract void ApplicationExit();

		/// <summary>Sets up the handlers that call <see cref="StartWork"/> once the message loop runs.</summary>
		protected abstract void SetUpStartupHandlers();

		/// <summary>Removes the handler set up by <see cref="SetUpStartupHandlers"/>.</summary>
		protected abstract void RemoveStartupHandler();

		/// <summary>Shows the paused icon.</summary>
		protected virtual void PauseIndexing_SetNotifyIcon() { }

		/// <summary>Shows the notification-area icon and its menu.</summary>
		protected virtual void ShowNotificationAreaIcon() { }

		/// <summary>The synchronization context of the calling (UI) thread.</summary>
		protected virtual SynchronizationContext GetSynchronizationContext()
		{
			return SynchronizationContext.Current;
		}

		/// <summary>Platform work once the commands are processed (e.g. relaunch at the next logon).</summary>
		protected virtual void OnProcessCommands() { }

		/// <summary>Called once the user's services are created.</summary>
		protected virtual void OnServicesCreated(DigitalLibraryServices services, User user) { }

		/// <summary>Called when another indexer already runs for the user.</summary>
		protected virtual void OnAlreadyRunning() { }

		/// <summary>Exits this instance because another indexer runs for the user.</summary>
		protected abstract void ExitAlreadyRunning();

		/// <summary>Called at the end of <see cref="ResumeIndexing"/>.</summary>
		protected virtual void FinishResumeIndexing() { }

		/// <summary>Keeps the system awake during discovery.</summary>
		protected virtual void ProtectFromSleepDuringDiscovery() { }

		/// <summary>Ends <see cref="ProtectFromSleepDuringDiscovery"/>.</summary>
		protected virtual void FinishSleepPrevention() { }

		/// <summary>Creates the reporter of the indexes' progress.</summary>
		protected abstract IndexerProgressReporterBase GetIndexerProgressReporter();

		/// <summary>Tells the user that storage is low (before downloading).</summary>
		protected virtual void ShowLowStorageMessage() { }

		/// <summary>Prepares the download monitor (known updates, finished application updates).</summary>
		protected virtual void PrepareMonitorDownloadJobs(UpdateManager updateManager) { }

		/// <summary>Tells the user that downloading has started.</summary>
		protected virtual void ShowDownloadingMessage() { }

		/// <summary>Tells the user that downloading waits for the start hour.</summary>
		protected virtual void ShowDownloadingPausedMessage(int startHour) { }

		/// <summary>Clears the update message.</summary>
		protected virtual void ClearUpdateMessage() { }

		/// <summary>Tells the user that new resources are ready.</summary>
		protected virtual void ShowResourceUpdateMessage() { }

		/// <summary>Resets the system's idle timer.</summary>
		protected virtual void PreventSystemFromGoingToSleep() { }

		/// <summary>Keeps the system awake until the returned object is disposed.</summary>
		protected virtual IDisposable GetPreventSystemSleepScope()
		{
			return Scope.Empty;
		}

		/// <summary>Clears the preparing tooltip.</summary>
		protected virtual void ClearPreparingNotificationIconToolTip() { }

		/// <summary>Tells the user that storage is low (after indexing).</summary>
		protected virtual void LibraryIndexDone_ShowLowStorageMessage() { }

		/// <summary>Exits once everything is done.</summary>
		protected abstract void ExitApplicationIfFinished_Done();

		/// <summary>Whether the program should exit now (called under <see cref="DataLockObject"/>).</summary>
		protected virtual bool ExitApplicationIfFinished_ShouldExit()
		{
			return UnsafeIsFinished() && !IsUpdateReady();
		}

		/// <summary>Shows the preparing stage (of 3).</summary>
		protected virtual void SetPreparingNotificationIconToolTipCore(int nStage) { }

		/// <summary>Clears the indexing tooltip.</summary>
		protected virtual void ClearIndexingNotificationIconToolTip() { }

		/// <summary>Shows the indexing tooltip.</summary>
		protected virtual void SetIndexingNotificationIconToolTip() { }

		/// <summary>Shows the paused tooltip: indexing resumes in the given hours and minutes.</summary>
		protected virtual void SetIndexingNotificationIconToolTip(int nHours, int nMinutes) { }

		/// <summary>Shows the update-ready tooltip.</summary>
		protected virtual void SetUpdateReadyNotificationIconToolTip() { }

		/// <summary>Removes the records of application updates not newer than the application.</summary>
		protected virtual void FinalizeApplicationUpdates_UpdateRegistry(Version verApplication) { }

		/// <summary>Removes the job of an application update the application has caught up with.</summary>
		protected virtual void FinalizeApplicationUpdates_RemoveJob(DownloadableUpdate update, UpdateManager updateManager, DownloadManager downloadManager) { }

		/// <summary>Tells the user that downloads were canceled.</summary>
		protected virtual void CancelDownloads_ShowCanceledNotification() { }

		/// <summary>Tells the user that storage is low (before new downloads).</summary>
		protected virtual void StartNewDownloadJobs_ShowLowStorageMessage() { }

		/// <summary>The installer in a finished application update's download folder ("" if none).</summary>
		protected abstract string ProcessFinishedApplicationUpdate_GetInstallerPath(string strDownloadPath);

		/// <summary>Records the installer of an application update.</summary>
		protected virtual void ProcessFinishedApplicationUpdate_PersistInstallerPath(Version verApplicationUpdate, string strApplicationUpdateInstallerPath) { }

		/// <summary>Tells the user that an application update is ready.</summary>
		protected virtual void ProcessFinishedApplicationUpdate_ShowApplicationUpdateNotification() { }

		/// <summary>Removes the job of a finished application update.</summary>
		protected virtual void ProcessFinishedApplicationUpdate_RemoveJob(DownloadJob job, DownloadManager downloadManager) { }

		/// <summary>Whether a message is displayed (exit waits for it).</summary>
		protected virtual bool IsDisplayingMessage()
		{
			return false;
		}

		/// <summary>Installs the ready update and restarts.</summary>
		protected abstract void InstallUpdate();

		/// <summary>Runs the action on the main (UI) thread.</summary>
		protected abstract void BeginInvoke(Action fn);

		/// <summary>Clears the downloading tooltip.</summary>
		protected virtual void ClearDownloadingNotificationIconToolTip() { }

		/// <summary>Shows the downloading tooltip.</summary>
		protected virtual void SetDownloadingNotificationIconToolTip(string strSize, int nPercentDone) { }

		/// <summary>Asserts that the caller runs on the expected thread.</summary>
		protected virtual void AssertContext() { }

		#endregion

		#region IndexerWorkState

		/// <summary>
		/// The work state of the indexer's worker: paused and resumed by the user, canceled on exit.
		/// </summary>
		private sealed class IndexerWorkState : IPausableWorkState
		{
			public bool Canceled
			{
				get { return m_bCanceled; }
			}

			public void WaitWhilePaused()
			{
				WaitHandle.WaitAny(new WaitHandle[] { m_eventRunning, m_eventCanceled });
			}

			public void Pause()
			{
				m_eventRunning.Reset();
			}

			public void Resume()
			{
				m_eventRunning.Set();
			}

			public void Cancel()
			{
				m_bCanceled = true;
				m_eventCanceled.Set();
			}

			readonly ManualResetEvent m_eventRunning = new ManualResetEvent(true);
			readonly ManualResetEvent m_eventCanceled = new ManualResetEvent(false);
			volatile bool m_bCanceled;
		}

		#endregion

		#region Member Data

		const int c_nMaximumCommandBytes = 256;
		const long c_nMinimumFreeBytes = 100L * 1024 * 1024;
		const string c_strErrorReportingApiKey = "";
		static readonly TimeSpan s_tsPauseDuration = TimeSpan.FromHours(1);

		static readonly Logger Log = LogManager.GetLogger("IndexerProgram");

		readonly object m_dataLock;
		readonly IndexerWorkState m_workState;
		readonly List<IndexerProcessCommand> m_pendingCommands;
		readonly AutoResetEvent m_eventWake = new AutoResetEvent(false);

		UserManager m_userManager;
		DigitalLibraryServices m_services;
		UpdateManagerPreferences m_updatePreferences;
		IErrorReporter m_errorReporter;
		bool m_bRegisteredStartup;
		CrossProcessEvent m_eventAlreadyRunning;
		Thread m_threadWorker;
		IndexerProgressReporterBase m_reporter;
		PersonalBookIndexingWorkState m_personalBookState;
		Timer m_timerResume;
		DateTime m_dtResumeAt;

		volatile bool m_bExitRequested;
		bool m_bWorkFinished;
		bool m_bDisposed;
		bool m_bAutoIndexPersonalBooks;
		bool m_bIgnoreDownloadHours;
		bool m_bDownloadsCanceled;

		CrossProcessMemory m_memoryStatus;
		CrossProcessMemory m_memoryCommand;
		CrossProcessMemory m_memoryResumeIn;
		CrossProcessMemory m_memoryStorage;
		CrossProcessEvent m_eventCheckStatus;
		CrossProcessEvent m_eventCheckCommand;
		CrossProcessEvent m_eventShutDown;
		CrossProcessEvent m_eventUserShutDown;
		CrossProcessEvent m_eventResumeInChanged;
		CrossProcessEvent m_eventStorageChanged;
		CrossProcessEvent m_eventApplicationUpdateReady;
		CrossProcessEvent m_eventResourceUpdateReady;
		CrossProcessEvent m_eventDownloadsCanceled;

		#endregion
	}
}
