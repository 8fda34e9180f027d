using System;
using Sytato.DigitalLibrary.Resources;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Guides
{
	/// <summary>
	/// A saved guide found for a key (<see cref="GuideLibrary.GetIntersectingGuideLinks"/>): enough to
	/// show it in a list and to open or delete it.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class GuideLink
	{
		public GuideLink(string strGuideId, string strTitle, DateTime dtLastModified, GuideTemplate template, GuideKey key, bool bIsExactMatch, ResourceLists resourceLists)
		{
			if (strGuideId == null)
				throw new ArgumentNullException("strGuideId");
			if (template == null)
				throw new ArgumentNullException("template");
			if (key == null)
				throw new ArgumentNullException("key");
			if (resourceLists == null)
				throw new ArgumentNullException("resourceLists");

			m_strGuideId = strGuideId;
			m_strTitle = strTitle;
			m_dtLastModified = dtLastModified;
			m_template = template;
			m_key = key;
			m_bIsExactMatch = bIsExactMatch;
			m_resourceLists = resourceLists;
		}

		public string GuideId
		{
			get { return m_strGuideId; }
		}

		/// <summary>Gets the saved guide's title, or its template's title and key when it has none.</summary>
		public string Title
		{
			get { return m_strTitle ?? OurResources.GuideFullTitle.FormatWithInvariantCulture(m_template.Title, KeyText); }
		}

		public DateTime LastModified
		{
			get { return m_dtLastModified; }
		}

		public GuideTemplate Template
		{
			get { return m_template; }
		}

		public GuideKey Key
		{
			get { return m_key; }
		}

		/// <summary>Gets the key as shown to the user.</summary>
		public string KeyText
		{
			get { return m_key.Render(m_resourceLists); }
		}

		/// <summary>Gets whether the guide was saved for the requested key itself (not an intersecting or related one).</summary>
		public bool IsExactMatch
		{
			get { return m_bIsExactMatch; }
		}

		readonly string m_strGuideId;
		readonly string m_strTitle;
		readonly DateTime m_dtLastModified;
		readonly GuideTemplate m_template;
		readonly GuideKey m_key;
		readonly bool m_bIsExactMatch;
		readonly ResourceLists m_resourceLists;
	}
}
