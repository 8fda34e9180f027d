namespace Lorvinix.AccountServices.OAuth.Client.Dtos
{
	/// <summary>
	/// Represents credentials.
	/// </summary>
	/// <remarks>Supports JSON serialization.</remarks>
	public sealed class CredentialsDto
	{
		/// <summary>
		/// Token.
		/// </summary>
		public string Token { get; set; }

		/// <summary>
		/// Secret.
		/// </summary>
		public string Secret { get; set; }
	}
}
