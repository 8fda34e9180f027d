/*
 * Launches, monitors and signals a per-user background indexer executable through named
 * cross-process events and shared memory blocks; each name joins a module name, a channel name and
 * the user ID. Whether an indexer is alive is first inferred from whether a named "already
 * running" event exists. That is then confirmed by reading the process ID from the status block
 * and opening that process. Commands travel by appending 32-bit codes to the shared command block
 * under its lock and then raising the check-command event. Status comes back when the indexer
 * raises check-status, which rereads the status block and fires StatusChanged; process exit sets
 * the status to NotRunning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;

using Sytato.DigitalLibrary;
using Sytato.DigitalLibrary.Utility;
using BRIVIVEX.Indexer;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;

namespace BRIVIVEX.Indexer
{
	// This class has public methods of three different styles:
	//
	//  1. Static methods that don't create an instance. These are for basic communication, like "shut
	//     down" or "pause", that don't need to negotiate a lot of state.
	//
	//  2. Constructors that initialize an instance of the class. Basic usage is to stay coupled to
	//     the lifetime of the external indexer process and get notified when it exits.
	//
	//  3. Methods that need a constructed instance and live over the lifetime of the indexer object.
	//     These are for things like "StatusChanged" and "SetDownloadOnlyMode".
	//
	// The shared status memory holds the indexing status in its first four bytes and the indexer
	// process ID in the next four bytes.

	public sealed class IndexerProcess : IDisposable
	{
		private static readonly Logger Log = LogManager.GetLogger ("IndexerProcess");
		/// <summary>
		/// Capacity of the shared command block. At 4 bytes per command code it holds at most 64
		/// queued commands, and SendCommandCore skips writing any command that would go past it.
		/// </summary>
		private const int c_maximumCommandBytes = 256;

		/// <summary>
		/// Raises the user's per-user shut-down event and completes the returned result either from
		/// the process's Exited handler or, when no process can be found or watched, before
		/// returning.
		/// </summary>
		public static IAsyncResult BeginStopForUser (Sytato.DigitalLibrary.User user, AsyncCallback callback, object state)
		{
			var result = new AsyncResult (callback, state);
			if (IsRunning (user.Id))
			{
				// Try to get an event when the indexer process exits, then fire the shut
				// down event, then (if that worked) wait for the process to go away. As
				// a fallback, if the fast exit pathway doesn't work, then we just
				// synchronously spin waiting for the shut-down to take effect.
				bool bProcessEventsWorking = false;
				{
					Process process;
					// The process ID is read from bytes 4-7 of the status block. GetProcessById
					// throws ArgumentException when no process has that ID, so the result
					// completes at once and the shut-down event is never raised.
					try
					{
						using (var memoryStatus = CreateStatusMemory (user.Id))
							process = Process.GetProcessById (GetProcessId (memoryStatus));
					}
					catch (ArgumentException)
					{
						result.Finish (true);
						return result;
					}
					try
					{
						// The Exited handler is attached before the shut-down event is raised. The
						// lambda captures the Process and disposes it when the exit arrives.
						process.EnableRaisingEvents = true;
						process.Exited += (sender, e) =>
						{
							process.Dispose ();
							result.Finish (false);
						};
						bProcessEventsWorking = true;
					}
					catch (Win32Exception ex)
					{
						ApplicationUtility.LogException (ex, "Can't subscribe to Indexer process events.");
					}
				}
				Log.Info ("Setting per-user indexer shut down event.");
				// The shut-down event is raised whether or not exit events could be subscribed.
				using (var eventShutDown = CreateShutDownEvent (user.Id))
					eventShutDown.RaiseEvent ();
				if (!bProcessEventsWorking)
				{
					Log.Warn ("Synchronously checking for indexer exit.");
					// Polling fallback: up to 10 checks half a second apart, so about 5 seconds at
					// most. The result then completes whether or not the indexer has gone.
					for (int i = 0; i < 10 && IsRunning (user.Id); i++)
						Thread.Sleep (TimeSpan.FromSeconds (0.5));
					Log.Info ("Indexer is {0} running.", IsRunning (user.Id) ? "still" : "not");
					result.Finish (true);
				}
			}
			else
				result.Finish (true);
			return result;
		}

		public static void EndStopForUser (IAsyncResult result)
		{
			// Any IAsyncResult not created by BeginStopForUser is rejected; completion is then
			// handed to the shared AsyncResult type.
			var asyncResult = result as AsyncResult;
			if (asyncResult == null)
				throw new ArgumentException ("The IAsyncResult must have been returned from BeginStopForUser.", "result");
			asyncResult.EndInvoke ();
		}

		public static void StartForUser (Sytato.DigitalLibrary.User user, IDigitalLibraryServices services)
		{
			// Constructing an instance runs the attach-or-launch logic. Disposing it right away
			// releases only this side's handles, and a launched indexer keeps running.
			using (new IndexerProcess (user, services))
			{
			}
		}

		/// <summary>
		/// Stop, pause, install and cancel pass false, so they only reach an indexer that is
		/// already running; start and resume pass true, so they may launch it first.
		/// </summary>
		public static void StopPersonalBookIndexingForUser (Sytato.DigitalLibrary.User user, IDigitalLibraryServices services)
		{
			SendIndexerCommand (IndexerProcessCommand.StopPersonalBookIndexing, user, services, false);
		}

		public static void StartPersonalBookIndexingForUser (Sytato.DigitalLibrary.User user, IDigitalLibraryServices services)
		{
			SendIndexerCommand (IndexerProcessCommand.StartPersonalBookIndexing, user, services, true);
		}

		public static void PauseIndexingForUser (Sytato.DigitalLibrary.User user, IDigitalLibraryServices services)
		{
			SendIndexerCommand (IndexerProcessCommand.PauseIndexing, user, services, false);
		}

		public static void ResumeIndexingForUser (Sytato.DigitalLibrary.User user, IDigitalLibraryServices services)
		{
			SendIndexerCommand (IndexerProcessCommand.ResumeIndexing, user, services, true);
		}

		public static void InstallUpdateForUser (Sytato.DigitalLibrary.User user, IDigitalLibraryServices services)
		{
			SendIndexerCommand (IndexerProcessCommand.InstallUpdate, user, services, false);
		}

		public static void CancelDownloadsForUser (Sytato.DigitalLibrary.User user, IDigitalLibraryServices services)
		{
			SendIndexerCommand (IndexerProcessCommand.CancelDownloads, user, services, false);
		}

		/// <summary>
		/// Chained constructors default to no initial commands and to starting the indexer when
		/// needed.
		/// </summary>
		public IndexerProcess (Sytato.DigitalLibrary.User user, IDigitalLibraryServices services)
			: this (user, services, Enumerable.Empty<IndexerProcessCommand>(), true)
		{
		}

		public IndexerProcess (Sytato.DigitalLibrary.User user, IDigitalLibraryServices services, IEnumerable<IndexerProcessCommand> initialCommands)
			: this (user, services, initialCommands, true)
		{
		}

		/// <summary>
		/// Opens this user's IPC objects, then attaches to a live indexer, launches a new one, or
		/// stays with m_process null. Initial commands reach an attached indexer through shared
		/// memory and a newly launched one through its command line. In the remaining case they are
		/// not sent.
		/// </summary>
		public IndexerProcess (Sytato.DigitalLibrary.User user, IDigitalLibraryServices services, IEnumerable<IndexerProcessCommand> initialCommands, bool bStartIfNotRunning)
		{
			if (user == null)
				throw new ArgumentNullException ("user");
			if (services == null)
				throw new ArgumentNullException ("services");
			if (initialCommands == null)
				throw new ArgumentNullException ("initialCommands");

			m_lock = new object ();

			// Create and configure our own inter-process communication object
			m_eventCheckStatus = CreateCheckStatusEvent (user.Id);
			m_eventCheckStatus.EventRaised += CheckStatus_EventRaised;

			m_memoryStatus = CreateStatusMemory (user.Id);

			m_eventCheckCommand = CreateCheckCommandEvent (user.Id);
			m_memoryCommand = CreateCommandMemory (user.Id);

			// See if the process is already running
			bool bAlreadyRunning = IsRunning (user.Id);
			if (bAlreadyRunning)
			{
				// bAlreadyRunning only means that the process might still be running. The first step is
				// to see if we can retrieve the process ID from the shared memory.
				int nProcessId = GetProcessId (m_memoryStatus);

				try
				{
					m_process = Process.GetProcessById (nProcessId);
				}
				catch (ArgumentException)
				{
					// Nope, it's dead.
					m_process = null;
				}

				if (m_process != null)
				{
					// Still running. Validate the status as a double-check, in case we didn't load the correct
					// shared memory...
					m_status = GetStatus ();
					Log.Info ("Indexer is already running for user {0} with status {1}.", user.Id, m_status);

					// A live process whose status reads NotRunning is treated as exiting. The
					// reference is released and bAlreadyRunning cleared, so the launch checks
					// below may start a fresh indexer.
					if (m_status == IndexerStatus.NotRunning)
					{
						Log.Info ("Indexer status is NotRunning; assuming that it is shutting down.");
						m_process.DisposeAndNullOutReference ();
						bAlreadyRunning = false;
					}
				}
				else
					bAlreadyRunning = false;
			}

			if (!bAlreadyRunning)
			{
				if (bStartIfNotRunning)
				{
					// Start the Indexer process if we should

					Log.Info ("Indexer is not running for user {0}.", user.Id);

					// Each condition is evaluated only if all earlier ones were false, so only the
					// first reason found is logged.
					var bShouldLaunchIndexer = false;
					if (services.ResourceManager.IsDiscoveryRequired ())
					{
						Log.Info ("Launching indexer because discovery is required.");
						bShouldLaunchIndexer = true;
					}
					else if (services.LibraryCatalog.NeedsUpdateFromResourceManager (services.ResourceManager))
					{
						Log.Info ("Launching indexer because the library catalog needs to be updated.");
						bShouldLaunchIndexer = true;
					}
					else if (services.KeyLinkManager.NeedsUpdateFromLibraryCatalog ())
					{
						Log.Info ("Launching indexer because the keylink manager needs to be updated.");
						bShouldLaunchIndexer = true;
					}
					else if (services.ReverseInterlinearManager.NeedsUpdateFromLibraryCatalog ())
					{
						Log.Info ("Launching indexer because the reverse interlinear manager needs to be updated.");
						bShouldLaunchIndexer = true;
					}
					else if (services.BibleIndex.NeedsUpdateFromResourceManager (services.ResourceManager))
					{
						Log.Info ("Launching indexer because the Bible index needs to be updated.");
						bShouldLaunchIndexer = true;
					}
					else if (services.PersonalBookIndex.NeedsUpdateFromResourceManager (services.ResourceManager))
					{
						Log.Info ("Launching indexer because the Personal Book index needs to be updated.");
						bShouldLaunchIndexer = true;
					}
					else if (services.LibraryIndex.NeedsUpdateFromResourceManager (services.ResourceManager))
					{
						Log.Info ("Launching indexer because the library index needs to be updated.");
						bShouldLaunchIndexer = true;
					}
					else if (services.DownloadManager.GetJobCount () != 0)
					{
						Log.Info ("Launching indexer because there are BITS download jobs.");
						bShouldLaunchIndexer = true;
					}
					else if (services.UpdateManager.HasInProgressUpdates ())
					{
						Log.Info ("Launching indexer because there are in-progress updates.");
						bShouldLaunchIndexer = true;
					}

					if (bShouldLaunchIndexer)
					{
						// Status is set here because nothing has yet been read from the status
						// block for the new process.
						m_status = IndexerStatus.PreparingLibrary;
						var strFileName = GetIndexerExecutableLocation ();
						var strUserCommandLineArg = "/user:" + user.Id;
						var strLanguageCommandLineArg = "/lang:" + Culture.Current.LanguageName;
						// For two commands with codes 3 and 7 this yields "/commands:3,7". With no
						// commands it is null and WhereNotNull drops it, leaving "/user:<id>
						// /lang:<language>".
						var strInitialCommandsCommandLineArg = initialCommands.Any ()
							? "/commands:" + initialCommands
								.Cast<int>()
								.Select (n => n.ToString (Culture.Invariant.FormatCultureInfo))
								.Join (",")
							: null;
						Log.Debug ("Starting indexer process {0}.", strFileName);
						var startInfo = new ProcessStartInfo
						{
							FileName = strFileName,
							WorkingDirectory = Path.GetDirectoryName (strFileName),
							UseShellExecute = false,
							Arguments = new[] { strUserCommandLineArg, strLanguageCommandLineArg, strInitialCommandsCommandLineArg }
								.Enumerate()
								.WhereNotNull()
								.Join (" "),
						};
						m_process = Process.Start (startInfo);
					}
				}
			}

			if (m_process != null)
			{
				// If subscribing fails, exit is noticed only through check-status events, because
				// Process_Exited never runs.
				Log.Info ("Indexer process ID is {0}; watching for exit.", m_process.Id);
				try
				{
					m_process.EnableRaisingEvents = true;
					m_process.Exited += Process_Exited;
				}
				catch (Win32Exception exception)
				{
					ApplicationUtility.LogException (exception, "Can't subscribe to Indexer process events.");
				}
			}

			if (bAlreadyRunning)
			{
				foreach (var command in initialCommands)
					SendCommandCore (command);
			}
		}

		public IndexerStatus Status
		{
			get { return m_status; }
		}

		public event EventHandler StatusChanged;

		/// <summary>
		/// These need no attached process: the code is still appended to the command block and the
		/// check-command event is still raised.
		/// </summary>
		public void SetDownloadOnlyMode ()
		{
			SendCommandCore (IndexerProcessCommand.EnterDownloadOnlyMode);
		}

		public void UpdateDownloadTime ()
		{
			SendCommandCore (IndexerProcessCommand.UpdateDownloadTime);
		}

		public void IgnoreDownloadTime ()
		{
			SendCommandCore (IndexerProcessCommand.IgnoreDownloadTime);
		}

		public void Dispose ()
		{
			// Setting the flag under m_lock first makes both event handlers skip status reads and
			// process detaching while the references below are being nulled.
			lock (m_lock)
				m_bDisposeStarted = true;

			// This doesn't actually kill the process (although it could).
			m_process.DisposeAndNullOutReference ();

			m_eventCheckCommand.DisposeAndNullOutReference ();
			m_memoryCommand.DisposeAndNullOutReference ();

			m_eventCheckStatus.DisposeAndNullOutReference ();
			m_memoryStatus.DisposeAndNullOutReference ();
		}

		internal static CrossProcessEvent CreateAlreadyRunningEvent (string strUserId, out bool bCreatedNew)
		{
			// bCreatedNew reports whether this call created the named event; IsRunning reads "not
			// newly created" as the indexer holding it.
			return new CrossProcessEvent (CommonPaths.LorvinixModuleName + ".Indexer:" + strUserId, out bCreatedNew);
		}

		internal static CrossProcessEvent CreateCheckCommandEvent (string strUserId)
		{
			return new CrossProcessEvent (CommonPaths.LorvinixModuleName + ".Indexer.CheckCommand:" + strUserId);
		}

		/// <summary>
		/// This name has no user suffix, so it is shared across users, unlike the overload below.
		/// </summary>
		internal static CrossProcessEvent CreateShutDownEvent ()
		{
			return new CrossProcessEvent (CommonPaths.LorvinixModuleName + ".Indexer.ShutDown");
		}

		internal static CrossProcessEvent CreateShutDownEvent (string strUserId)
		{
			return new CrossProcessEvent (CommonPaths.LorvinixModuleName + ".Indexer.ShutDown:" + strUserId);
		}

		/// <summary>
		/// Both processes must build identical names for these events and blocks to connect; the
		/// user suffix keeps each user's channels separate.
		/// </summary>
		public static CrossProcessEvent CreateCheckStatusEvent (string strUserId)
		{
			return new CrossProcessEvent (CommonPaths.LorvinixModuleName + ".Indexer.CheckStatus:" + strUserId);
		}

		public static CrossProcessEvent CreateResumeInChangedEvent (string strUserId)
		{
			return new CrossProcessEvent (CommonPaths.LorvinixModuleName + ".Indexer.ResumeInChanged:" + strUserId);
		}

		public static CrossProcessEvent CreateProgressChangedEvent (string strUserId)
		{
			return new CrossProcessEvent (CommonPaths.LorvinixModuleName + ".Indexer.ProgressChanged:" + strUserId);
		}

		public static CrossProcessEvent CreateStorageChangedEvent (string strUserId)
		{
			return new CrossProcessEvent (CommonPaths.LorvinixModuleName + ".Indexer.StorageChanged:" + strUserId);
		}

		public static CrossProcessEvent CreateApplicationUpdateReadyEvent (string strUserId)
		{
			return new CrossProcessEvent (CommonPaths.LorvinixModuleName + ".Indexer.ApplicationUpdateReady:" + strUserId);
		}

		public static CrossProcessEvent CreateResourceUpdateReadyEvent (string strUserId)
		{
			return new CrossProcessEvent (CommonPaths.LorvinixModuleName + ".Indexer.ResourceUpdateReady:" + strUserId);
		}

		public static CrossProcessEvent CreateDownloadsCanceledEvent (string strUserId)
		{
			return new CrossProcessEvent (CommonPaths.LorvinixModuleName + ".Indexer.DownloadsCanceled:" + strUserId);
		}

		internal static CrossProcessMemory CreateCommandMemory (string strUserId)
		{
			return new CrossProcessMemory (CommonPaths.LorvinixModuleName + ".Indexer.Command:" + strUserId, c_maximumCommandBytes);
		}

		public static CrossProcessMemory CreateStatusMemory (string strUserId)
		{
			// Size 8 fits the two 32-bit fields read by GetStatus and GetProcessId.
			return new CrossProcessMemory (CommonPaths.LorvinixModuleName + ".Indexer.Status:" + strUserId, 8);
		}

		public static CrossProcessMemory CreateProgressMemory (string strUserId)
		{
			return new CrossProcessMemory (CommonPaths.LorvinixModuleName + ".Indexer.Progress:" + strUserId, 8);
		}

		public static CrossProcessMemory CreateResumeInMemory (string strUserId)
		{
			return new CrossProcessMemory (CommonPaths.LorvinixModuleName + ".Indexer.ResumeIn:" + strUserId, 8);
		}

		public static CrossProcessMemory CreateStorageMemory (string strUserId)
		{
			return new CrossProcessMemory (CommonPaths.LorvinixModuleName + ".Indexer.Storage:" + strUserId, 4);
		}

		private IndexerStatus GetStatus ()
		{
			// Returns NotRunning without touching shared memory when no process is attached or it
			// has exited, or when the status block has been released.
			if (!HasIndexerExited() && m_memoryStatus != null)
				return GetStatus (m_memoryStatus);
			return IndexerStatus.NotRunning;
		}

		private bool HasIndexerExited ()
		{
			// A null process counts as exited. If HasExited throws Win32Exception, the exception
			// is logged and the process is treated as alive, so status still comes from shared
			// memory.
			if (m_process == null)
				return true;
			try
			{
				return m_process.HasExited;
			}
			catch (Win32Exception win32Exception)
			{
				ApplicationUtility.LogException (win32Exception, "Can't query HasExited for Indexer process.");
				return false;
			}
		}

		private void SendCommandCore (IndexerProcessCommand command)
		{
			// Appends the command's 4-byte machine-endian code to whatever the block already
			// holds, under the block's cross-process lock. For example, a block holding 8 bytes
			// (two queued commands) becomes 12. At 256 bytes (64 commands) the new code is not
			// written, but the event below is still raised.
			byte[] commandBytes = BitConverter.GetBytes ((int) command);

			using (m_memoryCommand.Lock ())
			{
				var oldCommandBytes = m_memoryCommand.GetBytes ();
				var newLength = oldCommandBytes.Length + commandBytes.Length;
				if (newLength <= c_maximumCommandBytes)
				{
					var newCommandBytes = new byte[newLength];
					Array.Copy (oldCommandBytes, newCommandBytes, oldCommandBytes.Length);
					Array.Copy (commandBytes, 0, newCommandBytes, oldCommandBytes.Length, commandBytes.Length);
					m_memoryCommand.SetBytes (newCommandBytes);
				}
			}
			m_eventCheckCommand.RaiseEvent ();
		}

		private static bool IsRunning (string strUserId)
		{
			// Briefly opens the named event and closes it. If the name already existed, another
			// holder has it open, which is read as running. If it did not exist, this call creates
			// it for that moment and reports not running.
			bool bCreatedNew;
			using (CreateAlreadyRunningEvent (strUserId, out bCreatedNew))
				return !bCreatedNew;
		}

		private static void SendIndexerCommand (IndexerProcessCommand command, Sytato.DigitalLibrary.User user, IDigitalLibraryServices services, bool startIfNotRunning)
		{
			// When the indexer is down and startIfNotRunning is false, no instance is built and
			// nothing is sent. Otherwise a temporary instance attaches or launches, queues the
			// command, and is disposed.
			var isRunning = IsRunning (user.Id);
			if (isRunning || startIfNotRunning)
			{
				using (var indexerProcess = new IndexerProcess (user, services, Enumerable.Empty<IndexerProcessCommand>(), startIfNotRunning))
					indexerProcess.SendCommandCore (command);
			}
		}

		private static IndexerStatus GetStatus (CrossProcessMemory memoryStatus)
		{
			IndexerStatus status;
			using (memoryStatus.Lock ())
			{
				byte[] status_bytes = memoryStatus.GetBytes ();
				// Bytes 0-3 are read as an Int32 and cast straight to IndexerStatus.
				status = (IndexerStatus) BitConverter.ToInt32 (status_bytes, 0);
			}
			return status;
		}

		private static int GetProcessId (CrossProcessMemory memoryStatus)
		{
			int nProcessId;
			using (memoryStatus.Lock ())
			{
				byte[] status_bytes = memoryStatus.GetBytes ();
				// If no process has this ID, GetProcessById throws ArgumentException, which both
				// callers treat as the indexer being gone.
				nProcessId = BitConverter.ToInt32 (status_bytes, 4);
			}

			return nProcessId;
		}

		/// <summary>
		/// Runs when the indexer raises check-status. The lock pairs with Dispose so status memory
		/// is not read once disposal has begun. StatusChanged is still raised outside the lock in
		/// that case, carrying the last known status.
		/// </summary>
		private void CheckStatus_EventRaised (object sender, EventArgs e)
		{
			lock (m_lock)
			{
				if (!m_bDisposeStarted)
					m_status = GetStatus ();
			}
			StatusChanged.Raise (this);
		}

		private void Process_Exited (object sender, EventArgs e)
		{
			// The handler unhooks itself unless Dispose has already started, in which case Dispose
			// is releasing the Process. m_status is then set to NotRunning outside the lock and
			// StatusChanged fires.
			lock (m_lock)
			{
				// Detach from the process object so that we don't respond to the indexer's exit
				// event more than once.
				if (!m_bDisposeStarted && m_process != null)
				{
					m_process.Exited -= Process_Exited;
					m_process.EnableRaisingEvents = false;
				}
			}

			m_status = IndexerStatus.NotRunning;
			StatusChanged.Raise (this);
		}

		private string GetIndexerExecutableLocation ()
		{
			// Expects the indexer executable beside this assembly's file; launching also uses that
			// folder as the working directory.
			return Path.Combine (Path.GetDirectoryName (GetType ().Assembly.Location), CommonPaths.IndexerFileName);
		}

		// Lock
		private object m_lock;
		private bool m_bDisposeStarted;

		// Status
		private IndexerStatus m_status;

		// Event get/set
		private CrossProcessEvent m_eventCheckStatus;
		private CrossProcessEvent m_eventCheckCommand;

		// Memory get/set
		private CrossProcessMemory m_memoryStatus;
		private CrossProcessMemory m_memoryCommand;

		// The indexer process, if it is known
		private Process m_process;
	}
}
