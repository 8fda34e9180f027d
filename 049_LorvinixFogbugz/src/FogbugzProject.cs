/*
 * Represents a project by id and name, and the constructor rejects a null name. Equality and
 * hashing both use the id and the name together, so projects that are equal by Equals feed the
 * same values into the hash.
 */
using System;
using Sytato.Utility;

namespace Lorvinix.Fogbugz
{
	public sealed class FogbugzProject : IEquatable<FogbugzProject>
	{
		public FogbugzProject(int id, string name)
		{
			if (name == null) { throw new ArgumentNullException("name"); }
			m_id = id;
			m_name = name;
		}

		#region Members
		readonly int m_id;
		readonly string m_name;
		#endregion

		public string Name
		{
			get { return m_name; }
		}

		public int Id
		{
			get { return m_id; }
		}

		#region IEquatable<FogbugzProject> Members
		public bool Equals(FogbugzProject other)
		{
			// The name comparison uses string ==, which is ordinal and case-sensitive.
			return other != null && other.m_id == m_id && other.m_name == m_name;
		}
		#endregion

		#region object overrides
		public override bool Equals(object obj)
		{
			return Equals(obj as FogbugzProject);
		}

		public override int GetHashCode()
		{
			// Depends on the constructor's null check, because m_name.GetHashCode would throw on a
			// null name.
			return HashCodeUtility.CombineHashCodes(m_id, m_name.GetHashCode());
		}

		public static bool operator ==(FogbugzProject left, FogbugzProject right)
		{
			return ObjectImpl.OperatorEquality(left, right);
		}

		public static bool operator !=(FogbugzProject left, FogbugzProject right)
		{
			return ObjectImpl.OperatorInequality(left, right);
		}
		#endregion
	}
}
