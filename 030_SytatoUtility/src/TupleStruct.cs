using System;
using System.Collections.Generic;

namespace Sytato.Utility
{
	/// <summary>
	/// Helper methods for <see cref="TupleStruct{T1,T2}"/>.
	/// </summary>
	public static class TupleStruct
	{
		/// <summary>
		/// Creates a tuple of the two values.
		/// </summary>
		public static TupleStruct<T1, T2> Create<T1, T2>(T1 first, T2 second)
		{
			return new TupleStruct<T1, T2>(first, second);
		}

		/// <summary>
		/// The tuple with its two values swapped.
		/// </summary>
		public static TupleStruct<T2, T1> Reverse<T1, T2>(TupleStruct<T1, T2> tuple)
		{
			return new TupleStruct<T2, T1>(tuple.Second, tuple.First);
		}

		/// <summary>
		/// The two values of the tuple as an array.
		/// </summary>
		public static T[] ToArray<T>(TupleStruct<T, T> tuple)
		{
			return new[] { tuple.First, tuple.Second };
		}

		/// <summary>
		/// Compares two tuples by their first values, then by their second values.
		/// </summary>
		public static int CompareTo<T1, T2>(TupleStruct<T1, T2> left, TupleStruct<T1, T2> right)
		{
			int nCompare = Comparer<T1>.Default.Compare(left.First, right.First);
			return nCompare != 0 ? nCompare : Comparer<T2>.Default.Compare(left.Second, right.Second);
		}
	}

	/// <summary>
	/// An immutable pair of values, as a value type.
	/// </summary>
	public struct TupleStruct<T1, T2> : IEquatable<TupleStruct<T1, T2>>
	{
		public TupleStruct(T1 first, T2 second)
		{
			m_first = first;
			m_second = second;
		}

		public T1 First
		{
			get { return m_first; }
		}

		public T2 Second
		{
			get { return m_second; }
		}

		/// <summary>
		/// The tuple as a nullable value.
		/// </summary>
		public TupleStruct<T1, T2>? ToNullable()
		{
			return this;
		}

		public bool Equals(TupleStruct<T1, T2> other)
		{
			return EqualityComparer<T1>.Default.Equals(m_first, other.m_first) && EqualityComparer<T2>.Default.Equals(m_second, other.m_second);
		}

		public override bool Equals(object obj)
		{
			return obj is TupleStruct<T1, T2> && Equals((TupleStruct<T1, T2>) obj);
		}

		public override int GetHashCode()
		{
			return HashCodeUtility.CombineHashCodes(ObjectUtility.GetHashCode(m_first), ObjectUtility.GetHashCode(m_second));
		}

		public override string ToString()
		{
			return StringUtility.FormatInvariant("({0}, {1})", m_first, m_second);
		}

		/// <summary>
		/// Converts a value tuple.
		/// </summary>
		public static implicit operator TupleStruct<T1, T2>(ValueTuple<T1, T2> tuple)
		{
			return new TupleStruct<T1, T2>(tuple.Item1, tuple.Item2);
		}

		public static bool operator ==(TupleStruct<T1, T2> left, TupleStruct<T1, T2> right)
		{
			return left.Equals(right);
		}

		public static bool operator !=(TupleStruct<T1, T2> left, TupleStruct<T1, T2> right)
		{
			return !left.Equals(right);
		}

		readonly T1 m_first;
		readonly T2 m_second;
	}
}
