using System;

namespace Lorvinix.AccountServices.OAuth.Client.Dtos
{
	/// <summary>
	/// Represents indirect authentication.
	/// </summary>
	/// <remarks>Supports JSON serialization.</remarks>
	public sealed class IndirectAuthenticationDto
	{
		/// <summary>
		/// User access credentials.
		/// </summary>
		public UserAccessCredentialsDto UserAccessCredentials { get; set; }

		/// <summary>
		/// Flag that defines if key is expired.
		/// </summary>
		public Boolean IsKeyExpired { get; set; }
	}
}
