using System;

namespace Sytato.Utility
{
	/// <summary>
	/// Utility methods that help with the proper implementation of equality and related operators.
	/// </summary>
	/// <remarks>
	/// ObjectImpl class is a collection of methods and defines common behavior for objects.
	/// </remarks>
	public static class ObjectImpl
	{
		/// <summary>
		/// Implementation of the equality operator.
		/// </summary>
		/// <remarks>
		/// Includes consideration of null as well as a check for reference equality (both objects are the same)
		/// and if not reference equal, the value is then checked.
		/// </remarks>
		public static bool OperatorEquality<T>(this T left, T right) where T : class, IEquatable<T>
		{
			// Covers null, null and object reference equality case.
			if (Object.ReferenceEquals(left, right))
			{
				// This covers both arguments null as well as the same instance.
				return true;
			}

			// Covers all null cases.
			if ((left == null) || (right == null))
			{
				// Exactly one argument is null here, so Equals is called only on a non-null left
				// with a non-null right.
				return false;
			}

			// Compare all members.
			return left.Equals(right);
		}

		/// <summary>
		/// Implementation of the inequality operator.
		/// </summary>
		/// <remarks>
		/// Includes consideration of null as well as a check for reference equality (both objects are the same)
		/// and if not reference equal, the value is then checked.
		/// </remarks>
		public static bool OperatorInequality<T>(this T left, T right) where T : class, IEquatable<T>
		{
			// Covers null, null and object reference equality case.
			if (Object.ReferenceEquals(left, right))
			{
				// Mirrors OperatorEquality so that != is always the negation of ==.
				return false;
			}

			// Covers all null cases.
			if ((left == null) || (right == null))
			{
				// Exactly one argument is null, so the two are unequal.
				return true;
			}

			// Compare all members.
			return !left.Equals(right);
		}
	}
}
