/*
 * Result listing reserved tokens; OK holds a ReservedTokenCollectionDto, with error bodies from
 * the base class.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.ReservedTokens;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class ListReservedTokenResponse : AccountServicesResponseBase
	{
		public ReservedTokenCollectionDto OK { get; private set; }
	}
}
