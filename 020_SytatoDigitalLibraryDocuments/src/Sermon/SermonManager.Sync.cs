using System;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;
using Lorvinix.SermonWriterApi;
using Lorvinix.SermonWriterApi.Client;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.V3;
using Lorvinix.UserEvents.Manager;

namespace Sytato.DigitalLibrary.Documents.Sermon
{
	public sealed partial class SermonManager
	{
		/// <summary>
		/// The sync client of the sermon documents: the SermonWriter API (endpoint "SermonWriterApiUri", by default
		/// "sermonwriter/") over this manager's sync repository.
		/// </summary>
		private ISyncClient CreateDocumentSyncClient(WebServiceRequestSettings requestSettings, UserEventManager userEventManager, IServiceEndpointProvider serviceEndpointProvider)
		{
			var client = new SermonWriterClient(serviceEndpointProvider.GetUri("SermonWriterApiUri", "sermonwriter/"),
				new JsonWebServiceClientSettings { RequestSettings = requestSettings });
			return new DigitalLibrarySermonWriterSyncClient(CreateSyncClient, client, null, userEventManager);
		}

		private sealed partial class OurSyncClientRepository
		{
			private sealed partial class SyncItemIntegrator
			{
				/// <summary>
				/// A server item that could not be read stays in DownloadError, so that a repair sync downloads it
				/// again: its row is marked, or, for a document heading with no row, a deleted row is added for it.
				/// </summary>
				private void InsertOrUpdateInvalidItem(InvalidSyncItem item)
				{
					var syncId = SyncId.Parse(item.RenderedSyncId);
					Log.Warn("Server item '{0}' is invalid: {1}", item.RenderedSyncId, StringUtility.Join(item.ValidationErrors, "; "));
					using (var conn = m_manager.m_database.CreateConnector())
					using (conn.OpenConnection())
					using (conn.BeginTransaction())
					{
						long? documentId = DatabaseActions.GetDocumentId(conn, SyncId.CreateHeadingId(syncId.DocId).Render());
						object[] parameters = { "DownloadError", SyncItemState.DownloadError, "Version", item.Version, "Epoch", item.Epoch,
							"ModifiedDate", item.ModifiedDate.ToIso8601(), "DocId", syncId.DocId, "DocumentId", documentId, "BlockId", syncId.BlockId };

						if (syncId.Kind == SyncItemKind.Block)
						{
							if (documentId != null)
								conn.ExecuteNonQuery("update Blocks set SyncState = @DownloadError, LastUploadId = null where DocumentId = @DocumentId and BlockId = @BlockId;", parameters);
						}
						else if (documentId != null)
						{
							conn.ExecuteNonQuery("update Documents set SyncState = @DownloadError, LastUploadId = null where Id = @DocumentId;", parameters);
						}
						else
						{
							conn.ExecuteNonQuery(@"
								insert into Documents (ExternalId, SyncId, IsDeleted, Version, Epoch, SyncState, ModifiedDate)
								values (@DocId, @DocId, 1, @Version, @Epoch, @DownloadError, @ModifiedDate);", parameters);
						}

						conn.CommitTransaction();
					}
				}
			}
		}
	}
}
