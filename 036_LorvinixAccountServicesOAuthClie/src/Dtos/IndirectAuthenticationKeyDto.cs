namespace Lorvinix.AccountServices.OAuth.Client.Dtos
{
	/// <summary>
	/// Represents indirect authentication key.
	/// </summary>
	/// <remarks>Supports JSON serialization.</remarks>
	public sealed class IndirectAuthenticationKeyDto
	{
		/// <summary>
		/// Authentication key
		/// </summary>
		public string Key { get; set; }
	}
}
