using System;
using System.Diagnostics;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Atlas
{
	/// <summary>
	/// Names one version of an atlas map as the library stores it: the map id and its version, both as the atlas service
	/// writes them.
	/// </summary>
	[DebuggerDisplay("{Id} {Version}")]
	public sealed class MapIdentifier : IEquatable<MapIdentifier>
	{
		#region constructor

		public MapIdentifier(String id, String version)
		{
			if (id == null)
				throw new ArgumentNullException("id");

			m_id = id;
			m_version = version;
		}

		#endregion

		#region public properties

		public String Id
		{
			get { return m_id; }
		}

		public String Version
		{
			get { return m_version; }
		}

		#endregion

		#region public methods

		public bool Equals(MapIdentifier other)
		{
			return other != null && m_id == other.m_id && m_version == other.m_version;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as MapIdentifier);
		}

		public override int GetHashCode()
		{
			return HashCodeUtility.CombineHashCodes(m_id.GetHashCode(), m_version == null ? 0 : m_version.GetHashCode());
		}

		#endregion

		#region private fields

		private readonly String m_id;
		private readonly String m_version;

		#endregion
	}
}
