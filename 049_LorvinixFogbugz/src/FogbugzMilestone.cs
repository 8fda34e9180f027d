/*
 * Represents a milestone with an id, a name, an owning project and an optional date. Unlike cases
 * and people, equality and hashing use all four values, so two milestones with the same id but a
 * different name or date are unequal.
 */
using System;
using Sytato.Utility;

namespace Lorvinix.Fogbugz
{
	public sealed class FogbugzMilestone : IEquatable<FogbugzMilestone>
	{
		public FogbugzMilestone(int id, string name, FogbugzProject project, DateTime? date)
		{
			m_id = id;
			m_name = name;
			m_project = project;
			m_date = date;
		}

		#region Members
		readonly int m_id;
		readonly string m_name;
		readonly FogbugzProject m_project;
		readonly DateTime? m_date;
		#endregion

		public DateTime? Date
		{
			get { return m_date; }
		}

		public FogbugzProject Project
		{
			get { return m_project; }
		}

		public string Name
		{
			get { return m_name; }
		}

		public int Id
		{
			get { return m_id; }
		}

		#region IEquatable<FogbugzMilestone> Members
		public bool Equals(FogbugzMilestone other)
		{
			// The project is compared with FogbugzProject's == operator. The nullable dates match
			// when both are null or both hold the same value.
			return other != null && other.m_id == m_id && other.m_name == m_name && other.m_project == m_project && other.m_date == m_date;
		}
		#endregion

		public override bool Equals(object obj)
		{
			return Equals(obj as FogbugzMilestone);
		}

		public override int GetHashCode()
		{
			return HashCodeUtility.CombineHashCodes(m_id, m_name.GetHashCode(), m_project.GetHashCode(), m_date.GetHashCode());
		}

		public static bool operator ==(FogbugzMilestone left, FogbugzMilestone right)
		{
			return ObjectImpl.OperatorEquality(left, right);
		}

		public static bool operator !=(FogbugzMilestone left, FogbugzMilestone right)
		{
			return ObjectImpl.OperatorInequality(left, right);
		}
	}
}
