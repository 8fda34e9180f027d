/*
 * Identifies a resource by id and version, both required, non-empty and free of leading or
 * trailing whitespace. Equality and hashing use both strings with ordinal, case-sensitive
 * comparison, so it can key the tracker's per-source dictionaries.
 */
using System;
using Sytato.Utility;

namespace Lorvinix.ResourceViewTracking.Client
{
	public sealed class TrackedResourceInfo : IEquatable<TrackedResourceInfo>
	{
		public TrackedResourceInfo(string id, string version)
		{
			if (id == null)
				throw new ArgumentNullException("id");
			if (version == null)
				throw new ArgumentNullException("version");
			// Trim only strips the ends, so "a b" is accepted while " a" and "a " are rejected.
			if (id.Length == 0 || id.Trim() != id)
				throw new ArgumentException("id must not be empty or have leading or trailing whitespace.", "id");
			if (version.Length == 0 || version.Trim() != version)
				throw new ArgumentException("version must not be empty or have leading or trailing whitespace.", "version");
			m_id = id;
			m_version = version;
		}

		public string Id
		{
			get { return m_id; }
		}

		public string Version
		{
			get { return m_version; }
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as TrackedResourceInfo);
		}

		public bool Equals(TrackedResourceInfo other)
		{
			// The same id with different versions counts as two resources and is tracked
			// separately.
			return other != null && other.m_id == m_id && other.m_version == m_version;
		}

		public override int GetHashCode()
		{
			return HashCodeUtility.CombineHashCodes(m_id.GetHashCode(), m_version.GetHashCode());
		}

		public override string ToString()
		{
			return "id='{0}', version='{1}'".FormatInvariant(m_id, m_version);
		}

		public static bool operator ==(TrackedResourceInfo left, TrackedResourceInfo right)
		{
			return ObjectImpl.OperatorEquality(left, right);
		}

		public static bool operator !=(TrackedResourceInfo left, TrackedResourceInfo right)
		{
			return ObjectImpl.OperatorInequality(left, right);
		}

		readonly string m_id;
		readonly string m_version;
	}
}
