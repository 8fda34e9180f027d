/*
 * Holds read-only metadata for one resource: its id, a metadata version and the platform names it
 * supports. Whether the resource is downloadable is worked out from that platform list.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Sytato.DigitalLibrary
{
	public sealed class DeviceResourceMetadata
	{
		private readonly string m_resourceId;
		private readonly string m_metadataVersion;
		private readonly ReadOnlyCollection<string> m_supportedPlatforms;

		public DeviceResourceMetadata(string resourceId, string metadataVersion, ReadOnlyCollection<string> supportedPlatforms)
		{
			// The resource id and platform list must be non-null, but the metadata version may be
			// null.
			if (resourceId == null)
				throw new ArgumentNullException("resourceId");

			if (supportedPlatforms == null)
				throw new ArgumentNullException("supportedPlatforms");

			m_resourceId = resourceId;
			m_metadataVersion = metadataVersion;
			m_supportedPlatforms = supportedPlatforms;
		}

		/// <summary>
		/// True only when the list holds the exact entry "internet"; the default string comparison
		/// is case-sensitive, so {"internet"} gives true and {"Internet"} gives false.
		/// </summary>
		public bool IsDownloadable { get { return SupportedPlatforms != null && SupportedPlatforms.Contains("internet"); } }

		public string ResourceId
		{
			get { return m_resourceId; }
		}

		public string MetadataVersion
		{
			get { return m_metadataVersion; }
		}

		public ReadOnlyCollection<string> SupportedPlatforms
		{
			get { return m_supportedPlatforms; }
		}
	}
}
