/*
 * Represents one part of speech of a MorphDataType, identified within it by its code. Equality,
 * hashing and ordering use only the data type reference and the code, so the name, field kinds and
 * secondary flag never affect them. Instances are built internally from a sequence of field kinds.
 * CompareSimilarCodes lets a caller test whether the code appears at a given offset inside a
 * longer string of codes.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Sytato.Utility;

namespace Sytato.DataTypes.Morph
{
	#region class MorphPartOfSpeech

	[ObjectiveCVisible]
	public sealed class MorphPartOfSpeech : IEquatable<MorphPartOfSpeech>, IComparable<MorphPartOfSpeech>, IComparable
	{
		#region Impl

		private readonly MorphDataType                  m_dt;
		private readonly string                         m_strName;
		private readonly string                         m_strCode;
		/// <summary>
		/// Only CompareSimilarCodes reads this flag; Equals and CompareTo always compare codes
		/// case-sensitively.
		/// </summary>
		private readonly bool                           m_bCaseSenstiveCode;
		private readonly bool                           m_bIsSecondary;
		private readonly ReadOnlyCollection<MorphFieldKind>   m_listFieldKinds;
		private readonly int[]                          m_aSimilarValues;

		public MorphDataType DataType   { get { return m_dt; } }
		public string        Name       { get { return m_strName; } }
		public string        Code       { get { return m_strCode; } }

		public ReadOnlyCollection<MorphFieldKind> FieldKinds { get { return m_listFieldKinds; } }

		public override bool Equals(object obj) { return Equals(obj as MorphPartOfSpeech); }

		public bool Equals(MorphPartOfSpeech other)
		{
			// The data type must be the same instance, and the codes must be equal by ordinal
			// string equality, so two instances whose names differ but whose codes match are
			// equal.
			return other != null && (object)m_dt == (object)other.m_dt && m_strCode == other.m_strCode;
		}

		public override int GetHashCode()
		{
			// Hashes the same two values Equals checks, so equal instances get equal hashes.
			return HashCodeUtility.CombineHashCodes(m_dt.GetHashCode(), m_strCode.GetHashCode());
		}

		public int CompareTo(MorphPartOfSpeech other)
		{
			if (other == this)
			{
				return 0;
			}

			if (other == null)
			{
				return 1;
			}

			// Parts of speech from different data types have no order, so comparing them throws
			// instead of returning a sign.
			if ((object)DataType != (object)other.DataType)
			{
				throw new WrongDataTypeException(null, nameof(other));
			}

			// Ordinal order by code, so "B" sorts before "a" because 'B' has the lower code point.
			return string.CompareOrdinal(m_strCode, other.m_strCode);
		}

		public int CompareTo(object obj) { return ComparableImpl.CompareToObject(this, obj); }

		public static bool operator == (MorphPartOfSpeech left, MorphPartOfSpeech right)
		{
			return ObjectImpl.OperatorEquality(left, right);
		}

		public static bool operator != (MorphPartOfSpeech left, MorphPartOfSpeech right)
		{
			return ObjectImpl.OperatorInequality(left, right);
		}

		internal MorphPartOfSpeech(MorphDataType dt, string strName, string strCode, bool bCaseSensitiveCode, IEnumerable<MorphFieldKind> seqFieldKinds, bool bIsSecondary, int[] aSimilarValues)
		{
			m_dt                = dt;
			m_strName           = strName;
			m_strCode           = strCode;
			m_bCaseSenstiveCode = bCaseSensitiveCode;
			// ToList copies the sequence, so later changes to the caller's collection don't reach
			// this instance.
			m_listFieldKinds    = seqFieldKinds.ToList().AsReadOnly();
			m_bIsSecondary      = bIsSecondary;
			m_aSimilarValues    = aSimilarValues;
		}

		internal bool IsSecondary { get { return m_bIsSecondary; } }

		internal bool CompareSimilarCodes(string strCodes, int nOffset)
		{
			// Compares the code's length of characters from strCodes at nOffset with the whole
			// code; for example, code "NN" matches "xNNy" at offset 1, while fewer remaining
			// characters than the code never match.
			return string.Compare(strCodes, nOffset, m_strCode, 0, m_strCode.Length, m_bCaseSenstiveCode ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase) == 0;
		}

		#endregion
	}

	#endregion
}
