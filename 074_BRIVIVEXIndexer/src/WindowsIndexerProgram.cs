#region Using directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Sytato.DigitalLibrary;
using Sytato.DigitalLibrary.Lorvinix;
using Sytato.DigitalLibrary.Utility;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Net;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;
using Microsoft.Win32;

#endregion

namespace BRIVIVEX.Indexer
{
    /// <summary>
    /// Provides an implementation of an indexer program for the Microsoft Windows platform.
    /// </summary>
    public sealed class WindowsIndexerProgram : IndexerProgram
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WindowsIndexerProgram"/> class.
        /// </summary>
        /// <param name="args">Command-line arguments.</param>
        public WindowsIndexerProgram(string[] args)
        {
            // The first argument with each prefix wins, matched without regard to case. The value
            // is the rest of the argument, which may be empty, and a missing argument gives null.
            string strUserIdArgument = args.FirstOrDefault(arg => arg.StartsWith(c_strUserIdArgumentPrefix, StringComparison.OrdinalIgnoreCase));
            CommandLineUserId = null == strUserIdArgument ? null : strUserIdArgument.Substring(c_strUserIdArgumentPrefix.Length);

            string strLanguageArgument = args.FirstOrDefault(arg => arg.StartsWith(c_strLanguageArgumentPrefix, StringComparison.OrdinalIgnoreCase));
            CommandLineLanguage = null == strLanguageArgument ? null : strLanguageArgument.Substring(c_strLanguageArgumentPrefix.Length);

            // The culture is set before the commands are parsed and before anything else loads
            // resources, so later strings are localized.
            SetCultureFromLanguage();

            string strCommandArgument = args.FirstOrDefault(arg => arg.StartsWith(c_strCommandArgumentPrefix, StringComparison.OrdinalIgnoreCase));
            string strCommandSpecification = null == strCommandArgument ? null : strCommandArgument.Substring(c_strCommandArgumentPrefix.Length);
            CommandLineCommands = ParseCommandLineCommands(strCommandSpecification);

            // Set the home directory for Lorvinix Platform Services.
            LorvinixResourceDriver.Initialize();

            // Work is not started here; it waits for the first Idle event after the message loop
            // is running.
            FinishInitialization();
        }
        #endregion

        #region DLL Imports

        [DllImport("user32.dll")]
        private static extern short GetAsyncKeyState(int nKey);

        #endregion

        /// <summary>
        /// Shuts down additional services started by the concrete indexer program implementation.
        /// </summary>
        protected override void ShutdownAdditionalServices()
        {
            // Dispose through ref also sets the field to null. The current icon is not disposed
            // here.
            DisposableUtility.Dispose(ref m_notification);
            DisposableUtility.Dispose(ref m_formMessage);
        }

        /// <summary>
        /// Exits the application.  (Simply calls the highly platform-dependent Application.Exit method.)
        /// </summary>
        protected override void ApplicationExit()
        {
            Application.Exit();
        }

        /// <summary>
        /// Sets up startup handlers for this indexer program instance.
        /// </summary>
        protected override void SetUpStartupHandlers()
        {
            // SessionEnded occurs when user signs out of their account
            SystemEvents.SessionEnded += SystemEvents_SessionEnded;

            // Watch for the Idle event to occur and
            //  then activate the indexing AFTER this
            Application.Idle += Application_Startup;
        }

        /// <summary>
        /// Sets the notification icon for a paused indexing state.
        /// </summary>
        protected override void PauseIndexing_SetNotifyIcon()
        {
            SetNotifyIcon(CommonPaths.IconName + "Paused");
        }

        /// <summary>
        /// Removes the startup handler for the concrete indexer program instance.
        /// </summary>
        protected override void RemoveStartupHandler()
        {
            Application.Idle -= Application_Startup;
        }

        /// <summary>
        /// Loads the icon that was embedded within the application resources with the specified name.
        /// </summary>
        /// <param name="strName">Name of the icon within application resources.</param>
        /// <returns>The icon.</returns>
        private static Icon LoadIcon(string strName)
        {
            // The screen DPI is read from the desktop device context. At 96 DPI or below the 16x16
            // image is picked out of the .ico; above that the icon's default size is used.
            bool bLowDPI;
            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
            {
                bLowDPI = g.DpiX <= 96;
            }

            Log.Debug("Loading icon {0}.ico.", strName);
            // Resource names are "BRIVIVEX.Indexer." plus the name plus ".ico", so a name such as
            // IconName + "Paused" must match an embedded file exactly.
            using (Stream stm = typeof(WindowsIndexerProgram).Assembly.GetManifestResourceStream("BRIVIVEX.Indexer." + strName + ".ico"))
            {
                if (stm != null)
                    return bLowDPI ? new Icon(stm, 16, 16) : new Icon(stm);

                Log.Error("The icon named {0}.ico was not found in the application resources.", strName);
                // A missing resource yields null rather than an exception; callers must check for
                // null before assigning the icon.
                return null;
            }
        }

        /// <summary>
        /// Sets the icon for the notification area tray.
        /// </summary>
        /// <param name="strName">Name of the icon within the application resources.</param>
        private void SetNotifyIcon(string strName)
        {
            // Load the appropriate icon from our resources.
            Icon icon = LoadIcon(strName);

            // If loading the icon succeeded, use it.
            // (If we don't do this check,
            // and if we previously failed,
            // no icon would appear in the tray!)
            if (null != icon)
            {
                // The new icon is assigned before the old one is disposed, so the tray never
                // refers to a disposed handle.
                m_notification.Icon = icon;

                // And since we're now using the new icon, and it no longer depends
                // on the old icon, the old icon can be disposed of.
                DisposableUtility.Dispose(ref m_iconCurrent);
                m_iconCurrent = icon;
            }
        }

