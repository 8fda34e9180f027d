using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.Utility;
using Lorvinix.Documents.Contracts.ClippingsDocs;

namespace Sytato.DigitalLibrary.Documents.Clippings {
	public sealed partial class ClippingsManager {
		sealed partial class OurSyncClientRepository {
			/// <summary>
			/// Makes the document's clippings the revisions the server's document lists, in its order: a clipping
			/// at another revision takes the downloaded one, a clipping the document does not have yet is added
			/// from the downloads, and the document's clippings the list no longer names are removed. Revisions
			/// that were not downloaded leave the local clipping as it is. Applied clippings count as submitted.
			/// </summary>
			void UpdateReferencedClippingItemRevisions(long documentRowId, IEnumerable<ClippingsItemRevisionId> itemRevisionIds) {
				var local = GetClippingsItemRevisionIdsForDocument(Connector, documentRowId).ToDictionary(x => x.ItemRevisionid.Id);
				var listed = new HashSet<Guid>();
				long rank = 0;
				foreach (var itemRevisionId in itemRevisionIds) {
					rank += DefaultRankGap;
					listed.Add(itemRevisionId.Id);
					local.TryGetValue(itemRevisionId.Id, out var current);
					long? clippingId = current == null ? null : GetClippingsRowIdFromClippingId(Connector, itemRevisionId.Id);
					if (current != null && current.ItemRevisionid.Revision == itemRevisionId.Revision) {
						if (current.Rank != rank)
							UpdateClippingRank(Connector, clippingId.Value, rank);
						continue;
					}

					ClippingsItemRevisionData data = GetDownloadedClippingItemRevision(itemRevisionId);
					if (data == null)
						continue;

					if (clippingId.HasValue) {
						UpdateClipping(Connector, data.Id, clippingId.Value, data.Revision, data.ResourceId, data.StartPosition, data.EndPosition,
							data.CreatedDate.ToIso8601(), data.UserTitle.Compress(), data.Content.Compress(), data.Notes?.Compress(), JoinTags(data.Tags), rank, true);
					} else {
						long rowId = AddClipping(Connector, documentRowId, data.Id, data.Revision, data.ResourceId, data.StartPosition, data.EndPosition,
							data.CreatedDate.ToIso8601(), data.UserTitle.Compress(), data.Content.Compress(), data.Notes?.Compress(), JoinTags(data.Tags), rank);
						Connector.ExecuteNonQuery("update Clippings set IsSubmitted = 1 where RowId = @RowId", "RowId", rowId);
					}
				}

				foreach (var removed in local.Keys.Where(id => !listed.Contains(id)))
					Connector.ExecuteNonQuery("delete from Clippings where DocumentRowId = @DocumentRowId and ItemId = @ItemId",
						"DocumentRowId", documentRowId, "ItemId", removed);
			}
		}
	}
}
