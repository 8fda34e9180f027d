/*
 * Provides admin calls to merge users, list merge snapshots for a user and unmerge by snapshot id.
 * Each call has blocking and async forms that share a private builder, so both send the same
 * request. None of these builders passes storefront.
 */
using System.Threading;
using System.Threading.Tasks;
using Lorvinix.AccountServices.V1.Client.Dtos.Users;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;

namespace Lorvinix.AccountServices.V1.Client
{
    partial class AccountServicesClient
    {
        /// <summary>
        /// offset 0 and limit 1000 are declared again on the async method and on the builder. The
        /// public methods pass their own values, so changing one default does not change the
        /// others.
        /// </summary>
        public GetMergeSnapshotsAsAdminResponse GetMergeSnapshotsAsAdmin(int userId,
            int offset = 0, int limit = 1000)
        {
            return DoGetMergeSnapshotsAsAdmin(userId, offset, limit).GetResponse();
        }

        public Task<GetMergeSnapshotsAsAdminResponse> GetMergeSnapshotsAsAdminAsync(int userId,
            int offset = 0, int limit = 1000, CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoGetMergeSnapshotsAsAdmin(userId, offset, limit).GetResponseAsync(cancellationToken);
        }

        AutoWebServiceRequest<GetMergeSnapshotsAsAdminResponse> DoGetMergeSnapshotsAsAdmin(int userId,
            int offset = 0, int limit = 1000)
        {
            // userId, offset and limit go with the request; the route has no placeholder, so none
            // of them is part of the path.
            return CreateRequest<GetMergeSnapshotsAsAdminResponse>(HttpMethod.Get, "admin/mergesnapshots",
                new { userId, offset, limit });
        }

        public MergeUsersAsAdminResponse MergeUsersAsAdmin(UserMergeDto userMergeDto)
        {
            return DoMergeUsersAsAdmin(userMergeDto).GetResponse();
        }

        public Task<MergeUsersAsAdminResponse> MergeUsersAsAdminAsync(UserMergeDto userMergeDto,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoMergeUsersAsAdmin(userMergeDto).GetResponseAsync(cancellationToken);
        }

        AutoWebServiceRequest<MergeUsersAsAdminResponse> DoMergeUsersAsAdmin(UserMergeDto userMergeDto)
        {
            // The whole UserMergeDto is the JSON body, and no other values are passed besides the
            // route.
            return CreateRequest<MergeUsersAsAdminResponse>(HttpMethod.Post, "admin/users/merge")
                .WithJsonContent(userMergeDto);
        }

        /// <summary>
        /// mergeSnapshotId is a long, unlike the int ids elsewhere in this client, so snapshot ids
        /// beyond the Int32 range pass through.
        /// </summary>
        public UnmergeUsersAsAdminResponse UnmergeUsersAsAdmin(long mergeSnapshotId,
            int unmergedByUserId)
        {
            return DoUnmergeUsersAsAdmin(mergeSnapshotId, unmergedByUserId).GetResponse();
        }

        public Task<UnmergeUsersAsAdminResponse> UnmergeUsersAsAdminAsync(long mergeSnapshotId,
            int unmergedByUserId, CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoUnmergeUsersAsAdmin(mergeSnapshotId, unmergedByUserId).GetResponseAsync(cancellationToken);
        }

        AutoWebServiceRequest<UnmergeUsersAsAdminResponse> DoUnmergeUsersAsAdmin(long mergeSnapshotId,
            int unmergedByUserId)
        {
            // Unmerge is a DELETE on the snapshot's route; unmergedByUserId is sent alongside
            // mergeSnapshotId but has no placeholder in the route.
            return CreateRequest<UnmergeUsersAsAdminResponse>(HttpMethod.Delete,
                "admin/mergesnapshots/{mergeSnapshotId}", new { mergeSnapshotId, unmergedByUserId });
        }
    }
}
