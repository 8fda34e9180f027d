namespace Lorvinix.AccountServices.OAuth.Client.Dtos
{
	/// <summary>
	/// Represents user access credentials.
	/// </summary>
	/// <remarks>Supports JSON serialization.</remarks>
	public sealed class UserAccessCredentialsDto
	{
		/// <summary>
		/// User identifier.
		/// </summary>
		public int UserId { get; set; }

		/// <summary>
		/// Impersonator identifier.
		/// </summary>
		public int? ImpersonatorId { get; set; }

		/// <summary>
		/// User alias.
		/// </summary>
		public string Alias { get; set; }

		/// <summary>
		/// Access credentials.
		/// </summary>
		public CredentialsDto AccessCredentials { get; set; }
	}
}
