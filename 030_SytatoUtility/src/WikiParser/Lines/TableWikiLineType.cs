/*
 * Parses markup that opens a table part ("||||"), a row ("|||") and a cell ("||") into a
 * TableWikiLine. The line records which parts are present, heading marks, column and row spans,
 * and attributes per part. ParseText builds the flags from the named groups, parses the spans with
 * a fallback of 1, and assigns each attribute block by its position.
 */
namespace Sytato.Utility.WikiParser.Lines {
    using System.Text.RegularExpressions;

    internal class TableWikiLineType : WikiLineType {
        public override string GetPattern() {
            return
                // Optional (WhitespacedString)
                // TABLE: ||||---WS---
                // ROW: |||---ROWHEAD---WS---
                @"\|\|\|\|?$" +
                @"|((?<table>\|\|\|\|(\u0020|" + WikiTextAttributes.Pattern + @"))?" +
                @"(?<row>\|\|\|(?<row_head>\*)?(\u0020|" + WikiTextAttributes.Pattern + @")))?" +
                @"(?<cell>\|\|(?<cell_head>\*)?" +
                @"(\((?<cell_colspan>[0-9]+)?[,\.]?(?<cell_rowspan>[0-9]+)?\))?" +
                WikiTextAttributes.Pattern + @"?)$";
        }

        public override WikiLine ParseText(StringSegment segText, Match match) {
            Group groupTable = match.Groups["table"];
            Group groupRow = match.Groups["row"];
            Group groupCell = match.Groups["cell"];

            TableWikiLineFlags flags =
                (groupTable.Success ? TableWikiLineFlags.HasTableFlag : 0) |	// Has Table
                (groupRow.Success ? TableWikiLineFlags.HasRowFlag : 0) |		// Has Row
                (groupCell.Success ? TableWikiLineFlags.HasCellFlag : 0) |		// Has Cell
                (match.Groups["row_head"].Success ? TableWikiLineFlags.HeaderRowFlag : 0) |
                (match.Groups["cell_head"].Success ? TableWikiLineFlags.HeaderCellFlag : 0);

            Group groupColSpan = match.Groups["cell_colspan"];
            int nColumnSpan = 1;
            if (groupColSpan.Success) {
                // Digit runs too large for int make TryParse fail, and 0 is below 1, so both cases
                // fall back to 1. For example, "||(0.2)" gives column span 1 and row span 2.
                if (!int.TryParse(groupColSpan.ToString(), out nColumnSpan) || nColumnSpan < 1) nColumnSpan = 1;
            }

            Group groupRowSpan = match.Groups["cell_rowspan"];
            int nRowSpan = 1;
            if (groupRowSpan.Success) {
                if (!int.TryParse(groupRowSpan.ToString(), out nRowSpan) || nRowSpan < 1) nRowSpan = 1;
            }

            WikiTextAttributes attributesTable = null, attributesRow = null, attributesCell = null;
            // A block counts for the table when the table part matched and the block sits after
            // its start and before the row group's index. It counts for the row when it sits
            // between the row's start and the cell group's index. Every other block goes to the
            // cell, and a later block replaces an earlier one for the same part.
            foreach (WikiTextAttributes attributes in WikiTextAttributes.FromMatchMultiple(match)) {
                if (groupTable.Success && attributes.MatchCapture.Index > groupTable.Index && attributes.MatchCapture.Index < groupRow.Index)
                    attributesTable = attributes;
                else if (groupRow.Success && attributes.MatchCapture.Index > groupRow.Index && attributes.MatchCapture.Index < groupCell.Index)
                    attributesRow = attributes;
                else
                    attributesCell = attributes;
            }

            return new TableWikiLine(segText, flags,
                attributesTable, attributesRow, attributesCell,
                nColumnSpan, nRowSpan);
        }
    }

    internal class TableWikiLine : WikiLine {
        private readonly TableWikiLineFlags m_flags;
        private readonly WikiTextAttributes m_attributesTable, m_attributesRow, m_attributesCell;
        private readonly int m_nColumnSpan, m_nRowSpan;

        public TableWikiLine(StringSegment segFullLine,
            TableWikiLineFlags flags,
            WikiTextAttributes attributesTable, WikiTextAttributes attributesRow, WikiTextAttributes attributesCell,
            int nColumnSpan, int nRowSpan)
            : base(segFullLine) {
            m_flags = flags;
            m_attributesTable = attributesTable;
            m_attributesRow = attributesRow;
            m_attributesCell = attributesCell;
            m_nColumnSpan = nColumnSpan;
            m_nRowSpan = nRowSpan;
        }

        public TableWikiLineFlags Flags { get { return m_flags; } }
        public WikiTextAttributes TableAttributes { get { return m_attributesTable; } }
        public WikiTextAttributes RowAttributes { get { return m_attributesRow; } }
        public WikiTextAttributes CellAttributes { get { return m_attributesCell; } }
        public int ColumnSpan { get { return m_nColumnSpan; } }
        public int RowSpan { get { return m_nRowSpan; } }
    }
}
