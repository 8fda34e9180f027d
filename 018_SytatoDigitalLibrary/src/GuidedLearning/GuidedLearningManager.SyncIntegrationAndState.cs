/*
 * Applies records from a guided-learning sync service to the local plan database, and tracks the
 * sync state of each local record. SyncItemIntegrator takes each incoming item and routes it to a
 * delete or an insert/update handler for its kind: heading items map to Plan rows, and schedule
 * and progress items map to rows attached to a plan. Each handler runs in its own transaction and
 * first asks CanOverwriteItem whether the local row's state allows overwriting. SyncStateManager
 * reads SyncState and LastUploadId, decides when a deleted plan can be removed for good, and marks
 * submitted rows synced after an upload. SyncItemFactory reads schedule and progress rows back
 * into sync items.
 */
using System.Collections.Generic;
using System.Linq;

using Torbevex.GuidedLearningApi.Sync.v1.Client;

using Lorvinix.Sync.V3;
using Sytato.Utility.Data;
using Sytato.Utility;
using System;

namespace Sytato.DigitalLibrary.GuidedLearning
{
    public sealed partial class GuidedLearningManager : IGuidedLearningManager, IDisposable
    {
        private sealed partial class OurSyncClientRepository : GuidedLearningSyncClientRepository
        {
            #region Inner classes

            private sealed partial class SyncItemIntegrator
            {
                /// <summary>
                /// Owning manager, used only to reach its database, so each integration step gets
                /// its own connector.
                /// </summary>
                private readonly GuidedLearningManager m_manager;

                public SyncItemIntegrator(GuidedLearningManager manager)
                {
                    m_manager = manager;
                }

                // NOTE: Since this can be run on a background thread while the user is using the app, we need to take care that changes we make don't revert committed changes by the user.
                public void Integrate(SyncItem item, string uploadId)
                {
                    // Deleted items are handled as plain SyncItem. Every other item must be a
                    // GuidedLearningSyncItem or an InvalidSyncItem, or InsertOrUpdateItem throws.
                    if (item.IsDeleted)
                        DeleteItem(item, uploadId);
                    else
                        InsertOrUpdateItem(item, uploadId);
                }

                /// <summary>
                /// A deleted item carries no typed SyncId, so the id is parsed from its rendered
                /// string. A kind other than the three handled here matches no case, and nothing is
                /// changed.
                /// </summary>
                private void DeleteItem(SyncItem item, string uploadId)
                {
                    var guidedLearningId = SyncId.Parse(item.RenderedSyncId);

                    switch (guidedLearningId.Kind)
                    {
                        case SyncItemKind.Heading:
                            DeleteHeadingSyncItem(item, guidedLearningId, uploadId);
                            break;

                        case SyncItemKind.Schedule:
                            DeleteScheduleSyncItem(guidedLearningId, uploadId);
                            break;

                        case SyncItemKind.Progress:
                            DeleteProgressSyncItem(guidedLearningId, uploadId);
                            break;
                    }
                }

                /// <summary>
                /// The overwrite check, the plan lookup and the delete or soft-delete all use one
                /// connection and one transaction. Local state therefore cannot change between the
                /// check and the write.
                /// </summary>
                private void DeleteHeadingSyncItem(SyncItem item, SyncId syncId, string uploadId)
                {
                    using (var conn = CreateConnector())
                    {
                        using (conn.OpenConnection())
                        {
                            using (conn.BeginTransaction())
                            {
                                // On an early return the transaction is disposed without a commit,
                                // so nothing from this item is written.
                                if (!CanOverwriteItem(conn, syncId, uploadId))
                                    return;

                                // A null result means no local plan exists for this DocId. There
                                // is then nothing to delete, and the transaction is left
                                // uncommitted.
                                var planIdOpt = DatabaseActions.GetPlanIdFromDocId(conn, syncId.DocId);
                                if (planIdOpt != null)
                                {
                                    // NOTE: If this user on this device knows about a plan, don't actually blow away the plan, or it'll never show up for them again. Mark it as is_deleted instead.
                                    if (SyncStateManager.PlanHasUnsyncedData(conn, planIdOpt.Value))
                                        DatabaseActions.SetPlanIsDeleted(conn, planIdOpt.Value, item.Version, item.Epoch, SyncItemState.Synced, item.ModifiedDate.ToIso8601());
                                    else
                                        DatabaseActions.DeletePlanAndAssociatedData(conn, planIdOpt.Value);
                                    // The commit covers both branches: the soft delete (which
                                    // stores the server version, epoch and modified date as
                                    // Synced) and the full removal.
                                    conn.CommitTransaction();
                                }
                            }
                        }
                    }
                }

