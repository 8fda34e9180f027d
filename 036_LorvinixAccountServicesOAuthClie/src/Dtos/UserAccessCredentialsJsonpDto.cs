namespace Lorvinix.AccountServices.OAuth.Client.Dtos
{
	/// <summary>
	/// Represents an result access credentials and account information.
	/// </summary>
	/// <remarks>Supports JSON serialization.</remarks>
	public sealed class UserAccessCredentialsJsonpDto
	{
		/// <summary>
		/// Access token.
		/// </summary>
		public string AccessToken { get; set; }

		/// <summary>
		/// Access secret.
		/// </summary>
		public string AccessSecret { get; set; }

		/// <summary>
		/// User alias.
		/// </summary>
		public string Alias { get; set; }

		/// <summary>
		/// User identifier.
		/// </summary>
		public int UserId { get; set; }
	}
}
