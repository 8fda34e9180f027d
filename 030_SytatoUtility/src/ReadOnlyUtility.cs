using System;

namespace Sytato.Utility
{
	/// <summary>
	/// Helpers for objects that can be made read-only once and never made writable again.
	/// </summary>
	public static class ReadOnlyUtility
	{
		/// <summary>
		/// Sets the read-only flag; setting it back to false once it is true throws.
		/// </summary>
		public static void Set(ref bool isReadOnly, bool value)
		{
			if (isReadOnly && !value)
				throw new InvalidOperationException("A read-only object cannot be made writable.");
			isReadOnly = value;
		}

		/// <summary>
		/// Throws if the object is read-only.
		/// </summary>
		public static void VerifyNotReadOnly(bool isReadOnly)
		{
			if (isReadOnly)
				throw new InvalidOperationException("The object is read-only.");
		}
	}
}