                /// <summary>
                /// Deletes only the schedule row of the plan. The plan itself is removed only when
                /// it is already soft-deleted and synced, and nothing else about it is left to
                /// sync.
                /// </summary>
                private void DeleteScheduleSyncItem(SyncId syncId, string uploadId)
                {
                    using (var conn = CreateConnector())
                    {
                        using (conn.OpenConnection())
                        {
                            using (conn.BeginTransaction())
                            {
                                // The whole body depends on this check, so a locally changed or
                                // pending schedule keeps its row when the server reports a
                                // deletion.
                                if (CanOverwriteItem(conn, syncId, uploadId))
                                {
                                    var planIdOpt = DatabaseActions.GetPlanIdFromDocId(conn, syncId.DocId);
                                    if (planIdOpt != null)
                                    {
                                        // A plan may have no schedule. The commit below still runs
                                        // in that case, but it has nothing to write.
                                        var schedIdOpt = DatabaseActions.GetScheduleId(conn, planIdOpt.Value);
                                        if (schedIdOpt != null)
                                        {
                                            DatabaseActions.DeleteSchedule(conn, planIdOpt.Value, schedIdOpt.Value);
                                            // This is checked after the schedule is deleted, so
                                            // the deleted schedule no longer counts when the plan
                                            // is tested for unsynced data.
                                            if (SyncStateManager.ShouldDeletePlanAndAssociatedData(conn, planIdOpt.Value))
                                                DatabaseActions.DeletePlanAndAssociatedData(conn, planIdOpt.Value);
                                        }

                                        // Runs whenever the plan exists, whether or not a schedule
                                        // was found, so the delete and any plan cleanup commit
                                        // together.
                                        conn.CommitTransaction();
                                    }
                                }
                            }
                        }
                    }
                }

                /// <summary>
                /// Mirrors DeleteScheduleSyncItem for the progress row: the overwrite check, the
                /// plan lookup, deleting the progress row, and the conditional cleanup of the plan.
                /// </summary>
                private void DeleteProgressSyncItem(SyncId syncId, string uploadId)
                {
                    using (var conn = CreateConnector())
                    {
                        using (conn.OpenConnection())
                        {
                            using (conn.BeginTransaction())
                            {
                                if (CanOverwriteItem(conn, syncId, uploadId))
                                {
                                    var planIdOpt = DatabaseActions.GetPlanIdFromDocId(conn, syncId.DocId);
                                    if (planIdOpt != null)
                                    {
                                        var progIdOpt = DatabaseActions.GetProgressId(conn, planIdOpt.Value);
                                        if (progIdOpt != null)
                                        {
                                            DatabaseActions.DeleteProgress(conn, planIdOpt.Value, progIdOpt.Value);
                                            // As with schedules, this check runs after the
                                            // progress row is gone. A soft-deleted, synced plan
                                            // with no other unsynced schedule or progress data is
                                            // then removed with all its data.
                                            if (SyncStateManager.ShouldDeletePlanAndAssociatedData(conn, planIdOpt.Value))
                                                DatabaseActions.DeletePlanAndAssociatedData(conn, planIdOpt.Value);
                                        }

                                        // Commits whenever the plan exists. If no progress row was
                                        // found, no write was made.
                                        conn.CommitTransaction();
                                    }
                                }
                            }
                        }
                    }
                }

