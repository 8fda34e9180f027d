using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Sytato.DigitalLibrary.Export
{
	/// <summary>
	/// Represents a row in a spreadsheet.
	/// </summary>
	public sealed class SpreadsheetRow
	{
		private readonly ReadOnlyCollection<SpreadsheetCell> m_listCells;

		/// <summary>
		/// seqCells must be non-null, or ToList throws. The cells are copied once into a read-only
		/// list.
		/// </summary>
		public SpreadsheetRow(IEnumerable<SpreadsheetCell> seqCells)
		{
			m_listCells = seqCells.ToList().AsReadOnly();
		}

		/// <summary>
		/// Gets the cells.
		/// </summary>
		/// <value>The cells.</value>
		public ReadOnlyCollection<SpreadsheetCell> Cells
		{
			get { return m_listCells; }
		}
	}
}
