/*
 * Immutable record of a horizontal boundary in a tiled grid, given by row index, starting column
 * index and column span; the values are stored unchecked.
 */
using System.Diagnostics.CodeAnalysis;

namespace Sytato.Utility.ViewModels
{
	[ObjectiveCVisible]
	public sealed class TiledFrameHorizontalBoundary
	{
		public TiledFrameHorizontalBoundary( int nRowIndex, int nColumnIndex, int nColumnSpan )
		{
			m_nRowIndex = nRowIndex;
			m_nColumnIndex = nColumnIndex;
			m_nColumnSpan = nColumnSpan;
		}

		private readonly int m_nRowIndex;
		private readonly int m_nColumnIndex;
		private readonly int m_nColumnSpan;

		public int RowIndex
		{
		    get { return m_nRowIndex; }
		}

		public int ColumnIndex
		{
		    get { return m_nColumnIndex; }
		}

		public int ColumnSpan
		{
		    get { return m_nColumnSpan; }
		}
	}
}
