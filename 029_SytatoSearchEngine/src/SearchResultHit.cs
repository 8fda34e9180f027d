using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using Sytato.Utility;

namespace Sytato.SearchEngine
{
	/// <summary>
	/// Represents a match found in a search.
	/// </summary>
	/// <preliminary/>
	[DebuggerDisplay("T={TermId} O={Offset} L={Length} WO={WordOffset} WL={WordLength} SO={SubOffset} SL={SubLength} SWO={SubWordOffset}")]
	[SuppressMessage("Microsoft.Design", "CA1036:OverrideMethodsOnComparableTypes", Justification = "We are implementing IComparable; equality operators are irrelevant.")]
	[SuppressMessage("Microsoft.Design", "CA1036:OverrideMethodsOnComparableTypes", Justification = "We are implementing IComparable; greater than/less than operators are irrelevant.")]
	public sealed class SearchResultHit : IEquatable<SearchResultHit>, IComparable<SearchResultHit>
	{
		/// <summary>
		/// Magic value for ignoring word and sub-word offset.
		/// </summary>
		public const int IgnoreWordOffset = -1;

		/// <summary>
		/// Initializes a new instance of <see cref="SearchResultHit"/> with the specified parameters.
		/// </summary>
		/// <param name="nTermId">The ID of the term.</param>
		/// <param name="nOffset">The core offset in the document.</param>
		/// <param name="nLength">The core length.</param>
		/// <param name="nWordOffset">The core word offset.</param>
		/// <param name="nWordLength">The core word length.</param>
		/// <param name="nSubOffset">The sub index entry offset.</param>
		/// <param name="nSubLength">The sub index entry length.</param>
		/// <param name="nSubWordOffset">The sub index entry word offset.</param>
		/// <param name="nSubWordLength">The sub index entry word length.</param>
		/// <param name="fWeight">The weight of the hit term for scoring.</param>
		public SearchResultHit(int nTermId, int nOffset, int nLength, int nWordOffset, int nWordLength,
			int nSubOffset, int nSubLength, int nSubWordOffset, int nSubWordLength, float fWeight)
		{
			this.TermId = nTermId;
			this.Offset = nOffset;
			this.Length = nLength;
			this.WordOffset = nWordOffset;
			this.WordLength = nWordLength;
			this.SubOffset = nSubOffset;
			this.SubLength = nSubLength;
			this.SubWordOffset = nSubWordOffset;
			this.SubWordLength = nSubWordLength;
			this.Weight = fWeight;
		}

		/// <summary>
		/// Also keeps the fields the hit was found in (as text and as the index's field code); the
		/// result readers build hits this way.
		/// </summary>
		public SearchResultHit(int nTermId, int nOffset, int nLength, int nWordOffset, int nWordLength,
			int nSubOffset, int nSubLength, int nSubWordOffset, int nSubWordLength, string strFields, int nField, float fWeight)
			: this(nTermId, nOffset, nLength, nWordOffset, nWordLength, nSubOffset, nSubLength, nSubWordOffset, nSubWordLength, fWeight)
		{
			this.Fields = strFields;
			this.Field = nField;
		}

		/// <summary>The fields the hit was found in.</summary>
		public string Fields { get; }

		/// <summary>The index's code for <see cref="Fields"/>.</summary>
		public int Field { get; }


		#region IEquatable<SearchResultHit> Implementation

