using System;

namespace Sytato.Utility
{
	/// <summary>
	/// Utility methods that help with the proper implementation of comparison operators and <see cref="IComparable"/>.
	/// </summary>
	/// <remarks>Null sorts before every other value, and two nulls are equal.</remarks>
	public static class ComparableImpl
	{
		/// <summary>
		/// Implementation of <see cref="IComparable.CompareTo"/> in terms of <see cref="IComparable{T}.CompareTo"/>.
		/// </summary>
		/// <exception cref="ArgumentException">The object is not null and not a T.</exception>
		public static int CompareToObject<T>(this T @this, object obj) where T : IComparable<T>
		{
			if (obj == null)
				return 1;
			if (!(obj is T))
				throw new ArgumentException(StringUtility.FormatInvariant("Object must be of type {0}.", typeof(T).Name), "obj");
			return @this.CompareTo((T) obj);
		}

		public static bool OperatorLessThan<T>(this T left, T right) where T : IComparable<T>
		{
			return Compare(left, right) < 0;
		}

		public static bool OperatorLessThanOrEqual<T>(this T left, T right) where T : IComparable<T>
		{
			return Compare(left, right) <= 0;
		}

		public static bool OperatorGreaterThan<T>(this T left, T right) where T : IComparable<T>
		{
			return Compare(left, right) > 0;
		}

		public static bool OperatorGreaterThanOrEqual<T>(this T left, T right) where T : IComparable<T>
		{
			return Compare(left, right) >= 0;
		}

		private static int Compare<T>(T left, T right) where T : IComparable<T>
		{
			if (left == null)
				return right == null ? 0 : -1;
			return right == null ? 1 : left.CompareTo(right);
		}
	}
}
