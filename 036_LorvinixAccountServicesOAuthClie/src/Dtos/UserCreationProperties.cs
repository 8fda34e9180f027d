using System;

namespace Lorvinix.AccountServices.OAuth.Client.Dtos
{
	/// <summary>
	/// Represents properties related to a user's act of account creation.
	/// </summary>
	/// <remarks>Supports JSON serialization.</remarks>
	public sealed class UserCreationProperties
	{
		/// <summary>
		/// User agent reported during account creation.
		/// </summary>
		public string UserAgent { get; set; }
		
		/// <summary>
		/// Platform from which the account was created.
		/// </summary>
		public string Platform { get; set; }

		/// <summary>
		/// Application reported during account creation.
		/// </summary>
		public string Application { get; set; }
		
		/// <summary>
		/// Referring URL.
		/// </summary>
		public string Referrer { get; set; }

		/// <summary>
		/// Library version.
		/// </summary>
		public uint Version { get; set; }

		/// <summary>
		/// Email template to override the default.
		/// </summary>
		public string EmailTemplatePrefix { get; set; }

		/// <summary>
		/// IP address of the clienat making the account creation request.
		/// </summary>
		public string RequestIpAddress { get; set; }
	}
}
