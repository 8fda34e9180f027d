using System;
using System.Security.Cryptography;

namespace Sytato.Utility
{
	/// <summary>
	/// Cryptographically strong random values.
	/// </summary>
	public static class RandomNumberGeneratorUtility
	{
		/// <summary>
		/// Returns <paramref name="count"/> random bytes.
		/// </summary>
		public static byte[] GetBytes(int count)
		{
			if (count < 0)
				throw new ArgumentOutOfRangeException("count");
			byte[] bytes = new byte[count];
			using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
				rng.GetBytes(bytes);
			return bytes;
		}
	}
}