                /// <summary>
                /// Uses the typed SyncId of the item, not a parsed string. The cast to the concrete
                /// item type must match the kind, or an InvalidCastException is thrown.
                /// </summary>
                private void InsertOrUpdateItem(SyncItem item, string uploadId)
                {
                    // The as-cast yields null for any other item type, which sends control to the
                    // InvalidSyncItem check or the exception below.
                    var guidedLearningItem = item as GuidedLearningSyncItem;
                    if (guidedLearningItem != null)
                    {
                        switch (guidedLearningItem.SyncId.Kind)
                        {
                            case SyncItemKind.Heading:
                                InsertOrUpdateHeadingSyncItem((HeadingSyncItem)guidedLearningItem, uploadId);
                                break;

                            case SyncItemKind.Schedule:
                                InsertOrUpdateScheduleSyncItem((ScheduleSyncItem)guidedLearningItem, uploadId);
                                break;

                            case SyncItemKind.Progress:
                                InsertOrUpdateProgressSyncItem((ProgressSyncItem)guidedLearningItem, uploadId);
                                break;
                        }


                    }
                    else if (item is InvalidSyncItem)
                    {
                        InsertOrUpdateInvalidItem((InvalidSyncItem)item);
                    }
                    else
                    {
                        // The message is formatted from the item itself, so it shows the item's
                        // string form, not its type name.
                        throw new InvalidOperationException("item type: {0} is not recognized".FormatInvariant(item));
                    }
                }

                /// <summary>
                /// A heading becomes a Plan row, found by DocId. An existing row is updated in
                /// place and its LastUploadId is cleared; a missing row is inserted as Synced.
                /// </summary>
                private void InsertOrUpdateHeadingSyncItem(HeadingSyncItem item, string uploadId)
                {
                    // ExternalId is required. It is converted with ToLowerNoDashString before it
                    // is stored, so every write below uses the same form of the value.
                    Verify.IsNotNull(item.ExternalId);
                    var externalId = item.ExternalId.Value.ToLowerNoDashString();

                    using (var conn = CreateConnector())
                    {
                        using (conn.OpenConnection())
                        {
                            using (conn.BeginTransaction())
                            {
                                // A plan with local edits that are not uploaded is left untouched.
                                // The incoming version is dropped, not merged.
                                if (!CanOverwriteItem(conn, item.SyncId, uploadId))
                                    return;

                                var planIdOpt = DatabaseActions.GetPlanIdFromDocId(conn, item.SyncId.DocId);
                                if (planIdOpt != null)
                                {
                                    // NOTE: suppose the user has been working on a plan. Then they look at the Recently Downloaded version. The plan should be considered "synced" since we just got a new copy from the cloud
                                    var syncState = uploadId == null ? SyncItemState.Synced : SyncItemState.Changed;
                                    // Worked case: local state Submitted with LastUploadId "A". An
                                    // item arriving with uploadId "A" passes CanOverwriteItem, and
                                    // the update stores it as Changed. An item arriving with a
                                    // null uploadId stores Synced.
                                    DatabaseActions.UpdatePlanAndClearLastUploadId(conn, planIdOpt.Value, externalId, item.Version, item.Epoch, syncState, item.ModifiedDate.ToIso8601(), item.Title, item);
                                }
                                else
                                {
                                    // NULL uploadid because we're not uploading
                                    DatabaseActions.InsertPlan(conn, externalId, item.SyncId.DocId, item.Version, item.Epoch, SyncItemState.Synced, item.ModifiedDate.ToIso8601(), item.Title, item);
                                }


                                // A new plan and an updated plan are both committed here. The
                                // early return above is the only path that skips the commit.
                                conn.CommitTransaction();
                            }
                        }
                    }
                }

