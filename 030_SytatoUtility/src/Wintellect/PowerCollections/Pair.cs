/*
 * A value-type pair with field-wise equality and ordering. Equals and both operators use each
 * type's default equality comparer. CompareTo uses each type's default comparer, comparing First
 * before Second.
 */
using System;
using System.Collections.Generic;

namespace Wintellect.PowerCollections
{
    /// <summary>
    /// Stores a pair of objects within a single struct. Pairs compare by First, then by Second.
    /// </summary>
    [Serializable]
    public struct Pair<TFirst, TSecond> : IComparable<Pair<TFirst, TSecond>>, IEquatable<Pair<TFirst, TSecond>>
    {
        /// <summary>The first element of the pair.</summary>
        public TFirst First;

        /// <summary>The second element of the pair.</summary>
        public TSecond Second;

        public Pair(TFirst first, TSecond second)
        {
            First = first;
            Second = second;
        }

        public bool Equals(Pair<TFirst, TSecond> other)
        {
            return EqualityComparer<TFirst>.Default.Equals(First, other.First) && EqualityComparer<TSecond>.Default.Equals(Second, other.Second);
        }

        public override bool Equals(object obj)
        {
            return obj is Pair<TFirst, TSecond> && Equals((Pair<TFirst, TSecond>) obj);
        }

        public override int GetHashCode()
        {
            // A null element gets a fixed hash instead of throwing. The two hashes are combined
            // with XOR, so two elements with equal hashes give 0, and swapping the elements of a
            // pair of one type gives the same hash.
            int nFirst = First == null ? 0x61E04917 : First.GetHashCode();
            int nSecond = Second == null ? 0x198ED6A3 : Second.GetHashCode();
            return nFirst ^ nSecond;
        }

        public int CompareTo(Pair<TFirst, TSecond> other)
        {
            int nCompare = Comparer<TFirst>.Default.Compare(First, other.First);
            // Second decides only on a tie. For example, (1, "b") sorts before (2, "a") because 1
            // < 2.
            return nCompare != 0 ? nCompare : Comparer<TSecond>.Default.Compare(Second, other.Second);
        }

        public override string ToString()
        {
            return string.Format("First: {0}, Second: {1}", First, Second);
        }

        public static bool operator ==(Pair<TFirst, TSecond> left, Pair<TFirst, TSecond> right)
        {
            // Compares both elements by value, not by identity, because pairs are structs.
            return left.Equals(right);
        }

        public static bool operator !=(Pair<TFirst, TSecond> left, Pair<TFirst, TSecond> right)
        {
            return !left.Equals(right);
        }
    }
}
