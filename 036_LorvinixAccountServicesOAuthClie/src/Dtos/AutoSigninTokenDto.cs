namespace Lorvinix.AccountServices.OAuth.Client.Dtos
{
	/// <summary>
	/// Represents an auto signin token.
	/// </summary>
	/// <remarks>Supports JSON serialization.</remarks>
	public sealed class AutoSigninTokenDto
	{
		/// <summary>
		/// Auto signin token.
		/// </summary>
		public string Token { get; set; }
	}
}
