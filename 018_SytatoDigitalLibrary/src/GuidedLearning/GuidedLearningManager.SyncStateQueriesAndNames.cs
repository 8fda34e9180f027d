/*
 * Holds the SQL helpers that read and update the sync columns of the plan, schedule and progress
 * tables, plus the constant table names and sync-info keys they use. Table and column names are
 * formatted into the SQL text, while values such as ids, versions and sync states are bound as
 * named parameters. The schedule or progress row is always reached through a column on the Plan
 * row, so the plan must exist first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Torbevex.GuidedLearningApi.Sync.v1.Client;
using Sytato.Utility;
using Sytato.Utility.Data;
using Lorvinix.Sync.V3;

namespace Sytato.DigitalLibrary.GuidedLearning
{
    /// <summary>
    /// Manages Guided Learning plans.
    /// </summary>
    public sealed partial class GuidedLearningManager : IGuidedLearningManager, IDisposable
    {
        /// <summary>
        /// An API client repository for guided learning.
        /// </summary>
        private sealed partial class OurSyncClientRepository :
            GuidedLearningSyncClientRepository
        {
            private sealed partial class SyncStateManager
            {
                // Selects details about the ScheduleTable or ProgressTable for the given Plan doc Id.
                private static void GetScheduleOrProgressIdAndSyncStateAndUploadId(IConnector conn, string docId, string tableName, string idColumnName,
                    out long? planId, out long? id, out SyncItemState? syncState, out string uploadId)
                {
                    // The outputs are cleared first so that every return path leaves any value
                    // that was not found as null.
                    id = null;
                    syncState = null;
                    uploadId = null;
                    planId = DatabaseActions.GetPlanIdFromDocId(conn, docId);
                    // No plan matches this doc id, so the method returns with all four outputs
                    // null.
                    if (planId == null)
                        return;
                    // The subquery reads the id stored in the given column of the Plan row and
                    // selects the row with that id from the given table. Names cannot be bound as
                    // parameters, so they are formatted into the text.
                    using (var reader = conn.ExecuteReader(
                        @"
						select Id, SyncState, LastUploadId
						from {0}
						where Id = (select {1} from Plan where Id = @PlanId)
						limit 1;
						".FormatInvariant(tableName, idColumnName), "PlanId", planId.Value))
                    {
                        // With no row (for example, the Plan column holds null), planId is set but
                        // id, syncState and uploadId stay null. This lets a caller tell a missing
                        // plan from a missing schedule or progress row.
                        if (reader.Read())
                        {
                            id = reader.GetInt64(0);
                            syncState = reader.GetValue<SyncItemState>(1);
                            uploadId = reader.GetValue<string>(2);
                        }
                    }
                }

                // Sets the sync state to "Synced", since that is how we should record changes coming from the server.
                private static void SetSyncStateToSyncedAndClearLastUploadId(IConnector conn, string tableName,
                    long id, long version, int epoch)
                {
                    // Marks the row Synced, clears LastUploadId and stores the given version and
                    // epoch, all in one statement keyed by Id.
                    var rowsAffected = conn.ExecuteNonQuery(
                        @"
						update {0}
						set LastUploadId = null, Version = @Version, Epoch = @Epoch, SyncState = @SyncState
						where Id = @Id;
						".FormatInvariant(tableName), "Id", id, "Version", version, "Epoch", epoch, "SyncState", SyncItemState.Synced);
                    // Zero rows affected only means no row had that Id. It is logged and not
                    // raised as an error.
                    Log.Info("SetSyncStateToSyncedAndClearLastUploadId: {0} rows affected", rowsAffected);
                }

                // Checks if the plan has any tables with un-synced data.
                private static bool HasUnsyncedData(IConnector conn, string tableName, string planColumnName, long planId)
                {
                    // A row counts as unsynced when its state is Modified, Submitting, Submitted
                    // or SubmitError. A Synced row, or a row in any other state, does not.
                    using (var planSyncDataReader = conn.ExecuteReader(
                        @"
						select 1
						from {0} pt
						join Plan p on p.{1} = pt.Id
						where p.Id = @PlanId and pt.SyncState in (@Modified, @Submitting, @Submitted, @SubmitError)
						limit 1;
						".FormatInvariant(tableName, planColumnName), "PlanId", planId,
                        "Modified", SyncItemState.Modified, "Submitting", SyncItemState.Submitting,
                        "Submitted", SyncItemState.Submitted, "SubmitError", SyncItemState.SubmitError))
                    {
                        // True when the query returns at least one row. The limit of 1 stops at
                        // the first match.
                        return planSyncDataReader.Read();
                    }
                }
            }

            /// <summary>
            /// These names are formatted straight into SQL text, so each one must match a real
            /// table name.
            /// </summary>
            private static class TableNames
            {
                public const string Plan = "Plan";
                public const string PlanSchedule = "PlanSchedule";
                public const string PlanProgress = "PlanProgress";

                /// <summary>
                /// A new array is built on each get, so no caller shares an array with another.
                /// </summary>
                public static IEnumerable<string> AllWithSyncColumns
                {
                    get
                    {
                        return new[]
                        {
                            Plan,
                            PlanSchedule,
                            PlanProgress,
                        };
                    }
                }
            }

            private static class SyncInfoKeys
            {
                public const string ClientId = "ClientId";
                public const string Milestone = "Milestone";
                public const string ServerId = "ServerId";
                public const string ServerRevision = "ServerRevision";
            }
        }
    }
}
