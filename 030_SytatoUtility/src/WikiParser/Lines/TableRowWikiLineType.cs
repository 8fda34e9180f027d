/*
 * Parses a row of '|'-separated cells into an immutable TableRowWikiLine with one TableRowCell per
 * cell. ParseText takes the row flags from the first cell's markers, then walks the cell captures
 * in order and pairs each with its heading marker and at most one attribute block.
 */
namespace Sytato.Utility.WikiParser.Lines {
	using System.Collections.Generic;
	using System.Text.RegularExpressions;

	internal class TableRowWikiLineType : WikiLineType {
		public override string GetPattern() {
			// Each repetition is one cell: an optional '^', up to two '*', a space or attributes,
			// then content ending at a space before the next '|' or at the line end. A trailing
			// '|' sets Closed.
			return @"(\|(?<sorting>\^?)(?<head>\*?\*?)(\u0020|" + WikiTextAttributes.Pattern + @")((?<content>)|(?<content>.*?)(\u0020|$)))+(?<close>\|)?$";
		}

		public override WikiLine ParseText(StringSegment segText, Match match) {
			WikiTextAttributes[] rgAttributes = WikiTextAttributes.FromMatchMultiple(match);
			int iAttribute = 0;

			CaptureCollection collHeadMarkers = match.Groups["head"].Captures;
			// Every repetition records a head capture, even an empty one. "|** Name | Age |"
			// therefore makes a heading row, and both of its cells become heading cells.
			TableRowWikiLineFlags flags = (collHeadMarkers[0].Length >= 2) ? TableRowWikiLineFlags.HeadingRow : TableRowWikiLineFlags.None;

			CaptureCollection collSortMarkers = match.Groups["sorting"].Captures;
			if (collSortMarkers[0].Length > 0) flags |= TableRowWikiLineFlags.HeadingSortable;

			CaptureCollection collContents = match.Groups["content"].Captures;
			int c = collContents.Count;
			TableRowCell[] content = new TableRowCell[c];
			for (int i = 0; i < c; i++) {
				StringSegment segCellContent = segText.Redirect(collContents[i]);

				WikiTextAttributes attributes = null;
				// Attribute blocks are consumed in order, each going to the first cell whose
				// content starts after it. A block written before the second cell is therefore
				// passed over for the first cell.
				if (iAttribute < rgAttributes.Length && rgAttributes[iAttribute].MatchCapture.Index < segCellContent.Offset) attributes = rgAttributes[iAttribute++];

				// Head and content captures come from the same repetitions, so collHeadMarkers[i]
				// belongs to cell i. With "|* A | B", only A is a heading cell.
				TableRowWikiLineFlags cellFlags = ((flags & TableRowWikiLineFlags.HeadingRow) != 0 || collHeadMarkers[i].Length != 0)
					? TableRowWikiLineFlags.HeadingCell
					: TableRowWikiLineFlags.None;

				content[i] = new TableRowCell(segCellContent, cellFlags, attributes);
			}

			return new TableRowWikiLine(segText, flags, content, match.Groups["close"].Success);
		}
	}

	internal class TableRowWikiLine : WikiLine {
		private readonly TableRowWikiLineFlags m_flags;
		private readonly List<TableRowCell> m_listCells;
		private readonly bool m_bClosed;

		public TableRowWikiLine(StringSegment segFullLine, TableRowWikiLineFlags flags, IEnumerable<TableRowCell> collCells, bool bClosed)
			: base(segFullLine) {
			m_flags = flags;
			m_listCells = new List<TableRowCell>(collCells);
			m_bClosed = bClosed;
		}

		public TableRowWikiLineFlags Flags { get { return m_flags; } }
		/// <summary>
		/// Wraps the cells copied in the constructor as read-only.
		/// </summary>
		public System.Collections.ObjectModel.ReadOnlyCollection<TableRowCell> Cells { get { return m_listCells.AsReadOnly(); } }
		public bool Closed { get { return m_bClosed; } }
	}

	internal class TableRowCell {
		private readonly TableRowWikiLineFlags m_flags;
		private readonly StringSegment m_segContent;
		private readonly WikiTextAttributes m_attributes;

		public TableRowCell(StringSegment segContent, TableRowWikiLineFlags flags, WikiTextAttributes attributes) {
			m_flags = flags;
			m_segContent = segContent;
			m_attributes = attributes;
		}

		public TableRowWikiLineFlags Flags { get { return m_flags; } }

		public StringSegment Content { get { return m_segContent; } }
		public WikiTextAttributes Attributes { get { return m_attributes; } }
	}
}