        /// <summary>
        /// Shows the icon for the notification area tray.
        /// </summary>
        protected override void ShowNotificationAreaIcon()
        {
            // Load the appropriate icon from our resources.
            // NOTE:  We keep the icon in an instance member because the notification area tray icon
            // DOES NOT MAKE ITS OWN COPY OF THE ICON.  It simply passes its handle to the
            // underlying NOTIFYICONDATA structure.  Thus, while we don't need to dispose it ourselves,
            // we DO need to keep it alive for the entire duration of its being used by the
            // notification area icon!
            m_iconCurrent = LoadIcon(CommonPaths.IconName);

            // And use that icon with the notification area tray icon.
            m_notification = new NotificationAreaIcon
            {
                Icon = m_iconCurrent,
                ToolTipText = Culture.Current.Format(OurResources.PreparingToolTip, LongApplicationTitle)
            };

            // Set up the menu items.
            m_notification.AddContextMenuItem(OurResources.InstallUpdateMenuCaption
                , (s, e) => InstallUpdate()
                , (s, e) => NotificationAreaIcon_ContextMenuUpdate(ContextMenuItem.InstallUpdate, e)
                );
            m_notification.AddContextMenuItem(Culture.Current.Format(OurResources.RestartMenuCaption, ShortApplicationTitle)
                , (s, e) => InstallUpdate()
                , (s, e) => NotificationAreaIcon_ContextMenuUpdate(ContextMenuItem.RestartGarderel, e)
                );
            m_notification.AddContextMenuItem(OurResources.CancelDownloadMenuCaption
                , (s, e) => NotificationAreaIcon_CancelDownload()
                , (s, e) => NotificationAreaIcon_ContextMenuUpdate(ContextMenuItem.CancelDownload, e)
                );
            m_notification.AddContextMenuItem(OurResources.DownloadNowMenuCaption
                , (s, e) => NotificationAreaIcon_DownloadNow()
                , (s, e) => NotificationAreaIcon_ContextMenuUpdate(ContextMenuItem.DownloadNow, e)
                );
            m_notification.AddContextMenuItem(OurResources.PauseIndexingMenuCaption
                , (s, e) => NotificationAreaIcon_PauseIndexing()
                , (s, e) => NotificationAreaIcon_ContextMenuUpdate(ContextMenuItem.PauseIndexing, e)
                );
            m_notification.AddContextMenuItem(OurResources.ResumeIndexingMenuCaption
                , (s, e) => NotificationAreaIcon_ResumeIndexing()
                , (s, e) => NotificationAreaIcon_ContextMenuUpdate(ContextMenuItem.ResumeIndexing, e)
                );

            // Show the hidden UI, if requested.
            if (ShowHiddenUI)
            {
                m_notification.AddContextMenuItem(OurResources.CancelAllMenuCaption
                    , (s, e) => Application.Exit()
                    , (s, e) => NotificationAreaIcon_ContextMenuUpdate(ContextMenuItem.CancelAll, e)
                    );
            }

            // Put something down so that we're notified for double-clicks.
            m_notification.DoubleClick += NotificationAreaIcon_DoubleClick;
            m_notification.SingleClick += NotificationAreaIcon_SingleClick;

            // And kick it up.
            m_notification.Show();
        }

        /// <summary>
        /// Handles the ContextMenuUpdate event of our notification area (a.k.a. system tray) icon.
        /// The common handler determines which menu item needs updating and takes
        /// the action necessary to set the appropriate menu attributes.
        /// </summary>
        /// <param name="item">The menu item being updated.</param>
        /// <param name="e">Event arguments.</param>
        private void NotificationAreaIcon_ContextMenuUpdate(ContextMenuItem item, NotificationAreaIconContextMenuUpdateEventArgs e)
        {
            // The indexing and download flags are changed from other threads, so they are read
            // under the same lock the base class uses.
            lock (DataLockObject)
            {
                // Determine which menu item is being updated.
                switch (item)
                {
                    case ContextMenuItem.PauseIndexing:
                        // Pause and Resume are mutually exclusive. Pause stays hidden while no indexing
                        // is running; Resume shows whenever the work is paused (also before indexing).
                        e.IsHidden = !Indexing || IndexingPaused;
                        break;
                    case ContextMenuItem.ResumeIndexing:
                        e.IsHidden = !IndexingPaused;
                        break;
                    case ContextMenuItem.CancelDownload:
                        e.IsHidden = !DownloadInProgress;
                        break;
                    case ContextMenuItem.InstallUpdate:
                        // Install and Restart are both marked default, but their hidden conditions
                        // never hold together: Restart is hidden whenever an application update is
                        // ready.
                        e.IsHidden = !ApplicationUpdateReady || DownloadInProgress;
                        e.IsDefault = true;
                        break;
                    case ContextMenuItem.RestartGarderel:
                        e.IsHidden = !DownloadedResourcesReady || ApplicationUpdateReady || DownloadInProgress;
                        e.IsDefault = true;
                        break;
                    case ContextMenuItem.CancelAll:
                        // Show Cancel All only when Ctrl-Shift is pressed.
                        e.IsHidden = (GetAsyncKeyState(VK_SHIFT) >= 0) || !(GetAsyncKeyState(VK_CONTROL) < 0);
                        break;
                    case ContextMenuItem.DownloadNow:
                        e.IsHidden = !DownloadPaused;
                        break;
                }
            }
        }

