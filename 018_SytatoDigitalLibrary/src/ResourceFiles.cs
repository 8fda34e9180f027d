/*
 * Immutable value that pairs a resource id and version with the read-only list of its files.
 */
using System.Collections.ObjectModel;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	[ObjectiveCVisible]
	public struct ResourceFiles
	{
		/// <summary>
		/// The values are stored as given; default(ResourceFiles) leaves all three null.
		/// </summary>
		public ResourceFiles(string strResourceId, string strVersion, ReadOnlyCollection<string> listFiles)
		{
			m_strResourceId = strResourceId;
			m_strVersion = strVersion;
			m_listFiles = listFiles;
		}

		public string ResourceId { get { return m_strResourceId; } }

		public string Version { get { return m_strVersion; } }

		public ReadOnlyCollection<string> Files { get { return m_listFiles; } }

		private readonly string m_strResourceId;
		private readonly string m_strVersion;
		private readonly ReadOnlyCollection<string> m_listFiles;
	}
}
