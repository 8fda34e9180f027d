using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

using Sytato.Utility;

namespace Sytato.SearchEngine
{
  // COMPONENT //////////////////////////////////////////////////////////

  ///<summary>
  /// A term's ID within a hash table consisting of buckets that each have term ID metadata stored as a linked list in the
  /// term ID manager.
  ///</summary>
  [StructLayout(LayoutKind.Auto)]
  struct BucketTermId : IEquatable<BucketTermId>, IComparable<BucketTermId>
  {
    // CODE ///////////////////////////////////////////////////////////////

    ///<summary>
    /// Creates a new term ID.
    ///</summary>
    ///<param name="nBucketId">
    /// The term's bucket identifier.
    ///</param>
    ///<param name="nTermOffset">
    /// The term's offset within the bucket.
    ///</param>
    public BucketTermId(int nBucketId, int nTermOffset)
    {
      m_nBucketId = nBucketId;
      m_nTermOffset = nTermOffset;
    }

    ///<summary>
    /// Gets or sets the term's bucket identifier.
    ///</summary>
    public int BucketId
    {
      // DebuggerStepThrough keeps the debugger from stepping into these trivial accessors.
      [DebuggerStepThrough]
      get { return m_nBucketId; }
      // The setters make this a mutable struct. Changing a copy, such as one read from a list or
      // stored as a dictionary key, leaves the stored value unchanged.
      [DebuggerStepThrough]
      set { m_nBucketId = value; }
    }

    ///<summary>
    /// Gets or sets the term's offset within the bucket.
    ///</summary>
    public int TermOffset
    {
      [DebuggerStepThrough]
      get { return m_nTermOffset; }
      [DebuggerStepThrough]
      set { m_nTermOffset = value; }
    }

    ///<summary>
    /// Returns a value indicating whether two term IDs are equal.
    ///</summary>
    ///<param name="other">
    /// The other ID to compare against this ID.
    ///</param>
    ///<returns>
    /// <see langword="true"/> if the IDs are equal or <see langword="false"/> if they are not.
    ///</returns>
    public bool Equals(BucketTermId other)
    {
      // Equality is field-wise on both parts. This matches CompareTo returning 0 and GetHashCode
      // combining the same two fields.
      return
        m_nBucketId == other.m_nBucketId &&
        m_nTermOffset == other.m_nTermOffset;
    }

    /// <summary>
    /// Returns <c>true</c> when this object is equal to <paramref name="obj"/>; <c>false</c> otherwise. If the types
    /// don't match, this will be <c>false</c>.
    /// </summary>
    /// <param name="obj">
    /// The object to compare to this object.
    /// </param>
    /// <returns>
    /// <c>true</c> when this object is equal to <paramref name="obj"/>; <c>false</c> otherwise.
    /// </returns>
    public override bool Equals(object obj)
    {
      // Null and boxed values of any other type are unequal.
      return obj is BucketTermId && Equals((BucketTermId)obj);
    }

    /// <summary>
    /// Returns <c>true</c> if the specified terms IDs are equal.
    /// </summary>
    /// <param name="left">
    /// The first term ID to compare.
    /// </param>
    /// <param name="right">
    /// The second term ID to compare.
    /// </param>
    /// <returns>
    /// <c>true</c> if the specified terms IDs are equal.
    /// </returns>
    public static bool operator ==(BucketTermId left, BucketTermId right)
    {
      return left.Equals(right);
    }

    /// <summary>
    /// Returns <c>false</c> if the specified terms IDs are equal.
    /// </summary>
    /// <param name="left">
    /// The first term ID to compare.
    /// </param>
    /// <param name="right">
    /// The second term ID to compare.
    /// </param>
    /// <returns>
    /// <c>false</c> if the specified terms IDs are equal.
    /// </returns>
    public static bool operator !=(BucketTermId left, BucketTermId right)
    {
      return !left.Equals(right);
    }