        /// <summary>
        /// Handles the click event of the "Pause indexing" menu item of our notification area (a.k.a. system tray) icon.
        /// </summary>
        private void NotificationAreaIcon_PauseIndexing()
        {
            PauseIndexing();
        }

        /// <summary>
        /// Handles the click event of the "Resume indexing" menu item of our notification area (a.k.a. system tray) icon.
        /// </summary>
        private void NotificationAreaIcon_ResumeIndexing()
        {
            Log.Info("'Resume indexing' context menu command was invoked.");
            ResumeIndexing();
        }

        /// <summary>
        /// Handles the click event of the "Cancel Download" menu item of our notification area
        /// (a.k.a. system tray) icon.
        /// </summary>
        private void NotificationAreaIcon_CancelDownload()
        {
            Log.Info("'Cancel Download' context menu command was invoked.");
            CancelDownload();
        }

        /// <summary>
        /// Handles the click event of the "Download Now" menu item of our notification area
        /// (a.k.a. system tray) icon.
        /// </summary>
        private void NotificationAreaIcon_DownloadNow()
        {
            Log.Info("'Download now' context menu command was invoked.");
            DownloadNow();
        }

        /// <summary>
        /// Handles the double-click event of our notification area (a.k.a. system tray) icon.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void NotificationAreaIcon_DoubleClick(object sender, EventArgs e)
        {
            Log.Debug("Notification area icon was double-clicked.");

            ActivateMessageForm();

            // If there is an application update ready, we should just install it and restart
            bool isUpdateReady = IsUpdateReady();
            if (isUpdateReady)
            {
                InstallUpdate();
            }
        }

        /// <summary>
        /// Handles the single-click event of our notification area (a.k.a. system tray) icon.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void NotificationAreaIcon_SingleClick(object sender, NotificationAreaIconSingleClickEventArgs e)
        {
            Log.Debug("Notification area icon was single-clicked.");

            ActivateMessageForm();
            // The context menu is opened on a single click as well, so left-clicking shows the
            // same menu as right-clicking.
            m_notification.ShowContextMenu();
        }

        /// <summary>
        /// Gets the synchronization context of this indexer program instance.
        /// This virtual method is provided specifically for unit testing.
        /// </summary>
        /// <returns>The synchronization context of this indexer program instance.</returns>
        protected override SynchronizationContext GetSynchronizationContext()
        {
            // This is null unless it is called on a thread with a message loop installed, such as
            // the Windows Forms UI thread.
            return SynchronizationContext.Current;
        }

        /// <summary>
        /// Perform extra operations not common to all platforms.
        /// </summary>
        protected override void OnProcessCommands()
        {
            using (RegistryKey runOnceKey = OpenRunOnceKey())
            {
                if (null != runOnceKey)
                {
                    // The RunOnce entry relaunches the indexer for the same user, and language if
                    // one was given, at the next logon. The command list is not carried over.
                    string strIndexerCommandLine =
                        "\"{0}\" ".FormatInvariant(GetType().Assembly.Location)
                        + c_strUserIdArgumentPrefix + UserId;

                    if (CommandLineLanguage != null)
                        strIndexerCommandLine += " /lang:" + CommandLineLanguage;

                    // The value name includes the user ID, so each user's indexer keeps its own
                    // entry; IndexingComplete deletes the same name once work is finished.
                    runOnceKey.SetValue(GetRunOnceName(), strIndexerCommandLine);
                }
            }
        }

        /// <summary>
        /// Additional initialization for derived classes.
        /// </summary>
        protected override void OnServicesCreated(DigitalLibraryServices services, User user)
        {
            services.SetHttpWebRequestFactory(new StandardHttpWebRequestFactory(HttpWebRequestUtility.CreateUserAgent("Garderel.Indexer", GetType()), user.CookieManager));
        }

        /// <summary>
        /// Called when this application is already running.  (Does nothing on this platform.)
        /// </summary>
        protected override void OnAlreadyRunning()
        {
        }

        /// <summary>
        /// Exits this instance of the indexer program because this instance wasn't intended to run.
        /// </summary>
        protected override void ExitAlreadyRunning()
        {
            ExitApplication();
        }

        /// <summary>
        /// Called at the end of ResumeIndexing.
        /// </summary>
        protected override void FinishResumeIndexing()
        {
            SetNotifyIcon(CommonPaths.IconName);
        }

        /// <summary>
        /// Takes steps to prevent system sleep during discovery service task.
        /// </summary>
        protected override void ProtectFromSleepDuringDiscovery()
        {
            m_scopePreventSleepDuringDiscovery = PowerManagement.PreventSystemSleep();
        }

        /// <summary>
        /// Gets the indexer progress reporter for this user ID.
        /// This notifies the tray icon with the progress of the current indexing operation.
        /// </summary>
        /// <returns></returns>
        protected override IndexerProgressReporterBase GetIndexerProgressReporter()
        {
            return new WindowsIndexerProgress(this);
        }

        /// <summary>
        /// Informs the user that space is running low on our current storage device.
        /// This gets called before we have started downloading updates.
        /// </summary>
        protected override void ShowLowStorageMessage()
        {
            // The flag is set before posting, so an exit check that runs before the form is shown
            // still defers exit.
            lock (DataLockObject)
                m_bDisplayingMessage = true;
            BeginInvoke(() =>
            {
                string caption = OurResources.LowStorageBalloonTip;
                string text = Culture.Current.Format(OurResources.LowStorageMessage1, LongApplicationTitle);
                ShowLowStorageTip(caption, text + "\n\n" + Culture.Current.Format(OurResources.LowStorageMessage2, ShortApplicationTitle));
            });
        }

