/*
 * Immutable case status with an id, a title, resolved and duplicate flags, and a category,
 * compared by value.
 */
using System;
using Sytato.Utility;

namespace Lorvinix.Fogbugz
{
	public sealed class FogbugzStatus : IEquatable<FogbugzStatus>
	{
		private readonly int m_id;
		private readonly string m_title;
		private readonly bool m_isResolved;
		private readonly bool m_isDuplicate;
		private readonly FogbugzCategory m_category;

		public FogbugzStatus(int id, string title, bool isResolved, bool isDuplicate, FogbugzCategory category)
		{
			// Both title and category are required. Title must also be non-null because
			// GetHashCode calls m_title.GetHashCode().
			if(title == null)
				throw new ArgumentNullException("title");
			if(category == null)
				throw new ArgumentNullException("category");

			m_id = id;
			m_title = title;
			m_isResolved = isResolved;
			m_isDuplicate = isDuplicate;
			m_category = category;
		}

		public int Id
		{
			get { return m_id; }
		}

		public string Title
		{
			get { return m_title; }
		}

		public bool IsResolved
		{
			get { return m_isResolved; }
		}

		public bool IsDuplicate
		{
			get { return m_isDuplicate; }
		}

		public FogbugzCategory Category
		{
			get { return m_category; }
		}

		public bool Equals(FogbugzStatus other)
		{
			// Equality covers id, title and both flags but not Category, so two statuses that
			// differ only in category compare equal. GetHashCode uses the same four fields, so
			// equal statuses hash alike.
			return other != null && other.m_id == m_id && other.m_title == m_title && other.m_isResolved == m_isResolved && other.m_isDuplicate == m_isDuplicate;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as FogbugzStatus);
		}

		public override int GetHashCode()
		{
			return HashCodeUtility.CombineHashCodes(m_id, m_title.GetHashCode(), m_isDuplicate.GetHashCode(), m_isResolved.GetHashCode());
		}

		public static bool operator ==(FogbugzStatus left, FogbugzStatus right)
		{
			return ObjectImpl.OperatorEquality(left, right);
		}

		public static bool operator !=(FogbugzStatus left, FogbugzStatus right)
		{
			return ObjectImpl.OperatorInequality(left, right);
		}
	}
}
