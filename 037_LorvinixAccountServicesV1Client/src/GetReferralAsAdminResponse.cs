/*
 * Admin result for one referral; OK holds a ReferralDto, with error bodies from the base.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Referrals;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class GetReferralAsAdminResponse : AccountServicesResponseBase
	{
		public ReferralDto OK { get; private set; }
	}
}
