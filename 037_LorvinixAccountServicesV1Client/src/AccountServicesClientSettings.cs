using System;
using Sytato.Utility.Json;
using Sytato.Utility.Net;

namespace Lorvinix.AccountServices.V1.Client
{
	/// <summary>
	/// Settings for <see cref="AccountServicesClient"/>.
	/// </summary>
	public class AccountServicesClientSettings
	{
		/// <summary>
		/// The storefront host.
		/// </summary>
		public string Storefront { get; set; }

		/// <summary>
		/// The request settings.
		/// </summary>
		public WebServiceRequestSettings RequestSettings { get; set; }

		/// <summary>
		/// A method that creates a <see cref="WebServiceRequestSettings"/>. This value is ignored if
		/// <see cref="RequestSettings"/> is non-null.
		/// </summary>
		public Func<WebServiceRequestSettings> RequestSettingsCreator { get; set; }

		/// <summary>
		/// The JSON input settings.
		/// </summary>
		public JsonInputSettings JsonInputSettings { get; set; }

		/// <summary>
		/// The JSON output settings.
		/// </summary>
		public JsonOutputSettings JsonOutputSettings { get; set; }

		/// <summary>
		/// The consumer token.
		/// </summary>
		public string ConsumerToken { get; set; }

		/// <summary>
		/// The consumer secret.
		/// </summary>
		public string ConsumerSecret { get; set; }

		/// <summary>
		/// The access token.
		/// </summary>
		public string AccessToken { get; set; }

		/// <summary>
		/// The access secret.
		/// </summary>
		public string AccessSecret { get; set; }

		/// <summary>
		/// The signature kind.
		/// </summary>
		public string SignatureKind { get; set; }
	}
}
