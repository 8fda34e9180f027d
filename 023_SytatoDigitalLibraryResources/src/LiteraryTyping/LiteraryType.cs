using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Sytato.DataTypes;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.LiteraryTyping
{
	/// <summary>
	/// Represents a <see cref="LiteraryType"/> descriptor for a reference of a allowed genre type.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class LiteraryType
	{
		/// <summary>
		/// A reference of text that has this literary type.
		/// </summary>
		public DataTypeReference Reference { get { return m_refPassage; } }

		/// <summary>
		/// The literary "genre" (book, letter, poetry, etc).
		/// </summary>
		public DataTypeReference GenreReference { get { return m_refGenre; } }

		/// <summary>
		/// The implied level of this literary type with 0 corresponding to the top level.
		/// </summary>
		/// <remarks>
		/// This can be used to display a tree heirarchy given the level, by starting at the top level (level 0, root)
		/// and picking up numbered regions below (level 1, children) and further regions below that may be the genre
		/// a verses of a poem (or chapter, verse of a book).
		/// </remarks>
		/// <seealso cref="LiteraryType.HierarchyComparer"/>
		public int Level { get { return m_nLevel; } }

		/// <summary>
		/// Returns a <see cref="IComparer{LiteraryType}"/> which when sorted (ascending) puts the passages in
		/// tree hierarchy order - in order and with containing (outer) literary types before contained (inner)
		/// literary types.
		/// </summary>
		/// <remarks>
		/// The caller can use this comparer to order a list of zero or more literary types such that they are
		/// in tree hierarchy order. This can be used to easily render the list in a tree view with each
		/// literary type in the list corresponding to one node in the tree (given certain guarantees of the
		/// set of passages in the list). For example, a collection of 4 literary types (ABCD) could in
		/// tree order be represented by a passage (C) nested in a passage (B) which in turn is nested in a
		/// passage (A) along with a passage (D) immediately following passage (A).
		/// </remarks>
		public static IComparer<LiteraryType> HierarchyComparer { get { return new HierarchyComparerImpl(); } }

		/// <summary>
		/// Internal so only the resource core builds instances from stored rows; the level is taken
		/// as stored, with no range check.
		/// </summary>
		internal LiteraryType(DataTypeReference reference, DataTypeReference refGenre, int nLevel)
		{
			m_refPassage = reference;
			m_refGenre = refGenre;
			m_nLevel = nLevel;
		}

		private readonly DataTypeReference m_refPassage;
		private readonly DataTypeReference m_refGenre;
		private readonly int m_nLevel;

		private sealed class HierarchyComparerImpl : IComparer<LiteraryType>
		{
			public int Compare(LiteraryType left, LiteraryType right)
			{
				// Ordering is by start first, so a passage that begins earlier always sorts before
				// one that begins later, whatever its level.
				RangeCompare compare = left.Reference.CompareToRange(right.Reference);
				if (compare.StartToStart != 0)
					return compare.StartToStart;
				// Same start and same level: the shorter passage sorts first by comparing ends,
				// which keeps siblings in text order.
				if (left.Level == right.Level)
					return compare.EndToEnd;
				// Same start but different levels: the lower level (outer, 0 being the root) sorts
				// first, so a container precedes what it contains even when both begin together.
				return left.Level.CompareTo(right.Level);
			}
		}
	}
}
