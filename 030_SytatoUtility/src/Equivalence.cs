using System.Collections.Generic;
using System.Linq;

namespace Sytato.Utility
{
	/// <summary>
	/// Helpers for <see cref="IHasEquivalence{T}"/>, which compares objects by meaning rather than identity.
	/// </summary>
	public static class Equivalence
	{
		/// <summary>
		/// True if both are null or the first is equivalent to the second.
		/// </summary>
		public static bool AreEquivalent<T>(this T first, T second) where T : IHasEquivalence<T>
		{
			if (first == null || second == null)
				return first == null && second == null;
			return first.IsEquivalentTo(second);
		}

		/// <summary>
		/// True if both are null, or both have the same number of items and each item is equivalent to the one at the
		/// same position in the other.
		/// </summary>
		public static bool AreSequencesEquivalent<T>(this IEnumerable<T> first, IEnumerable<T> second) where T : IHasEquivalence<T>
		{
			if (first == null || second == null)
				return first == null && second == null;

			List<T> listFirst = first.ToList();
			List<T> listSecond = second.ToList();
			return listFirst.Count == listSecond.Count && listFirst.Zip(listSecond, AreEquivalent).All(x => x);
		}

		/// <summary>
		/// Returns an equality comparer that uses <see cref="AreEquivalent{T}"/>. Equivalence gives no hash code, so every
		/// object hashes alike.
		/// </summary>
		public static IEqualityComparer<T> GetEqualityComparer<T>() where T : IHasEquivalence<T>
		{
			return new EquivalenceComparer<T>();
		}

		private sealed class EquivalenceComparer<T> : IEqualityComparer<T> where T : IHasEquivalence<T>
		{
			public bool Equals(T x, T y)
			{
				return AreEquivalent(x, y);
			}

			public int GetHashCode(T obj)
			{
				return 0;
			}
		}
	}
}
