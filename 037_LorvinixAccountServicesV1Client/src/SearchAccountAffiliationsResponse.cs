/*
 * Response to an account affiliations search; OK holds an AccountAffiliationCollectionDto,
 * writable only inside the class.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Affiliations;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class SearchAccountAffiliationsResponse : AccountServicesResponseBase
	{
		public AccountAffiliationCollectionDto OK { get; private set; }
	}
}
