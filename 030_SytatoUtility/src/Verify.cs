using System;

using JetBrains.Annotations;

namespace Sytato.Utility
{
	/// <summary>
	/// Checks conditions the code relies on; a failed check throws <see cref="InvalidOperationException"/>
	/// (or <see cref="ArgumentOutOfRangeException"/> for <see cref="Argument"/>).
	/// </summary>
	public static class Verify
	{
		/// <summary>
		/// Throws when the condition is false.
		/// </summary>
		public static void IsTrue(bool condition, string message = null)
		{
			if (!condition)
				Fail(message);
		}

		/// <summary>
		/// Throws when the condition is true.
		/// </summary>
		public static void IsFalse(bool condition, string message = null)
		{
			if (condition)
				Fail(message);
		}

		/// <summary>
		/// Throws when the object is null.
		/// </summary>
		public static void IsNotNull([CanBeNull] object obj, string message = null)
		{
			if (obj == null)
				Fail(message);
		}

		/// <summary>
		/// Throws when the object is not null.
		/// </summary>
		public static void IsNull([CanBeNull] object obj, string message = null)
		{
			if (obj != null)
				Fail(message);
		}

		/// <summary>
		/// Throws when the two references are not the same object.
		/// </summary>
		public static void AreSame([CanBeNull] object expected, [CanBeNull] object actual, string message = null)
		{
			if (!ReferenceEquals(expected, actual))
				Fail(message);
		}

		/// <summary>
		/// Throws <see cref="ArgumentOutOfRangeException"/> for the named argument when the condition is false.
		/// </summary>
		public static void Argument(string paramName, bool condition, object actualValue, string message)
		{
			if (!condition)
				throw new ArgumentOutOfRangeException(paramName, actualValue, message);
		}

		/// <summary>
		/// Throws <see cref="ArgumentNullException"/> for the named argument when it is null.
		/// </summary>
		public static void VerifyArgumentNotNull<T>([CanBeNull] this T value, string paramName)
			where T : class
		{
			if (value == null)
				throw new ArgumentNullException(paramName);
		}

		/// <summary>
		/// Throws <see cref="ArgumentNullException"/> when the parameter's value is null.
		/// </summary>
		public static void VerifyParameterIsNotNull<T>([CanBeNull] this T value, string paramName)
			where T : class
		{
			if (value == null)
				throw new ArgumentNullException(paramName);
		}

		private static void Fail(string message)
		{
			throw new InvalidOperationException(message ?? "Verification failed.");
		}
	}
}