        /// <summary>
        /// Ends the prevention of system sleep during the discovery service task.
        /// </summary>
        protected override void FinishSleepPrevention()
        {
            DisposableUtility.Dispose(ref m_scopePreventSleepDuringDiscovery);
        }

        /// <summary>
        /// Perform preparation work needed to allow the MonitorDownloadJobs method to begin.
        /// </summary>
        protected override void PrepareMonitorDownloadJobs(UpdateManager updateManager)
        {
            if (updateManager.HasInProgressUpdates())
            {
                // If any updates were found in the download jobs database,
                // they're still not done downloading, but since we were killed before we got a chance
                // to indicate that, let's do so now.
                SetDownloadingNotificationIconToolTip(Culture.Current.Format(OurResources.DownloadingNotificationIconToolTip,
                                                                                LongApplicationTitle));
            }

            // Initialize empty status-to-update dictionary.
            KnownUpdatesSet = new HashSet<DownloadableUpdate>();
            // Every status gets an empty list up front, so code that indexes by status can add to
            // the list without checking whether the key exists.
            StatusToUpdateDictionary = new Dictionary<DownloadableUpdateStatus, List<DownloadableUpdate>>
                {
                    { DownloadableUpdateStatus.Initialized, new List<DownloadableUpdate>() },
                    { DownloadableUpdateStatus.StartingDownload, new List<DownloadableUpdate>() },
                    { DownloadableUpdateStatus.Queued, new List<DownloadableUpdate>() },
                    { DownloadableUpdateStatus.OutOfDate, new List<DownloadableUpdate>() },
                    { DownloadableUpdateStatus.Succeeded, new List<DownloadableUpdate>() },
                    { DownloadableUpdateStatus.Failed, new List<DownloadableUpdate>() },
                    { DownloadableUpdateStatus.Aborted, new List<DownloadableUpdate>() },
                    { DownloadableUpdateStatus.Canceled, new List<DownloadableUpdate>() }
                };

            // Clean out registry of install records for application updates that are no longer needed.
            FinalizeApplicationUpdates();
        }

        /// <summary>
        /// Informs the user that we are downloading prerelease resources.
        /// </summary>
        protected override void ShowDownloadingMessage()
        {
            BeginInvoke(() => ShowDownloadingBalloonTip(TotalBytes));
        }

        /// <summary>
        /// Shows the downloading balloon tip.
        /// </summary>
        private void ShowDownloadingBalloonTip(long nBytes)
        {
            string strText = Culture.Current.Format(OurResources.DownloadingBalloonTip,
                ShortApplicationTitle,
                UpdateManager.RenderDownloadSize(nBytes));

            m_notification.ShowBalloonTip(ToolTipIcon.Info, Culture.Current.Format(OurResources.ApplicationCaption, LongApplicationTitle), strText, s_tsShowUpdateTip);
        }

        /// <summary>
        /// Informs the user that we've stopped downloading prerelease resources.
        /// </summary>
        protected override void ShowDownloadingPausedMessage(int startHour)
        {
            BeginInvoke(() => ShowDownloadingPausedMessageWork(startHour));
        }

        /// <summary>
        /// Shows the downloading paused message.
        /// </summary>
        private void ShowDownloadingPausedMessageWork(int startHour)
        {
            // Get today's date & time
            DateTime now = DateTime.Now;
            // Get download paused date & time
            DateTime downloadStart = new DateTime(now.Year, now.Month, now.Day, startHour, 0, 0);
            // Set tray icon tooltip
            SetDownloadingNotificationIconToolTip(Culture.Current.Format(OurResources.DownloadingPausedNotificationIconToolTip, downloadStart));
        }

        /// <summary>
        /// Clears the message indicating that all resources are now ready to be used within Lorvinix 4.
        /// </summary>
        protected override void ClearUpdateMessage()
        {
            SetUpdateReadyNotificationIconToolTip(null);
        }

        /// <summary>
        /// Informs the user that a new update is ready.
        /// </summary>
        protected override void ShowResourceUpdateMessage()
        {
            // Checked here and again on the UI thread, because several requests may be posted
            // before the first one runs.
            if (!m_bShownUpdateReadyTip)
                BeginInvoke(ShowUpdateReadyTip);
        }

        /// <summary>
        /// Shows the update ready tip.
        /// </summary>
        private void ShowUpdateReadyTip()
        {
            if (!m_bShownUpdateReadyTip)
            {
                // The update ready balloon is shown at most once for each process lifetime.
                m_bShownUpdateReadyTip = true;

                // If this is an application update, tell the user to exit and restart in order to complete installation.
                if (ApplicationUpdateReady)
                    m_notification.ShowBalloonTip(ToolTipIcon.Info, Culture.Current.Format(OurResources.ApplicationCaption, LongApplicationTitle), OurResources.UpdateReadyBalloonTip, s_tsShowUpdateTip, (s, e) => InstallUpdate());
                else
                    m_notification.ShowBalloonTip(ToolTipIcon.Info, Culture.Current.Format(OurResources.ApplicationCaption, LongApplicationTitle), Culture.Current.Format(OurResources.ResourcesReadyBalloonTip, LongApplicationTitle), s_tsShowUpdateTip, (s, e) => InstallUpdate());
            }
        }

        /// <summary>
        /// Perform any platform-specific work necessary to prevent the system from going to sleep while the
        /// application is running.
        /// </summary>
        protected override void PreventSystemFromGoingToSleep()
        {
            PowerManagement.ResetSystemIdleTimer();
        }

