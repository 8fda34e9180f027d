/*
 * Base for the client's response types; it adds one ServiceError property per failure status on
 * top of LorvinixAuthenticationWebServiceResponse.
 */
using Lorvinix.AccountServices.V1.Client.Dtos;
using Sytato.Utility.Json.Web;

namespace Lorvinix.AccountServices.V1.Client.Response
{
	public abstract class AccountServicesResponseBase : LorvinixAuthenticationWebServiceResponse
	{
		/// <summary>
		/// Setters are protected, so only derived types can assign these error bodies.
		/// </summary>
		public ServiceError BadRequest { get; protected set; }
		public ServiceError Conflict { get; protected set; }
		public ServiceError Forbidden { get; protected set; }
		public ServiceError MethodNotAllowed { get; protected set; }
		public ServiceError NotFound { get; protected set; }
		public ServiceError InternalServerError { get; protected set; }
	}
}
