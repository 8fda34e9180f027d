/*
 * Represents a person by id, a required name and an optional email. Equality and hashing use only
 * the id, while ordering uses the name. So two people with the same name but different ids compare
 * as 0, yet they are not equal.
 */
using System;
using Sytato.Utility;

namespace Lorvinix.Fogbugz
{
	public sealed class FogbugzPerson : IEquatable<FogbugzPerson>, IComparable<FogbugzPerson>, IComparable
	{
		public FogbugzPerson(int nId, string strName, string email)
		{
			// The name must be non-null because CompareTo calls CompareTo on it. The email may be
			// null.
			if (strName == null) { throw new ArgumentNullException("strName"); }
			m_nId = nId;
			m_strName = strName;
			m_email = email;
		}

		#region Members
		readonly int m_nId;
		readonly string m_strName;
		readonly string m_email;
		#endregion

		public string Name
		{
			get { return m_strName; }
		}

		public int Id
		{
			get { return m_nId; }
		}

		public string Email
		{
			get { return m_email; } 
		}

		#region IEquatable<FogbugzPerson> Members
		public bool Equals(FogbugzPerson other)
		{
			return other != null && other.m_nId == m_nId;
		}
		#endregion

		#region object overrides
		public override bool Equals(object obj)
		{
			return Equals(obj as FogbugzPerson);
		}

		public override int GetHashCode()
		{
			return m_nId;
		}
		#endregion

		#region IComparable<FogbugzPerson> Members
		public int CompareTo(FogbugzPerson other)
		{
			return other != null ? m_strName.CompareTo(other.m_strName) : -1;
		}
		#endregion

		#region IComparable Members

		public int CompareTo(object obj)
		{
			// An argument that is not a person becomes null and yields -1.
			return CompareTo(obj as FogbugzPerson);
		}


		#endregion
	}
}
