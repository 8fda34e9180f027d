using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	/// <summary>
	/// NoContent reports an empty 204 reply; no other data comes back for this call.
	/// </summary>
	public sealed class AcceptClaimGroupRequestResponse : AccountServicesResponseBase
	{
		/// <summary>
		/// Whether the server responded with HTTP 204 indicating no content.
		/// </summary>
		public bool NoContent { get; private set; }
	}
}