        /// <summary>
        /// Returns the platform-specific object that can be used to prevent the system from going to sleep.
        /// </summary>
        protected override IDisposable GetPreventSystemSleepScope()
        {
            return PowerManagement.PreventSystemSleep();
        }

        /// <summary>
        /// Clears the preparing notification icon tooltip.
        /// </summary>
        protected override void ClearPreparingNotificationIconToolTip()
        {
        }

        /// <summary>
        /// Informs the user that space is running low on our current storage device
        /// This gets called after discovery indexing has finished
        /// </summary>
        protected override void LibraryIndexDone_ShowLowStorageMessage()
        {
            lock (DataLockObject)
                m_bDisplayingMessage = true;
            BeginInvoke(() =>
            {
                string caption = OurResources.LowStorageIndexingBalloonTip;
                string text = Culture.Current.Format(OurResources.LowStorageIndexingMessage1, LongApplicationTitle);
                ShowLowStorageTip(caption, text + "\n\n" + Culture.Current.Format(OurResources.LowStorageMessage2, ShortApplicationTitle));
            });
        }

        /// <summary>
        /// Terminates the application after we know everything is done
        /// </summary>
        protected override void ExitApplicationIfFinished_Done()
        {
            // Posted so that the RunOnce cleanup and the exit happen on the UI thread.
            BeginInvoke(IndexingComplete);
        }

        protected override bool ExitApplicationIfFinished_ShouldExit()
        {
            // Exit is held back while an update is waiting to be installed, so the tray icon
            // remains available to install it.
            return UnsafeIsFinished() && !IsUpdateReady();
        }

        /// <summary>
        /// Sets the preparing notification icon tooltip core.
        /// </summary>
        /// <param name="nStage">The n stage.</param>
        protected override void SetPreparingNotificationIconToolTipCore(int nStage)
        {
            SetIndexingNotificationIconToolTip(Culture.Current.Format(OurResources.PreparingStageToolTip,
                                                                      LongApplicationTitle,
                                                                      nStage,
                                                                      3));
        }

        /// <summary>
        /// Clears the indexing notification icon tooltip.
        /// </summary>
        protected override void ClearIndexingNotificationIconToolTip()
        {
            SetIndexingNotificationIconToolTip(null);
        }

        /// <summary>
        /// Sets the indexing notification icon tooltip.
        /// </summary>
        protected override void SetIndexingNotificationIconToolTip()
        {
            SetIndexingNotificationIconToolTip(Culture.Current.Format(OurResources.IndexingToolTip, LongApplicationTitle));
        }

        /// <summary>
        /// Sets the indexing notification icon tool tip.
        /// </summary>
        /// <param name="nHours">The n hours.</param>
        /// <param name="nMinutes">The n minutes.</param>
        protected override void SetIndexingNotificationIconToolTip(int nHours, int nMinutes)
        {
            SetIndexingNotificationIconToolTip(Culture.Current.Format(OurResources.IndexingPausedToolTip,
                                                                      LongApplicationTitle,
                                                                      nHours,
                                                                      nMinutes));
        }

        /// <summary>
        /// Sets the update ready notification icon tool tip.
        /// </summary>
        protected override void SetUpdateReadyNotificationIconToolTip()
        {
            SetUpdateReadyNotificationIconToolTip(OurResources.UpdateReadyNotificationIconToolTip);
        }

