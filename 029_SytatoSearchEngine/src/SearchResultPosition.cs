using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Sytato.Utility;

namespace Sytato.SearchEngine
{
	/// <summary>
	/// Represents a unique position in an indexed text document.
	/// </summary>
	/// <preliminary/>
	[SuppressMessage("Microsoft.Design", "CA1036:OverrideMethodsOnComparableTypes", Justification = "We are implementing IComparable; equality operators are irrelevant.")]
	[SuppressMessage("Microsoft.Design", "CA1036:OverrideMethodsOnComparableTypes", Justification = "We are implementing IComparable; greater than/less than operators are irrelevant.")]
	[StructLayout(LayoutKind.Auto)]
	[DebuggerDisplay("D={DocumentId} SO={SectionOffset}")]
	public struct SearchResultPosition : IEquatable<SearchResultPosition>, IComparable<SearchResultPosition>
	{
		#region Constructors

		/// <summary>
		/// No validation is done. The default value is document 0, section offset 0.
		/// </summary>
		public SearchResultPosition(int nDocumentId, int nSectionOffset)
		{
			this.DocumentId = nDocumentId;
			this.SectionOffset = nSectionOffset;
		}

		public SearchResultPosition Successor
		{
			// Same document, next section offset.
			get { return new SearchResultPosition(this.DocumentId, this.SectionOffset + 1); }
		}
		#endregion


		#region IEquatable<T> Implementation

		/// <summary>
		/// Determines if this instance is equal to <paramref name="other"/>.
		/// </summary>
		/// <param name="other">The other instance.</param>
		/// <returns><c>true</c> if <see cref="DocumentId"/> and <see cref="SectionOffset"/> are equal.</returns>
		public bool Equals(SearchResultPosition other)
		{
			return this.DocumentId == other.DocumentId && this.SectionOffset == other.SectionOffset;
		}

		/// <summary>
		/// Tests for equality with the specified <see cref="Object"/>.
		/// </summary>
		/// <param name="obj">The <see cref="Object"/> to test for equality.</param>
		/// <returns><c>true</c> if <paramref name="obj"/> is a <see cref="SearchResultPosition"/> and is equal according to <see cref="Equals(SearchResultPosition)"/>; otherwise false.</returns>
		public override bool Equals(object obj)
		{
			return obj is SearchResultPosition && this.Equals((SearchResultPosition)obj);
		}

		/// <summary>
		/// Generates a hash code value for the current instance.
		/// </summary>
		/// <returns>A hash code value for the current instance.</returns>
		public override int GetHashCode()
		{
			// Combines the same two fields that Equals compares.
			return HashCodeUtility.CombineHashCodes(this.DocumentId, this.SectionOffset);
		}

		/// <summary>
		/// Tests for equality of the specified instances.
		/// </summary>
		/// <param name="left">The instance on the left.</param>
		/// <param name="right">The instance on the right.</param>
		/// <returns><c>true</c> if <paramref name="left"/> is equal to <paramref name="right"/>; otherwise <c>false</c>.</returns>
		public static bool operator ==(SearchResultPosition left, SearchResultPosition right)
		{
			return left.DocumentId == right.DocumentId && left.SectionOffset == right.SectionOffset;
		}

		/// <summary>
		/// Tests for inequality of the specified instances.
		/// </summary>
		/// <param name="left">The instance on the left.</param>
		/// <param name="right">The instance on the right.</param>
		/// <returns><c>true</c> if <paramref name="left"/> is unequal to <paramref name="right"/>; otherwise <c>false</c>.</returns>
		public static bool operator !=(SearchResultPosition left, SearchResultPosition right)
		{
			return left.DocumentId != right.DocumentId || left.SectionOffset != right.SectionOffset;
		}
		#endregion


		#region IComparable<SearchResultPosition> Implementation

		/// <summary>
		/// Performs a comparison of this instance to the <paramref name="other"/> instance.
		/// </summary>
		/// <param name="other">The instance to compare this instance to.</param>
		/// <returns>The sign of the returned integer indicates the ordering of this instance relative to <paramref name="other"/>.</returns>
		public int CompareTo(SearchResultPosition other)
		{
			if (this.DocumentId < other.DocumentId)
				return -1;
			if (this.DocumentId > other.DocumentId)
				return 1;
			// Within one document only the sign matters. Offsets 7 and 3 give 4, meaning this
			// position follows.
			return this.SectionOffset - other.SectionOffset;
		}

		/// <summary>
		/// Returns a value indicating whether the left instance precedes the right.
		/// </summary>
		/// <param name="left">The left instance.</param>
		/// <param name="right">The right instance.</param>
		/// <returns><c>true</c> if <paramref name="left"/> precedes <paramref name="right"/>; otherwise <c>false</c>.</returns>
		/// <seealso cref="CompareTo(SearchResultPosition)"/>
		public static bool operator <(SearchResultPosition left, SearchResultPosition right)
		{
			// The operators repeat the CompareTo ordering inline: document first, then section
			// offset. Any change to the ordering must be made in all of them.
			return (left.DocumentId < right.DocumentId) || (left.DocumentId == right.DocumentId && left.SectionOffset < right.SectionOffset);
		}

		/// <summary>
		/// Returns a value indicating whether the left instance precedes or is equal to the right.
		/// </summary>
		/// <param name="left">The left instance.</param>
		/// <param name="right">The right instance.</param>
		/// <returns><c>true</c> if <paramref name="left"/> precedes or is equal to <paramref name="right"/>; otherwise <c>false</c>.</returns>
		/// <seealso cref="CompareTo(SearchResultPosition)"/>
		public static bool operator <=(SearchResultPosition left, SearchResultPosition right)
		{
			return (left.DocumentId < right.DocumentId) || (left.DocumentId == right.DocumentId && left.SectionOffset <= right.SectionOffset);
		}

		/// <summary>
		/// Returns a value indicating whether the left instance follows the right.
		/// </summary>
		/// <param name="left">The left instance.</param>
		/// <param name="right">The right instance.</param>
		/// <returns><c>true</c> if <paramref name="left"/> follows <paramref name="right"/>; otherwise <c>false</c>.</returns>
		/// <seealso cref="CompareTo(SearchResultPosition)"/>
		public static bool operator >(SearchResultPosition left, SearchResultPosition right)
		{
			return (left.DocumentId > right.DocumentId) || (left.DocumentId == right.DocumentId && left.SectionOffset > right.SectionOffset);
		}

		/// <summary>
		/// Returns a value indicating whether the left instance follows or is equal to the right.
		/// </summary>
		/// <param name="left">The left instance.</param>
		/// <param name="right">The right instance.</param>
		/// <returns><c>true</c> if <paramref name="left"/> follows or is equal to <paramref name="right"/>; otherwise <c>false</c>.</returns>
		/// <seealso cref="CompareTo(SearchResultPosition)"/>
		public static bool operator >=(SearchResultPosition left, SearchResultPosition right)
		{
			return (left.DocumentId > right.DocumentId) || (left.DocumentId == right.DocumentId && left.SectionOffset >= right.SectionOffset);
		}
		#endregion

		/// <summary>
		/// Gets the ID of the indexed document.
		/// </summary>
		/// <value>The ID of the indexed document or file.</value>
		public int DocumentId { get; set; }

		/// <summary>
		/// Gets the index offset of the section this position refers to.
		/// </summary>
		/// <value>The index offset of the section.</value>
		/// <remarks>
		/// This property is only valid in section mode.
		/// </remarks>
		public int SectionOffset { get; set; }
	}
}