		/// <summary>
		/// Determines if this instance is equal to <paramref name="other"/>.
		/// </summary>
		/// <param name="other">The other instance.</param>
		/// <returns><c>true</c> if <see cref="TermId"/>, <see cref="Offset"/>, <see cref="Length"/>, <see cref="WordOffset"/>, <see cref="WordLength"/>, <see cref="SubOffset"/>, <see cref="SubLength"/>, <see cref="SubWordOffset"/> and <see cref="SubWordLength"/> are equal.</returns>
		public bool Equals(SearchResultHit other)
		{
			// Weight is left out of equality and the hash, so two hits that differ only by weight
			// are equal. CompareTo uses the same nine fields, so for a non-null other it returns 0
			// exactly when Equals is true.
			return
				other != null &&
				this.TermId == other.TermId &&
				this.Offset == other.Offset &&
				this.Length == other.Length &&
				this.WordOffset == other.WordOffset &&
				this.WordLength == other.WordLength &&
				this.SubOffset == other.SubOffset &&
				this.SubLength == other.SubLength &&
				this.SubWordOffset == other.SubWordOffset &&
				this.SubWordLength == other.SubWordLength;
		}

		/// <summary>
		/// Tests for equality with the specified <see cref="Object"/>.
		/// </summary>
		/// <param name="obj">The <see cref="Object"/> to test for equality.</param>
		/// <returns><c>true</c> if <paramref name="obj"/> is a <see cref="SearchResultHit"/> and is equal according to <see cref="Equals(SearchResultHit)"/>; otherwise false.</returns>
		public override bool Equals(object obj)
		{
			return obj is SearchResultHit && this.Equals((SearchResultHit)obj);
		}

		/// <summary>
		/// Tests for equality of the specified instances.
		/// </summary>
		/// <param name="left">The instance on the left.</param>
		/// <param name="right">The instance on the right.</param>
		/// <returns><c>true</c> if <paramref name="left"/> is equal to <paramref name="right"/>; otherwise <c>false</c>.</returns>
		public static bool operator ==(SearchResultHit left, SearchResultHit right)
		{
			return ObjectImpl.OperatorEquality(left, right);
		}

		/// <summary>
		/// Tests for inequality of the specified instances.
		/// </summary>
		/// <param name="left">The instance on the left.</param>
		/// <param name="right">The instance on the right.</param>
		/// <returns><c>true</c> if <paramref name="left"/> is unequal to <paramref name="right"/>; otherwise <c>false</c>.</returns>
		public static bool operator !=(SearchResultHit left, SearchResultHit right)
		{
			return ObjectImpl.OperatorInequality(left, right);
		}

		/// <summary>
		/// Generates a hash code value for the current instance.
		/// </summary>
		/// <returns>A hash code value for the current instance.</returns>
		public override int GetHashCode()
		{
			// This must hash exactly the fields Equals compares. A field added to one must be
			// added to the other, or equal hits could hash differently.
			return HashCodeUtility.CombineHashCodes(this.TermId, this.Offset, this.Length,
				this.WordOffset, this.WordLength, this.SubOffset, this.SubLength, this.SubWordOffset, this.SubWordLength);
		}
		#endregion

		#region IComparable<SearchResultHit> Implementation

		/// <summary>
		/// Performs a comparison of this instance to the <paramref name="other"/> instance.
		/// </summary>
		/// <param name="other">The instance to compare this instance to.</param>
		/// <returns>The sign of the returned integer indicates the ordering of this instance relative to <paramref name="other"/>.</returns>
		public int CompareTo(SearchResultHit other)
		{
			// A null other sorts before every hit.
			if (other is null)
				return 1;
			// Hits are ordered by Offset, then Length, then the word and sub-entry fields. TermId
			// only breaks ties, so hits for different terms at the same place sort next to each
			// other.
			if (Offset < other.Offset)
				return -1;
			if (Offset > other.Offset)
				return 1;
			if (Length < other.Length)
				return -1;
			if (Length > other.Length)
				return 1;
			if (WordOffset < other.WordOffset)
				return -1;
			if (WordOffset > other.WordOffset)
				return 1;
			if (WordLength < other.WordLength)
				return -1;
			if (WordLength > other.WordLength)
				return 1;
			if (SubOffset < other.SubOffset)
				return -1;
			if (SubOffset > other.SubOffset)
				return 1;
			if (SubLength < other.SubLength)
				return -1;
			if (SubLength > other.SubLength)
				return 1;
			if (SubWordOffset < other.SubWordOffset)
				return -1;
			if (SubWordOffset > other.SubWordOffset)
				return 1;
			if (SubWordLength < other.SubWordLength)
				return -1;
			if (SubWordLength > other.SubWordLength)
				return 1;
			if (TermId < other.TermId)
				return -1;
			if (TermId > other.TermId)
				return 1;
			// Zero only when all nine compared fields match; Weight plays no part.
			return 0;
		}

