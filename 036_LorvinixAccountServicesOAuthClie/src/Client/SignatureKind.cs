namespace Lorvinix.AccountServices.OAuth.Client.Client
{
	/// <summary>
	/// Identifies the kind of signature to be created.
	/// </summary>
	public enum SignatureKind
	{
		/// <summary>
		/// PLAINTEXT.
		/// </summary>
		Plaintext,
		/// <summary>
		/// HMAC-SHA1.
		/// </summary>
		Hmacsha1,
	}
}
