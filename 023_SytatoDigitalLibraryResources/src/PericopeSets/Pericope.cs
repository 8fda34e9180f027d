using System;
using Sytato.DataTypes;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.PericopeSets
{
	/// <summary>
	/// Represents an individual entry within a <see cref="PericopeSet"/>.
	/// </summary>
	/// <remarks>
	/// A Pericope represents a range of Scripture that does not necessarily end at the end of a chapter or paragraph.
	/// </remarks>
	[ObjectiveCVisible]
	public sealed class Pericope : IEquatable<Pericope>
	{
		readonly DataTypeReference m_reference;
		readonly string m_strTitle;
		readonly PericopeSet m_pericopeSet;

		internal Pericope(byte[] abyReference, DataType dataType, string strTitle, PericopeSet pericopeSet)
		{
			if (abyReference == null)
				throw new ArgumentNullException("abyReference");
			// The cast to object tests for null without calling any == operator that DataType may
			// define.
			if ((object)dataType == null)
				throw new ArgumentNullException("dataType");
			if (strTitle == null)
				throw new ArgumentNullException("strTitle");
			if (pericopeSet == null)
				throw new ArgumentNullException("pericopeSet");

			m_reference = dataType.LoadReference(abyReference);
			m_strTitle = strTitle;
			m_pericopeSet = pericopeSet;
		}

		/// <summary>
		/// Resolves the data type by its name through the shared DataTypeManager instead of taking
		/// a DataType instance.
		/// </summary>
		internal Pericope(byte[] abyReference, string strDataType, string strTitle, PericopeSet pericopeSet)
		{
			if (abyReference == null)
				throw new ArgumentNullException("abyReference");
			if (strDataType == null)
				throw new ArgumentNullException("strDataType");
			if (pericopeSet == null)
				throw new ArgumentNullException("pericopeSet");

			m_reference = DataTypeManager.Instance.DataTypes[strDataType].LoadReference(abyReference);
			m_strTitle = strTitle;
			m_pericopeSet = pericopeSet;
		}

		/// <summary>
		/// Gets the reference associated with this <see cref="Pericope"/>.
		/// </summary>
		public DataTypeReference Reference
		{
			get { return m_reference; }
		}

		/// <summary>
		/// Gets the title for this <see cref="Pericope"/>.
		/// </summary>
		public string Title
		{
			get { return m_strTitle; }
		}

		/// <summary>
		/// Gets the <see cref="PericopeSet"/> that this <see cref="Pericope"/> belongs to.
		/// </summary>
		public PericopeSet PericopeSet
		{
			get { return m_pericopeSet; }
		}

		/// <inheritdoc/>
		public bool Equals(Pericope other)
		{
			// The set is compared by identity, so entries from two distinct set instances are
			// never equal, even when their reference and title match.
			return (object)other != null && m_reference == other.m_reference && m_strTitle == other.m_strTitle
				&& (object)m_pericopeSet == (object)other.m_pericopeSet;
		}
		/// <inheritdoc/>
		public override bool Equals(object obj)
		{
			// An argument that is null or not a Pericope becomes null here, so the result is
			// false.
			return Equals(obj as Pericope);
		}

		/// <inheritdoc/>
		public override int GetHashCode()
		{
			return HashCodeUtility.CombineHashCodes(m_reference.GetHashCode(), m_strTitle.GetHashCode(),
				m_pericopeSet.GetHashCode());
		}

		/// <summary>
		/// Determines whether two <see cref="Pericope"/> objects have the same value.
		/// </summary>
		/// <param name="left">The Pericope on the left to compare.</param>
		/// <param name="right">The Pericope on the right to compare.</param>
		/// <returns>true if the value of left is the same as the value of right; otherwise, false.</returns>
		public static bool operator ==(Pericope left, Pericope right)
		{
			// Casting to object keeps these null checks from calling back into this operator.
			if ((object)left == null && (object)right == null)
				return true;
			if ((object)left == null)
				return false;

			// Left is non-null here, and Equals returns false when right is null.
			return left.Equals(right);
		}

		/// <summary>
		/// Determines whether two <see cref="Pericope"/> objects have different values.
		/// </summary>
		/// <param name="left">The Pericope on the left to compare.</param>
		/// <param name="right">The Pericope on the right to compare.</param>
		/// <returns>true if the value of left is different from the value of right; otherwise, false.</returns>
		public static bool operator !=(Pericope left, Pericope right)
		{
			// Mirrors operator ==: two nulls are equal, and a single null is unequal.
			if ((object)left == null && (object)right == null)
				return false;
			if ((object)left == null)
				return true;

			return !left.Equals(right);
		}
	}
}
