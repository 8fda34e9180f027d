using System;

namespace Sytato.Utility.WikiParser
{
	/// <summary>
	/// Receives the events of a page parse. Every event does nothing here, so a writer overrides
	/// only what it handles. Start and End calls come in balanced pairs, and a null attributes
	/// argument means the markup had none.
	/// </summary>
	public abstract class WikiPageWriter : IDisposable
	{
		/// <summary>
		/// Set by a writer that needs no more input; the parser then stops feeding lines.
		/// </summary>
		public bool Done { get; protected set; }

		#region Page
		public virtual void StartPage() { }
		public virtual void EndPage() { }

		/// <summary>
		/// Called with each source line before it is parsed, and with null once input has ended.
		/// </summary>
		public virtual void NextLine(string strLine) { }

		public virtual void WritePageProperty(string strName, string strValue) { }
		public virtual void WritePageRelationship(string strName, string strValue) { }
		public virtual void WriteComplexPageRelationship(string strComplexName, string strComplexId, string strName, string strValue) { }
		#endregion

		#region Blocks
		public virtual void StartSection(WikiTextAttributes attributes) { }
		public virtual void EndSection() { }

		public virtual void StartHeadingSection(int nLevel) { }
		public virtual void EndHeadingSection() { }

		public virtual void StartHeading(int nLevel, WikiTextAttributes attributes) { }
		public virtual void EndHeading() { }

		public virtual void StartParagraph(WikiTextAttributes attributes) { }
		public virtual void EndParagraph() { }

		public virtual void StartSpecial(WikiTextAttributes attributes) { }
		public virtual void EndSpecial() { }

		public void StartCodeBlock()
		{
			StartCodeBlock(null);
		}

		public virtual void StartCodeBlock(WikiTextAttributes attributes) { }
		public virtual void EndCodeBlock() { }

		public virtual void StartBlockQuote(WikiTextAttributes attributes) { }
		public virtual void EndBlockQuote() { }

		public virtual void StartUnorderedList() { }
		public virtual void EndUnorderedList() { }

		public virtual void StartOrderedList() { }
		public virtual void EndOrderedList() { }

		public void StartListItem()
		{
			StartListItem(null);
		}

		public virtual void StartListItem(WikiTextAttributes attributes) { }
		public virtual void EndListItem() { }

		public virtual void StartDefinitionList() { }
		public virtual void EndDefinitionList() { }

		public virtual void StartTerm(WikiTextAttributes attributes) { }
		public virtual void EndTerm() { }

		public virtual void StartDefinition(WikiTextAttributes attributes) { }
		public virtual void EndDefinition() { }

		public virtual void StartTable(WikiTextAttributes attributes) { }
		public virtual void EndTable() { }

		public virtual void StartTableRow(TableRowStyle style, WikiTextAttributes attributes) { }
		public virtual void EndTableRow() { }

		public void StartTableCell()
		{
			StartTableCell(null, null);
		}

		/// <summary>
		/// Properties are null for a normal cell spanning one column and one row.
		/// </summary>
		public virtual void StartTableCell(TableCellProperties props, WikiTextAttributes attributes) { }
		public virtual void EndTableCell() { }

		public virtual void WriteHorizontalRule(WikiTextAttributes attributes) { }
		#endregion

		#region Inlines
		public virtual void StartSegment(SegmentStyle style, WikiTextAttributes attributes) { }
		public virtual void EndSegment() { }

		public virtual void StartWikiPageLink(string strPageTitle, string strLocation, WikiTextAttributes attributes) { }
		public virtual void StartWikiPageLink(string strPageId, string strPageTitle, string strLocation, WikiTextAttributes attributes) { }
		public virtual void EndWikiPageLink() { }

		public virtual void StartExternalLink(string strPath, WikiTextAttributes attributes) { }
		public virtual void EndExternalLink() { }

		public virtual void StartMediaPageLink(string strName, WikiTextAttributes attributes) { }
		public virtual void EndMediaPageLink() { }

		public virtual void StartCommandLink(string strCommand, string[] astrArguments, WikiTextAttributes attributes) { }
		public virtual void EndCommandLink() { }

		public virtual void WriteImage(string strPath, string strAltText, WikiTextAttributes attributes) { }
		public virtual void WriteMedia(string strName, string strParameters, string strAltText, WikiTextAttributes attributes) { }

		public void WriteLineBreak()
		{
			WriteLineBreak(null);
		}

		public virtual void WriteLineBreak(WikiTextAttributes attributes) { }

		public virtual void WriteText(StringSegment seg) { }
		public virtual void WriteText(StringSegment seg, WikiTextAttributes attributes) { }
		public virtual void WriteText(string strText) { }
		public virtual void WriteText(string strText, WikiTextAttributes attributes) { }

		public virtual void WriteComment(StringSegment seg) { }
		public virtual void WriteComment(string strText) { }

		/// <summary>
		/// Content of a substitution ("=" segment or section), passed on unparsed.
		/// </summary>
		public virtual void WriteSubstitution(StringSegment seg, WikiContentCategory category) { }

		/// <summary>
		/// Source text that no markup rule accepted.
		/// </summary>
		public virtual void InvalidMarkup(StringSegment seg) { }
		#endregion

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool bDisposing)
		{
		}
	}
}
