using System;
using Torbevex.GuidedLearningApi.Sync.v1.Client;
using Sytato.Utility;
using Sytato.Utility.Data;
using Lorvinix.Sync.V3;

namespace Sytato.DigitalLibrary.GuidedLearning
{
	public sealed partial class GuidedLearningManager
	{
		private sealed partial class OurSyncClientRepository
		{
			private sealed partial class SyncItemIntegrator
			{
				/// <summary>
				/// A server item that could not be read is kept in DownloadError, so that the lists hide it and a repair
				/// sync downloads it again (GetDownloadErrorItemSyncIdsCore): its row is marked, or, when there is none, a
				/// deleted row is added for it (a plan under its document id, a schedule or progress under its plan).
				/// </summary>
				private void InsertOrUpdateInvalidItem(InvalidSyncItem item)
				{
					var syncId = SyncId.Parse(item.RenderedSyncId);
					Log.Warn("Server item '{0}' is invalid: {1}", item.RenderedSyncId, StringUtility.Join(item.ValidationErrors, "; "));
					using (var conn = CreateConnector())
					using (conn.OpenConnection())
					using (conn.BeginTransaction())
					{
						var planId = DatabaseActions.GetPlanIdFromDocId(conn, syncId.DocId);
						string tableName = syncId.Kind == SyncItemKind.Heading ? TableNames.Plan : syncId.Kind == SyncItemKind.Schedule ? TableNames.PlanSchedule : TableNames.PlanProgress;
						long? rowId = syncId.Kind == SyncItemKind.Heading ? planId :
							syncId.Kind == SyncItemKind.Schedule ? DatabaseActions.GetScheduleId(conn, GetPlanIdOrThrowExceptionIfNotExists(conn, syncId.DocId)) :
							DatabaseActions.GetProgressId(conn, GetPlanIdOrThrowExceptionIfNotExists(conn, syncId.DocId));
						object[] parameters = { "DownloadError", SyncItemState.DownloadError, "Version", item.Version, "Epoch", item.Epoch, "ModifiedDate", item.ModifiedDate.ToIso8601(), "DocId", syncId.DocId, "Id", rowId, "PlanId", planId };

						if (rowId != null)
							conn.ExecuteNonQuery("update {0} set SyncState = @DownloadError, LastUploadId = null where Id = @Id;".FormatInvariant(tableName), parameters);
						else if (syncId.Kind == SyncItemKind.Heading)
							conn.ExecuteNonQuery(@"
								insert into Plan (ExternalId, SyncId, IsDeleted, Version, Epoch, SyncState, ModifiedDate, TemplateToken, TemplateVersion, Title)
								values (@DocId, @DocId, 1, @Version, @Epoch, @DownloadError, @ModifiedDate, '', '', '');", parameters);
						else if (syncId.Kind == SyncItemKind.Schedule)
							conn.ExecuteNonQuery(@"
								insert into PlanSchedule (IsDeleted, Version, Epoch, SyncState, ModifiedDate) values (1, @Version, @Epoch, @DownloadError, @ModifiedDate);
								update Plan set PlanScheduleId = (select last_insert_rowid()) where Id = @PlanId;", parameters);
						else
							conn.ExecuteNonQuery(@"
								insert into PlanProgress (IsDeleted, Version, Epoch, SyncState, ModifiedDate, CompletedScreenIndexes, ElapsedSeconds) values (1, @Version, @Epoch, @DownloadError, @ModifiedDate, '', 0);
								update Plan set PlanProgressId = (select last_insert_rowid()) where Id = @PlanId;", parameters);

						conn.CommitTransaction();
					}
				}
			}
		}
	}
}
