/*
 * Response type whose privately set Created property holds an AffiliationDto.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Affiliations;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class CreateAffiliationResponse : AccountServicesResponseBase
	{
		public AffiliationDto Created { get; private set; }
	}
}