        protected override void FinalizeApplicationUpdates_UpdateRegistry(Version verApplication)
        {
            // Locate update registry key.
            using (RegistryKey rkUpdates = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\{0}\\Updates".FormatInvariant(CommonPaths.RegistryKeyName), true))
            {
                if (null != rkUpdates)
                {
                    string[] rgstrUpdateVersions = rkUpdates.GetValueNames();
                    foreach (string strUpdateVersion in rgstrUpdateVersions)
                    {
                        // When parsing fails, the version passed to CompareTo is whatever TryParse
                        // leaves in the out value. With a null argument, Version.CompareTo returns
                        // a positive number, so such a value is then deleted as well.
                        Version verUpdateVersion;
                        VersionUtility.TryParse(strUpdateVersion, out verUpdateVersion);
                        // A recorded update is removed when the running application is at least as
                        // new as it. For example, running 5.2 removes the 5.1 and 5.2 entries but
                        // keeps 5.3.
                        if (verApplication.CompareTo(verUpdateVersion) >= 0)
                        {
                            Log.Debug("Deleting old update registry key: '{0}'.", strUpdateVersion);
                            // Passing false means a value that has already disappeared is not
                            // treated as an error.
                            rkUpdates.DeleteValue(strUpdateVersion, false);
                        }
                    }
                }
            }
        }

        protected override void FinalizeApplicationUpdates_RemoveJob(DownloadableUpdate update, UpdateManager updateManager, DownloadManager downloadManager)
        {
        }

        /// <summary>
        /// Informs the user that downloading has ceased because it is no longer necessary.
        /// </summary>
        protected override void CancelDownloads_ShowCanceledNotification()
        {
        }

        /// <summary>
        /// Shows that the storage device is low in capacity.
        /// </summary>
        protected override void StartNewDownloadJobs_ShowLowStorageMessage()
        {
            lock (DataLockObject)
                m_bDisplayingMessage = true;
            BeginInvoke(() =>
            {
                string caption = OurResources.LowStorageDownloadingBalloonTip;
                string text = Culture.Current.Format(OurResources.LowStorageDownloadingMessage1, LongApplicationTitle);
                ShowLowStorageTip(caption, text + "\n\n" + Culture.Current.Format(OurResources.LowStorageMessage2, ShortApplicationTitle));
            });
        }

        protected override string ProcessFinishedApplicationUpdate_GetInstallerPath(string strDownloadPath)
        {
            // Identify application update installer path.
            string strApplicationUpdateInstallerPath;
            // The bootstrapper with the expected name is preferred; otherwise the first .exe in
            // the download folder is used, in whatever order the file system returns.
            string strInstallerPath = Path.Combine(strDownloadPath, CommonPaths.BootstrapperName);
            if (File.Exists(strInstallerPath))
                strApplicationUpdateInstallerPath = strInstallerPath;
            else
            {
                // Try to find installer executable.
                string[] rgstrFiles = Directory.GetFiles(strDownloadPath, "*.exe");
                // When the folder has no executable, it is deleted and an empty string is returned
                // instead of a path.
                if (0 == rgstrFiles.Length)
                {
                    Log.Error("Download has finished, but no executable can be found in {0}", strDownloadPath);
                    DirectoryUtility.TryDelete(strDownloadPath);
                    strApplicationUpdateInstallerPath = "";
                }
                else
                    strApplicationUpdateInstallerPath = rgstrFiles[0];
            }

            return strApplicationUpdateInstallerPath;
        }

        /// <summary>
        /// Persists the installer path.
        /// </summary>
        /// <param name="verApplicationUpdate">The application update version.</param>
        /// <param name="strApplicationUpdateInstallerPath">The application update installer path.</param>
        protected override void ProcessFinishedApplicationUpdate_PersistInstallerPath(Version verApplicationUpdate, string strApplicationUpdateInstallerPath)
        {
            // Record installer in registry.
            using (RegistryKey rkUpdate = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("SOFTWARE\\{0}\\Updates".FormatInvariant(CommonPaths.RegistryKeyName)))
            {
                // The value name is the invariant form of the version, matching what
                // FinalizeApplicationUpdates_UpdateRegistry parses back to compare.
                rkUpdate.SetValue(VersionUtility.ToInvariantString(verApplicationUpdate), strApplicationUpdateInstallerPath);
            }
        }

        protected override void ProcessFinishedApplicationUpdate_ShowApplicationUpdateNotification()
        {
            BeginInvoke(ShowUpdateReadyTip);
            SetUpdateReadyNotificationIconToolTip(Culture.Current.Format(OurResources.UpdateReadyToolTip, LongApplicationTitle));
        }

        protected override void ProcessFinishedApplicationUpdate_RemoveJob(DownloadJob job, DownloadManager downloadManager)
        {
            downloadManager.RemoveJob(job);
        }

        /// <summary>
        /// Checks to see if the program is displaying a message, in which case we need to defer exit.
        /// </summary>
        /// <returns></returns>
        protected override bool IsDisplayingMessage()
        {
            return m_bDisplayingMessage;
        }

        /// <summary>
        /// Invoked when indexing completed (specifically, after the message form has been closed).
        /// </summary>
        private void IndexingComplete()
        {
            // Prevent further startup.
            using (RegistryKey rkRunOnce = OpenRunOnceKey())
            {
                if (null != rkRunOnce)
                    rkRunOnce.DeleteValue(GetRunOnceName(), false);
            }

            ExitApplication();
        }

        /// <summary>
        /// Invokes an operation on the indexer program's main thread.
        /// </summary>
        /// <param name="fn">Operation to invoke.</param>
        protected override void BeginInvoke(Action fn)
        {
            // All UI work is marshalled through the context captured at startup, which must be the
            // Windows Forms context of the tray thread.
            SynchronizationContext.Post(_ => fn(), null);
        }

        /// <summary>
        /// Clears the downloading notification icon tooltip.
        /// </summary>
        protected override void ClearDownloadingNotificationIconToolTip()
        {
            SetDownloadingNotificationIconToolTip(null);
        }

        /// <summary>
        /// Sets the downloading notification icon tool tip.
        /// </summary>
        /// <param name="strSize">The string size.</param>
        /// <param name="nPercentDone">The percent done.</param>
        protected override void SetDownloadingNotificationIconToolTip(string strSize, int nPercentDone)
        {
            SetDownloadingNotificationIconToolTip(Culture.Current.Format(OurResources.DownloadingSizeProgressToolTip,
                                                                         LongApplicationTitle,
                                                                         strSize,
                                                                         nPercentDone));
        }

        private void SetDownloadingNotificationIconToolTip(string strText)
        {
            // Each setter only posts an update when its own text changes, so frequent progress
            // callbacks with unchanged text cost nothing.
            if (m_strDownloadingToolTip != strText)
            {
                m_strDownloadingToolTip = strText;
                DoSetNotificationIconToolTip();
            }
        }

        private void SetIndexingNotificationIconToolTip(string strText)
        {
            if (m_strIndexingToolTip != strText)
            {
                m_strIndexingToolTip = strText;
                DoSetNotificationIconToolTip();
            }
        }

        private void SetUpdateReadyNotificationIconToolTip(string strText)
        {
            if (m_strUpdateToolTip != strText)
            {
                m_strUpdateToolTip = strText;
                DoSetNotificationIconToolTip();
            }
        }

        private void DoSetNotificationIconToolTip()
        {
            // Choose our tool tip string based on precedence.
            String strTooltipNext = m_strDownloadingToolTip ?? m_strIndexingToolTip ?? m_strUpdateToolTip;
            // The chosen text is captured into a local now, because the posted delegate runs
            // later, when the fields may have changed again.
            var toolTipNext = strTooltipNext;

            BeginInvoke(() =>
            {
                // Set the actual tool tip *on the main thread of the tray icon.*
                if (toolTipNext != m_notification.ToolTipText)
                {
                    Log.Info("Setting notification icon tool tip to: {0}", toolTipNext);
                    m_notification.ToolTipText = toolTipNext;
                }
            });
        }

        private void ShowLowStorageTip(string strTipText, string strLongText)
        {
            // The flag stays set until MessageForm_Dismissed clears it; IsDisplayingMessage
            // reports it so that exit waits for the user.
            lock (DataLockObject)
                m_bDisplayingMessage = true;

            // Only one message form exists at a time; a later low-storage message replaces the
            // text of the open form.
            CreateMessageForm();

            m_formMessage.MessageText = strLongText;

            // Ensure the message is displayed and has focus
            m_formMessage.Show();
            m_formMessage.Activate();

            // Display the balloon
            m_notification.ShowBalloonTip(ToolTipIcon.Warning, OurResources.LowStorageCaption, strTipText, TimeSpan.FromSeconds(3));
        }

        /// <summary>
        /// Creates the message form if no existing form exists.
        /// </summary>
        private void CreateMessageForm()
        {
            if (m_formMessage == null)
            {
                m_formMessage = new MessageForm();
                m_formMessage.Dismissed += MessageForm_Dismissed;
            }
        }

        /// <summary>
        /// Activates the message form if one is available.
        /// </summary>
        private void ActivateMessageForm()
        {
            BeginInvoke(() =>
            {
                if (m_formMessage != null)
                    m_formMessage.Activate();
            });
        }

        /// <summary>
        /// Dismissed may be raised while the form is still handling its own event, so disposal is
        /// posted rather than done inline.
        /// </summary>
        private void MessageForm_Dismissed(object sender, EventArgs e)
        {
            BeginInvoke(() =>
            {
                DisposableUtility.Dispose(ref m_formMessage);

                lock (DataLockObject)
                    m_bDisplayingMessage = false;

                // Exit was deferred while the form was open, so the finish check runs again once
                // it closes.
                ExitApplicationIfFinished();
            });
        }

        /// <summary>
        /// Exit the indexer application
        /// </summary>
        private void ExitApplication()
        {
            Log.Info("Exiting application.");
            Application.Exit();
        }

        /// <summary>
        /// Installs the update and then restarts Lorvinix 4 Resource Manager.
        /// </summary>
        protected override void InstallUpdate()
        {
            // Prevent multiple simultaneous attempts to install update.
            bool bCleanUpBuildInfo;
            CrossProcessEvent cpe;
            // The flag is checked and set under the lock so that a menu click, a balloon click and
            // a double-click cannot each start a shutdown wait and an installer launch.
            lock (DataLockObject)
            {
                if (m_bInstallingUpdate)
                    return;

                m_bInstallingUpdate = true;
            }

            Log.Info("Installing updates.");
            do
            {
                // The event is created fresh on each pass; the out flag is true only when this
                // call created it, meaning no other process holds it, so the loop repeats until
                // the reader process has let go of it.
                cpe = new CrossProcessEvent(CommonPaths.LorvinixModuleName + ".ShutDown", out bCleanUpBuildInfo);
                try
                {
                    if (!bCleanUpBuildInfo)
                    {
                        Log.Info("Setting ShutDown event for Lorvinix 5.");
                        // Raising the event asks the running reader to shut down; the indexer then
                        // polls every 100 ms until the event no longer exists.
                        cpe.RaiseEvent();
                    }
                }
                finally
                {
                    DisposableUtility.Dispose(ref cpe);
                }

                if (!bCleanUpBuildInfo)
                {
                    Log.Info("Waiting for Lorvinix 5 to exit.");
                    // There is no timeout, so this loop continues for as long as another process
                    // keeps the event open.
                    Thread.Sleep(100);
                }
            } while (!bCleanUpBuildInfo);

            string strStartupPath = null;
            if (!string.IsNullOrEmpty(ApplicationUpdateInstallerPath))
            {
                // Invoke application update installer, launch splashscreen.
                Log.Info("Shutting down indexer and launching installer at: {0}", ApplicationUpdateInstallerPath);
                strStartupPath = ApplicationUpdateInstallerPath;
            }
            else
            {
                // Invoke bootstrapper.
                string strBootstrapper = Path.Combine(CommonPaths.GetLocalDataPath(), CommonPaths.SplashscreenName);
                if (File.Exists(strBootstrapper))
                {
                    Log.Info("Launching splash screen in order to discover new resources: {0}", strBootstrapper);
                    strStartupPath = strBootstrapper;
                }
                else
                    Log.Error("Could not find splash screen application Lorvinix.exe.");
            }

            // When neither the installer path nor the splash screen is available, nothing is
            // started, but the application still exits below.
            if (null != strStartupPath)
            {
                // Starting the process with no specified arguments is intentional.
                // (By this point, the other instance is in fact shut down.)
                // ReSharper disable once UnusedVariable
                using (var hProcess = System.Diagnostics.Process.Start(strStartupPath))
                {
                }
            }

            Application.Exit();
        }

        /// <summary>
        /// Called after we have a message pump running.
        /// This is at the end of the ApplicationContext constructor.
        /// This potentially occurs on a different thread from that constructor.
        /// Either way, we want to force the GUI to load, and doing so here (as
        /// opposed to the end of the WindowsIndexerProgram constructor) will
        /// accomplish that.
        /// </summary>
        /// <param name="sender">The event source</param>
        /// <param name="args">No event data</param>
        private void Application_Startup(object sender, EventArgs args)
        {
            StartWork();
        }

        /// <summary>
        /// Called when the user is signing out.  Note that SessionEnding should allow the app to cancel, but we don't need that functionality.
        /// </summary>
        /// <param name="sender">The event source</param>
        /// <param name="e">The EventArgs (including user reason)</param>
        private static void SystemEvents_SessionEnded(object sender, SessionEndedEventArgs e)
        {
            Log.Info("Session ended; shutting down.");
            // SessionEnded is raised on a system events thread; Application.Exit asks every
            // message loop to close.
            Application.Exit();
        }

        /// <summary>
        /// Show balloon tip after indexing has started
        /// </summary>
        private void ShowIndexingBalloonTip()
        {
            m_notification.ShowBalloonTip(ToolTipIcon.Info, Culture.Current.Format(OurResources.ApplicationCaption, LongApplicationTitle), Culture.Current.Format(OurResources.IndexingBalloonTip, ShortApplicationTitle), s_tsShowUpdateTip);
        }

        /// <summary>
        /// Opens the Run Once key within the registry.
        /// </summary>
        /// <returns>A read-write <see cref="RegistryKey"/> instance, or null if the key cannot be accessed.</returns>
        private static RegistryKey OpenRunOnceKey()
        {
            try
            {
                // CreateSubKey opens the key when it exists and creates it otherwise. Only an
                // access failure is caught and turned into null; any other registry error still
                // propagates.
                return Microsoft.Win32.Registry.CurrentUser.CreateSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\RunOnce", RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
            catch (UnauthorizedAccessException e)
            {
                Log.Error("Can't open 'HKCU\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\RunOnce' for writing: {0}", e.Message);
                return null;
            }
        }

        /// <summary>
        /// Gets the RunOnce registry key name for this instance of the indexer.
        /// </summary>
        private string GetRunOnceName()
        {
            return "BRIVIVEX.Indexer:{0}".FormatInvariant(UserId);
        }

        /// <summary>
        /// Asserts the thread context.  (Does nothing on this platform.)
        /// </summary>
        protected override void AssertContext()
        {
        }


        #region Thread context handling

        /// <summary>
        /// Provides an implementation of the indexer progress reporter interface for Microsoft Windows.
        /// </summary>
        private sealed class WindowsIndexerProgress : IndexerProgressReporterBase
        {
            private readonly WindowsIndexerProgram m_program;

            /// <summary>
            /// Initializes a new instance of the <see cref="WindowsIndexerProgress"/> class.
            /// </summary>
            /// <param name="program">Indexer program instance.</param>
            public WindowsIndexerProgress(WindowsIndexerProgram program) : base(program)
            {
                m_program = program;
            }

            /// <summary>
            /// Shows an application notification indicating that the initial indexing of local resources as begun.
            /// </summary>
            protected override void ShowBeginIndexingNotification()
            {
                m_program.BeginInvoke(m_program.ShowIndexingBalloonTip);
            }

            /// <summary>
            /// Shows an application notification with the specified indexing progress level.
            /// </summary>
            /// <param name="fProgressPercentage">Indexing progress percentage from 0 to 100.</param>
            protected override void ShowIndexingProgressNotification(double fProgressPercentage)
            {
                // The title is read from resources directly rather than from the program, because
                // progress is reported off the UI thread; the tooltip itself is still set through
                // a post.
                string text = Culture.Current.Format(OurResources.IndexingProgressToolTip,
                    OurResources.ResourceManager.GetString(CommonPaths.LongApplicationTitleKey),
                    fProgressPercentage);

                m_program.SetIndexingNotificationIconToolTip(text);
            }

            /// <summary>
            /// Gets the logger for this indexer progress implementation.
            /// </summary>
            protected override Logger Log
            {
                get { return LogManager.GetLogger("WindowsIndexerProgress"); }
            }
        }
        #endregion

        #region Member Data

        // Behavior
        private const string c_strUserIdArgumentPrefix = "/user:";
        private const string c_strLanguageArgumentPrefix = "/lang:";
        private const string c_strCommandArgumentPrefix = "/commands:";

        /// <summary>
        /// These are the Windows virtual key codes for Shift and Ctrl, as passed to
        /// GetAsyncKeyState.
        /// </summary>
        const short VK_SHIFT = 0x10;
        const short VK_CONTROL = 0x11;

        // Instance data
        private Icon m_iconCurrent;

        private NotificationAreaIcon m_notification;
        private bool m_bInstallingUpdate;
        private bool m_bDisplayingMessage;
        private MessageForm m_formMessage;
        private Scope m_scopePreventSleepDuringDiscovery;


        // Logging
        private static readonly Logger Log = LogManager.GetLogger("WindowsIndexerProgram");
        /// <summary>
        /// Used for every informational balloon; low-storage balloons use 3 seconds.
        /// </summary>
        private static readonly TimeSpan s_tsShowUpdateTip = TimeSpan.FromSeconds(30);

        private bool m_bShownUpdateReadyTip;
        // The tool tip text for the notification area icon to show while downloading.
        private string m_strDownloadingToolTip;
        // The tool tip text for the notification area icon to show while indexing.
        private string m_strIndexingToolTip;
        // The tool tip text for the notification area icon to show while an update is ready.
        private string m_strUpdateToolTip;

        /// <summary>
        /// Each menu item passes its own value to the shared update handler, which then decides
        /// whether that item is visible.
        /// </summary>
        private enum ContextMenuItem
        {
            PauseIndexing,
            ResumeIndexing,
            CancelDownload,
            InstallUpdate,
            RestartGarderel,
            CancelAll,
            DownloadNow,
        }

        #endregion
    }
}