                /// <summary>
                /// Stores a schedule against the plan of its DocId, updating the plan's existing
                /// schedule row or inserting one. The same Synced or Changed rule as headings is
                /// used.
                /// </summary>
                private void InsertOrUpdateScheduleSyncItem(ScheduleSyncItem item, string uploadId)
                {
                    using (var conn = CreateConnector())
                    {
                        using (conn.OpenConnection())
                        {
                            using (conn.BeginTransaction())
                            {

                                if (!CanOverwriteItem(conn, item.SyncId, uploadId))
                                    return;

                                // Unlike the delete paths, no null check follows: the result is
                                // used directly as the plan to attach to. The heading item for
                                // this DocId is therefore expected to have been integrated
                                // earlier.
                                var planId = GuidedLearningManager.OurSyncClientRepository.GetPlanIdOrThrowExceptionIfNotExists(conn, item.SyncId.DocId);

                                // A plan has at most one schedule here, looked up by plan id, not
                                // by the item's own id.
                                var scheduleIdOpt = DatabaseActions.GetScheduleId(conn, planId);
                                if (scheduleIdOpt != null)
                                {
                                    // NULL uploadid because we're not uploading
                                    var syncState = uploadId == null ? SyncItemState.Synced : SyncItemState.Changed;
                                    // Clearing LastUploadId together with the version and epoch
                                    // update means a later upload response with an old id no
                                    // longer matches this row.
                                    DatabaseActions.UpdateScheduleAndClearLastUploadId(conn, scheduleIdOpt.Value, item.Version, item.Epoch, syncState, item.ModifiedDate.ToIso8601(), item);
                                }
                                else
                                {
                                    // NULL uploadid because we're not uploading
                                    DatabaseActions.InsertSchedule(conn, planId, item.Version, item.Epoch, SyncItemState.Synced, item.ModifiedDate.ToIso8601(), item);
                                }

                                conn.CommitTransaction();
                            }
                        }
                    }
                }

                /// <summary>
                /// Same flow as InsertOrUpdateScheduleSyncItem, applied to the plan's single
                /// progress row.
                /// </summary>
                private void InsertOrUpdateProgressSyncItem(ProgressSyncItem item, string uploadId)
                {
                    using (var conn = CreateConnector())
                    {
                        using (conn.OpenConnection())
                        {
                            using (conn.BeginTransaction())
                            {

                                if (!CanOverwriteItem(conn, item.SyncId, uploadId))
                                    return;

                                // The plan row for this DocId is expected to exist. The progress
                                // row is attached to it by plan id.
                                var planId = GuidedLearningManager.OurSyncClientRepository.GetPlanIdOrThrowExceptionIfNotExists(conn, item.SyncId.DocId);

                                var progIdOpt = DatabaseActions.GetProgressId(conn, planId);
                                if (progIdOpt != null)
                                {
                                    // NULL uploadid because we're not uploading
                                    var syncState = uploadId == null ? SyncItemState.Synced : SyncItemState.Changed;
                                    // An uploadId that is not null leaves the row Changed, so its
                                    // data is still treated as needing upload.
                                    DatabaseActions.UpdateProgressAndClearLastUploadId(conn, progIdOpt.Value, item.Version, item.Epoch, syncState, item.ModifiedDate.ToIso8601(), item);
                                }
                                else
                                {
                                    // NULL uploadid because we're not uploading
                                    DatabaseActions.InsertProgress(conn, planId, item.Version, item.Epoch, SyncItemState.Synced, item.ModifiedDate.ToIso8601(), item);
                                }

                                conn.CommitTransaction();
                            }
                        }
                    }
                }

