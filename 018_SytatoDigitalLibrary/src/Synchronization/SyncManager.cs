/*
 * Runs a background worker that keeps local item sources in step with a remote sync service
 * through an ISyncClient. Each cycle downloads changes made since stored dates and then uploads
 * pending local items in bounded batches. Start launches the worker once per user id in the
 * session, guarded by a named event. SyncNow and SyncSoon wake the worker through two auto-reset
 * events, and Dispose cancels and joins it. Sync dates kept in the preferences object decide where
 * the next download resumes; they are rewound on errors, on cancellation and when the assembly
 * version changes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Synchronization
{
    /// <summary>
    /// This class manages the data synchronization with the web service.  This class is thread safe.
    /// </summary>
    [ObjectiveCVisible]
    public sealed class SyncManager : DisposableService
    {
        private static readonly Logger Log = LogManager.GetLogger(typeof(SyncManager).Name);

        /// <summary>
        /// Batch size threshold in bytes (1,048,576). GetBatch stops once the running ContentLength
        /// total goes past it, so a batch can end above this value by its last item.
        /// </summary>
        private const long c_nMaxUploadSize = 1 * 1024 * 1024; // 1 MB
        /// <summary>
        /// Item cap per upload batch: GetBatch stops after the 100th item, whatever the total size.
        /// </summary>
        private const int c_nMaxUploadCount = 100;

        /// <summary>
        /// Prefix for the named event that Start creates per user id. The Local\ namespace scopes
        /// the name to the current session, so a second instance for the same user in that session
        /// finds the event already created and does not start its thread.
        /// </summary>
        private const string c_strEventNamePrefix = @"Local\BRIVIVEX.SyncManager:";

        /// <summary>
        /// Factories invoked on the worker thread by RegisterItemSources; their results land in
        /// m_dictItemSources keyed by Metadata.ItemType.
        /// </summary>
        private readonly IEnumerable<Func<ISyncItemSource>> m_seqItemSourceFuncs;
        private readonly Dictionary<string, ISyncItemSource> m_dictItemSources = new Dictionary<string, ISyncItemSource>();
        /// <summary>
        /// Downloaded item types that have no registered source and are only logged, rather than
        /// flagged as a new schema.
        /// </summary>
        private readonly HashSet<string> m_setObsoleteItemSourceTypes;

        /// <summary>
        /// Worker thread: created in the constructor, started by Start only when the named event is
        /// new, and joined by Dispose.
        /// </summary>
        private readonly Thread m_thread;
        /// <summary>
        /// Taken by Start, SyncNow, SyncSoon and Dispose around the thread checks and the event
        /// handles.
        /// </summary>
        private readonly object m_objLock = new object();
        private readonly ISyncManagerPreferences m_preferences;

        /// <summary>
        /// Ends the worker's idle wait. SyncNow and SyncSoon set it, and Dispose sets it through
        /// SyncNow. The worker resets it after the pending window so signals raised during that
        /// window don't start another cycle at once.
        /// </summary>
        private AutoResetEvent m_syncNowEvent = new AutoResetEvent(false);
        /// <summary>
        /// Set together with m_syncNowEvent. Each set during the pending window restarts the
        /// QueueUploadsMilliseconds wait in SynchronizeItems, so changes arriving close together
        /// share one cycle.
        /// </summary>
        private AutoResetEvent m_syncPendingEvent = new AutoResetEvent(false);

        private ISyncClient m_scImpl;
        /// <summary>
        /// Kept until Dispose so the per-user event name stays claimed while this instance lives.
        /// </summary>
        private EventWaitHandle m_eventAlreadyRunning;

        private SyncManagerState m_syncManagerState;

        private bool m_bWorkingOnline;

        /// <summary>
        /// Written by SyncNow on any thread and read by the worker to end the pending window early.
        /// It is volatile so the worker sees the write.
        /// </summary>
        private volatile bool m_bIsSyncNow;
        /// <summary>
        /// True while the worker flushes its sources, so Changed events raised by that flush don't
        /// call SyncSoon.
        /// </summary>
        private volatile bool m_bIsSyncStarting;

        /// <summary>
        /// Validates the arguments and builds, but does not start, the worker thread. When the
        /// executing assembly version differs from the stored LastSyncVersion, each stored sync
        /// date is rewound to its recorded oldest unknown-schema date. A null
        /// seqObsoleteItemSourceTypes is treated as empty.
        /// </summary>
        internal SyncManager(ISyncClient scImpl, Func<SyncManager, ThreadStart> fnSynchronizeItems, ISyncManagerPreferences syncManagerPreferences, IEnumerable<Func<ISyncItemSource>> seqItemSourceFuncs, IEnumerable<string> seqObsoleteItemSourceTypes)
        {
            if (scImpl == null)
            {
                throw new ArgumentNullException("scImpl");
            }

            if (fnSynchronizeItems == null)
            {
                throw new ArgumentNullException("fnSynchronizeItems");
            }

            if (syncManagerPreferences == null)
            {
                throw new ArgumentNullException("syncManagerPreferences");
            }

            if (seqItemSourceFuncs == null)
            {
                throw new ArgumentNullException("seqItemSourceFuncs");
            }

            m_scImpl = scImpl;
            m_seqItemSourceFuncs = seqItemSourceFuncs;
            m_preferences = syncManagerPreferences;

            m_setObsoleteItemSourceTypes = new HashSet<string>(seqObsoleteItemSourceTypes.EmptyIfNull());

            // fnSynchronizeItems receives this instance and returns the thread body. IsBackground
            // keeps the thread from holding the process open.
            m_thread = new Thread(fnSynchronizeItems(this)) { IsBackground = true, Name = "SyncManager" };

            Version versionExecutingAssembly = Assembly.GetExecutingAssembly().GetName().Version;
            // Example: stored MostRecentSyncDate T2 and OldestUnknownSchemaSyncDate T1, with T1
            // earlier. After a version change the next download resumes from T1 and the marker is
            // cleared. LastSyncVersion is then updated, so this runs once per version.
            if (versionExecutingAssembly != m_preferences.LastSyncVersion)
            {
                if (m_preferences.OldestUnknownSchemaSyncDate != null)
                {
                    m_preferences.MostRecentSyncDate = m_preferences.OldestUnknownSchemaSyncDate.Value;
                    m_preferences.OldestUnknownSchemaSyncDate = null;
                }

                if (m_preferences.OldestUnknownSchemaCollaboratingSyncDate != null)
                {
                    m_preferences.MostRecentCollaboratingSyncDate = m_preferences.OldestUnknownSchemaCollaboratingSyncDate.Value;
                    m_preferences.OldestUnknownSchemaCollaboratingSyncDate = null;
                }

                m_preferences.LastSyncVersion = versionExecutingAssembly;
            }
        }

        /// <summary>
        /// This event is raised when the state of the SyncManager is changed.
        /// </summary>
        public event EventHandler<GenericEventArgs<SyncManagerState>> StateChanged;

        /// <summary>
        /// This property indicates the current state of the SyncManager.
        /// </summary>
        public SyncManagerState State
        {
            get
            {
                return m_syncManagerState;
            }

            set
            {
                // Assigning the current value raises nothing. The event is raised on whichever
                // thread assigns State, mostly the worker.
                if (m_syncManagerState != value)
                {
                    m_syncManagerState = value;
                    StateChanged.Raise(this, new GenericEventArgs<SyncManagerState>(m_syncManagerState));
                }
            }
        }

        /// <summary>
        /// This property indicates the SyncManager user preferences.
        /// </summary>
        public ISyncManagerPreferences Preferences
        {
            get { return m_preferences; }
        }

        internal bool WorkingOnline
        {
            get { return m_bWorkingOnline; }
        }

        /// <summary>
        /// Set by Dispose and polled by the worker between steps. Once true it ends the worker loop
        /// and makes Start throw.
        /// </summary>
        internal bool IsCancelled { get; set; }

        /// <summary>
        /// This method creates a SyncManager object using the current user and specified preferences manager.
        /// </summary>
        /// <param name="user">This parameter indicates the current user.</param>
        /// <param name="localuserPreferences">This parameter indicates the local user preferences.</param>
        /// <param name="seqItemSourceFuncs">Item source functions for which sync will be supported.</param>
        /// <param name="seqObsoleteItemSourceTypes">This parameter indicates the item types that are no longer supported.</param>
        /// <returns>This method returns the SyncManager object.</returns>
        public static SyncManager CreateSyncManager(User user, PreferencesManager localuserPreferences, IEnumerable<Func<ISyncItemSource>> seqItemSourceFuncs, IEnumerable<string> seqObsoleteItemSourceTypes)
        {
            if (localuserPreferences == null)
            {
                throw new ArgumentNullException("localuserPreferences");
            }

            if (seqItemSourceFuncs == null)
            {
                throw new ArgumentNullException("seqItemSourceFuncs");
            }

            // The client gets the ClientId stored in SyncPreferences. The preferences are wrapped
            // in ThreadSafeSyncPreferences because the worker thread reads and writes them, and
            // the thread body is SynchronizeItemsTopLevelHandler.
            return new SyncManager(
                new SyncClient(user, localuserPreferences.OpenPreferences<SyncPreferences>().ClientId, seqObsoleteItemSourceTypes),
                syncManager => syncManager.SynchronizeItemsTopLevelHandler, 
                new ThreadSafeSyncPreferences(localuserPreferences),
                seqItemSourceFuncs, seqObsoleteItemSourceTypes);
        }

        /// <summary>
        /// This method starts the SyncManager.
        /// </summary>
        /// <param name="bWorkingOnline">This parameter indicates if the account is attached.</param>
        public void Start(bool bWorkingOnline)
        {
            // The online flag is stored before the lock is taken. It decides whether SyncSoon
            // signals at all, and whether the worker waits a fixed period or indefinitely.
            VerifyNotDisposed();

            // Call this function to determine if we are alive already and if so, we wont fire up a new thread.
            m_bWorkingOnline = bWorkingOnline;

            lock (m_objLock)
            {
                if (IsCancelled)
                {
                    throw new InvalidOperationException("Sync manager has been cancelled.");
                }

                if (m_thread.IsAlive)
                {
                    throw new InvalidOperationException("Sync manager has already been started.");
                }

                // With an empty LorvinixUserId nothing starts and nothing is thrown. When the
                // event named from UserId already existed, bCreatedNew is false: only a warning is
                // logged and the thread stays unstarted, though the handle is still kept.
                if (!String.IsNullOrEmpty(m_scImpl.LorvinixUserId))
                {
                    bool bCreatedNew;
                    m_eventAlreadyRunning = new EventWaitHandle(false, EventResetMode.ManualReset, c_strEventNamePrefix + m_scImpl.UserId, out bCreatedNew);
                    if (bCreatedNew)
                    {
                        m_thread.Start();
                    }
                    else
                    {
                        Log.Warn("SyncManager is already running for user id {0}", m_scImpl.UserId);
                    }
                }
            }
        }

        /// <summary>
        /// This method attempts to immediately synchronize. Not guaranteed.
        /// </summary>
        public void SyncNow()
        {
            // m_bIsSyncNow is set before the pending event, so a worker inside the pending window
            // wakes and leaves it at once instead of waiting for a quiet period.
            lock (m_objLock)
            {
                if (m_syncNowEvent != null)
                {
                    m_bIsSyncNow = true;
                    m_syncNowEvent.Set();
                    m_syncPendingEvent.Set();
                }
            }
        }

        /// <summary>
        /// This method indicates that synchronization may be needed soon. This does not guarantee synchronization will immediately occur. This is used internally by preferences to allow concurrent changes to be batched together for synchronization.
        /// </summary>
        public void SyncSoon()
        {
            // While offline this does nothing, so source changes can't wake a worker that waits
            // with no timeout; only SyncNow does.
            if (WorkingOnline)
            {
                lock (m_objLock)
                {
                    if (m_syncNowEvent != null)
                    {
                        m_syncNowEvent.Set();
                        m_syncPendingEvent.Set();
                    }
                }
            }
        }

        /// <summary>
        /// This method will clean up the object state. This method is implemented from the base class DisposableService.
        /// </summary>
        /// <param name="disposing">This parameter indicates whether disposing is true.</param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    lock (m_objLock)
                    {
                        // Marks cancellation and wakes the worker through SyncNow, which can
                        // re-enter the lock on the same thread. It then waits at most three
                        // seconds; on timeout only an error is logged and disposal goes on.
                        if (m_thread.IsAlive)
                        {
                            IsCancelled = true;
                            SyncNow();
                            if (!m_thread.Join(TimeSpan.FromSeconds(3)))
                            {
                                Log.Error("Failure gracefully terminating SyncManager.");
                            }
                        }

                        // The events are released whether or not the join returned in time.
                        DisposableUtility.Dispose(ref m_eventAlreadyRunning);
                        DisposableUtility.Dispose(ref m_syncNowEvent);
                        DisposableUtility.Dispose(ref m_syncPendingEvent);
                    }

                    IDisposable disposableClient = m_scImpl as IDisposable;
                    if (disposableClient != null)
                    {
                        disposableClient.Dispose();
                    }

                    m_scImpl = null;

                    // Detaches OnSyncItemSourceChanged from every registered source so later
                    // changes no longer reach this instance.
                    m_dictItemSources.Values.ForEach(v => v.Changed -= OnSyncItemSourceChanged);
                }
            }
            finally
            {
                // base.Dispose runs even when the cleanup above throws.
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Drains pending items from every source in batches, uploads each batch and reports each
        /// response back to its source. The last response SyncDate of each batch is appended to
        /// listSuccessfulBatchSyncDates. Returns true when every batch went through. On a
        /// SyncClientException it marks rejected items invalid, resets pending requests for the
        /// failed batch's sources and returns false; other exceptions propagate.
        /// </summary>
        internal static bool TryUploadItems(ISyncClient syncClient, IDictionary<string, ISyncItemSource> dictItemSources, List<DateTime> listSuccessfulBatchSyncDates)
        {
            bool bSuccess = false;
            // Declared outside the try so the catch can see the batch being uploaded when the
            // error occurred.
            Dictionary<string, TupleStruct<ISyncItem, ConflictResolutionStrategy>> dictItemsToUpload = new Dictionary<string, TupleStruct<ISyncItem, ConflictResolutionStrategy>>();

            try
            {
                TupleStruct<ISyncItem, ConflictResolutionStrategy>[] aBatch;
                // ToArray pulls one batch from the sources, and an empty batch ends the loop.
                // Reversing before DistinctBy keeps the last entry per id, comparing ids without
                // trailing whitespace. Example: [a v1, b, a v2] reversed is [a v2, b, a v1], which
                // leaves a v2 and b.
                while ((aBatch = GetBatch(dictItemSources.Values).ToArray()).Any())
                {
                    // keep only the most recent change for each item
                    dictItemsToUpload = Enumerable.Reverse(aBatch).DistinctBy(tuple => tuple.First.Id.TrimEnd()).ToDictionary(tuple => tuple.First.Id);

                    // A non-empty batch always leaves at least one entry after de-duplication.
                    if (dictItemsToUpload.Values.Any())
                    {
                        using (LogUtility.TimedInfo(Log, "Uploading {0} items.", dictItemsToUpload.Values.Count))
                        {
                            IEnumerable<ISyncItemResponse> seqResponses = syncClient.UpdateItems(dictItemsToUpload.Values);
                            DateTime? dtLastSyncDate = null;

                            foreach (ISyncItemResponse response in seqResponses)
                            {
                                // A SubmittedId that differs from Id means the service stored the
                                // upload under another id, so the source receives both through
                                // ItemUploadedWithConflict. Otherwise ItemUploaded receives the id
                                // and date.
                                string strDetails = SyncUtility.SyncItemDetails(response.ItemType, response.SubmittedId ?? response.Id, response.Title, response.Deleted);
                                if (response.SubmittedId != null && response.SubmittedId != response.Id)
                                {
                                    dictItemSources[response.ItemType].ItemUploadedWithConflict(response.SubmittedId, response.Id, response.Title, response.SyncDate);
                                    Log.Info("\tCONFLICT - {0}", strDetails);
                                }
                                else
                                {
                                    dictItemSources[response.ItemType].ItemUploaded(response.Id, response.SyncDate);
                                    Log.Info("\tSUCCESS - {0}", strDetails);
                                }

                                // Only the SyncDate of the last response enumerated is kept, and a
                                // batch that returns no responses adds nothing to the list.
                                dtLastSyncDate = response.SyncDate;
                            }

                            if (dtLastSyncDate.HasValue)
                            {
                                listSuccessfulBatchSyncDates.Add(dtLastSyncDate.Value);
                            }
                        }
                    }
                }

                bSuccess = true;
            }
            catch (SyncClientException ex)
            {
                Log.Warn("Error occurred during synchronization upload - {0}", ex);

                // Each item the service rejected is flagged through ItemUploadedInvalid on the
                // source for its type.
                foreach (ISyncItemResponse invalidItem in ex.InvalidSyncItems)
                {
                    Log.Error("Sync service returned an error for sync item {0} - {1}. Sync will be turned off for this item until it is edited again.", invalidItem.Id, invalidItem.ErrorMessage);
                    dictItemSources[invalidItem.ItemType].ItemUploadedInvalid(invalidItem.Id);
                }

                // Only the sources whose types appear in the failed batch are reset; batches
                // completed earlier in this call are left as they are.
                IEnumerable<string> seqItemTypes = dictItemsToUpload.Values.Select(x => x.First.ItemType).Distinct();
                foreach (ISyncItemSource itemSource in seqItemTypes.Select(x => dictItemSources[x]))
                {
                    itemSource.ResetPendingRequests();
                }
            }

            return bSuccess;
        }

        /// <summary>
        /// Pages through items changed since the two stored dates, one cursor for own items and one
        /// for collaborating items. Each item goes to the source registered for its type, and the
        /// method tracks, per stream, the date up to which items applied without error. Preferences
        /// end up holding where the next run resumes. Returns true only when neither stream
        /// recorded an error.
        /// </summary>
        internal bool DownloadItems(ISyncClient syncClient, ISyncManagerPreferences preferences, IEnumerable<DateTime> seqIgnoreSyncDates, IDictionary<string, ISyncItemSource> dictItemSources)
        {
            if (seqIgnoreSyncDates == null)
            {
                throw new ArgumentNullException("seqIgnoreSyncDates");
            }

            if (dictItemSources == null)
            {
                throw new ArgumentNullException("dictItemSources");
            }

            // It counts as an initial sync only when both stored dates still equal
            // SyncPreferences.SyncDateMinValue.
            bool bInitialSync = preferences.MostRecentSyncDate == SyncPreferences.SyncDateMinValue && preferences.MostRecentCollaboratingSyncDate == SyncPreferences.SyncDateMinValue;

            DateTime? dtOldestSyncDate = null;
            if (bInitialSync)
            {
                // The aggregate is seeded with null, and a comparison with null is false, so the
                // first date replaces the seed; after that the smaller of each pair wins. Example:
                // T3, T1, T2 give T1. With no source dates the result stays null.
                dtOldestSyncDate = dictItemSources.Values
                    .Select(x => x.GetOldestSyncDate())
                    .WhereNotNull()
                    .Aggregate((DateTime?) null, (t1, t2) => t1 < t2 ? t1 : t2);
            }

            SyncDownloadState state = new SyncDownloadState(preferences.MostRecentSyncDate, preferences.MostRecentCollaboratingSyncDate);

            try
            {
                using (LogUtility.TimedInfo(Log, "Downloading items."))
                {
                    ISyncItem[] aSyncItems;
                    // Each request resumes from state.Since and state.SinceCollaborating, which
                    // advance with every item processed, so the next call fetches the following
                    // page. An empty page ends the loop. seqIgnoreSyncDates carries the upload
                    // dates collected by TryUploadItems.
                    while ((aSyncItems = syncClient.GetItems(state.Since, state.SinceCollaborating, seqIgnoreSyncDates, bInitialSync).ToArray()).Any())
                    {
                        Log.Info("Downloaded {0} item batch with sync date range {1} - {2}", aSyncItems.Length, state.Since, aSyncItems.Last().SyncDate);

                        // Sources hear which ids are about to change before any item of the batch
                        // is applied, and hear again after all of them are applied.
                        TupleStruct<ISyncItemSource, string[]>[] aNotifications = GetNotifications(aSyncItems, dictItemSources);
                        aNotifications.ForEach(x => x.First.RaiseUpdatesReady(x.Second));

                        State = SyncManagerState.Syncing;

                        foreach (ISyncItem syncItem in aSyncItems)
                        {
                            // Cancelling mid-batch restores both stored dates to their previous
                            // successful values and returns false, without raising
                            // RaiseUpdatesApplied for this batch.
                            if (IsCancelled)
                            {
                                preferences.MostRecentSyncDate = state.PreviousSuccessfulSyncDate;
                                preferences.MostRecentCollaboratingSyncDate = state.PreviousSuccessfulSyncDateCollaborating;
                                return false;
                            }

                            // A fresh context per item keeps the SyncError and NewSchema flags
                            // specific to that item.
                            ISyncDownloadContext context = new SyncDownloadContext(Log);
                            string strItemType = syncItem.ItemType;
                            ISyncItemSource itemSource;
                            if (dictItemSources.TryGetValue(strItemType, out itemSource))
                            {
                                itemSource.ItemDownloaded(syncItem, context);
                            }
                            else if (!m_setObsoleteItemSourceTypes.Contains(strItemType))
                            {
                                // An unregistered, non-obsolete type flags the item as a new
                                // schema. An obsolete type is only logged and sets neither flag.
                                context.LogInfo("\tNEW SYNC ITEM TYPE - {0}", syncItem);
                                context.NewSchema = true;
                            }
                            else
                            {
                                context.LogInfo("\tOBSOLETE SYNC ITEM TYPE - {0}", syncItem);
                            }

                            // Collaborating and own items keep separate cursors, error flags and
                            // successful dates, so an error in one stream doesn't hold back the
                            // other.
                            if (SyncUtility.IsCollaborating(syncItem))
                            {
                                state.SinceCollaborating = syncItem.SyncDate;

                                // On a stream's first error, the stored date is written back at
                                // once to the previous successful date; later errors leave it
                                // alone. Example: start S, items T1 ok, T2 fails, T3 ok. T1 makes
                                // Successful T1 and Previous S, and T2 stores S. The error flag
                                // then keeps the end of the method from overwriting it, so the
                                // next run starts again from S.
                                if (!state.SyncErrorCollaborating && context.SyncError)
                                {
                                    preferences.MostRecentCollaboratingSyncDate = state.PreviousSuccessfulSyncDateCollaborating;
                                }

                                state.SyncErrorCollaborating |= context.SyncError;

                                // Once a stream has an error its successful date stops moving,
                                // while its cursor keeps advancing for paging.
                                if (!state.SyncErrorCollaborating && syncItem.SyncDate != state.SuccessfulSyncDateCollaborating)
                                {
                                    state.SuccessfulSyncDateCollaborating = syncItem.SyncDate;
                                }

                                // An unknown-schema item records the stream's previous successful
                                // date as the oldest unknown-schema date. This happens only when
                                // none is recorded yet or the cursor is earlier than the recorded
                                // date. The constructor rewinds to it after the next version
                                // change.
                                if (context.NewSchema && (!preferences.OldestUnknownSchemaCollaboratingSyncDate.HasValue || state.SinceCollaborating < preferences.OldestUnknownSchemaCollaboratingSyncDate.Value))
                                {
                                    preferences.OldestUnknownSchemaCollaboratingSyncDate = state.PreviousSuccessfulSyncDateCollaborating;
                                }
                            }
                            else
                            {
                                state.Since = syncItem.SyncDate;

                                if (!state.SyncError && context.SyncError)
                                {
                                    preferences.MostRecentSyncDate = state.PreviousSuccessfulSyncDate;
                                }

                                state.SyncError |= context.SyncError;

                                if (!state.SyncError && syncItem.SyncDate != state.SuccessfulSyncDate)
                                {
                                    state.SuccessfulSyncDate = syncItem.SyncDate;
                                }

                                if (context.NewSchema && (!preferences.OldestUnknownSchemaSyncDate.HasValue || state.Since < preferences.OldestUnknownSchemaSyncDate.Value))
                                {
                                    preferences.OldestUnknownSchemaSyncDate = state.PreviousSuccessfulSyncDate;
                                }
                            }
                        }

                        // Raised only for batches that ran to the end without cancellation.
                        aNotifications.ForEach(x => x.First.RaiseUpdatesApplied(x.Second));
                    }
                }
            }
            catch (SyncClientException ex)
            {
                // A 404 or 503 from the service only logs a warning. The error flags stay clear,
                // so the code below still stores the cursors reached, and the method can return
                // true.
                HttpWebResponse response = null;
                WebException webException = ex.InnerException as WebException;
                if (webException != null)
                {
                    response = webException.Response as HttpWebResponse;
                }

                if (response != null && (response.StatusCode == HttpStatusCode.NotFound || response.StatusCode == HttpStatusCode.ServiceUnavailable))
                {
                    Log.Warn("Sync v1 service not found or unavailable quitting atempt to sync.");
                }
                else
                {
                    // Any other client error marks both streams failed and restores both stored
                    // dates to their previous successful values.
                    Log.Warn("Error occurred during synchronization download - {0}", ex);
                    state.SyncError = state.SyncErrorCollaborating = true;
                    preferences.MostRecentSyncDate = state.PreviousSuccessfulSyncDate;
                    preferences.MostRecentCollaboratingSyncDate = state.PreviousSuccessfulSyncDateCollaborating;
                }
            }

            if (!state.SyncError)
            {
                // LastOrDefault yields DateTime.MinValue when no upload dates exist. The stored
                // date becomes the later of the cursor and the last upload date; example: cursor
                // T2, last upload T5 gives T5.
                DateTime dtLastIgnoreSyncDate = seqIgnoreSyncDates.LastOrDefault();
                preferences.MostRecentSyncDate = state.Since > dtLastIgnoreSyncDate ? state.Since : dtLastIgnoreSyncDate;

                // On an initial sync, a source's oldest sync date that is earlier than the last
                // successful download date pulls the stored date back to it. Otherwise
                // dtOldestSyncDate is null and this is skipped.
                if (dtOldestSyncDate.HasValue && dtOldestSyncDate.Value < state.SuccessfulSyncDate)
                {
                    preferences.MostRecentSyncDate = dtOldestSyncDate.Value;
                }
            }

            if (!state.SyncErrorCollaborating)
            {
                // The collaborating date is stored straight from its cursor, without the
                // upload-date comparison.
                preferences.MostRecentCollaboratingSyncDate = state.SinceCollaborating;
            }

            return !state.SyncError && !state.SyncErrorCollaborating;
        }

        /// <summary>
        /// Invokes each factory, keys the result by Metadata.ItemType and subscribes to Changed. A
        /// null source or a repeated type throws ArgumentException, and sources registered before
        /// it stay registered and subscribed.
        /// </summary>
        internal void RegisterItemSources(IEnumerable<Func<ISyncItemSource>> seqItemSourceFuncs)
        {
            foreach (ISyncItemSource itemSource in seqItemSourceFuncs.Select(f => f()))
            {
                if (itemSource == null)
                {
                    throw new ArgumentException("Attempting to register a null item source.");
                }

                if (m_dictItemSources.ContainsKey(itemSource.Metadata.ItemType))
                {
                    throw new ArgumentException("ItemsSource with specified ItemType is already registered.");
                }

                m_dictItemSources.Add(itemSource.Metadata.ItemType, itemSource);
                itemSource.Changed += OnSyncItemSourceChanged;
            }
        }

        /// <summary>
        /// Compiled only when DEBUG is defined, so calls to it disappear from other builds. It
        /// checks id length up to 896, type length up to 100, title length up to 1000, and that
        /// sync dates are UTC.
        /// </summary>
        [Conditional("DEBUG")]
        private static void VerifySyncItems(IEnumerable<ISyncItem> seqSyncItems)
        {
            foreach (ISyncItem syncItem in seqSyncItems)
            {
                Verify.IsNotNull(syncItem);
                Verify.IsNotNull(syncItem.Id);
                Verify.IsTrue(syncItem.Id.Length <= 896);
                Verify.IsNotNull(syncItem.ItemType);
                Verify.IsTrue(syncItem.ItemType.Length <= 100);
                if (syncItem.Title != null)
                {
                    Verify.IsTrue(syncItem.Title.Length <= 1000);
                }

                Verify.IsTrue(syncItem.SyncDate.Kind == DateTimeKind.Utc);
            }
        }

        /// <summary>
        /// Lazy: the limits are checked after yielding, so the item that crosses a limit is
        /// included and no further item is requested. Example: three 600 KB items give 614,400
        /// bytes after the first, under 1,048,576, then 1,228,800 after the second, over it. The
        /// batch is two items, and the third is requested only by the next call.
        /// </summary>
        private static IEnumerable<TupleStruct<ISyncItem, ConflictResolutionStrategy>> GetBatch(IEnumerable<ISyncItemSource> itemSources)
        {
            long nBatchSize = 0;
            int nBatchCount = 0;

            foreach (TupleStruct<ISyncItem, ConflictResolutionStrategy> tuple in SyncItemIterator(itemSources))
            {
                nBatchSize += tuple.First.ContentLength;
                nBatchCount++;

                yield return tuple;

                if (nBatchSize > c_nMaxUploadSize || nBatchCount >= c_nMaxUploadCount)
                {
                    yield break;
                }
            }
        }

        /// <summary>
        /// Drains each source until GetItemToUpload returns null before moving to the next, pairing
        /// each item with its source's conflict strategy. Being lazy, a source is asked only while
        /// the consumer keeps reading.
        /// </summary>
        private static IEnumerable<TupleStruct<ISyncItem, ConflictResolutionStrategy>> SyncItemIterator(IEnumerable<ISyncItemSource> itemSources)
        {
            foreach (ISyncItemSource itemSource in itemSources)
            {
                ISyncItem syncItem;
                while ((syncItem = itemSource.GetItemToUpload()) != null)
                {
                    yield return TupleStruct.Create(syncItem, itemSource.Metadata.ConflictResolutionStrategy);
                }
            }
        }

        /// <summary>
        /// Maps the batch to (source, ids) pairs for registered types only. Each item contributes
        /// the ids its source returns, or a single null when it returns none. Anonymous-type
        /// equality removes repeated (id, type) pairs before grouping by type. Example: two type-A
        /// items giving {x} and {x, y}, plus a type-B item giving none, produce A: [x, y] and B:
        /// [null].
        /// </summary>
        private static TupleStruct<ISyncItemSource, string[]>[] GetNotifications(IEnumerable<ISyncItem> aSyncItems, IDictionary<string, ISyncItemSource> dictItemSources)
        {
            var aGroups = aSyncItems
                .Where(x => dictItemSources.ContainsKey(x.ItemType))
                .SelectMany(x =>
                    {
                        List<string> listIds = dictItemSources[x.ItemType].GetIdentifiersToNotify(x).ToList();
                        if (listIds.Count == 0)
                        {
                            listIds.Add(null);
                        }

                        return listIds;
                    },
                    (item, id) => new { InternalId = id, ItemType = item.ItemType })
                .Distinct()
                .GroupBy(x => x.ItemType)
                .ToArray();

            return aGroups
                .Select(group => TupleStruct.Create(dictItemSources[group.Key], group.Select(x => x.InternalId).ToArray()))
                .ToArray();
        }

        /// <summary>
        /// The thread body. ThreadAbortException, StackOverflowException and OutOfMemoryException
        /// are rethrown. Any other exception is logged and State is set to Inactive, and then the
        /// worker thread ends.
        /// </summary>
        private void SynchronizeItemsTopLevelHandler()
        {
            try
            {
                SynchronizeItems();
            }
            catch (Exception ex)
            {
                if (ex is ThreadAbortException || ex is StackOverflowException || ex is OutOfMemoryException)
                {
                    throw;
                }
                else
                {
                    ApplicationUtility.LogException(ex, "Unexpected exception encountered during synchronization.");
                    Log.Error("Unexpected exception encountered during synchronization - {0}", ex);
                    State = SyncManagerState.Inactive;
                }
            }
        }

        /// <summary>
        /// This is the worker function for the synchronization thread.
        /// </summary>
        private void SynchronizeItems()
        {
            // Sources are created on the worker thread. With none registered the worker returns at
            // once and State is left unchanged.
            RegisterItemSources(m_seqItemSourceFuncs);

            if (m_dictItemSources.Count == 0)
            {
                return;
            }

            // Keeps growing for the worker's whole lifetime and is shared by every upload and
            // download cycle.
            List<DateTime> listSuccessfulBatchSyncDates = new List<DateTime>();
            bool bMostRecentSyncDateTooNirvanaOldToUpload = false;

            m_dictItemSources.Values.ForEach(item => item.ResetPendingRequests());
            
            while (!IsCancelled)
            {
                // State shown while idle: InitialSyncRequired after a failed download, otherwise
                // Inactive when online or Offline when not.
                State = bMostRecentSyncDateTooNirvanaOldToUpload ? SyncManagerState.InitialSyncRequired : WorkingOnline ? SyncManagerState.Inactive : SyncManagerState.Offline;

                // WaitOne returns false on timeout, so bIsSyncNow is true when the download period
                // elapses without a signal, and the pending window is skipped. Offline the wait
                // has no timeout, so only a signal ends it.
                bool bIsSyncNow = !m_syncNowEvent.WaitOne(WorkingOnline ? m_preferences.DownloadPeriodMilliseconds : Timeout.Infinite, false);

                if (IsCancelled)
                {
                    return;
                }

                // Waits until no signal arrives for QueueUploadsMilliseconds or until SyncNow sets
                // its flag. Example with 2000 ms: SyncSoon at 0 ms wakes the worker, and its
                // pending signal makes the first wait return at once. SyncSoon at 1500 ms restarts
                // the wait, which then times out at 3500 ms and the cycle starts.
                if (!bIsSyncNow)
                {
                    State = SyncManagerState.SyncPending;
                    do
                    {
                    }
                    while ((m_syncPendingEvent.WaitOne(m_preferences.QueueUploadsMilliseconds, false)) && (!m_bIsSyncNow));

                    // If cancelled during the window, continue re-tests the loop condition, which
                    // ends the loop and sets Inactive.
                    if (IsCancelled)
                    {
                        continue;
                    }
                    m_bIsSyncNow = false;
                    // Clears the SyncNow flag and any idle-wait signal raised during the window,
                    // so the next idle wait doesn't end at once.
                    m_syncNowEvent.Reset();
                }

                try
                {
                    // The flag is cleared in finally so a Flush that throws doesn't leave Changed
                    // events ignored for good.
                    m_bIsSyncStarting = true;
                    State = SyncManagerState.Syncing;

                    m_dictItemSources.Values.ForEach(item => item.Flush());
                }
                finally
                {
                    m_bIsSyncStarting = false;
                }

                if (IsCancelled)
                {
                    return;
                }

                // A failed download skips the upload and, through the flag, shows
                // InitialSyncRequired at the top of the next cycle. The result of TryUploadItems
                // is not used.
                bMostRecentSyncDateTooNirvanaOldToUpload = !DownloadItems(m_scImpl, m_preferences, listSuccessfulBatchSyncDates, m_dictItemSources);
                if (!bMostRecentSyncDateTooNirvanaOldToUpload)
                {
                    TryUploadItems(m_scImpl, m_dictItemSources, listSuccessfulBatchSyncDates);
                }
            }

            State = SyncManagerState.Inactive;
        }

        private void OnSyncItemSourceChanged(object sender, EventArgs e)
        {
            // Changes raised while sources are being flushed are ignored; any other change goes to
            // SyncSoon, which acts only when online.
            if (!m_bIsSyncStarting)
            {
                SyncSoon();
            }
        }

        /// <summary>
        /// This class manages the state to be tracked in the <see cref="DownloadItems"/> method.
        /// </summary>
        private class SyncDownloadState
        {
            /// <summary>
            /// Per stream, the current successful date and the value it replaced. Each set of a
            /// SuccessfulSyncDate property moves the old value into the matching previous field.
            /// </summary>
            private DateTime m_dtSuccessfulSyncDate;
            private DateTime m_dtSuccessfulSyncDateCollaborating;
            private DateTime m_dtPreviousSuccessfulSyncDate;
            private DateTime m_dtPreviousSuccessfulSyncDateCollaborating;

            /// <summary>
            /// Cursors and both dates start at the stored values, so a rollback before any success
            /// writes back exactly what was stored.
            /// </summary>
            public SyncDownloadState(DateTime dtMostRecentSyncDate, DateTime dtMostRecentSyncDateCollaborating)
            {
                Since = dtMostRecentSyncDate;
                SinceCollaborating = dtMostRecentSyncDateCollaborating;

                m_dtPreviousSuccessfulSyncDate = dtMostRecentSyncDate;
                m_dtSuccessfulSyncDate = dtMostRecentSyncDate;

                m_dtSuccessfulSyncDateCollaborating = dtMostRecentSyncDateCollaborating;
                m_dtPreviousSuccessfulSyncDateCollaborating = dtMostRecentSyncDateCollaborating;
            }

            /// <summary>
            /// Paging cursors passed to GetItems; DownloadItems advances them on every item,
            /// whether or not that item failed.
            /// </summary>
            public DateTime Since { get; set; }
            public DateTime SinceCollaborating { get; set; }

            public bool SyncError { get; set; }
            public bool SyncErrorCollaborating { get; set; }

            public DateTime SuccessfulSyncDate
            {
                get
                {
                    return m_dtSuccessfulSyncDate;
                }
                set
                {
                    m_dtPreviousSuccessfulSyncDate = m_dtSuccessfulSyncDate;
                    m_dtSuccessfulSyncDate = value;
                }
            }

            public DateTime SuccessfulSyncDateCollaborating
            {
                get
                {
                    return m_dtSuccessfulSyncDateCollaborating;
                }
                set
                {
                    m_dtPreviousSuccessfulSyncDateCollaborating = m_dtSuccessfulSyncDateCollaborating;
                    m_dtSuccessfulSyncDateCollaborating = value;
                }
            }

            public DateTime PreviousSuccessfulSyncDate
            {
                get { return m_dtPreviousSuccessfulSyncDate; }
            }

            public DateTime PreviousSuccessfulSyncDateCollaborating
            {
                get { return m_dtPreviousSuccessfulSyncDateCollaborating; }
            }
        }
    }
}
