using System;
using System.Collections.Generic;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Font families to use instead of those a resource's rich text names (see
	/// <see cref="ResourceRichTextSettings.FontMappings"/>).
	/// </summary>
	[ObjectiveCVisible]
	public sealed class ResourceRichTextFontMappings
	{
		public ResourceRichTextFontMappings(IDictionary<string, string> mappings)
		{
			m_mappings = new Dictionary<string, string>(mappings, StringComparer.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Gets the font family to use for the one specified (itself when it is not mapped).
		/// </summary>
		public string GetMappedFontFamily(string strFontFamily)
		{
			string strMapped;
			return strFontFamily != null && m_mappings.TryGetValue(strFontFamily, out strMapped) ? strMapped : strFontFamily;
		}

		readonly Dictionary<string, string> m_mappings;
	}
}
