/*
 * Collects metadata from a wiki page as the parser's writer callbacks fire, overriding only the
 * callbacks it needs. Property and relationship callbacks append to two lists in call order, and
 * every kind of link is recorded as a "link" relationship. Heading callbacks drive two flags so
 * that text is captured only between the first StartHeading and its EndHeading. Callers read
 * FirstHeading, the lists or GetPageTitle once parsing has finished.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

namespace Sytato.Utility.WikiParser.PageWriters {
	public class MetadataWikiPageWriter : NullWikiPageWriter {
		public MetadataWikiPageWriter() {
			m_sbFirstHeading = new StringBuilder();
			m_listPageProperties = new List<WikiPageProperty>();
			m_listPageRelationships = new List<WikiPageRelationship>();
		}

		public string FirstHeading {
			get {
				return m_sbFirstHeading.ToString();
			}
		}

		public ReadOnlyCollection<WikiPageProperty> PageProperties {
			get {
				return new ReadOnlyCollection<WikiPageProperty>(m_listPageProperties);
			}
		}

		public string GetPageProperty(string strName) {
			return m_listPageProperties.FirstOrDefault(p => p.Name == strName).Value;
		}

		public ReadOnlyCollection<WikiPageRelationship> PageRelationships {
			get {
				return new ReadOnlyCollection<WikiPageRelationship>(m_listPageRelationships);
			}
		}

		/// <summary>
		/// Prefers an explicit "Title" property and falls back to the captured first heading when
		/// that lookup yields null. The heading is empty if no heading was seen.
		/// </summary>
		public string GetPageTitle() {
			return GetPageProperty("Title") ?? FirstHeading;
		}

		public override void WritePageProperty(string strName, string strValue) {
			m_listPageProperties.Add(new WikiPageProperty(strName, strValue));
		}

		public override void WritePageRelationship(string strName, string strValue) {
			m_listPageRelationships.Add(new WikiPageRelationship(
				new WikiRelationshipType(strName),
				strValue));
		}

		/// <summary>
		/// The outer type is marked Complex and carries strComplexId, so that several name/value
		/// pairs can be grouped under one complex entry.
		/// </summary>
		public override void WriteComplexPageRelationship(string strComplexName, string strComplexId, string strName, string strValue) {
			m_listPageRelationships.Add(new WikiComplexPageRelationship(
				new WikiRelationshipType(strComplexName, WikiRelationshipValueType.Complex, null, null, null),
				strComplexId,
				new WikiRelationshipType(strName),
				strValue));
		}

		public override void StartWikiPageLink(string strPageTitle, string strLocation, WikiTextAttributes attributes) {
			m_listPageRelationships.Add(new WikiPageRelationship(s_wikiRelationshipTypeLink, strLocation ?? strPageTitle));
		}

		/// <summary>
		/// Records the target (location, else title) and, when an id is given, a second link for
		/// the id, so one call can add two entries.
		/// </summary>
		public override void StartWikiPageLink(string strPageId, string strPageTitle, string strLocation, WikiTextAttributes attributes) {
			m_listPageRelationships.Add(new WikiPageRelationship(s_wikiRelationshipTypeLink, strLocation ?? strPageTitle));
			if (strPageId != null) {
				m_listPageRelationships.Add(new WikiPageRelationship(s_wikiRelationshipTypeLink, strPageId));
			}
		}

		public override void StartExternalLink(string strPath, WikiTextAttributes attributes) {
			m_listPageRelationships.Add(new WikiPageRelationship(s_wikiRelationshipTypeLink, strPath));
		}

		public override void StartMediaPageLink(string strName, WikiTextAttributes attributes) {
			m_listPageRelationships.Add(new WikiPageRelationship(s_wikiRelationshipTypeLink, strName));
		}

		/// <summary>
		/// Capture is armed only until the first heading closes, so text in any later heading is
		/// dropped.
		/// </summary>
		public override void StartHeading(int nLevel, WikiTextAttributes attributes) {
			if (!m_bFirstHeadingEnded) {
				m_bFirstHeading = true;
			}
		}

		/// <summary>
		/// The ended flag is never reset, so capture happens once per writer instance. Ends of
		/// later headings do nothing.
		/// </summary>
		public override void EndHeading() {
			if (m_bFirstHeading) {
				m_bFirstHeading = false;
				m_bFirstHeadingEnded = true;
			}
		}

		/// <summary>
		/// Every WriteText overload funnels into the string version, and attributes are discarded.
		/// </summary>
		public override void WriteText(StringSegment seg) {
			WriteText(seg.ToString());
		}

		public override void WriteText(StringSegment seg, WikiTextAttributes attributes) {
			WriteText(seg.ToString());
		}

		/// <summary>
		/// Fragments are concatenated without separators, e.g. "Intro" then "duction" gives
		/// "Introduction".
		/// </summary>
		public override void WriteText(string strText) {
			if (m_bFirstHeading) {
				m_sbFirstHeading.Append(strText);
			}
		}

		public override void WriteText(string strText, WikiTextAttributes attributes) {
			WriteText(strText);
		}

		/// <summary>
		/// True only while the first heading is open.
		/// </summary>
		private bool m_bFirstHeading;
		private bool m_bFirstHeadingEnded;
		private readonly StringBuilder m_sbFirstHeading;
		private readonly List<WikiPageProperty> m_listPageProperties;
		private readonly List<WikiPageRelationship> m_listPageRelationships;

		/// <summary>
		/// Shared by every link callback. Its value type is Page.
		/// </summary>
		private static readonly WikiRelationshipType s_wikiRelationshipTypeLink = new WikiRelationshipType("link", WikiRelationshipValueType.Page, null, null, null);
	}
}