                /// <summary>
                /// Decides from the local row alone. No row (null state) or Synced allows
                /// overwriting. Changed, NativeDeletion and MergeConflictOnDownload block it.
                /// Submitted is allowed only when the incoming uploadId equals the stored
                /// LastUploadId.
                /// </summary>
                private static bool CanOverwriteItem(IConnector conn, SyncId syncId, string uploadId)
                {
                    SyncItemState? syncState;
                    string localUploadId;

                    // NOTE: We actually have some data we're waiting to upload. Don't bother integrating this item.
                    OurSyncClientRepository.SyncStateManager.GetSyncStateAndUploadId(conn, syncId, out syncState, out localUploadId);

                    // Worked case: Submitted with LastUploadId "A". Incoming "A" gives true,
                    // incoming "B" gives false, and a null incoming id also gives false. The
                    // string comparison is by value.
                    if (syncState != null)
                        return !(syncState == SyncItemState.Changed || syncState == SyncItemState.NativeDeletion || (syncState == SyncItemState.Submitted && localUploadId != uploadId) || syncState == SyncItemState.MergeConflictOnDownload);
                    // No local row exists yet, so an insert cannot lose any local data.
                    return true;
                }

                /// <summary>
                /// Each call returns a fresh connector from the manager's database. The callers
                /// open and dispose it.
                /// </summary>
                private IConnector CreateConnector()
                {
                    return m_manager.m_database.CreateConnector();
                }

            }

            private sealed partial class SyncStateManager
            {
                /// <summary>
                /// Factory used by the instance methods, so each of them gets its own connection
                /// and transaction. The static helpers take the caller's connector instead, and
                /// join the caller's transaction.
                /// </summary>
                private readonly Func<IConnector> m_fnCreateConnector;

                public SyncStateManager(Func<IConnector> fnCreateConnector)
                {
                    m_fnCreateConnector = fnCreateConnector;
                }

                /// <summary>
                /// Both outputs are null when the kind is not handled or no row matches the DocId.
                /// Callers treat a null state as "no local record".
                /// </summary>
                public static void GetSyncStateAndUploadId(IConnector conn, SyncId syncId, out SyncItemState? syncState, out string uploadId)
                {
                    syncState = null;
                    uploadId = null;

                    // Schedule and progress rows are found through the Plan row's PlanScheduleId
                    // or PlanProgressId column, keyed by the same DocId as the plan.
                    switch (syncId.Kind)
                    {
                        case SyncItemKind.Heading:
                            GetPlanSyncStateAndUploadId(conn, syncId.DocId, out syncState, out uploadId);
                            break;

                        case SyncItemKind.Schedule:
                            GetScheduleOrProgressSyncStateAndUploadId(conn, syncId.DocId, TableNames.PlanSchedule, "PlanScheduleId", out syncState, out uploadId);
                            break;

                        case SyncItemKind.Progress:
                            GetScheduleOrProgressSyncStateAndUploadId(conn, syncId.DocId, TableNames.PlanProgress, "PlanProgressId", out syncState, out uploadId);
                            break;
                    }
                }

                private static void GetPlanSyncStateAndUploadId(IConnector conn, string docId, out SyncItemState? syncState, out string uploadId)
                {
                    long? id;
                    GetPlanIdAndSyncStateAndUploadId(conn, docId, out id, out syncState, out uploadId);
                }

