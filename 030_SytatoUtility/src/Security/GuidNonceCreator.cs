using System;

namespace Sytato.Utility.Security
{
	/// <summary>
	/// Creates a nonce using a Guid.
	/// </summary>
	public sealed class GuidNonceCreator : INonceCreator
	{
		/// <summary>
		/// Creates a random nonce string.
		/// </summary>
		/// <returns>A string that can be used as a nonce.</returns>
		public string CreateNonce()
		{
			// Each call draws a fresh Guid; its text form is left to GuidUtility.
			return GuidUtility.ToLowerNoDashString( Guid.NewGuid() );
		}
	}
}
