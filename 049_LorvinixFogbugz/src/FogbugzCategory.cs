/*
 * Immutable category with value equality. Two instances are equal when both id and title match,
 * and the hash combines the same two values, so equal categories hash alike.
 */
using System;
using Sytato.Utility;

namespace Lorvinix.Fogbugz
{
	public sealed class FogbugzCategory : IEquatable<FogbugzCategory>
	{
		private readonly int m_id;
		private readonly string m_title;

		public FogbugzCategory(int id, string title)
		{
			// Title must not be null because GetHashCode calls m_title.GetHashCode().
			if(title == null)
				throw new ArgumentNullException("title");

			m_id = id;
			m_title = title;
		}

		public int Id
		{
			get { return m_id; }
		}
		public string Title
		{
			get { return m_title; }
		}

		public bool Equals(FogbugzCategory other)
		{
			// Titles are compared with string ==, which is ordinal and case-sensitive.
			return other != null && other.m_id == m_id && other.m_title == m_title;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as FogbugzCategory);
		}

		public override int GetHashCode()
		{
			return HashCodeUtility.CombineHashCodes(m_id, m_title.GetHashCode());
		}

		public static bool operator ==(FogbugzCategory left, FogbugzCategory right)
		{
			return ObjectImpl.OperatorEquality(left, right);
		}

		public static bool operator !=(FogbugzCategory left, FogbugzCategory right)
		{
			return ObjectImpl.OperatorInequality(left, right);
		}
	}
}
