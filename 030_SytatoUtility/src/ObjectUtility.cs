using System;
using System.Collections.Generic;

namespace Sytato.Utility
{
	/// <summary>
	/// Helper methods for objects.
	/// </summary>
	public static class ObjectUtility
	{
		/// <summary>
		/// The value cast to the type the caller knows it has (an <see cref="InvalidCastException"/> if it has not).
		/// </summary>
		public static T AssumeCast<T>(this object value)
		{
			return (T) value;
		}

		/// <summary>
		/// The hash code of the value, or 0 if it is null.
		/// </summary>
		public static int GetHashCode<T>(this T value)
		{
			return value == null ? 0 : value.GetHashCode();
		}

		/// <summary>
		/// Applies a function to the value, so that a null-conditional call (<c>value?.Let(f)</c>) can feed it to any expression.
		/// </summary>
		public static TResult Let<T, TResult>(this T value, Func<T, TResult> func)
		{
			return func(value);
		}

		/// <summary>
		/// Creates an equality comparer from an equality function; every value gets the same hash code,
		/// so hashed collections compare every pair.
		/// </summary>
		public static EqualityComparer<T> CreateEqualityComparer<T>(Func<T, T, bool> equals)
		{
			return new DelegateEqualityComparer<T>(equals, x => 0);
		}

		/// <summary>
		/// Creates an equality comparer from an equality function and a hash code function.
		/// </summary>
		public static EqualityComparer<T> CreateEqualityComparer<T>(Func<T, T, bool> equals, Func<T, int> getHashCode)
		{
			return new DelegateEqualityComparer<T>(equals, getHashCode);
		}

		private sealed class DelegateEqualityComparer<T> : EqualityComparer<T>
		{
			public DelegateEqualityComparer(Func<T, T, bool> equals, Func<T, int> getHashCode)
			{
				m_equals = equals;
				m_getHashCode = getHashCode;
			}

			public override bool Equals(T x, T y)
			{
				// Nulls are equal to each other and to nothing else, so the functions never see null.
				if (x == null || y == null)
					return x == null && y == null;
				return m_equals(x, y);
			}

			public override int GetHashCode(T obj)
			{
				return obj == null ? 0 : m_getHashCode(obj);
			}

			readonly Func<T, T, bool> m_equals;
			readonly Func<T, int> m_getHashCode;
		}
	}
}