		/// <summary>
		/// Returns a value indicating whether the left instance precedes the right.
		/// </summary>
		/// <param name="left">The left instance.</param>
		/// <param name="right">The right instance.</param>
		/// <returns><c>true</c> if <paramref name="left"/> precedes <paramref name="right"/>; otherwise <c>false</c>.</returns>
		/// <seealso cref="CompareTo(SearchResultHit)"/>
		public static bool operator <(SearchResultHit left, SearchResultHit right)
		{
			return ComparableImpl.OperatorLessThan(left, right);
		}

		/// <summary>
		/// Returns a value indicating whether the left instance precedes or is equal to the right.
		/// </summary>
		/// <param name="left">The left instance.</param>
		/// <param name="right">The right instance.</param>
		/// <returns><c>true</c> if <paramref name="left"/> precedes or is equal to <paramref name="right"/>; otherwise <c>false</c>.</returns>
		/// <seealso cref="CompareTo(SearchResultHit)"/>
		public static bool operator <=(SearchResultHit left, SearchResultHit right)
		{
			return ComparableImpl.OperatorLessThanOrEqual(left, right);
		}

		/// <summary>
		/// Returns a value indicating whether the left instance follows the right.
		/// </summary>
		/// <param name="left">The left instance.</param>
		/// <param name="right">The right instance.</param>
		/// <returns><c>true</c> if <paramref name="left"/> follows <paramref name="right"/>; otherwise <c>false</c>.</returns>
		/// <seealso cref="CompareTo(SearchResultHit)"/>
		public static bool operator >(SearchResultHit left, SearchResultHit right)
		{
			return ComparableImpl.OperatorGreaterThan(left, right);
		}

		/// <summary>
		/// Returns a value indicating whether the left instance follows or is equal to the right.
		/// </summary>
		/// <param name="left">The left instance.</param>
		/// <param name="right">The right instance.</param>
		/// <returns><c>true</c> if <paramref name="left"/> follows or is equal to <paramref name="right"/>; otherwise <c>false</c>.</returns>
		/// <seealso cref="CompareTo(SearchResultHit)"/>
		public static bool operator >=(SearchResultHit left, SearchResultHit right)
		{
			return ComparableImpl.OperatorGreaterThanOrEqual(left, right);
		}
		#endregion

		/// <summary>
		/// Gets the ID of the term that matched.
		/// </summary>
		public int TermId { get; }

		/// <summary>
		/// Gets the offset of the index entry.
		/// </summary>
		public int Offset { get; }

		/// <summary>
		/// Gets the length of the index entry.
		/// </summary>
		public int Length { get; }

		/// <summary>
		/// Gets the word offset of the index entry.
		/// </summary>
		public int WordOffset { get; }

		/// <summary>
		/// Gets the number of words the index entry covers.
		/// </summary>
		public int WordLength { get; }

		/// <summary>
		/// Gets the offset of the sub index entry.
		/// </summary>
		public int SubOffset { get; }

		/// <summary>
		/// Gets the length of the sub index entry.
		/// </summary>
		public int SubLength { get; }

		/// <summary>
		/// Gets the word offset of the sub index entry.
		/// </summary>
		public int SubWordOffset { get; }

		/// <summary>
		/// Gets the number of words the sub index entry covers.
		/// </summary>
		public int SubWordLength { get; }

		/// <summary>
		/// Gets the weight of the hit term for scoring.
		/// </summary>
		internal float Weight { get; }
	}
}
