/*
 * Response type whose privately set Created property holds a ReferralDto.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Referrals;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class CreateReferralAsAdminResponse : AccountServicesResponseBase
	{
		public ReferralDto Created { get; private set; }
	}
}