                /// <summary>
                /// The outputs are reset first, so a query with no row leaves all three null, not
                /// stale.
                /// </summary>
                private static void GetPlanIdAndSyncStateAndUploadId(IConnector conn, string docId, out long? id, out SyncItemState? syncState, out string uploadId)
                {
                    id = null;
                    syncState = null;
                    uploadId = null;

                    // DocId is passed as a parameter, not spliced into the SQL. The limit of 1
                    // means only the first matching row is read.
                    using (var reader = conn.ExecuteReader(@"
						select Id, SyncState, LastUploadId
						from Plan
						where SyncId = @DocId
						limit 1;
						", "DocId", docId))
                    {
                        if (reader.Read())
                        {
                            id = reader.GetInt64(0);
                            // SyncState is read as the enum and LastUploadId as a string that may
                            // be null. The column order must match the select list.
                            syncState = reader.GetValue<SyncItemState>(1);
                            uploadId = reader.GetValue<string>(2);
                        }
                    }
                }


                /// <summary>
                /// Drops the plan id and row id from the fuller helper. Only the state and the
                /// upload id are needed by the overwrite check.
                /// </summary>
                private static void GetScheduleOrProgressSyncStateAndUploadId(IConnector conn, string docId, string tableName, string idColumnName, out SyncItemState? syncState, out string uploadId)
                {
                    long? planId, id;
                    GetScheduleOrProgressIdAndSyncStateAndUploadId(conn, docId, tableName, idColumnName, out planId, out id, out syncState, out uploadId);
                }

                /// <summary>
                /// True only when the plan row is soft-deleted and synced, and neither its schedule
                /// nor its progress has unsynced data. Only then can the callers remove it for
                /// good.
                /// </summary>
                public static bool ShouldDeletePlanAndAssociatedData(IConnector conn, long planId)
                {
                    bool isDeletedAndSynced;
                    // Only whether a row exists matters, so the query selects a constant.
                    using (var reader = conn.ExecuteReader(@"
						select 1
						from Plan
						where Id = @Id and IsDeleted and SyncState = @Synced
						limit 1;
						", "Id", planId, "Synced", SyncItemState.Synced))
                    {
                        isDeletedAndSynced = reader.Read();
                    }

                    // The plan test runs first. The schedule and progress tests run only when it
                    // passes.
                    return isDeletedAndSynced && !PlanHasUnsyncedData(conn, planId);
                }

                /// <summary>
                /// Checks the schedule first and the progress row only if the schedule has no
                /// unsynced data.
                /// </summary>
                public static bool PlanHasUnsyncedData(IConnector conn, long planId)
                {
                    return HasUnsyncedData(conn, TableNames.PlanSchedule, "PlanScheduleId", planId)
                        || HasUnsyncedData(conn, TableNames.PlanProgress, "PlanProgressId", planId);
                }

                /// <summary>
                /// Called with the server's version and epoch for an uploaded item. It returns the
                /// state read before any change, so the caller sees Submitted even when the row was
                /// just moved to Synced.
                /// </summary>
                public SyncItemState GetSyncStateAndSetToSyncedIfSubmitted(SyncId syncId, long version, int epoch, string uploadId)
                {
                    SyncItemState? syncState;
                    switch (syncId.Kind)
                    {
                        case SyncItemKind.Heading:
                            syncState = GetPlanSyncStateAndSetToSyncedIfSubmitted(syncId, version, epoch, uploadId);
                            break;

                        case SyncItemKind.Schedule:
                            syncState = GetScheduleSyncStateAndSetToSyncedIfSubmitted(syncId, version, epoch, uploadId);
                            break;

                        case SyncItemKind.Progress:
                            syncState = GetProgressSyncStateAndSetToSyncedIfSubmitted(syncId, version, epoch, uploadId);
                            break;

                        default:
                            // Kinds other than the three are rejected here. The read-only paths
                            // above ignore them instead.
                            throw new InvalidOperationException("Unsupported SyncItemKind: {0}".FormatInvariant(syncId.Kind));
                    }

                    // A null state (no local row) becomes the enum's default value, zero.
                    return syncState.GetValueOrDefault();
                }

                /// <summary>
                /// Reads and the conditional update share one transaction, so the check of
                /// Submitted and the matching upload id cannot race with a local edit.
                /// </summary>
                private SyncItemState? GetPlanSyncStateAndSetToSyncedIfSubmitted(SyncId syncId, long version, int epoch, string uploadId)
                {
                    SyncItemState? state;

                    using (var conn = CreateConnector())
                    {
                        using (conn.OpenConnection())
                        {
                            using (conn.BeginTransaction())
                            {
                                long? planId;
                                SyncItemState? syncState;
                                string localUploadId;
                                GetPlanIdAndSyncStateAndUploadId(conn, syncId.DocId, out planId, out syncState, out localUploadId);

                                // Only the upload that this row is waiting for can confirm it. If
                                // the user edited again and a new id was stored, the row stays as
                                // it is.
                                if (planId != null && syncState == SyncItemState.Submitted && localUploadId == uploadId)
                                {
                                    // Stores the server's version and epoch and clears
                                    // LastUploadId, so a repeated confirmation no longer matches.
                                    SetSyncStateToSyncedAndClearLastUploadId(conn, TableNames.Plan, planId.Value, version, epoch);

                                    // A plan that was soft-deleted and has now been confirmed by
                                    // the server may be removable right away.
                                    if (ShouldDeletePlanAndAssociatedData(conn, planId.Value))
                                        DatabaseActions.DeletePlanAndAssociatedData(conn, planId.Value);

                                    conn.CommitTransaction();
                                }

                                // The state read before the update is returned. When no change was
                                // made, the transaction is disposed without a commit, and it holds
                                // only reads.
                                state = syncState;
                            }
                        }
                    }

                    return state;
                }

                /// <summary>
                /// Passes the schedule table and the Plan column linking to it into the shared
                /// schedule-or-progress path.
                /// </summary>
                private SyncItemState? GetScheduleSyncStateAndSetToSyncedIfSubmitted(SyncId syncId, long version, int epoch, string uploadId)
                {
                    return GetScheduleOrProgressSyncStateAndSetToSyncedIfSubmitted(syncId, TableNames.PlanSchedule, "PlanScheduleId", version, epoch, uploadId);
                }

                private SyncItemState? GetProgressSyncStateAndSetToSyncedIfSubmitted(SyncId syncId, long version, int epoch, string uploadId)
                {
                    return GetScheduleOrProgressSyncStateAndSetToSyncedIfSubmitted(syncId, TableNames.PlanProgress, "PlanProgressId", version, epoch, uploadId);
                }

                /// <summary>
                /// Schedule and progress confirmations share this path. The table and the linking
                /// column select which row is read and updated.
                /// </summary>
                private SyncItemState? GetScheduleOrProgressSyncStateAndSetToSyncedIfSubmitted(SyncId syncId, string tableName, string idColumnName, long version, int epoch, string uploadId)
                {
                    SyncItemState? state;

                    using (var conn = CreateConnector())
                    {
                        using (conn.OpenConnection())
                        {
                            using (conn.BeginTransaction())
                            {
                                long? planId;
                                long? id;
                                SyncItemState? syncState;
                                string localUploadId;
                                // Also returns the owning plan id, so plan cleanup can follow the
                                // update of the child row.
                                GetScheduleOrProgressIdAndSyncStateAndUploadId(conn, syncId.DocId, tableName, idColumnName, out planId, out id, out syncState, out localUploadId);

                                // The same rule as for plans: the row must exist, be Submitted,
                                // and carry the same upload id.
                                if (id != null && syncState == SyncItemState.Submitted && localUploadId == uploadId)
                                {
                                    SetSyncStateToSyncedAndClearLastUploadId(conn, tableName, id.Value, version, epoch);

                                    // The plan id can be null, and cleanup is then skipped.
                                    // Otherwise confirming the last pending child lets a
                                    // soft-deleted, synced plan be removed.
                                    if (planId != null && ShouldDeletePlanAndAssociatedData(conn, planId.Value))
                                        DatabaseActions.DeletePlanAndAssociatedData(conn, planId.Value);

                                    conn.CommitTransaction();
                                }

                                // Returns the prior state whether or not the row was updated.
                                state = syncState;
                            }
                        }
                    }

                    return state;
                }

                private IConnector CreateConnector()
                {
                    return m_fnCreateConnector.Invoke();
                }
            }

            private sealed partial class SyncItemFactory
            {
                /// <summary>
                /// Builds a schedule sync item from the schedule row linked to the plan of this
                /// DocId. It returns null when the plan has no schedule.
                /// </summary>
                private SyncItem CreateScheduleSyncItem(IConnector conn, SyncId syncId)
                {
                    // The join goes through Plan.PlanScheduleId, so a schedule row not referenced
                    // by its plan is not found.
                    using (var reader = conn.ExecuteReader(@"
						select ps.Id, ps.IsDeleted, ps.Version, ps.Epoch, ps.ModifiedDate,
							ps.SettingsKind,
							ps.SettingsSkip,
							ps.SettingsDaysJson,
							ps.ExtraPropertiesJson
						from PlanSchedule ps
						join Plan p on p.PlanScheduleId = ps.Id
						where p.SyncId = @DocId
						limit 1;
						", "DocId", syncId.DocId))
                    {
                        if (!reader.Read())
                            return null;

                        var scheduleId = reader.GetInt64(0);
                        var isDeleted = reader.GetBoolean(1);
                        var version = reader.GetValue<long?>(2);
                        var epoch = reader.GetValue<int?>(3);
                        // ModifiedDate is stored as ISO 8601 text, the same form the integrator
                        // writes with ToIso8601.
                        var modifiedDate = DateTimeOffsetUtility.ParseIso8601(reader.GetString(4));

                        // Three settings columns are combined into settings, which are then mapped
                        // to a recurrence. Both are nullable in name only as far as shown here.
                        var settings = GuidedLearningDatabase.TryLoadScheduleSettings(reader.GetValue<string>(5), reader.GetValue<int?>(6), reader.GetValue<string>(7));
                        var recurrence = TryMapScheduleSettingsToSessionRecurrence(settings);

                        IEnumerable<Session> sessions = null;
                        // The session tuples are looked up by the schedule row id read above, on
                        // the same connection.
                        var tuples = m_database.GetSessionTuples(conn, scheduleId);

                        if (tuples != null)
                        {
                            // Select is deferred, so the Session objects are built when the item's
                            // sessions are enumerated, not here. Null tuples leave sessions null.
                            sessions = tuples.Select(x => new Session(x.Item1, x.Item2));
                        }

                        var extraPropertiesJson = reader.GetValue<string>(8);

                        // The item gets the stored version and epoch, which may be null, together
                        // with the raw extra-properties JSON.
                        return new ScheduleSyncItem(syncId, isDeleted, version, epoch, modifiedDate, extraPropertiesJson, recurrence, sessions);
                    }
                }

                /// <summary>
                /// Builds a progress sync item the same way, through Plan.PlanProgressId. It
                /// returns null when the plan has no progress row.
                /// </summary>
                private static SyncItem CreateProgressSyncItem(IConnector conn, SyncId syncId)
                {
                    using (var reader = conn.ExecuteReader(@"
						select pp.Id, pp.IsDeleted, pp.Version, pp.Epoch, pp.ModifiedDate,
							pp.CurrentScreenIndex,
							pp.CompletedScreenIndexes,
							pp.ElapsedSeconds,
							pp.ExtraPropertiesJson
						from PlanProgress pp
						join Plan p on p.PlanProgressId = pp.Id
						where p.SyncId = @DocId
						limit 1;
						", "DocId", syncId.DocId))
                    {
                        if (!reader.Read())
                            return null;

                        // The reads start at column 1, and each ordinal must match the select list
                        // above.
                        var isDeleted = reader.GetBoolean(1);
                        var version = reader.GetValue<long?>(2);
                        var epoch = reader.GetValue<int?>(3);
                        var modifiedDate = DateTimeOffsetUtility.ParseIso8601(reader.GetString(4));

                        var currentScreenIndexInt32 = reader.GetValue<int?>(5);
                        // The completed indexes are parsed from the stored text column.
                        IReadOnlyList<int> screenIndexes = GuidedLearningDatabase.GetCompletedScreenIndexes(reader.GetValue<string>(6), null);
                        var elapsedSeconds = reader.GetValue<int?>(7);

                        var extraPropertiesJson = reader.GetValue<string>(8);

                        return new ProgressSyncItem(syncId, isDeleted, version, epoch, modifiedDate, extraPropertiesJson, currentScreenIndexInt32, screenIndexes, elapsedSeconds);
                    }
                }

                /// <summary>
                /// Each call returns a fresh connector from the factory's database, which the
                /// caller opens and disposes.
                /// </summary>
                private IConnector CreateConnector()
                {
                    return m_database.CreateConnector();
                }
            }

            #endregion
        }


    }
}