    /// <summary>
    /// Returns the hash code for this instance.
    /// </summary>
    /// <returns>
    /// A 32-bit signed integer that is the hash code for this instance.
    /// </returns>
    public override int GetHashCode()
    {
      // The hash uses the same two fields as Equals, so equal IDs always hash alike. Keep the two
      // in step if a field is added.
      return HashCodeUtility.CombineHashCodes(
        m_nBucketId,
        m_nTermOffset
        );
    }

    /// <summary>
    /// Compares this instance to a specified term ID and returns an indication of their relative values.
    /// </summary>
    /// <param name="other">
    /// A term ID to compare.
    /// </param>
    /// <returns>
    /// A signed number indicating the relative values of this instance and the <paramref name="other"/> parameter.
    /// <para/>
    /// If the return value is less than zero, this instance is less than <paramref name="other"/>.
    /// <para/>
    /// If the return value is zero, this instance is equal to <paramref name="other"/>.
    /// <para/>
    /// If the return value is greater than zero, this instance is greater than <paramref name="other"/>.
    /// </returns>
    public int CompareTo(BucketTermId other)
    {
      // The order is by bucket first, then by offset within the bucket, so (1, 900) sorts before
      // (2, 0).
      if (m_nBucketId < other.m_nBucketId)
        return -1;

      if (m_nBucketId > other.m_nBucketId)
        return +1;

      if (m_nTermOffset < other.m_nTermOffset)
        return -1;

      if (m_nTermOffset > other.m_nTermOffset)
        return +1;

      // Returns 0 exactly when Equals returns true.
      return 0;
    }

    /// <summary>
    /// Returns <c>true</c> if the first specified term ID is less than the second specified term ID.
    /// </summary>
    /// <param name="left">
    /// The left term ID to compare.
    /// </param>
    /// <param name="right">
    /// The right term ID to compare.
    /// </param>
    /// <returns>
    /// <c>true</c> if <paramref name="left"/> is less than <paramref name="right"/>; <c>false</c> otherwise.
    /// </returns>
    public static bool operator <(BucketTermId left, BucketTermId right)
    {
      // All the relational operators go through CompareTo, so changing its order changes every one
      // of them.
      return left.CompareTo(right) < 0;
    }

    /// <summary>
    /// Returns <c>true</c> if the first specified term ID is less than or equal to the second specified term ID.
    /// </summary>
    /// <param name="left">
    /// The left term ID to compare.
    /// </param>
    /// <param name="right">
    /// The right term ID to compare.
    /// </param>
    /// <returns>
    /// <c>true</c> if <paramref name="left"/> is less than or equal to <paramref name="right"/>; <c>false</c> otherwise.
    /// </returns>
    public static bool operator <=(BucketTermId left, BucketTermId right)
    {
      return left.CompareTo(right) <= 0;
    }

    /// <summary>
    /// Returns <c>true</c> if the first specified term ID is greater than the second specified term ID.
    /// </summary>
    /// <param name="left">
    /// The left term ID to compare.
    /// </param>
    /// <param name="right">
    /// The right term ID to compare.
    /// </param>
    /// <returns>
    /// <c>true</c> if <paramref name="left"/> is greater than <paramref name="right"/>; <c>false</c> otherwise.
    /// </returns>
    public static bool operator >(BucketTermId left, BucketTermId right)
    {
      return left.CompareTo(right) > 0;
    }

    /// <summary>
    /// Returns <c>true</c> if the first specified term ID is greater than or equal to the second specified term ID.
    /// </summary>
    /// <param name="left">
    /// The left term ID to compare.
    /// </param>
    /// <param name="right">
    /// The right term ID to compare.
    /// </param>
    /// <returns>
    /// <c>true</c> if <paramref name="left"/> is greater than or equal to <paramref name="right"/>; <c>false</c>
    /// otherwise.
    /// </returns>
    public static bool operator >=(BucketTermId left, BucketTermId right)
    {
      return left.CompareTo(right) >= 0;
    }

    // DATA MEMBERS ///////////////////////////////////////////////////////

    int m_nBucketId;
    int m_nTermOffset;
  }
}
