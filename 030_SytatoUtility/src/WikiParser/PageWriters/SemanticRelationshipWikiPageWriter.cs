/*
 * Collects relationship-type definitions from wiki tables: a heading row names the columns, and
 * each later row becomes one WikiRelationshipType built from its name, type, rdftype and
 * description cells. The table, row and cell callbacks drive a small state machine over shared
 * fields. Text is buffered per cell, and a page link inside the description column supplies the
 * type's page. Headings are cleared at each table start, so each table needs its own heading row
 * before its data rows.
 */
namespace Sytato.Utility.WikiParser.PageWriters
{
	using System;
	using System.Collections.Generic;
	using System.Text;
	using System.Text.RegularExpressions;
	
	public class SemanticRelationshipWikiPageWriter : NullWikiPageWriter
	{
		/// <summary>
		/// Filled in row order; a name that appears in two rows yields two entries.
		/// </summary>
		private readonly List<WikiRelationshipType> m_listRelationshipTypes;
		/// <summary>
		/// Maps a column index to its normalized heading, e.g. "RDF Type" is stored as "rdftype".
		/// </summary>
		private readonly Dictionary<int, string> m_dictHeadings;
		
		public SemanticRelationshipWikiPageWriter()
		{
			m_listRelationshipTypes = new List<WikiRelationshipType>();
			m_dictHeadings = new Dictionary<int, string>();
		}
		
		public System.Collections.ObjectModel.ReadOnlyCollection<WikiRelationshipType> RelationshipTypes => m_listRelationshipTypes.AsReadOnly();

		public override void StartTable(WikiTextAttributes attributes)
		{
			// A table may not open while another is still open, since the heading map and row
			// state are shared.
			Verify.IsTrue(!m_bInTable);
			m_dictHeadings.Clear();
			m_bInTable = true;
		}

		public override void EndTable()
		{
			m_bInTable = false;
		}

		public override void StartTableRow(TableRowStyle style, WikiTextAttributes attributes)
		{
			// Resetting the row values here keeps a row from inheriting cells from the previous
			// one; the value type falls back to Page.
			m_bInHeadingRow = (style == TableRowStyle.Heading);
			m_nColumn = 0;
			m_strRelationshipName = null;
			m_valueType = WikiRelationshipValueType.Page;
			m_strRdfType = null;
			m_strDescription = null;
			m_strPage = null;
		}

		public override void EndTableRow()
		{
			// Heading rows and rows whose name cell is empty add nothing.
			if (m_strRelationshipName != null)
				m_listRelationshipTypes.Add(new WikiRelationshipType(m_strRelationshipName, m_valueType, m_strRdfType, m_strDescription, m_strPage));
			m_bInHeadingRow = false;
		}

		public override void StartTableCell(TableCellProperties props, WikiTextAttributes attributes)
		{
			m_nColumnSpan = (props != null) ? props.ColumnSpan : 1;
			m_sbCellContents = new StringBuilder();
			// Decided at cell start so page-link callbacks reported inside the cell can see it.
			m_bInDescriptionCell = (m_dictHeadings.GetValueOrDefault(m_nColumn) == "description");
		}

		public override void EndTableCell()
		{
			if (m_bInHeadingRow)
				m_dictHeadings[m_nColumn] = Regex.Replace(m_sbCellContents.ToString(), @"\W", "").ToLowerInvariant();
			else if (m_sbCellContents.Length > 0)
			{
				// Empty data cells are skipped, so the row keeps its defaults.
				string strCell = m_sbCellContents.ToString();
				switch (m_dictHeadings.GetValueOrDefault(m_nColumn))
				{
					case "name":
						m_strRelationshipName = strCell;
						break;
					
					case "type":
						WikiRelationshipValueType valueType;
						// Text that does not parse as a value type leaves the row's Page default.
						if (EnumUtility.TryParse(strCell, CaseSensitivity.IgnoreCase, out valueType))
							m_valueType = valueType;
						break;
					
					case "rdftype":
						m_strRdfType = strCell;
						break;
					
					case "description":
						m_strDescription = strCell;
						break;
				}
			}
			// Advancing by the span keeps later cells aligned with the headings: a span-2 cell at
			// column 1 makes the next cell column 3.
			m_nColumn += m_nColumnSpan;
			m_bInDescriptionCell = false;
		}

		public override void StartWikiPageLink(string strPageTitle, string strLocation, WikiTextAttributes attributes)
		{
			if (m_bInDescriptionCell)
				m_strPage = strLocation ?? strPageTitle;
		}

		public override void StartWikiPageLink(string strPageId, string strPageTitle, string strLocation, WikiTextAttributes attributes)
		{
			if (m_bInDescriptionCell)
				m_strPage = strLocation ?? strPageTitle;
		}

		public override void WriteText(StringSegment seg)
		{
			WriteText(seg.ToString());
		}

		public override void WriteText(StringSegment seg, WikiTextAttributes attributes)
		{
			WriteText(seg.ToString());
		}

		public override void WriteText(string strText)
		{
			// Text outside a table is dropped.
			if (m_bInTable)
				m_sbCellContents.Append(strText);
		}

		public override void WriteText(string strText, WikiTextAttributes attributes)
		{
			WriteText(strText);
		}

		#region Private Members
		bool m_bInTable;
		bool m_bInHeadingRow;
		bool m_bInDescriptionCell;
		int m_nColumn;
		int m_nColumnSpan;

		StringBuilder m_sbCellContents;

		string m_strRelationshipName;
		WikiRelationshipValueType m_valueType;
		string m_strRdfType;
		string m_strDescription;
		string m_strPage;
		#endregion
	}
}
