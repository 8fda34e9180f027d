/*
 * Keeps the grid that positions graph items: each column width and row height is the largest size
 * any item reported for it, margins and padding included. Columns run right to left, highest index
 * at the left edge, and spare minimum width pushes them all right.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.ClauseVisualizer
{
	[ObjectiveCVisible]
	public sealed class GridVisualization
	{
		#region fields

		readonly Dictionary<int, double> m_dictColumnToWidth;
		readonly Dictionary<int, double> m_dictRowToHeight;

		double m_fMinWidth;

		#endregion

		#region constructors

		public GridVisualization()
		{
			m_dictRowToHeight = new Dictionary<int, double>();
			m_dictColumnToWidth= new Dictionary<int, double>();
		}

		#endregion

		#region properties

		public double TotalWidth
		{
			get { return Math.Max(m_fMinWidth, m_dictColumnToWidth.Values.Sum()); }
		}

		public double TotalHeight
		{
			get { return m_dictRowToHeight.Values.Sum(); }
		}

		public int RowCount
		{
			// Highest row key, not a count of entries; throws InvalidOperationException when no
			// row has been added.
			get { return m_dictRowToHeight.Keys.Max(); }
		}

		#endregion

		#region public methods

		public bool IsColumnOccupied(int nColumn)
		{
			return m_dictColumnToWidth.ContainsKey(nColumn);
		}

		public void Clear()
		{
			// The minimum width is kept across clears.
			m_dictRowToHeight.Clear();
			m_dictColumnToWidth.Clear();
		}

		public void AddNode(GraphTextVisualization visualization)
		{
			var thickMargins = visualization.Margin;
			var thickPadding = visualization.Padding;

			var szTextSize = visualization.GetTextSize();

			// Only nodes widen a column; titles add height only. Text 50 wide, padding 4 and 4,
			// margins 2 and 2 gives 62, stored only if wider than the column's current width.
			if (visualization.Column != null)
			{
				var fWidth = szTextSize.Width + thickPadding.Left + thickPadding.Right + thickMargins.Left + thickMargins.Right;

				double fExistingWidth;
				if (!m_dictColumnToWidth.TryGetValue(visualization.Column.Value, out fExistingWidth) || fExistingWidth < fWidth)
				{
					m_dictColumnToWidth[visualization.Column.Value] = fWidth;
				}
			}

			var fHeight = szTextSize.Height + thickPadding.Top + thickPadding.Bottom + thickMargins.Top + thickMargins.Bottom;

			double fExistingHeight;
			if (!m_dictRowToHeight.TryGetValue(visualization.Row, out fExistingHeight) || fExistingHeight < fHeight)
			{
				m_dictRowToHeight[visualization.Row] = fHeight;
			}
		}

		public void AddSeparator(GraphSeparator separator, GraphStyleSheet stylesheet)
		{
			var lstClasses = new List<string> { separator.Class };

			var fLineWidth = stylesheet.GetLineWidth(lstClasses);

			var thickMargins = stylesheet.GetMargin(lstClasses);
			var thickPadding = stylesheet.GetPadding(lstClasses);

			// Separators add only to row height: line width plus vertical margins and padding from
			// their own class.
			var fHeight = fLineWidth + thickMargins.Top + thickMargins.Bottom + thickPadding.Top + thickPadding.Bottom;

			double fExistingHeight;
			if (!m_dictRowToHeight.TryGetValue(separator.Line, out fExistingHeight) || fExistingHeight < fHeight)
			{
				m_dictRowToHeight[separator.Line] = fHeight;
			}
		}

		public int GetRowFromOffset(double fOffset)
		{
			var fRowEnd = 0.0;
			// Includes the row whose key equals RowCount; an offset past the last row
			// falls through and returns 0.
			for (var i = 0; i <= RowCount; i++)
			{
				// Rows of height 20 and 30 with offset 25 return row 1, since 20 is not past 25
				// but 50 is; missing rows add nothing.
				fRowEnd += GetRowHeight(i);
				if (fRowEnd > fOffset) return i;
			}
			return 0;
		}

		public double GetRowHeight(int nRow)
		{
			double fHeight;
			return !m_dictRowToHeight.TryGetValue(nRow, out fHeight) ? 0 : fHeight;
		}

		public double GetRowOffset(int nRow)
		{
			var fRowOffset = 0.0;
			foreach (var kvp in m_dictRowToHeight)
			{
				// Row keys may be sparse; only rows with a smaller key are summed, so gaps take no
				// space.
				if (kvp.Key < nRow) fRowOffset += kvp.Value;
			}
			return fRowOffset;
		}

		public Rect GetCellBounds(int nColumn, int nRow)
		{
			var fX = GetColumnOffset(nColumn);
			var fWidth = GetColumnWidth(nColumn);
			var fHeight = GetRowHeight(nRow);
			var fY = GetRowOffset(nRow);

			return new Rect(fX, fY, fWidth, fHeight);
		}

		#endregion

		#region private methods

		double GetColumnOffset(int nColumn)
		{
			var fColOffset = 0.0;

			foreach (var kvp in m_dictColumnToWidth)
			{
				// Higher-numbered columns lie to the left, so a column starts after all columns
				// numbered above it.
				if (kvp.Key > nColumn) fColOffset += kvp.Value;
			}

			var fWidthFromMin = 0.0;
			var fTotalColumnWidth = m_dictColumnToWidth.Values.Sum();
			// Columns 0 at 100 and 1 at 60 with minimum width 300 leave 140 spare, so column 1
			// starts at 140 and column 0 at 200, ending on the right edge 300.
			if (m_fMinWidth > fTotalColumnWidth)
			{
				fWidthFromMin = m_fMinWidth - fTotalColumnWidth;
			}

			return fColOffset + fWidthFromMin;
		}

		double GetColumnWidth(int nColumn)
		{
			double fWidth;

			return !m_dictColumnToWidth.TryGetValue(nColumn, out fWidth) ? 0 : fWidth;
		}

		#endregion

		public void SetMinWidth(double width)
		{
			m_fMinWidth = width;
		}
	}
}
