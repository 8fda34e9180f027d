using Sytato.Utility.Json;
using Sytato.Utility.Net;

namespace Lorvinix.AccountServices.OAuth.Client.Client
{
	/// <summary>
	/// Settings for OAuth client.
	/// </summary>
	public sealed class OAuthClientSettings
	{
		/// <summary>
		/// Access token for client.
		/// </summary>
		public string AccessToken { get; set; }

		/// <summary>
		/// Access secret for client.
		/// </summary>
		public string AccessSecret { get; set; }

		/// <summary>
		/// Identifies the kind of signature to be created. Must be either Plaintext or Hmacsha1.
		/// </summary>
		/// <remarks>Leave null to defer to OAuth server-defined value.</remarks>
		public SignatureKind? SignatureKind { get; set; }

		/// <summary>
		/// Optional routing information.
		/// </summary>
		public WebServiceRequestSettings RequestSettings { get; set; }

		/// <summary>
		/// Optional text formatting properties.
		/// </summary>
		public JsonInputSettings JsonInputSettings { get; set; }
	}
}
