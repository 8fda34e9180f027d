using System.Threading;
using System.Threading.Tasks;
using Lorvinix.AccountServices.V1.Client.Dtos.Referrals;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;

namespace Lorvinix.AccountServices.V1.Client
{
    partial class AccountServicesClient
    {
        /// <summary>
        /// Creates a partner referral. 
        /// </summary>
        /// <param name="referralDto">The referral to create.</param>
        public CreateReferralAsAdminResponse CreateReferralAsAdmin(ReferralDto referralDto)
        {
            return DoCreateReferralAsAdmin(referralDto).GetResponse();
        }

        public Task<CreateReferralAsAdminResponse> CreateReferralAsAdminAsync(ReferralDto referralDto, CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoCreateReferralAsAdmin(referralDto).GetResponseAsync(cancellationToken);
        }

        AutoWebServiceRequest<CreateReferralAsAdminResponse> DoCreateReferralAsAdmin(ReferralDto referralDto)
        {
            // Referral creation posts only the DTO body, with no route or query values.
            return CreateRequest<CreateReferralAsAdminResponse>(HttpMethod.Post, "admin/referrals")
                .WithJsonContent(referralDto);
        }

        /// <summary>
        /// Retrieves a referral by the referral identifier.
        /// </summary>
        /// <param name="referralId">The referral identifier, obtained from the create referral service</param>
        /// <returns>The referral item</returns>
        public GetReferralAsAdminResponse GetReferralAsAdmin(string referralId)
        {
            return DoGetReferralAsAdmin(referralId).GetResponse();
        }

        public Task<GetReferralAsAdminResponse> GetReferralAsAdminAsync(string referralId, CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoGetReferralAsAdmin(referralId).GetResponseAsync(cancellationToken);
        }

        AutoWebServiceRequest<GetReferralAsAdminResponse> DoGetReferralAsAdmin(string referralId)
        {
            // The route placeholder is named id, so the anonymous member is renamed to match it.
            // Renaming it back to referralId would leave the placeholder unfilled.
            return CreateRequest<GetReferralAsAdminResponse>(HttpMethod.Get, "admin/referrals/{id}", new {id = referralId});
        }

        /// <summary>
        /// Updates existing referral items.
        /// </summary>
        /// <param name="referralId">The referral id, obtained from the create referral service</param>
        /// <param name="referralDto">The updated referral.</param>
        public UpdateReferralAsAdminResponse UpdateReferralAsAdmin(string referralId, ReferralDto referralDto)
        {
            // Only a blocking form is shown for update. It relies on a DoUpdateReferralAsAdmin
            // builder that takes the id and DTO.
            return DoUpdateReferralAsAdmin(referralId, referralDto).GetResponse();
        }
    }
}
